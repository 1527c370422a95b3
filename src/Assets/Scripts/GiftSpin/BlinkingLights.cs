/*
 * Turns on the entries of lights one at a time in an endless loop, each for 1/speed seconds; speed
 * starts at speedSlow and other code may raise it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlinkingLights : MonoBehaviour {
	public GameObject[] lights;
	public float speedSlow = 1f;
	public float speedFast = 5f;

    public float speed { get; set; }

	void Start () {
		Time.timeScale = 1f;
		speed = speedSlow;
		StartCoroutine (Blink ());
	}

	IEnumerator Blink() {
		int i = 0;
		while (true) {
            lights[i].SetActive (true);

			yield return new WaitForSeconds (1f / speed);

			lights [i].SetActive (false);
			i = (i + 1) % lights.Length;
		}
	}
}
