/*
 * Plays a random clip through its AudioSource when Talk is called. It registers itself with a
 * RandomTalkManager found at Start and deregisters on destroy; if no manager is found at Start, it
 * speaks only when called directly.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class RandomTalk : MonoBehaviour {

	public AudioClip[] sounds;

	private AudioSource source;

	// Use this for initialization
	void Start ()
	{
		source = GetComponent<AudioSource>();

		RandomTalkManager manager = FindObjectOfType<RandomTalkManager>();
		if(manager != null)
		{
			manager.Register(this);
		}
	}

	public void OnDestroy()
	{
		RandomTalkManager manager = FindObjectOfType<RandomTalkManager>();
		if (manager != null)
		{
			manager.Deregister(this);
		}
	}

	public void Talk()
	{
		// sounds must hold at least one clip; the integer Random.Range excludes its upper bound,
		// so every clip can be picked.
		source.PlayOneShot(sounds[Random.Range(0, sounds.Length)]);
	}
}
