/*
 * Restores and stores the sound and music mute choices in PlayerPrefs as 1 for off and 0 for on,
 * and applies them by switching audio mixer snapshots. Start reads both stored values, mirrors
 * them onto the optional toggles and jumps straight to the mute snapshot where needed. ToggleSound
 * and ToggleMusic save the new value, fade over half a second and play a UI click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class Settings : MonoBehaviour
{
    public AudioMixerSnapshot musicMute;
    public AudioMixerSnapshot musicPlaying;   
    public AudioMixerSnapshot soundMute;
    public AudioMixerSnapshot soundPlaying;
    public Toggle toggleMusic;
    public Toggle toggleSound;

    [HideInInspector] public bool musicOff;
    [HideInInspector] public bool soundOff;

    void Start()
    {
        soundOff = PlayerPrefs.GetInt("SoundOff", 0)==1;
        if( toggleSound )
            toggleSound.isOn = soundOff;
        // Only the muted case is applied here, so when sound is on the mixer keeps the snapshot it
        // starts with.
        if(soundOff)
            soundMute.TransitionTo(0);

        musicOff = PlayerPrefs.GetInt("MusicOff", 0)==1;
        if( toggleMusic )
            toggleMusic.isOn = musicOff;
        if(musicOff)
            musicMute.TransitionTo(0);

		// The toggle's first persistent onValueChanged listener is enabled for play mode only
		// after isOn has already been set from the stored value.
		if( toggleSound )
			toggleSound.onValueChanged.SetPersistentListenerState (0, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
		if( toggleMusic )
			toggleMusic.onValueChanged.SetPersistentListenerState (0, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
    }
    
    public void ToggleSound(bool isNowOff)
    {
        PlayerPrefs.SetInt("SoundOff", System.Convert.ToInt32(isNowOff));

        if(isNowOff)
            soundMute.TransitionTo(.5f);
        else
            soundPlaying.TransitionTo(.5f);

        soundOff = isNowOff;
        Singleton<UIAudio>.Instance.PlayClick();
    }

    public void ToggleMusic(bool isNowOff)
    {
        PlayerPrefs.SetInt("MusicOff", System.Convert.ToInt32(isNowOff));

        if(isNowOff)
            musicMute.TransitionTo(.5f);
        else
            musicPlaying.TransitionTo(.5f);

        musicOff = isNowOff;
        Singleton<UIAudio>.Instance.PlayClick();
    }
}
