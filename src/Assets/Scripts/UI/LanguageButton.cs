/*
 * Cycles the game language through LocalizationManager's tags on each button press, showing the
 * matching flag. Flag sprites are loaded once from Resources/Flags, keyed by tag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageButton : MonoBehaviour {

	public Image buttonImage;
	Dictionary<string,Sprite> flagsDictionary = new Dictionary<string, Sprite>();

	private int currentIndex;

	void Start () {
		// store the flags in a dictionary, make the current language index
		for (int i = 0; i < LocalizationManager.instance.tags.Count; i++) {
			flagsDictionary[LocalizationManager.instance.tags[i]]=Resources.Load<Sprite>("Flags/"+ LocalizationManager.instance.tags[i]);
			// If no tag matches the current language, currentIndex stays 0.
			if (LocalizationManager.instance.tags[i] == LocalizationManager.instance.GetLang()) {
				currentIndex = i;
			}
		}
		// The current language must be one of the tags, or this dictionary lookup throws.
		buttonImage.sprite = flagsDictionary[LocalizationManager.instance.GetLang()];
	}

	public void NextLanguage () {
		currentIndex++;
		// Wraps around: with three tags, index 2 moves on to 0.
		if (currentIndex >= LocalizationManager.instance.tags.Count) {
			currentIndex=0;
		}
		LocalizationManager.instance.SetLang(LocalizationManager.instance.tags[currentIndex]);
		buttonImage.sprite = flagsDictionary[LocalizationManager.instance.GetLang()];
	}
}
