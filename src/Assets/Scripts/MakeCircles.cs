/*
 * Orbits this object around its parent's position every frame, and Reset restores the local pose
 * and speed captured in Awake.
 */
using UnityEngine;

public class MakeCircles : MonoBehaviour {

	public float moveSpeed = 3f;

	private Vector3 originalPosition;
	private Quaternion originalRotation;
	private float originalSpeed;

	private void Awake()
	{
		originalPosition = transform.localPosition;
		originalRotation = transform.localRotation;
		originalSpeed = moveSpeed;
	}

	// Update is called once per frame
	void Update () {
		// The step is degrees per frame scaled by timeScale rather than deltaTime, so the orbit
		// rate follows the frame rate and stops at timeScale 0.
		transform.RotateAround(transform.parent.position, -transform.up, moveSpeed * Time.timeScale);
	}

	public void Reset()
	{
		transform.localPosition = originalPosition;
		transform.localRotation = originalRotation;
		moveSpeed = originalSpeed;
	}
}
