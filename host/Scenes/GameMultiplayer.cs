using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    static partial class Scenes
    {
        // The GameMultiplayer scene, as its scene file would hold it: the four players of PlayerManagerMulti
        // (keys A, V, U, L or touches in the quadrants), the player-count toggles beside the main menu,
        // the input zones and touch marks, the score display and the game-over podium.
        public static void GameMultiplayer()
        {
            var manager = Manager<PlayerManagerMulti>();
            var go = manager.gameObject;
            Prefabs.Box(go, new Vector3(4, 4, 4));
            manager.playerBlue = Floater(1, PlayerColour.Blue, new Vector3(-1.5f, 1, 0));
            manager.playerGreen = Floater(2, PlayerColour.Green, new Vector3(-1.5f, -1, 0));
            manager.playerRed = Floater(3, PlayerColour.Red, new Vector3(0, 1, 0));
            manager.playerYellow = Floater(4, PlayerColour.Yellow, new Vector3(0, -1, 0));
            Ui.Make<InputMethodListener>("InputMethodListener");
            RunParts(go.transform, 40);
            // The floor and the ceiling: grey, so every player who touches them is lost. Their Obstacle is
            // switched off, being no pooled obstacle: loading a scene returns those to their pool.
            foreach (float y in new[] { -7f, 7f })
            {
                var edge = Ui.Make<Obstacle>(y < 0 ? "Floor" : "Ceiling", go.transform);
                edge.enabled = false;
                edge.type = ObstacleType.Obstacle;
                edge.colour = PlayerColour.Gray;
                edge.transform.localPosition = new Vector3(4, y, 0);
                Prefabs.Box(edge.gameObject, new Vector3(24, 1, 10));
            }

            var canvas = Ui.Canvas("MultiplayerCanvas").transform;
            manager.counter = Ui.Label("Score", canvas, "0");
            var best = Ui.Make<ScoreManager>("ScoreManager");
            best.mode = ScoreManager.Mode.Multiplayer;
            best.display = Ui.Label("Highscore", canvas);
            best.effect = Ui.Label("NewHighscore", canvas, "New highscore!").gameObject;
            best.effect.SetActive(false);

            // Score per player (per pair with 2 players): icon, second icon of the pair, counter.
            var display = Ui.Make<MultiplayerScoreDisplay>("ScoreDisplay", canvas);
            var rows = new GameObject[4];
            var icons = new Image[4];
            var counters = new Text[4];
            for (int i = 0; i < 4; i++)
            {
                rows[i] = Ui.Obj("Player" + (i + 1), display.transform);
                icons[i] = Ui.Image("Icon", rows[i].transform);
                counters[i] = Ui.Label("Player" + (i + 1) + "Score", rows[i].transform, "0");
            }
            display.p1 = rows[0]; display.p2 = rows[1]; display.p3 = rows[2]; display.p4 = rows[3];
            display.image1 = icons[0]; display.image2 = icons[1]; display.image3 = icons[2]; display.image4 = icons[3];
            display.image1_2 = Ui.Image("Icon2", rows[0].transform);
            display.image2_2 = Ui.Image("Icon2", rows[1].transform);
            display.playerBlue = Resources.Load<Sprite>("UI/PlayerBlue");
            display.playerGreen = Resources.Load<Sprite>("UI/PlayerGreen");
            display.playerRed = Resources.Load<Sprite>("UI/PlayerRed");
            display.playerYellow = Resources.Load<Sprite>("UI/PlayerYellow");
            manager.counterBlue = counters[0]; manager.counterGreen = counters[1]; manager.counterRed = counters[2]; manager.counterYellow = counters[3];

            // The tap zones shown at the start and the marks of the touches, one per player and one per pair.
            var zones = Ui.Make<PlayerZones>("PlayerZones", canvas);
            zones.panel1 = Zone("Zone1", zones.transform); zones.panel2 = Zone("Zone2", zones.transform);
            zones.panel3 = Zone("Zone3", zones.transform); zones.panel4 = Zone("Zone4", zones.transform);
            zones.panel12 = Zone("Zone12", zones.transform); zones.panel34 = Zone("Zone34", zones.transform);
            var touches = Ui.Make<ShowTouches>("ShowTouches", canvas);
            touches.touch1 = Zone("Touch1", touches.transform); touches.touch2 = Zone("Touch2", touches.transform);
            touches.touch3 = Zone("Touch3", touches.transform); touches.touch4 = Zone("Touch4", touches.transform);
            touches.touch12 = Zone("Touch12", touches.transform); touches.touch34 = Zone("Touch34", touches.transform);

            // The 2/3/4 toggles live with the main menu and hide with it. Listener 0 (the manager's) is off in the
            // scene until SetToggleActive.Start has shown the last count; the next one hands the count on and,
            // as their toggle group does, turns the other toggles off.
            var count = Ui.Obj("PlayerCount", GameObject.Find("MainMenu").transform);
            var setActive = Ui.Add<SetToggleActive>(count);
            var toggles = new Toggle[3];
            UnityAction<bool>[] handlers = { manager.TogglePlayerNumberTwo, manager.TogglePlayerNumberThree, manager.TogglePlayerNumberFour };
            string[] names = { "Two", "Three", "Four" };
            for (int i = 0; i < 3; i++)
            {
                int number = i + 2;
                var toggle = toggles[i] = Ui.Make<Toggle>(names[i], count.transform);
                toggle.onValueChanged.AddPersistentListener(handlers[i], UnityEventCallState.Off);
                toggle.onValueChanged.AddPersistentListener(on =>
                {
                    if (!on)
                        return;
                    zones.SetPlayers(number);
                    touches.SetPlayers(number);
                    display.SetPlayers(number);
                    foreach (var other in toggles)
                        if (other != toggle)
                            other.isOn = false;
                });
            }
            setActive.toggle2 = toggles[0]; setActive.toggle3 = toggles[1]; setActive.toggle4 = toggles[2];

            // The podium: the best three characters on plaques of their colours (indexed by PlayerColour).
            var podium = Ui.Make<MultiplayerGameoverScore>("Podium", canvas);
            podium.spots = new Transform[3];
            podium.plaques = new Image[3];
            for (int i = 0; i < 3; i++)
            {
                podium.plaques[i] = Ui.Image("Plaque" + (i + 1), podium.transform);
                podium.spots[i] = Ui.Obj("Spot" + (i + 1), podium.plaques[i].transform).transform;
            }
            podium.colours = new Color32[] { Color.blue, Color.green, Color.red, Color.yellow };
        }

        static RectTransform Zone(string name, Transform parent)
        {
            return Ui.Image(name, parent).rectTransform;
        }

        // A player of the multiplayer game: the character of its number, in its colour.
        static PlayerMulti Floater(int number, PlayerColour colour, Vector3 position)
        {
            var player = Member<PlayerMulti>(colour, position, true);
            player.playerNo = number;
            return player;
        }
    }
}
