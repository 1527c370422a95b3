using UnityEngine;

public class GrabAudioListener : MonoBehaviour
{
    Transform listener;

    void Start ()
    {
        // Finds one AudioListener once, then moves it onto this object every frame.
        listener = FindObjectOfType<AudioListener>().transform;
    }
	
	// Update is called once per frame
	void Update () 
    {
        listener.position = transform.position;
	}
}
