/*
 * Shows a character's name and passes its ID and ability to the scene's PlayerInfo, keeping the ID
 * for Play. Play destroys the object pools, stores the ID as lastCharacter, queues MainScene and
 * loads Splash.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Floaties.Events;

public class CharacterUI : MonoBehaviour {
	public Text characterName;
	private PlayerInfo stats;

	public int ID { get;set; }

	void Awake() {
		// Looked up once, so a PlayerInfo must already exist when this object wakes for Show to
		// work.
		stats = FindObjectOfType<PlayerInfo>();
	}

	public void Hide () {
		characterName.gameObject.SetActive(false);
	}

	public void Show (CharacterInfo info) {
		// Play saves this value, so Play before any Show stores the default 0.
		ID=info.ID;
		characterName.text = info.Name;
		characterName.gameObject.SetActive(true);
		stats.GetInfo(info.ID, info.AbilityID);
	}

	public void Play () {
		ObjectPool[] objectPools = FindObjectsOfType<ObjectPool> ();
		for (int i = 0; i < objectPools.Length; i++) {
			Destroy (objectPools[i].gameObject);// remove all objectpool instances
		}
		EncryptedPlayerPrefs.SetInt("lastCharacter", ID);
		SceneQueue.toBeLoaded.Add("MainScene");
		SceneManager.LoadSceneAsync("Splash");
	}
}
