/*
 * Builds Unity scene objects from code. Obj makes a GameObject, parents it and adds the given
 * component types. Make calls Obj and adds one component, and every component builder goes through
 * Make before setting that component up. Mixer and MusicMixer are static and are read by Snapshot,
 * so they must be set before any snapshot is looked up.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    // Helpers for building scene objects in code. Listeners are added as persistent ones: the wiring a scene file holds.
    static class Ui
    {
        public static GameObject Obj(string name, Transform parent = null, params System.Type[] components)
        {
            var go = new GameObject(name);
            // Passing false for worldPositionStays keeps the new object's local position at zero,
            // so it sits at its parent's origin rather than at the world origin.
            if (parent != null)
                go.transform.SetParent(parent, false);
            // With no types given, components is an empty array and the object holds only its
            // Transform.
            foreach (var type in components)
                go.AddComponent(type);
            return go;
        }

        public static T Add<T>(GameObject go) where T : Component
        {
            return go.AddComponent<T>();
        }

        // A new object named name (under parent) holding a T.
        public static T Make<T>(string name, Transform parent = null) where T : Component
        {
            return Obj(name, parent).AddComponent<T>();
        }

        public static Text Label(string name, Transform parent, string text = "")
        {
            var label = Make<Text>(name, parent);
            label.text = text;
            return label;
        }

        public static Image Image(string name, Transform parent)
        {
            return Make<Image>(name, parent);
        }

        public static Button Button(string name, Transform parent, UnityAction onClick = null)
        {
            var button = Make<Button>(name, parent);
            if (onClick != null)
                button.onClick.AddPersistentListener(onClick);
            return button;
        }

        public static Toggle Toggle(string name, Transform parent, bool isOn, UnityAction<bool> onChange = null, UnityEventCallState state = UnityEventCallState.RuntimeOnly)
        {
            var toggle = Make<Toggle>(name, parent);
            // isOn is set before onChange is attached, so the starting value does not invoke the
            // callback.
            toggle.isOn = isOn;
            if (onChange != null)
                toggle.onValueChanged.AddPersistentListener(onChange, state);
            return toggle;
        }

        public static Canvas Canvas(string name, Transform parent = null)
        {
            return Make<Canvas>(name, parent);
        }

        // The scene's camera: tagged MainCamera, with the audio listener.
        public static Camera Camera(string name, Transform parent = null)
        {
            var camera = Make<Camera>(name, parent);
            camera.tag = "MainCamera";
            camera.gameObject.AddComponent<AudioListener>();
            // Ten units back on z and looking along its default forward (+z), it sees objects
            // placed at z = 0.
            camera.transform.position = new Vector3(0, 0, -10);
            return camera;
        }

        // The game's audio mixers, assets shared by every scene (Game.Boot makes new ones): sound, and music apart.
        public static AudioMixer Mixer, MusicMixer;

        public static AudioMixerSnapshot Snapshot(string name)
        {
            // The prefix picks the mixer: a name such as "MusicMenu" is searched in MusicMixer,
            // and any name not starting with "Music" is searched in Mixer.
            return (name.StartsWith("Music") ? MusicMixer : Mixer).FindSnapshot(name);
        }

        public static TextAsset Csv(string path)
        {
            return Resources.Load<TextAsset>(path);
        }
    }
}
