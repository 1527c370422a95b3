/*
 * Decides whether the free coin gift can be claimed and drives its button and label. The wait
 * grows with the number of gifts already opened and is measured from the last opening, read from
 * DataManager. If the gift is not yet due, a coroutine counts the seconds down on the label and
 * unlocks the button at zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class CoinGift : MonoBehaviour {

	public Button button;
	public Text text;

	private bool available;
	private long lastOpened;
	private int remaining;
	private int waitSeconds;

	public bool IsAvailable(){
		
		// Wait by gifts opened: 0 → none, 1 → 5 min, 2 → 30 min, 3 → 1 h, 4 → 3 h, 5 or more → 6
		// h.
		switch (Singleton<DataManager>.Instance.giftsOpened) {
		case 0:
			waitSeconds = 0;
			break;

		case 1:
			waitSeconds = 300;
			break;

		case 2:
			waitSeconds = 1800;
			break;

		case 3:
			waitSeconds = 3600;
			break;

		case 4:
			waitSeconds = 10800;
			break;

		default:
			waitSeconds = 21600;
			break;
		}

		lastOpened = Singleton<DataManager>.Instance.lastGiftOpened;
		// A stored 0 means no gift was ever opened, so it counts as one day ago, longer than any
		// wait, and the gift is due.
		lastOpened = Singleton<DataManager>.Instance.lastGiftOpened == 0 ? UnbiasedTime.Instance.UtcNow().AddDays(-1).Ticks : Singleton<DataManager>.Instance.lastGiftOpened;
        
		TimeSpan timeSinceLastOpened = UnbiasedTime.Instance.UtcNow() - new DateTime (lastOpened);
        TimeSpan timeRemaining = new TimeSpan(0,0, waitSeconds) - timeSinceLastOpened;
        // Seconds still to wait. With a 1800 s wait and 600 s elapsed this gives 1200, so the gift
        // is not available.
        remaining = Convert.ToInt32(timeRemaining.TotalSeconds);

        // Only a strictly negative value counts here; at exactly 0 the coroutine below unlocks the
        // button at once.
        available = remaining < 0;

        if (available) {
            button.interactable = true;
            text.text = LocalizationManager.instance.GetWord ("freecoins");
			GetComponent<Animator> ().SetTrigger ("Blink");
        }
        else {
            button.interactable = false;
            StartCoroutine(UpdateLabel());
        }

		return available;
	}

	private IEnumerator UpdateLabel() {

		while (remaining > 0) {
			text.text = getTimerText();

			yield return new WaitForRealSeconds(1);
			// Ticks down once per second rather than re-reading the clock.
			remaining--;
		}

		button.interactable = true;
		text.text = LocalizationManager.instance.GetWord ("freecoins");
		GetComponent<Animator> ().SetTrigger ("Blink");
	}

	private string getTimerText()
	{
        // With remaining 3725 and a 10800 s wait this shows 1 h 2 min 5 s; the "nextgift" text
        // takes hours, minutes and seconds as format arguments 0, 1 and 2.
        float time = remaining % waitSeconds;
		int hours = (int)(time / 3600);
		int minutes = (int)(time / 60 % 60);
		int seconds = (int) (time % 60);

		return string.Format(LocalizationManager.instance.GetWord ("nextgift"),hours,minutes,seconds);
	}
}
