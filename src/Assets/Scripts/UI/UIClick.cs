/*
 * Plays the shared UI click sound through the UIAudio instance.
 */
using UnityEngine;

public class UIClick : MonoBehaviour {
	
	public void SoundClick()
	{
		UIAudio.Instance.PlayClick();
	}
}
