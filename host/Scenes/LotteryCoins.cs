/*
 * Builds the coin lottery scene in code. The machine has three number wheels (ones, tens,
 * hundreds), a handle animation with its own audio source, six lights and a coin dropper. A canvas
 * holds the coin display and a prize panel that starts hidden. SpinMachineManager gets references
 * to the camera, dropper, machine, panel and lights, and its StartSpin and BackToMenu are bound to
 * the Spin and Back buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    static partial class Scenes
    {
        // The LotteryCoins scene, as its scene file would hold it.
        public static void LotteryCoins()
        {
            var camera = Ui.Camera("Main Camera");
            Ui.Make<EventSystem>("EventSystem");

            // The machine: three number wheels, the handle, blinking lights and the coin chute.
            var machine = Ui.Make<SpinMachine>("SpinMachine");
            machine.wheelOnes = Ui.Obj("WheelOnes", machine.transform).transform;
            machine.wheelTens = Ui.Obj("WheelTens", machine.transform).transform;
            machine.wheelHundreds = Ui.Obj("WheelHundreds", machine.transform).transform;
            machine.handle = Ui.Make<Animation>("Handle", machine.transform);
            machine.handleAudio = machine.handle.gameObject.AddComponent<AudioSource>();

            var lights = Ui.Make<BlinkingLights>("Lights", machine.transform);
            lights.lights = new GameObject[6];
            // Six lights, each created inactive.
            for (int i = 0; i < lights.lights.Length; i++)
            {
                lights.lights[i] = Ui.Obj("Light" + i, lights.transform);
                lights.lights[i].SetActive(false);
            }

            var dropper = Ui.Make<SpinMachineDrop>("CoinDrop", machine.transform);
            dropper.gameObject.AddComponent<AudioSource>();
            // The coin is a template built through Engine.Asset, not an object placed in the
            // scene, and the dropper sits one unit below the machine's origin.
            dropper.coin = Engine.Asset(() => Ui.Obj("Coin"));
            dropper.transform.localPosition = new Vector3(0f, -1f, 0f);

            var canvas = Ui.Canvas("Canvas").transform;
            var coins = Ui.Make<CoinManager>("Coins", canvas);
            coins.display = Ui.Label("CoinsText", coins.transform);

            var panel = Ui.Make<CoinPrizeManager>("PanelPrize", canvas);
            panel.label = Ui.Label("Amount", panel.transform);
            panel.remainingText = Ui.Label("Remaining", panel.transform);
            panel.buttonLottery = Ui.Button("Lottery", panel.transform, panel.ToCharacterLottery);
            // The Close button is bound to panel.Close but is not kept in a field. The panel is
            // deactivated only after all its children have been added.
            Ui.Button("Close", panel.transform, panel.Close);
            panel.gameObject.SetActive(false);

            // The manager's collider is the tap area in front of the machine.
            var manager = Ui.Make<SpinMachineManager>("SpinMachineManager");
            // The manager's collider is the tap area; the camera and a target position of (0, -1,
            // -8) are handed to it.
            manager.gameObject.AddComponent<BoxCollider>();
            manager.myCamera = camera;
            manager.cameraTargetPosition = new Vector3(0f, -1f, -8f);
            manager.dropper = dropper;
            manager.machine = machine;
            manager.panel = panel;
            manager.lights = lights;
            manager.spinButton = Ui.Button("Spin", canvas, manager.StartSpin).gameObject;
            Ui.Button("Back", canvas, manager.BackToMenu);
        }
    }
}
