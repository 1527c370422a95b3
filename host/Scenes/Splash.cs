/*
 * Builds the first scene in code: a camera, DataManager with the character list, and a looping
 * music source with its mixer snapshots and two tracks. It also adds a social manager and a UI
 * audio source with the click clip. The loading screen is a canvas with a logo and loading text,
 * both handed to SceneTransitions, which also receives the character list.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    static partial class Scenes
    {
        // The Splash scene, as its scene file would hold it.
        public static void Splash()
        {
            Ui.Camera("Main Camera");

            // The persistent managers live from the first scene on (DontDestroyOnLoad; a later copy destroys itself).
            var data = Ui.Make<DataManager>("DataManager");
            data.characterListCSV = Ui.Csv(Host.Game.CharacterList);

            var music = Ui.Make<AudioSource>("MusicSource");
            music.loop = true;
            var musicSource = Ui.Add<MusicSource>(music.gameObject);
            musicSource.musicMute = Ui.Snapshot("MusicMute");
            musicSource.musicPlaying = Ui.Snapshot("MusicPlaying");
            musicSource.musicLow = Ui.Snapshot("MusicLow");
            musicSource.trackBasic = Resources.Load<AudioClip>("Music/Basic");
            musicSource.trackEngland = Resources.Load<AudioClip>("Music/England");
            // The clip is set before Play, so the music starts at once with the basic track. The
            // England track is stored on MusicSource but is not set as the clip here.
            music.clip = musicSource.trackBasic;
            music.Play();

            Ui.Make<SocialManager>("SocialManager");
            var click = Ui.Make<AudioSource>("UIAudio");
            // The click clip is loaded by its Resources path and set on the same object that
            // carries UIAudio.
            click.clip = Resources.Load<AudioClip>("Sounds/Click");
            Ui.Add<UIAudio>(click.gameObject);

            // The loading screen.
            var canvas = Ui.Canvas("Canvas").transform;
            var transitions = Ui.Make<SceneTransitions>("SceneTransitions");
            transitions.characterListCSV = Ui.Csv(Host.Game.CharacterList);
            transitions.logo = Ui.Image("Logo", canvas).transform;
            transitions.loadingText = Ui.Label("Loading", canvas, "Loading...");
        }
    }
}
