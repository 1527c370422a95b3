using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.SceneManagement;

public static class SceneQueue
{
	// To be loaded after current scene. Default is main menu
	public static List<string> toBeLoaded = new List<string>();
}

public class SceneTransitions : MonoBehaviour
{
	/// <summary>
	/// Static, so it stays true only until the first load starts; later visits show the last
	/// character instead of the logo.
	/// </summary>
	public static bool initial = true;
	public TextAsset characterListCSV;
	public Text loadingText;
	public Transform logo;

	void Start()
	{
		EncryptedPlayerPrefs.InitializeKeys();

		if (!initial)
		{
			int character = EncryptedPlayerPrefs.GetInt("lastCharacter", 0);
			var CSV = CSVReader.Read(characterListCSV);
			for ( int i = 0; i < CSV.Count; i++)
			{
				// Rows are matched on the "id" column; with no match, no character, collectible or
				// environment music is set up.
				if((int)CSV[i]["id"] == character)
				{
					string animPrefab = (string)CSV[i]["prefab"];

					var animCharacter = Instantiate(Resources.Load("Characters/" + animPrefab)) as GameObject;
					animCharacter.transform.position = new Vector3(-0.4f,-0.2f,-7);
					animCharacter.transform.rotation = Quaternion.Euler(0, 210, 0);
					// Setting the current CollectibleList in the animation
					CollectibleList.Instance = animCharacter.GetComponent<CollectibleList>();
					// The character prefab must carry a CollectibleList, otherwise Instance is
					// null here.
					Collectible animCollectible = Instantiate(CollectibleList.Instance.typePrefab[ItemType.Expander]);
					animCollectible.transform.position = new Vector3(1.4f, -0.5f, -6);

					Singleton<MusicSource>.Instance.WorldLoaded((string)CSV[i]["environment"]);
					break;
				}
			}
		}
		else
		{
			logo.localScale = Vector3.one * 0.84f;
			logo.localPosition = new Vector3(0, 0.5f, 0);
		}
        // This scene is loaded regardless, so if the scene detects it got called this way, the menu is loaded
        if (SceneQueue.toBeLoaded.Count == 0)
            SceneQueue.toBeLoaded.Add("MainScene");
        StartCoroutine (LoadNewScene ());
	}

	void Update()
	{
		// Alpha ping-pongs between 0 and 1, a full fade in and out every 2 seconds.
		if (!initial)
			loadingText.color = new Color (loadingText.color.r, loadingText.color.g, loadingText.color.b, Mathf.PingPong (Time.time, 1f));
	}

	IEnumerator LoadNewScene()
	{
        // Always wait at least 2 secs
        float minimumTime = Time.unscaledTime + 2f;
        // Unscaled time keeps the minimum wait working even when timeScale is 0.
        while(Time.unscaledTime < minimumTime)
        {
            yield return null;
        }

		List<AsyncOperation> async = new List<AsyncOperation>();

        // Background load every scene after this one
		for( int i = 0; i < SceneQueue.toBeLoaded.Count; i++ )
			async.Add( SceneManager.LoadSceneAsync(SceneQueue.toBeLoaded[i]));
		// Cleared once every load has started, so the next visit to this scene starts empty and
		// falls back to MainScene.
		SceneQueue.toBeLoaded.Clear();

		initial = false;

		while( !async.All(operation => operation.isDone) )
			yield return null;
	}
}
