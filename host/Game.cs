/*
 * Runs the game without the Unity editor. Boot resets the engine, points the save folder and the
 * Resources folder at disk, registers every scene builder and the prefabs, then loads Splash and
 * runs its first frames. Command turns one typed line into input changes or UI actions, advances
 * frames, and returns text for the caller. Show returns that text for the show command. Boot and
 * Quit share the quit flag, and both destroy every root object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    // Plays Unity's part: sets the folders, registers the scenes and prefabs, runs frames and typed commands.
    public static class Game
    {
        public const string CharacterList = "Characters";
        /// <summary>
        /// Quit sets this and Boot clears it; Ended also turns true when the engine's QuitRequested
        /// flag is set.
        /// </summary>
        static bool quit;

        public static bool Ended { get { return quit || Engine.QuitRequested; } }

        public static void Boot(string dataDir)
        {
            // Unloading before Reset tears down a previous boot's objects while the runtime still
            // holds them, so their disable handlers run before the runtime's state is cleared.
            Unload();
            Engine.Reset();
            quit = false;
            // Show reads snapshotInForce from both mixers, so they must exist before any scene
            // runs.
            Ui.Mixer = new UnityEngine.Audio.AudioMixer();
            Ui.MusicMixer = new UnityEngine.Audio.AudioMixer();

            // The folder is created first, so the full path names a folder that saving code can
            // write into.
            Directory.CreateDirectory(dataDir);
            Application.persistentDataPath = Path.GetFullPath(dataDir);
            // Must come before the Characters list is loaded below, since Resources reads from
            // this folder.
            Engine.ResourcesFolder = FindResources();

            Engine.RegisterScene("Splash", Scenes.Splash);
            Engine.RegisterScene("MainScene", Scenes.MainScene);
            Engine.RegisterScene("Game", Scenes.Game);
            Engine.RegisterScene("GameTutorial", Scenes.GameTutorial);
            Engine.RegisterScene("GameMultiplayer", Scenes.GameMultiplayer);
            Engine.RegisterScene("CharacterSelectionNew", Scenes.CharacterSelectionNew);
            Engine.RegisterScene("CharacterSelectionMultiplayer", Scenes.CharacterSelectionMultiplayer);
            Engine.RegisterScene("LotteryCharacter", Scenes.LotteryCharacter);
            Engine.RegisterScene("LotteryCoins", Scenes.LotteryCoins);
            // Each distinct environment gets one world scene: rows naming X, X and Y register only
            // X and Y. Each loop pass captures its own world variable, so every builder builds its
            // own world.
            var worlds = CSVReader.Read(Resources.Load<TextAsset>(CharacterList)).Select(row => (string)row["environment"]).Distinct();
            foreach (string world in worlds)
                Engine.RegisterScene(world, () => Scenes.World(world));
            Prefabs.Register();

            SceneManager.LoadScene("Splash");
            Frames(3);
        }

        // The data files: copied beside the program by src/Floaties.csproj, else found in the checkout.
        static string FindResources()
        {
            // Climbs from the program's folder toward the root, trying the three relative paths in
            // order at each level; the first folder found wins, so a copy beside the program beats
            // the checkout.
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                foreach (string path in new[] { "Resources", "Assets/Resources", "src/Assets/Resources" })
                    if (Directory.Exists(Path.Combine(dir.FullName, path)))
                        return Path.Combine(dir.FullName, path);
            // Reached only after the filesystem root has been checked.
            throw new DirectoryNotFoundException("src/Assets/Resources");
        }

        static void Frames(int n)
        {
            for (int i = 0; i < n && !Engine.QuitRequested; i++)
                Engine.Frame();
        }

        /// <summary>
        /// Only malformed arguments are caught. A "wait" with no number gives
        /// IndexOutOfRangeException, and "frames x" gives FormatException. Any other exception
        /// reaches the caller.
        /// </summary>
        public static string Command(string line)
        {
            try
            {
                return Run(line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
            {
                return "bad command: " + line;
            }
        }

        static string Run(string line)
        {
            // Tabs and runs of spaces split alike; a blank line returns "" without running a
            // frame.
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return "";
            // Commands that break out of the switch run this many frames; those that return (hold,
            // show, quit, errors) run none here.
            int frames = 1;
            switch (words[0])
            {
                case "wait":
                    // Seconds become whole frames, rounded up. With Step 1/60, wait 0.5 gives 30
                    // frames and wait 0.001 gives 1. Zero or negative times give at least 1.
                    frames = Math.Max(1, (int)Math.Ceiling(float.Parse(words[1], CultureInfo.InvariantCulture) / Engine.Step));
                    break;
                case "frames":
                    frames = Math.Max(1, int.Parse(words[1]));
                    break;
                case "hold":
                    // Without coordinates the press lands mid-screen. Mouse and touch are both
                    // set, so code reading either one sees it.
                    var position = words.Length > 2
                        ? new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0)
                        : new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
                    Input.SetMousePosition(position);
                    Input.SetMouseButton(0, true);
                    Input.SetTouches(new Touch { fingerId = 0, position = position, phase = TouchPhase.Began });
                    Engine.Frame();
                    // Began lasts exactly one frame. The touch then stays Stationary, with no
                    // extra frames, until release clears it.
                    Input.SetTouches(new Touch { fingerId = 0, position = position, phase = TouchPhase.Stationary });
                    return "";
                case "release":
                    Input.SetMouseButton(0, false);
                    Input.SetTouches();
                    break;
                case "key":
                    // The name may hold spaces (a pad button: key joystick 1 button 0 down).
                    string state = words[words.Length - 1];
                    // The state word counts only after a name: "key up" presses a key named up.
                    // "key Space up" releases KeyCode.Space. A name that is no KeyCode, such as
                    // "joystick 1 button 0", goes to SetButton. Enum.TryParse is case-sensitive
                    // and also takes numbers.
                    bool hasState = words.Length > 2 && (state == "up" || state == "down");
                    bool down = !hasState || state == "down";
                    string name = string.Join(" ", words, 1, words.Length - (hasState ? 2 : 1));
                    KeyCode key;
                    if (Enum.TryParse(name, out key))
                        Input.SetKey(key, down);
                    else
                        Input.SetButton(name, down);
                    break;
                case "axis":
                    // The name may hold spaces (a pad's stick: axis 1_Y axis -1).
                    float value = float.Parse(words[words.Length - 1], CultureInfo.InvariantCulture);
                    // With "axis 1_Y axis -1", every word between the command and the last becomes
                    // the name "1_Y axis".
                    Input.SetAxis(string.Join(" ", words, 1, words.Length - 2), value);
                    break;
                case "joystick":
                    // Takes the raw line so spacing inside the pad name survives; a bare
                    // "joystick" leaves no pads.
                    string pad = line.Trim().Substring("joystick".Length).Trim();
                    Input.SetJoystickNames(pad.Length > 0 ? new[] { pad } : new string[0]);
                    break;
                case "click":
                    // The first matching object wins when several buttons share a name; the
                    // handler runs through Send, so its exception is logged and the command still
                    // returns.
                    var button = Active<Button>().FirstOrDefault(b => b.name == words[1] && b.interactable);
                    if (button == null)
                        return "no active button " + words[1];
                    Send(button.onClick.Invoke);
                    break;
                case "toggle":
                    var toggle = Active<Toggle>().FirstOrDefault(t => t.name == words[1]);
                    if (toggle == null)
                        return "no active toggle " + words[1];
                    // No third word, or "on", turns it on; any other third word turns it off.
                    Send(() => toggle.isOn = words.Length < 3 || words[2] == "on");
                    break;
                case "pause":
                    Engine.ApplicationPause(true);
                    break;
                case "resume":
                    Engine.ApplicationPause(false);
                    break;
                case "show":
                    // Returns at once: show runs no frame.
                    return Show();
                case "quit":
                    Quit();
                    return "bye";
                default:
                    return "unknown command: " + words[0];
            }
            Frames(frames);
            return "";
        }

        // As Unity's event system does, an exception in a handler is logged and the game goes on.
        static void Send(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static IEnumerable<T> Active<T>() where T : Behaviour
        {
            // isActiveAndEnabled drops disabled components and those on inactive objects.
            return UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.isActiveAndEnabled);
        }

        static string Show()
        {
            var text = new StringBuilder();
            var scenes = Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name);
            text.AppendLine("scenes: " + string.Join(", ", scenes));
            foreach (var label in Active<Text>())
                text.AppendLine(label.name + ": " + label.text);
            text.AppendLine("buttons: " + string.Join(", ", Active<Button>().Where(b => b.interactable).Select(b => b.name)));
            // What a player sees and hears, each line only when it lists something.
            Line(text, "flock", Active<Player>().Where(p => p.active && p.character != null).Select(p => p.character.name.Replace("(Clone)", "")));
            Line(text, "debuffs", Active<MyDebuff>().Where(d => d.active).Select(d => d.GetType().Name));
            // Particle systems are filtered only by isPlaying, not by being active.
            Line(text, "effects", UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Where(p => p.isPlaying).Select(p => p.name));
            Line(text, "sounds", Active<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name));
            Line(text, "snapshots", new[] { Ui.Mixer, Ui.MusicMixer }.Where(m => m.snapshotInForce != null).Select(m => m.snapshotInForce.name));
            var selected = UnityEngine.EventSystems.EventSystem.current?.currentSelectedGameObject;
            Line(text, "selected", selected != null ? new[] { selected.name } : new string[0]);
            // Append, not AppendLine: the toggles line always comes last and ends the text without
            // a newline.
            text.Append("toggles: " + string.Join(", ", Active<Toggle>().Select(t => t.name + (t.isOn ? " on" : " off"))));
            return text.ToString();
        }

        static void Line(StringBuilder text, string name, IEnumerable<string> items)
        {
            if (items.Any())
                text.AppendLine(name + ": " + string.Join(", ", items));
        }

        public static void Quit()
        {
            // A second Quit does nothing, so quit handlers and saves run once.
            if (quit)
                return;
            // OnApplicationQuit goes out while the scene still exists; the objects are destroyed
            // only afterwards.
            Engine.ApplicationQuit();
            Unload();
            quit = true;
        }

        // Unloads every object, as the end of the process does (OnDisable saves).
        static void Unload()
        {
            // Only roots are destroyed; each takes its children with it, so no child is destroyed
            // twice.
            foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
                if (t.parent == null)
                    UnityEngine.Object.DestroyImmediate(t.gameObject);
        }
    }
}
