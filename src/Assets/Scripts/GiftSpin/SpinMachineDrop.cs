/*
 * Plays this object's AudioSource and spawns a copy of the coin prefab every 0.05 s for five
 * seconds of unscaled time, each offset up to half a unit along x and given a random rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpinMachineDrop : MonoBehaviour {
	public GameObject coin;
	private AudioSource audioSrc;
	private float duration = 5f;

	public void Start() {
		audioSrc = GetComponent<AudioSource> ();
	}

	public void StartDrop() {
		audioSrc.Play ();
		StartCoroutine(DropCoins ());
	}

	IEnumerator DropCoins() {
		WaitForSeconds wait = new WaitForSeconds(0.05f);
		float timeToAchieve = Time.unscaledTime + duration;

		while (Time.unscaledTime < timeToAchieve) {
			Instantiate (coin, transform.position + new Vector3(Random.value / 2, 0f, 0f), Random.rotation);
			yield return wait;
		}
	}
}
