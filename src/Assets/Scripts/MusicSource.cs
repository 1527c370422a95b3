/*
 * Persistent music player that picks between a basic and an England track and drives audio mixer
 * snapshots. It listens for game start and game over events to move between mute, low and playing
 * snapshots over two seconds, unless the MusicOff preference is 1. WorldLoaded switches track when
 * the loaded world is or is not the England one, fading the source out and back in through
 * SwitchTrack.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Floaties.Events;

public class MusicSource : Singleton<MusicSource> {

    private enum Track
    {
        Basic,
        England
    };

    public AudioMixerSnapshot musicMute, musicPlaying, musicLow;
    public AudioClip trackBasic, trackEngland;

    private Track trackPlaying;
    private AudioSource source;
    
    void OnEnable()
    {
        EventManager.instance.AddListener<GameStartEvent>(OnGameStarted);
        EventManager.instance.AddListener<GameOverEvent>(OnGameEnded);
    }

    void OnDisable()
    {
        EventManager.instance.RemoveListener<GameStartEvent>(OnGameStarted);
        EventManager.instance.RemoveListener<GameOverEvent>(OnGameEnded);
    }

	void Start () {
        DontDestroyOnLoad(gameObject);
        // A MusicOff value of 1 mutes at once with a zero-length transition.
        bool musicOff = PlayerPrefs.GetInt("MusicOff", 0) == 1;
        if (musicOff)
            musicMute.TransitionTo(0);

        source = GetComponent<AudioSource>();

        EncryptedPlayerPrefs.InitializeKeys();
        int lastCharacter = EncryptedPlayerPrefs.GetInt("lastCharacter", 0);
        
        // Last character IDs 40 through 44 inclusive start the England track; otherwise
        // trackPlaying stays at its default, Basic.
        if (lastCharacter >= 40 && lastCharacter <= 44)
        {
            source.clip = trackEngland;
            source.Play();
            trackPlaying = Track.England;
        }
    }

    public void OnGameStarted(GameStartEvent e)
    {
        bool musicOff = PlayerPrefs.GetInt("MusicOff", 0) == 1;
        if (!musicOff)
        {
            switch (trackPlaying)
            {
                case Track.Basic:
                    // During play the basic track is muted, while the England track is only
                    // lowered.
                    musicMute.TransitionTo(2);
                    break;

                case Track.England:
                    musicLow.TransitionTo(2);
                    break;
            }
        }
    }

    public void OnGameEnded(GameOverEvent e)
    {
        bool musicOff = PlayerPrefs.GetInt("MusicOff", 0) == 1;
        if(!musicOff)
             musicPlaying.TransitionTo(2); 
    }

    public void WorldLoaded()
    {
        // This overload checks whether a scene named Land9England is loaded; the other decides by
        // the world name it is given.
        if (SceneManager.GetSceneByName("Land9England").IsValid())
        {
            if(trackPlaying == Track.Basic)
                StartCoroutine(SwitchTrack(Track.England));
        }
        else
        {
            if (trackPlaying == Track.England)
                StartCoroutine(SwitchTrack(Track.Basic));
        }
    }

    public void WorldLoaded(string worldName)
    {
        if (worldName.Contains("England"))
        {
            if (trackPlaying == Track.Basic)
                StartCoroutine(SwitchTrack(Track.England));
        }
        else
        {
            if (trackPlaying == Track.England)
                StartCoroutine(SwitchTrack(Track.Basic));
        }
    }

    private IEnumerator SwitchTrack(Track t)
    {
        // trackPlaying changes before the fade, so later WorldLoaded calls see the new track and
        // do not start a second switch.
        trackPlaying = t;
        while (source.volume > 0)
        {
            // Fades out at 2 volume per real second, about half a second from full, and back in at
            // 1.5 per second, about two thirds of a second.
            source.volume -= Time.unscaledDeltaTime*2;
            yield return null;
        }

        if (t == Track.England)
            source.clip = trackEngland;
        else
            source.clip = trackBasic;

        source.Play();

        while (source.volume < 1)
        {
            source.volume += Time.unscaledDeltaTime * 1.5f;
            yield return null;
        }
    }
}
