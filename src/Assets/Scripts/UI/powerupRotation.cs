/*
 * Spins the object 120 degrees per second on every axis; unscaled keeps it spinning while paused.
 */
using UnityEngine;

public class powerupRotation : MonoBehaviour {

	public bool unscaled;

	void LateUpdate()
	{
		if ( unscaled )
		{
			transform.Rotate(Time.unscaledDeltaTime*120,Time.unscaledDeltaTime*120,Time.unscaledDeltaTime*120);
		}
		else
		{
			transform.Rotate(Time.deltaTime*120,Time.deltaTime*120,Time.deltaTime*120);
		}
	}
}
