/*
 * Builds the character selection scene in code: camera, event system, RPG and store managers, a
 * player info panel and the CharacterSelector with its name, close, play and buy controls, which
 * start hidden. The character list is grouped by world into one row each, and each slot's button
 * opens the selector on that slot. SelectionStars makes the five-star widget that both the info
 * panel and every slot use.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    static partial class Scenes
    {
        // The CharacterSelectionNew scene, as its scene file would hold it.
        public static void CharacterSelectionNew()
        {
            Ui.Camera("Main Camera");
            Ui.Make<EventSystem>("EventSystem").gameObject.AddComponent<EventSystemSelectedSwitch>();
            Ui.Make<RPGManager>("RPGManager");
            // The store gets its in-app purchase table from the "IAP" CSV.
            Ui.Make<StoreManager>("StoreManager").IAPListCSV = Ui.Csv("IAP");
            var canvas = Ui.Canvas("Canvas").transform;

            var info = Ui.Make<PlayerInfo>("PlayerInfo", canvas);
            // The panel is the PlayerInfo object itself, so hiding the panel hides all of its
            // fields.
            info.panel = info.gameObject;
            info.RPGtext = Ui.Label("Ability", info.transform);
            info.slider = Ui.Make<Slider>("Experience", info.transform);
            info.amount = Ui.Label("Amount", info.transform);
            info.stars = SelectionStars("Stars", info.transform);

            var selector = Ui.Make<CharacterSelector>("CharacterSelector", canvas);
            selector.characterName = Ui.Label("Name", canvas);
            selector.characterName.gameObject.SetActive(false);
            selector.showCharacterInThis = Ui.Add<RectTransform>(Ui.Obj("Card", canvas, typeof(Image)));
            selector.blockingPanel = Ui.Button("Close", canvas, selector.Close).gameObject;
            selector.blockingPanel.SetActive(false);
            selector.selectButton = Ui.Button("Play", canvas, selector.Play).gameObject;
            selector.selectButton.SetActive(false);
            selector.buyButton = Ui.Button("Buy", canvas, selector.Buy).gameObject;
            Ui.Label("Price", selector.buyButton.transform);
            selector.buyButton.SetActive(false);
            var back = Ui.Button("Back", canvas, selector.Back);
            var restore = Ui.Make<RestorePurchases>("Restore", canvas);
            // The Restore object gets a Button whose click calls Restore, and it is given the Back
            // button as the button to its right.
            Ui.Add<Button>(restore.gameObject).onClick.AddPersistentListener(restore.Restore);
            restore.ButtonToTheRight = back;

            // One row per world of the character list, with a slot per character living there.
            foreach (var characters in CSVReader.Read(Ui.Csv(Host.Game.CharacterList)).GroupBy(row => (string)row["environment"]))
            {
                // GroupBy keeps the order in which worlds first appear: rows with worlds A, B, A
                // give a row A with two slots, then a row B with one.
                string world = characters.Key;
                var worldRow = Ui.Make<SelectorWorldRow>(world, canvas);
                worldRow.worldName = world;
                worldRow.materialUnlocked = Resources.Load<Material>("Materials/Unlocked");
                worldRow.materialLocked = Resources.Load<Material>("Materials/Locked");
                worldRow.slots = new RectTransform[characters.Count()];
                for (int i = 0; i < worldRow.slots.Length; i++)
                {
                    // Slots are named from 1 within their world, e.g. "A_1" and "A_2".
                    var slot = Ui.Add<RectTransform>(Ui.Obj(world + "_" + (i + 1), worldRow.transform, typeof(Animator)));
                    // slot is declared inside the loop body, so each button's lambda opens its own
                    // slot rather than the last one made.
                    Ui.Add<Button>(slot.gameObject).onClick.AddPersistentListener(() => selector.Open(slot));
                    SelectionStars("Stars", slot);
                    Ui.Image("Frame", slot);
                    // The question mark is made hidden.
                    Ui.Image("QuestionMark", slot).gameObject.SetActive(false);
                    worldRow.slots[i] = slot;
                }
            }
        }

        static PlayerStars SelectionStars(string name, Transform parent)
        {
            var stars = Ui.Make<PlayerStars>(name, parent);
            // Stars draw yellow when active and gray when not; there are five.
            stars.colorStarActive = Color.yellow;
            stars.colorStarInactive = Color.gray;
            stars.stars = new Image[5];
            for (int i = 0; i < 5; i++)
                stars.stars[i] = Ui.Image("Star" + (i + 1), stars.transform);
            return stars;
        }
    }
}
