/*
 * Revival offer panel. Outside the tutorial it offers a rewarded video if an ad is ready and a
 * coin payment if the balance is at least 20, freezes time and counts down five seconds. Each path
 * ends by raising RessurectResultEvent and hiding the panel. The result is Die when nothing is
 * offered, in tutorial mode or when time runs out, and Ressurect after a paid or watched revival.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using Floaties.Events;

public class Ressurection : MonoBehaviour {

	public Slider slider;
	public Image background;
	public GameObject panelVideo;
	public GameObject panelCoins;

	/// <summary>
	/// Seconds added to the clock by IncreaseSpeed; two presses end the countdown two seconds
	/// sooner.
	/// </summary>
	float speedUp = 0;

	void OnEnable()
	{
		if ( Config.mode != GameDomain.Tutorial )
		{
			panelVideo.SetActive(Advertisement.IsReady());
			panelCoins.SetActive(CoinManager.Instance.CurrentBalance >= 20);
			
			if ( panelVideo.activeSelf || panelCoins.activeSelf)
			{
				EventSystem.current.SetSelectedGameObject( panelVideo.activeSelf ? panelVideo : panelCoins );
				Time.timeScale = 0;
				
				StartCoroutine(Timer(5));
			}
			else
			{
				EventManager.instance.Raise(new RessurectResultEvent(RessurectState.Die));
				gameObject.SetActive(false);
			}
		}
		else
		{
			EventManager.instance.Raise(new RessurectResultEvent(RessurectState.Die));
			gameObject.SetActive(false);
		}
	}	

	/// <summary>
	/// After a 0.5 s pause the slider counts down from duration; with 5, the blink starts at 3.75 s
	/// and the end comes at 5 s, both in unscaled time because timeScale is 0.
	/// </summary>
	IEnumerator Timer(int duration)
	{
		speedUp = 0;
		float delay = Time.unscaledTime + 0.5f;

		while ( Time.unscaledTime <  delay )
		{
			yield return null;
		}

		slider.maxValue = duration;
		float timeUntilBlink = Time.unscaledTime + duration*3/4f;
		float timeUntilEnd = Time.unscaledTime + duration;
				

		while ( Time.unscaledTime + speedUp < timeUntilBlink)
		{
			slider.value = timeUntilEnd - (Time.unscaledTime + speedUp);
			yield return null;
		}

		GetComponent<Animator>().SetTrigger("Blink");		

		while ( Time.unscaledTime + speedUp < timeUntilEnd)
		{
			slider.value = timeUntilEnd - (Time.unscaledTime + speedUp);
			yield return null;
		}
		
		EventManager.instance.Raise(new RessurectResultEvent(RessurectState.Die));
		gameObject.SetActive(false);
	}
	
	public void IncreaseSpeed()
	{
		speedUp += 1;
	}

	public void RessurectVideo()
	{
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
	}

	public void RessurectCoins()
	{
		CoinManager.Instance.SubstractAmount(20);
		EventManager.instance.Raise(new RessurectResultEvent(RessurectState.Ressurect));
		// Deactivating the object also stops the Timer coroutine, so no Die result follows.
		gameObject.SetActive(false);
	}

	private void HandleShowResult (ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Finished:
				Debug.Log ("The ad was successfully shown.");
				EventManager.instance.Raise(new RessurectResultEvent(RessurectState.Ressurect));
				gameObject.SetActive(false);
				break;
			// A skipped or failed ad only logs, and the countdown keeps running.
			case ShowResult.Skipped:
				Debug.Log ("The ad was skipped before reaching the end.");
				break;
			case ShowResult.Failed:
				Debug.LogError ("The ad failed to be shown.");
				break;
		}
	}
}
