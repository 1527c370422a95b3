/*
 * Pause menu panel. PauseMe mutes the sound and music snapshots at once, shows the panel and stops
 * game time. UnpauseMe runs a three-second countdown on unscaled time, then restores sound,
 * restarts the run music, resumes time and hides the panel. Audio changes are skipped for whatever
 * the player has switched off in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Audio;


public class Pause : MonoBehaviour {

	public AudioMixerSnapshot musicMute;
	public AudioMixerSnapshot musicPlaying;
	public AudioMixerSnapshot soundMute;
	public AudioMixerSnapshot soundPlaying;

	public Text countdown;

	/// <summary>
	/// True while a countdown runs, so repeated resume presses do not start parallel countdowns.
	/// </summary>
	bool blocked = false;

	/// <summary>
	/// Uses unscaled time because timeScale is 0 while paused; each label holds until one more
	/// second has passed since t.
	/// </summary>
	IEnumerator Count()
	{
		blocked = true;
		float t = Time.unscaledTime;

		countdown.text = "3";
		while ( Time.unscaledTime < t + 1)
		{
			yield return null;
		}

		countdown.text = "2";
		while ( Time.unscaledTime < t + 2)
		{
			yield return null;
		}

		countdown.text = "1";
		while ( Time.unscaledTime < t + 3)
		{
			yield return null;
		}

		bool soundOff = PlayerPrefs.GetInt("SoundOff", 0) == 1;

		if ( !soundOff )
		{
			soundPlaying.TransitionTo(0.5f);
		}
		Singleton<MusicSource>.Instance.OnGameStarted(null); // the music of a run again

		blocked = false;
		Time.timeScale = 1f;
		countdown.text = "II";
		gameObject.SetActive(false);
	}

	public void PauseMe()
	{

		bool soundOff = PlayerPrefs.GetInt("SoundOff", 0) == 1;
		bool musicOff = PlayerPrefs.GetInt("MusicOff", 0) == 1;

		if ( !soundOff )
		{
			soundMute.TransitionTo(0f);
		}
		if ( !musicOff )
		{
			musicMute.TransitionTo(0f);
		}

		gameObject.SetActive(true);
		Time.timeScale = 0f;
	}

	public void UnpauseMe()
	{
		if ( !blocked )
			StartCoroutine(Count());
	}

	/// <summary>
	/// Restores both snapshots over 0.1 s but leaves timeScale and the panel as they are.
	/// </summary>
	public void BackToMenu()
	{
		bool soundOff = PlayerPrefs.GetInt("SoundOff", 0) == 1;
		bool musicOff = PlayerPrefs.GetInt("MusicOff", 0) == 1;

		if ( !soundOff )
		{
			soundPlaying.TransitionTo(0.1f);
		}
		if ( !musicOff )
		{
			musicPlaying.TransitionTo(0.1f);
		}

	}
}
