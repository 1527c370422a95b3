/*
 * Animates three number wheels so they come to rest showing the digits of a prize amount.
 * StartSpin plays the handle animation and sound, then starts one coroutine per wheel. The tens
 * wheel starts 0.5 s later and the hundreds wheel 1 s later, so the wheels stop in order. Each
 * wheel eases toward a point 20 degrees past its digit after three full turns, then spends a
 * second settling from 30 degrees back onto the digit. OnSpinEnded is raised only from the
 * hundreds coroutine, half a second after that wheel settles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpinMachine : MonoBehaviour {
	public Transform wheelOnes;
	public Transform wheelTens;
	public Transform wheelHundreds;

	public Animation handle;
	public AudioSource handleAudio;

	private float origY;
	private float origZ;

	/// <summary>
	/// X-axis angle that shows each digit 0–9; neighbouring digits are 36 degrees apart, so the ten
	/// digits fill one full turn.
	/// </summary>
	private int[] rotation = { 344, 308, 272, 236, 200, 164, 128, 92, 56, 20 };
	private int rotations = 3;

	void Start() {
		origY = wheelOnes.localRotation.eulerAngles.y;
		origZ = wheelOnes.localRotation.eulerAngles.z;

		wheelOnes.localRotation = Quaternion.Euler (rotation [0], origY, origZ);
		wheelTens.localRotation = Quaternion.Euler (rotation [0], origY, origZ);
		wheelHundreds.localRotation = Quaternion.Euler (rotation [0], origY, origZ);
	}

	public void StartSpin(int amount) {
		handle.Play ();
		handleAudio.Play ();

		// Example: amount 147 gives ones 7, tens 4 and hundreds 1.
		StartCoroutine(SpinOnes(amount % 100 % 10));
		StartCoroutine(SpinTens(amount / 10 % 10));
		StartCoroutine(SpinHundreds(amount / 100));
	}

	IEnumerator SpinOnes(int v) {
		float from = rotation [0];
		// Example for digit 3: 236 − 1080 + 20 = −824, which is three turns past the digit plus 20
		// degrees of slack that the second loop removes.
		float to = rotation [v] - 360 * rotations + 20;
		float t = 0f;

		// t moves a frame-time fraction of the remaining distance toward 1 each frame and never
		// reaches it, so this loop ends at 0.991 instead.
		while (t < 0.991f) {
			t = Mathf.Lerp (t, 1f, Time.deltaTime); // This is so we move fast at begining and slow at end
			float rot = Mathf.Lerp (from, to, t);
			wheelOnes.localRotation = Quaternion.Euler (rot, origY, origZ);
			yield return null;
		}

		from = rotation [v] - 360 * rotations + 30;
		to = rotation [v] - 360 * rotations;
		t = 0f;

		while (t < 1f) { 
			t += Time.deltaTime;
			float rot = Mathf.Lerp (from, to, t);
			wheelOnes.localRotation = Quaternion.Euler (rot, origY, origZ);
			yield return null;
		}
	}

	IEnumerator SpinTens(int v) {
		yield return new WaitForSeconds (0.5f);
		float from = rotation [0];
		float to = rotation [v] - 360 * rotations + 20;
		float t = 0f;

		while (t < 0.991f) {
			t = Mathf.Lerp (t, 1f, Time.deltaTime); // This is so we move fast at begining and slow at end
			float rot = Mathf.Lerp (from, to, t);
			wheelTens.localRotation = Quaternion.Euler (rot, origY, origZ);
			yield return null;
		}

		from = rotation [v] - 360 * rotations + 30;
		to = rotation [v] - 360 * rotations;
		t = 0f;

		while (t < 1f) {
			t += Time.deltaTime * 2f;
			float rot = Mathf.Lerp (from, to, t);
			wheelTens.localRotation = Quaternion.Euler (rot, origY, origZ);
			yield return null;
		}
	}

	IEnumerator SpinHundreds(int v) {
		yield return new WaitForSeconds (1f);
		float from = rotation [0];
		float to = rotation [v] - 360 * rotations + 20;
		float t = 0f;

		while (t < 0.991f) {
			t = Mathf.Lerp (t, 1f, Time.deltaTime); // This is so we move fast at begining and slow at end
			float rot = Mathf.Lerp (from, to, t);
			wheelHundreds.localRotation = Quaternion.Euler (rot, origY, origZ);
			yield return null;
		}

		from = rotation [v] - 360 * rotations + 30;
		to = rotation [v] - 360 * rotations;
		t = 0f;

		while (t < 1f) {
			t += Time.deltaTime; 
			float rot = Mathf.Lerp (from, to, t);
			wheelHundreds.localRotation = Quaternion.Euler (rot, origY, origZ);
			yield return null;
		}

		yield return new WaitForSeconds (0.5f);
		if (OnSpinEnded != null) {
			OnSpinEnded ();
		}
	}

	public delegate void SpinEndedAction();
	public event SpinEndedAction OnSpinEnded;
}
