/*
 * Runs the gift spin scene. A touch or click on this object's collider picks a prize amount and
 * starts the machine. When the machine reports that the spin has ended, the camera glides to
 * cameraTargetPosition, the coins are credited, the gift is recorded, and the panel and coin drop
 * start. StartSpin disables the collider and the spin button, and nothing in this class enables
 * them again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpinMachineManager : MonoBehaviour {
	public Camera myCamera;
	public Vector3 cameraTargetPosition;
	public SpinMachineDrop dropper;
	public SpinMachine machine;
	public CoinPrizeManager panel;
	public GameObject spinButton;
	public BlinkingLights lights;

	private int amount;

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the machine from calling back into a
	/// disabled manager.
	/// </summary>
	void OnEnable() {
		machine.OnSpinEnded += SpinEnded;
	}

	void OnDisable() {
		machine.OnSpinEnded -= SpinEnded;
	}

	private void SpinEnded() {
		lights.speed = lights.speedSlow;
		StartCoroutine (AfterSpin ());
	}

	IEnumerator AfterSpin() {
		Vector3 initialPosition = myCamera.transform.position;
		float t = 0f;

		while (t < 1f) {
			t += Time.deltaTime;
			myCamera.transform.position = Vector3.Lerp (initialPosition, cameraTargetPosition, t);
			yield return null;
		}

		Singleton<CoinManager>.Instance.AddAmount(amount);
		Singleton<DataManager>.Instance.lastGiftOpened = UnbiasedTime.Instance.UtcNow().Ticks;
		Singleton<DataManager>.Instance.giftsOpened++;

		panel.ShowMoney (amount, Singleton<DataManager>.Instance.giftsOpened);
		dropper.StartDrop ();
	}

	public void StartSpin() {
		lights.speed = lights.speedFast;
		Time.timeScale = 1f;
		spinButton.SetActive (false);
		GetComponent<Collider> ().enabled = false;

		// The first three gifts (giftsOpened 0, 1 or 2) always pay 100, 110 or 120.
		if (Singleton<DataManager>.Instance.giftsOpened <= 2) {
			amount = 100 + Random.Range (0, 3) * 10;
		} else {
			int[] probabilityTiers = {20, 60, 75, 90, 98};
			int[] value = { 50, 75, 125, 150, 200 };

			// percentage is 1–99, and the first tier above it wins: 70 picks 125, while 98 or 99
			// fall through to the last tier, 200. The base then moves by −10, 0, +10 or +20, plus
			// 0–8.
			int percentage = Random.Range (1, 100);

			for (int i = 0; i < probabilityTiers.Length; i++) {
				if (probabilityTiers [i] > percentage || i == probabilityTiers.Length - 1) {
					amount = value [i] + Random.Range (-1, 3) * 10 + Random.Range (0, 9); // So amount is different
					break;
				}
			}
		}

		machine.StartSpin (amount);
	}

	public void BackToMenu()
	{
		SceneQueue.toBeLoaded.Add ("MainScene");
		SceneManager.LoadSceneAsync ("Splash");
	}

	void Update() {
		if (Input.touchCount > 0) {
			for (var i = 0; i < Input.touchCount; ++i) {
				if (Input.GetTouch(i).phase == TouchPhase.Began) {
					RaycastHit hit;
					Physics.Raycast (Camera.main.ScreenPointToRay (Input.GetTouch (i).position), out hit);
					if (hit.collider && hit.collider.gameObject == this.gameObject) {
						StartSpin ();
					}
				}
			}
		} else if (Input.GetMouseButtonDown (0)) {
			RaycastHit hit;
			Physics.Raycast (Camera.main.ScreenPointToRay (Input.mousePosition), out hit);
			if (hit.collider && hit.collider.gameObject == this.gameObject) {
				StartSpin ();
			}
		}
	}
}
