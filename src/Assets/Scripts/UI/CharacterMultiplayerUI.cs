/*
 * Holds the character ID of a multiplayer selection entry. Play destroys every ObjectPool object,
 * saves that ID under lastCharacter, queues MainScene and then loads Splash.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Floaties.Events;

public class CharacterMultiplayerUI : MonoBehaviour {

	public int ID { get;set; }

	public void UpdateID(int id){
		ID=id;
	}

	public void Play () {
		ObjectPool[] objectPools = FindObjectsOfType<ObjectPool> ();
		for (int i = 0; i < objectPools.Length; i++) {
			Destroy (objectPools[i].gameObject);// remove all objectpool instances
		}
		// The ID saved here is the one last passed to UpdateID, or 0 if UpdateID was never called.
		EncryptedPlayerPrefs.SetInt("lastCharacter", ID);
		// MainScene is added to SceneQueue.toBeLoaded before Splash starts loading.
		SceneQueue.toBeLoaded.Add("MainScene");
		SceneManager.LoadSceneAsync("Splash");
	}
}
