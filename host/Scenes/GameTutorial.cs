using UnityEngine;

namespace Host
{
    static partial class Scenes
    {
        // The GameTutorial scene, as its scene file would hold it: the Game scene and the tutorial,
        // whose trigger ahead of the flock notices the first obstacles and recolourers.
        public static void GameTutorial()
        {
            var manager = BuildGame();
            var tutorial = Ui.Make<TutorialManager>("TutorialManager", manager.transform);
            tutorial.transform.localPosition = new Vector3(4, 0, 0);
            Prefabs.Box(tutorial.gameObject, new Vector3(0.5f, 2000, 10));
            tutorial.spawnTutorialRecolourer = Prefabs.Pillar(2, "TutorialRecolourer", ObstacleType.Recolourer);

            var canvas = Ui.Canvas("TutorialCanvas");
            tutorial.popup = Ui.Image("Popup", canvas.transform).gameObject;
            Ui.Label("TutorialText", tutorial.popup.transform);
            tutorial.taptocontinue = Ui.Label("TapToContinue", tutorial.popup.transform, "Tap to continue").gameObject;
            tutorial.reactivationButton = Ui.Button("Continue", canvas.transform, tutorial.Continue).gameObject;
            tutorial.reactivationButton.SetActive(false);
        }
    }
}
