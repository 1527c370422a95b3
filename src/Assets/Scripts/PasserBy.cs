/*
 * Gives this object a Rigidbody without gravity and repeatedly sends it leftwards past the camera.
 * After a 5 to 9 second wait it is placed ten units right of the camera at a random height and
 * depth and pushed; five seconds later it is halted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PasserBy : MonoBehaviour {

	public FloatRange heightRange { get; set; }
	public FloatRange distanceRange { get; set; }

	private Rigidbody passer;

	// Use this for initialization
	void Start ()
	{
		passer = gameObject.AddComponent<Rigidbody>();
		passer.useGravity = false;

		StartCoroutine(ActivateAndMove());
	}

	IEnumerator ActivateAndMove()
	{
		while (true)
		{
			yield return new WaitForSeconds(Random.Range(5, 10));
			passer.position = new Vector3(Camera.main.transform.position.x + 10f, heightRange.RandomInRange, distanceRange.RandomInRange);
			// Both bounds are negative, so the impulse always points toward negative x with a
			// strength between 1 and 3.
			passer.AddForce(new Vector3(Random.Range(-1f, -3f), 0f, 0f), ForceMode.Impulse);
			yield return new WaitForSeconds(5f);
			passer.velocity = Vector3.zero;
		}
	}
}
