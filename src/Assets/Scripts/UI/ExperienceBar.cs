/*
 * Animates the current character's experience bar after a run. Start reads the stored exp and
 * level, draws the bar and stars, and below level 5 starts FillBar. FillBar first adds the run's
 * score to DataManager, then counts the bar up one point at a time. Each time a level's threshold
 * is reached it resets the bar, plays that star's animation and switches to the next threshold,
 * stopping at level 5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExperienceBar : MonoBehaviour {
	public Slider slider;
	public Text amount;
	public Image collectedItem;
	public Image[] stars;
	public Color colourActive;
	public Color colourInactive;
	[HideInInspector]public int expAdded;
	private int exp;
	private int level;

	// Use this for initialization
	void Start () {
		expAdded = FindObjectOfType<PlayerManager>().Score; // the run's score becomes experience
		collectedItem.sprite =  Resources.Load<Sprite>("ImageCollectibles/" + MainController.instance.currentCharacter.CollectedItem );	
		exp = Singleton<DataManager>.Instance.getCharactersData(MainController.instance.currentCharacter.ID).exp;
		level = Singleton<DataManager>.Instance.getCharactersData(MainController.instance.currentCharacter.ID).level;

		// Level 5 is the cap, and expNeeded is indexed by the current level, so it is only read
		// below 5.
		if (level < 5) {
			slider.value = exp / (float)Singleton<RPGManager>.Instance.expNeeded[level];
			amount.text = exp + "/" + Singleton<RPGManager>.Instance.expNeeded[level];
		} else {
			slider.value = 1;
			amount.text = LocalizationManager.instance.GetWord ("maxlevel");
		}

		for (int i = 0; i < level; i++) {
			stars[i].color = colourActive;
		}

		// The stars array needs at least five entries.
		for (int i = level; i < 5; i++) {
			stars[i].color = colourInactive;
		}

		if (level < 5) {
			StartCoroutine (FillBar ());
		}
	}
	
	private IEnumerator FillBar () {
		// The experience is stored before the animation, so leaving early still keeps it.
		Singleton<DataManager>.Instance.addEXP (expAdded);

		// Waits one second of unscaled time, so it also runs when Time.timeScale is zero.
		float t = Time.unscaledTime;
		while (Time.unscaledTime < t + 1) {
			yield return null;
		}

		// Example: exp 80, 50 added, threshold 100. The bar counts to 100, resets to 0, n drops to
		// 30, the level rises and the bar counts to 30 against the next threshold.
		int n = exp + expAdded;
		int expNeeded = Singleton<RPGManager>.Instance.expNeeded[level];

		while (exp < n) {
			exp++;
			if (exp >= expNeeded) {
				exp = 0;
				n -= expNeeded;

				if (level < 5) {
					stars [level].GetComponent<Animator> ().enabled = true; // start animation
					level++;
				}
				// Stops here so expNeeded is never indexed at level 5.
				if (level == 5) {
					break;
				}
				expNeeded = Singleton<RPGManager>.Instance.expNeeded[level];
			}
			slider.value = exp / (float)expNeeded;
			amount.text = exp + "/" + expNeeded;
			// One point per 0.05 s, about twenty points a second.
			yield return new WaitForRealSeconds (0.05f);
		}
		if (level < 5) {
			slider.value = exp / (float)expNeeded;
			amount.text = exp + "/" + expNeeded;
		} else {
			slider.value = 1;
			amount.text = LocalizationManager.instance.GetWord ("maxlevel");
		}
	}
}
