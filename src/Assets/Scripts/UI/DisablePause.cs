/*
 * Makes the pause button unusable while this object is active and usable again once it is
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisablePause : MonoBehaviour {

	public Button pauseButton;

	public void OnDisable () {
		pauseButton.interactable = true;
	}

	public void OnEnable () {
		pauseButton.interactable = false;
	}
}
