/*
 * Builds the character lottery scene in code. It sets up a camera, an animated wheel with five
 * gifts pinned in a ring, and a presented gift that stays hidden at first. A canvas holds the coin
 * display and the prize panel. LotteryControls gets the wheel animator, its trigger and int
 * parameter names, the gift, the panel, the particles, the clips and the tier weights, and its
 * methods are bound to the canvas buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    static partial class Scenes
    {
        // The LotteryCharacter scene, as its scene file would hold it.
        public static void LotteryCharacter()
        {
            var camera = Ui.Camera("Main Camera");
            camera.transform.position = new Vector3(0f, 0.812f, -10f);
            Ui.Make<EventSystem>("EventSystem");
            Ui.Make<ScreenshotStager>("ScreenshotStager");

            // The wheel with a pinned gift per tier, and the gift presented when it stops.
            var wheel = Ui.Make<Animator>("Wheel");
            // Starts the Default state on layer 0 at normalized time 0, so the wheel begins at the
            // very start of that state.
            wheel.Play("Default", 0, 0); // its controller's entry state
            var gift = Ui.Make<CharacterGift>("CharacterGift");
            gift.gifts = new Transform[5];
            // Places the five gifts 72 degrees apart on a circle of radius 1.5 about z. Gift 0
            // sits at (0, 1.5, 0), and gift 1 is that point turned 72 degrees, about (-1.43, 0.46,
            // 0).
            for (int i = 0; i < 5; i++)
            {
                gift.gifts[i] = Ui.Obj("Gift" + i, wheel.transform).transform;
                gift.gifts[i].localPosition = Quaternion.Euler(0f, 0f, 72f * i) * new Vector3(0f, 1.5f, 0f);
            }
            gift.presentedGift = Ui.Make<Animator>("PresentedGift", gift.transform);
            // The presented gift gets a click handler and a collider, but it starts inactive, so
            // it cannot be seen or clicked until it is activated.
            gift.presentedGift.gameObject.AddComponent<GiftClick>();
            gift.presentedGift.gameObject.AddComponent<BoxCollider>();
            gift.presentedGift.transform.localPosition = new Vector3(0.0016f, 0.812f, -0.2f);
            gift.presentedGift.gameObject.SetActive(false);

            var canvas = Ui.Canvas("Canvas").transform;
            var coins = Ui.Make<CoinManager>("Coins", canvas);
            coins.display = Ui.Label("CoinsText", coins.transform);

            var panel = Ui.Make<PrizeManager>("PanelPrize", canvas);
            panel.anim = panel.gameObject.AddComponent<Animator>();
            panel.prizeName = Ui.Label("PrizeName", panel.transform);
            // CharacterGift and LotteryControls both hold the same prize panel.
            gift.panelPrize = panel;

            var controls = Ui.Make<LotteryControls>("LotteryControls");
            controls.gameObject.AddComponent<AudioSource>();
            controls.characterListCSV = Ui.Csv(Host.Game.CharacterList);
            controls.wheelAnimator = wheel;
            controls.animatorTrigger = "Spin";
            controls.animatorInt = "Prize";
            controls.panelPrize = panel;
            controls.gift = gift;
            controls.prizeSlot = Ui.Obj("PrizeSlot", panel.transform).transform;
            controls.spinButton = Ui.Button("Spin", canvas, controls.Spin);
            Ui.Make<TextWithIcon>("SpinText", controls.spinButton.transform);
            controls.playButton = Ui.Button("Play", canvas, controls.PlayWithNewCharacter);
            controls.shareButton = Ui.Button("Share", canvas, controls.Share);
            controls.recycleButton = Ui.Button("Recycle", canvas, controls.RecyclePrize);
            controls.backButton = Ui.Button("Back", canvas, controls.BackToMenu);
            // Only Spin and Back are visible at first; Play, Share and Recycle start hidden.
            controls.playButton.gameObject.SetActive(false);
            controls.shareButton.gameObject.SetActive(false);
            controls.recycleButton.gameObject.SetActive(false);
            controls.confetti = Ui.Make<ParticleSystem>("Confetti");
            controls.coinParticles = Ui.Make<ParticleSystem>("CoinParticles");
            controls.coinParticles.gameObject.AddComponent<AudioSource>();
            controls.recycleRange = new IntRange(10, 30);
            // One weight per gift on the wheel; the five values add up to 100.
            controls.probabilityTiers = new int[] { 45, 30, 15, 8, 2 };
            controls.confettiPop = Resources.Load<AudioClip>("Audio/ConfettiPop");
            controls.characterNew = Resources.Load<AudioClip>("Audio/CharacterNew");
            controls.characterOld = Resources.Load<AudioClip>("Audio/CharacterOld");
        }
    }
}
