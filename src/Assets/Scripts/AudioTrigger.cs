/*
 * Plays the attached AudioSource each time another collider enters this object's trigger, and
 * switches the BoxCollider on at start.
 */
using UnityEngine;


public class AudioTrigger : MonoBehaviour {
    
    private AudioSource  audioSrc;

    public void Start() {
        audioSrc = GetComponent<AudioSource>();
        
        GetComponent<BoxCollider>().enabled = true;
    }

    public void OnTriggerEnter(Collider other) {
        audioSrc.Play();
    }
}
