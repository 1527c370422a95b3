/*
 * Tells the shared MusicSource that a world has loaded, as soon as this object awakes.
 */
using UnityEngine;

public class WorldLoadedNotify : MonoBehaviour 
{
	void Awake ()
	{
		Singleton<MusicSource>.Instance.WorldLoaded();
	}
}
