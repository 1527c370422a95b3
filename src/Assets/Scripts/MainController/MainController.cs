/*
 * Sets up the main scene. Awake keeps one static instance, loads the character table from CSV,
 * restores the last chosen character and fills Config.playerPrefabs; in multiplayer it also adds
 * random unlocked opponents, once per run. Start fades in, and LoadAllComponents loads the game
 * scene for the current mode plus the character's environment scene, both additively. Other scenes
 * change the character through SetCharacter and start play through StartGame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class MainController : MonoBehaviour {

    public static MainController instance;

    /// <summary>
    /// Static, so in multiplayer the random opponents are chosen only on the first Awake of a run,
    /// not on every scene reload.
    /// </summary>
    private static bool shouldUpdateRandomPlayers = true;

    public TextAsset characterListCSV;
    public Dictionary<int, CharacterInfo> characterList;
    public GameObject GameElement;

    void Awake()
    {
        // Accesses UnbiasedTime.Instance and sets up the EncryptedPlayerPrefs keys before GetInt
        // below reads lastCharacter.
        UnbiasedTime.Instance.ToString();
        EncryptedPlayerPrefs.InitializeKeys();

        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        FillCharacterInfo();

        // Uses ID 0 when nothing is stored; GetCharacterFromList throws KeyNotFoundException for
        // an ID not in the table.
        int c = EncryptedPlayerPrefs.GetInt("lastCharacter", 0);

        currentCharacter = GetCharacterFromList(c);

        if (Config.mode != GameDomain.Multiplayer) {
            Config.playerPrefabs[0] = currentCharacter.Prefab;
        }

        if (Config.mode == GameDomain.Multiplayer && shouldUpdateRandomPlayers) {
            shouldUpdateRandomPlayers = false;
            Config.playerPrefabs[0] = currentCharacter.Prefab;
            Config.playerPrefabs[1] = GetRandomUnlockedCharacter (Config.playerPrefabs [0]);
            Config.playerPrefabs [2] = GetRandomUnlockedCharacter (Config.playerPrefabs [0], Config.playerPrefabs [1]);
            Config.playerPrefabs [3] = GetRandomUnlockedCharacter (Config.playerPrefabs [0], Config.playerPrefabs [1], Config.playerPrefabs [2]);
        }
    }

    /// <summary>
    /// Visits indexes 0 to Count−1 in randomised order and returns the prefab of the first unlocked
    /// character whose prefab is not in except; if none qualifies, it returns the current
    /// character's prefab. Each index is passed to getCharactersData and also used as a key into
    /// characterList.
    /// </summary>
    string GetRandomUnlockedCharacter(params string[] except) {
        int[] idx = new int[characterList.Count]; // For shuffle
        for (int i = 0; i < idx.Length; i++)
            idx [i] = i;

        int j = 0;
        // Shuffle using Fisher-Yates
        for (int i = 0; i < idx.Length; i++) {
            j = UnityEngine.Random.Range (0, i + 1);
            if (j != i) {
                // Swap values
                idx [i] = idx [j];
                idx [j] = i;
            }
        }

        List<string> dontInclude = new List<string>(except);

        for (int i = 0; i < idx.Length; i++) {
            if (Singleton<DataManager>.Instance.getCharactersData(idx[i]).unlocked) {
                if (!dontInclude.Contains (characterList [idx [i]].Prefab)) {
                    return GetCharacterFromList (Singleton<DataManager>.Instance.getCharactersData (idx [i]).characterId).Prefab;
                }
            }
        }

        return currentCharacter.Prefab; // Fallback to current character, even if it was not found
    }

    void Start()
    {
        var fadeEffect = FindObjectOfType<SceneFadeInOut>();
        fadeEffect.StartCoroutine(fadeEffect.FadeIn(1.0f));
        LoadAllComponents();
    }

    void FillCharacterInfo()
    {
        int id, rarity, ability;
        string name, prefab, env, collecting;

        characterList = new Dictionary<int, CharacterInfo>();

        // Read csv into a dictionary.  Each line in the csv becomes an element in the list.
        var csvData = CSVReader.Read(characterListCSV);

        for (int i = 0; i < csvData.Count; i++)
        {
            id = (int)csvData[i]["id"];
            name = (string)csvData[i]["name"];
            prefab = (string)csvData[i]["prefab"];
            env = (string)csvData[i]["environment"];
            collecting = (string)csvData[i]["collecting"];
            rarity = (int)csvData[i]["rarity"];
            ability = (int)csvData[i]["ability"];

            characterList.Add(id, new CharacterInfo(id, name, prefab, env, collecting, rarity, ability));
        }
    }

    public CharacterInfo GetCharacterFromList(int characterId)
    {
       return characterList[characterId];
    }

    /// <summary>
    /// Puts the new character in all four player slots.
    /// </summary>
    public void SetCharacter(int newCharacterId)
    {
        currentCharacter = GetCharacterFromList(newCharacterId);

        Config.playerPrefabs[0] = currentCharacter.Prefab;
        Config.playerPrefabs[1] = currentCharacter.Prefab;
        Config.playerPrefabs[2] = currentCharacter.Prefab;
        Config.playerPrefabs[3] = currentCharacter.Prefab;
    }

    public CharacterInfo currentCharacter
    {
        get;
        set;
    }

    public void LoadAllComponents()
    {
        if (Config.mode == GameDomain.NotSet)
        {
			// A player with no single-player games yet goes to the tutorial scene; anyone who has
			// played loads the normal game.
			if (Singleton<DataManager> .Instance.statsSingleplayer.gamesPlayed == 0)
            {
				Config.mode = GameDomain.Tutorial;

                SceneManager.LoadSceneAsync("GameTutorial", LoadSceneMode.Additive);
            }
            else
            {
				Config.mode = GameDomain.Singleplayer;
				SceneManager.LoadSceneAsync("Game", LoadSceneMode.Additive);
			}
		}
		else if (Config.mode != GameDomain.Multiplayer) {
			Config.mode = GameDomain.Singleplayer; // Change after the tutorial
			SceneManager.LoadSceneAsync ("Game", LoadSceneMode.Additive);
		}
		else if (Config.mode == GameDomain.Multiplayer) {
			SceneManager.LoadSceneAsync ("GameMultiplayer", LoadSceneMode.Additive);
        }

		// The current character's environment scene loads alongside the game scene, also
		// additively.
		SceneManager.LoadSceneAsync(currentCharacter.Environment, LoadSceneMode.Additive);
    }

    public void StartGame()
    {
		// Start requests are ignored during the first second after the level loads.
		if (Time.timeSinceLevelLoad > 1f) {
			EventManager.instance.Raise(new Floaties.Events.GameStartEvent());
			Singleton<DataManager>.Instance .GamePlayed();
		}
    }

	public void OpenCharacters()
    {
		SceneManager.LoadSceneAsync("CharacterSelectionNew");
	}

	public void OpenCharactersMultiplayer()
	{
		SceneManager.LoadSceneAsync("CharacterSelectionMultiplayer");
	}
}
