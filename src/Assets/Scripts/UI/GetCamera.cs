/*
 * On Awake, points this Canvas at Camera.main or at the camera on the object named UICamera, and
 * sets its plane distance.
 */
using UnityEngine;

[RequireComponent(typeof(Canvas))]
public class GetCamera : MonoBehaviour {
	public CameraType type;
	public int distance = 1; 

	void Awake () {
		Canvas c = GetComponent<Canvas>();
		if (type == CameraType.Main) {
			c.worldCamera = Camera.main;
		} else {
			c.worldCamera = GameObject.Find ("UICamera").GetComponent<Camera>();
		}
		c.planeDistance = distance;
	}

	public enum CameraType {Main, UI}
}
