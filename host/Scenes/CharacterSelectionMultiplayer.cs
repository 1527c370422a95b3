using UnityEngine;

namespace Host
{
    static partial class Scenes
    {
        // The CharacterSelectionMultiplayer scene, as its scene file would hold it: a selector per player
        // with its Up and Down buttons (placed for the player count by their manager) and Play.
        public static void CharacterSelectionMultiplayer()
        {
            Ui.Camera("Main Camera");
            var canvas = Ui.Canvas("Canvas").transform;
            var ui = Ui.Make<CharacterMultiplayerUI>("CharactersUI", canvas);
            Ui.Button("Play", canvas, ui.Play);

            var manager = Ui.Make<CharacterMultiselectorManager>("Selectors");
            var selectors = new CharacterMultiselector[4];
            for (int i = 0; i < 4; i++)
            {
                var selector = selectors[i] = Ui.Make<CharacterMultiselector>("Selector" + (i + 1), manager.transform);
                selector.updatingPlayer = i;
                selector.ButtonUp = Ui.Button("Up" + (i + 1), selector.transform, selector.Up);
                selector.ButtonDown = Ui.Button("Down" + (i + 1), selector.transform, selector.Down);
            }
            manager.selector1 = selectors[0]; manager.selector2 = selectors[1];
            manager.selector3 = selectors[2]; manager.selector4 = selectors[3];
        }
    }
}
