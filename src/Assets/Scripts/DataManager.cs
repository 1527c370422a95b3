using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.Analytics;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Manager that holds the save data in the game: characters unlocked, quests done, how much coins the player has, statistics and highscores
/// </summary>
public class DataManager : Singleton<DataManager> 
{
	/// <summary>
	/// Character data are loaded from the .csv file.
	/// </summary>
	public TextAsset characterListCSV;

	// Save data
	/// <summary>
	/// Character data are stored here.
	/// </summary>
	[HideInInspector]
	public List<SaveDataCharacter> charactersData = new List<SaveDataCharacter>(); // Holds the charactersData of all characters

    /// <summary>
    /// Finds the data of a character with a given id. This serves for quicker lookup process.
    /// </summary>
	private Dictionary<int, int> charactersDataLookup = new Dictionary<int, int>(); // Char data registered for their ID

	/// <summary>
	/// The coins balance.
	/// </summary>
	/// <value>The balance.</value>
	public int balance {get; set;}

	/// <summary>
	/// Highscore obtained in singleplayer game (single device)
	/// </summary>
	/// <value>The score single.</value>
	public int scoreSingle {get; set;}

	/// <summary>
	/// Highscore obtained in multiplayer game (up to 5 local players)
	/// </summary>
	/// <value>The score multi.</value>
	public int scoreMulti {get; set;}

	/// <summary>
	/// Overall voting results for UK
	/// </summary>
	/// <value>The brexit U.</value>
	public int brexitUK {get; set;}

	/// <summary>
	/// Overall voting results for EU.
	/// </summary>
	/// <value>The brexit E.</value>
	public int brexitEU {get; set;}

	/// <summary>
	/// Statistics for single player
	/// </summary>
	[HideInInspector]
	public Statistics statsSingleplayer;
	
	/// <summary>
	/// Statistics in single player that will reset per day
	/// </summary>
	[HideInInspector]
	public Statistics statsSingleplayerDaily;

	/// <summary>
	/// Statistics for multiplayer.
	/// </summary>
	[HideInInspector]
	public Statistics statsMultiplayer;
	
	/// <summary>
	/// Statistics in the multiplier, resets each day
	/// </summary>
	[HideInInspector]
	public Statistics statsMultiplayerDaily;

	/// <summary>
	/// Last time a present has been opened.
	/// </summary>
	/// <value>The last gift opened.</value>
	public long lastGiftOpened {get; set;}

	/// <summary>
	/// How many present have been opened.
	/// </summary>
	/// <value>The gifts opened.</value>
	public int giftsOpened {get; set;}

	/// <summary>
	/// Stays false until Load has finished, so a Load that throws never lets OnDisable or a pause
	/// overwrite the existing save file with empty data.
	/// </summary>
	private bool loaded = false;

	/// <summary>
	/// The binary serializer stores members by field name, so renaming or removing a field here
	/// stops existing save files from loading back into it.
	/// </summary>
	[Serializable]
	// The class is serializable because the binary serializer is used
	private class SaveData
	{
		public List<SaveDataCharacter> charactersData;
		public int HighscoreSingleplayer;
		public int HighscoreMultiplayer;
		public int balance;
		public Statistics statsSingleplayer;
		public Statistics statsSingleplayerDaily;
		public Statistics statsMultiplayer;
		public Statistics statsMultiplayerDaily;
		public long lastGiftOpening;
		public int giftsOpened;
		public int brexitPollUK;
		public int brexitPollEU;
	}

	/// <summary>
	/// Restricts the types that may be read from the save file to the save data types.
	/// </summary>
	private sealed class SaveDataBinder : SerializationBinder
	{
		/// <summary>
		/// Only these types may be rebuilt from the file. The list and array entries are needed
		/// because a List&lt;SaveDataCharacter&gt; serializes its backing array.
		/// </summary>
		private static readonly Type[] allowedTypes =
		{
			typeof(SaveData),
			typeof(SaveDataCharacter),
			typeof(Statistics),
			typeof(List<SaveDataCharacter>),
			typeof(SaveDataCharacter[])
		};

		public override Type BindToType(string assemblyName, string typeName)
		{
			// The assembly-qualified lookup returns null for unknown names, and those are rejected
			// the same way as known types outside the list.
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if(type == null || Array.IndexOf(allowedTypes, type) < 0)
			{
				// Throwing here aborts Deserialize, so Load fails before any field is assigned and
				// loaded stays false.
				throw new SerializationException("Unexpected type in save data: " + typeName);
			}
			return type;
		}
	}

	public void Start()
	{
		// Keeps the single save holder alive across scene loads.
		DontDestroyOnLoad(gameObject);
	}

	public void OnEnable()
	{
		// Reset before loading so that a failed Load leaves saving disabled.
		loaded = false;
		// Load Data
		Load();
	}

	public void OnDisable()
	{
		if(loaded)
		{
			Save();
		}
	}

	public void OnApplicationPause(bool pause)
	{
		// Pausing writes the save. Resuming, or pausing before a load, instead re-checks whether
		// the daily statistics belong to another UTC day.
		if(loaded && pause)
		{
			Save();
		} else
		{
			// The file was written at the last pause, so the only change on resume is that a daily
			// block is replaced by fresh Statistics once the date has moved on.
			CheckDate();
		}
	}

	/// <summary>
	/// Serialize stats and save to a file
	/// </summary>
	public void Save() 
	{
			BinaryFormatter bf = new BinaryFormatter();
			FileStream file = File.Create(Path.Combine(Application.persistentDataPath, "SaveData.dat"));
			SaveData data = new SaveData();
			data.charactersData = charactersData;
			data.balance = balance;
			data.HighscoreMultiplayer = scoreMulti;
			data.HighscoreSingleplayer = scoreSingle;
			data.brexitPollEU = brexitEU;
			data.brexitPollUK = brexitUK;
		// Each block is stamped before being copied into SaveData. Statistics is a struct, so the
		// field itself gets the timestamp, and Load compares it to today's UTC date.
		statsSingleplayer.timeOfSave = DateTime.UtcNow.Ticks;
		data.statsSingleplayer = statsSingleplayer;
		statsSingleplayerDaily.timeOfSave = DateTime.UtcNow.Ticks;
		data.statsSingleplayerDaily = statsSingleplayerDaily;
		statsMultiplayer.timeOfSave = DateTime.UtcNow.Ticks;
		data.statsMultiplayer = statsMultiplayer;
		statsMultiplayerDaily.timeOfSave = DateTime.UtcNow.Ticks;
		data.statsMultiplayerDaily = statsMultiplayerDaily;
		data.lastGiftOpening = lastGiftOpened;
		data.giftsOpened = giftsOpened;
		bf.Serialize(file, data);
		file.Close();
	}

    /// <summary>
    /// Loads the save game data stored on the device. If no data are stored, new save is created.
    /// </summary>
	public void Load()
	{
		if(File.Exists(Path.Combine(Application.persistentDataPath, "SaveData.dat"))) 
		{
			BinaryFormatter bf = new BinaryFormatter();
			// Limits the rebuilt object graph to the save types listed in SaveDataBinder.
			bf.Binder = new SaveDataBinder();
			using FileStream file = File.Open(Path.Combine(Application.persistentDataPath, "SaveData.dat"), FileMode.Open);
			SaveData data = bf.Deserialize(file) as SaveData;
			file.Close();
			charactersData = data.charactersData;
			// Rebuilt from scratch so indexes match the loaded list. A duplicate characterId in
			// the file makes Add throw.
			charactersDataLookup.Clear();
			for (int i = 0; i < charactersData.Count; i++)
			{
				charactersDataLookup.Add(charactersData[i].characterId, i);	
			}
			
			List<Dictionary<string, object>> charactersCSV = CSVReader.Read(characterListCSV);
			// Characters are only appended when the CSV lists more than the save holds. New
			// entries start locked and take the next list index.
			if(charactersData.Count < charactersCSV.Count)
			{
				Debug.Log("filling new characters, had " + charactersData.Count + ", new " + charactersCSV.Count);
				for (int i = 0; i < charactersCSV.Count; i++)
				{
					int newID = (int)charactersCSV[i]["id"];
					if(!charactersDataLookup.ContainsKey(newID))
					{
						SaveDataCharacter charData = new SaveDataCharacter(newID);
						charactersData.Add(charData);
						charactersDataLookup.Add(newID, charactersData.Count - 1);
					}
				}
			}

			balance = data.balance;
			scoreMulti = data.HighscoreMultiplayer;
			scoreSingle = data.HighscoreSingleplayer;
			brexitUK = data.brexitPollUK;
			brexitEU = data.brexitPollEU;
			statsSingleplayer = data.statsSingleplayer;
			statsMultiplayer = data.statsMultiplayer;

			// Daily counters survive only if they were saved on the current UTC date. Otherwise
			// they start from zero.
			if(new DateTime(data.statsSingleplayerDaily.timeOfSave).Date == DateTime.UtcNow.Date)
				statsSingleplayerDaily = data.statsSingleplayerDaily;
			else statsSingleplayerDaily = new Statistics();

			if(new DateTime(data.statsMultiplayerDaily.timeOfSave).Date == DateTime.UtcNow.Date)
				statsMultiplayerDaily = data.statsMultiplayerDaily;
			else statsMultiplayerDaily = new Statistics();

			lastGiftOpened = data.lastGiftOpening;
			giftsOpened = data.giftsOpened;
		} else
		{
			// Save data does not exist, fill new
			FillCharacterData();
		}
		loaded = true;
	}

	/// <summary>
	/// Re-reads only the daily blocks from disk. Everything else in memory is left as it is.
	/// </summary>
	public void CheckDate() 
	{
		if(File.Exists(Path.Combine(Application.persistentDataPath, "SaveData.dat"))) 
		{
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder();
			using FileStream file = File.Open(Path.Combine(Application.persistentDataPath, "SaveData.dat"), FileMode.Open);
			SaveData data = bf.Deserialize(file) as SaveData;
			file.Close();

			if(new DateTime(data.statsSingleplayerDaily.timeOfSave).Date == DateTime.UtcNow.Date)
				statsSingleplayerDaily = data.statsSingleplayerDaily;
			else statsSingleplayerDaily = new Statistics();

			if(new DateTime(data.statsMultiplayerDaily.timeOfSave).Date == DateTime.UtcNow.Date)
				statsMultiplayerDaily = data.statsMultiplayerDaily;
			else statsMultiplayerDaily = new Statistics();
		}
	}

	/// <summary>
	/// Gets the characters data of character with particular ID.
	/// </summary>
	/// <returns>The characters data.</returns>
	/// <param name="id">Caracter ID.</param>
	public SaveDataCharacter getCharactersData(int id)
	{
        // An id that was never registered throws KeyNotFoundException, as do the other id lookups
        // below.
        return charactersData[charactersDataLookup[id]];
	}

	/// <summary>
	/// Determines whether this instance has character with the specified unique ID, and unlocks. Unlocking also triggers achievements given boundaries.
	/// </summary>
	/// <returns><c>true</c> if unlock succeded; <c>false</c> if character is already unlocked.</returns>
	/// <param name="newID">The new character ID.</param>
	public bool UnlockCharacter(int newID)
	{
		// Unlocking an unlocked character returns false before the achievements are counted, so
		// each character counts toward them at most once.
		if(charactersData[charactersDataLookup[newID]].unlocked)
		{
			return false;
		} 
		else 
		{
			SocialManager.Instance.IncrementAchievement(GameIds.Achievements.CollectFive, 1);
			SocialManager.Instance.IncrementAchievement(GameIds.Achievements.CollectTwenty, 1);

			charactersData[charactersDataLookup[newID]].unlocked = true;
			return true;
		}
	}

	public void LockCharacter(int id)
	{
		charactersData[charactersDataLookup[id]].unlocked = false;
	}

	/// <summary>
	/// Gets the locked characters.
	/// </summary>
	/// <returns>The locked characters.</returns>
	public List<int> GetLockedCharacters()
	{
		List<int> lockedCharacters = new List<int>();
		for (int i = 0; i < charactersData.Count; i++)
		{
			if(!charactersData[i].unlocked)
				lockedCharacters.Add(charactersData[i].characterId);
		}
		return lockedCharacters;
	}

	/// <summary>
	/// Counts how many unlocked characters there are.
	/// </summary>
	/// <value>The count unlocked characters.</value>
	public int CountUnlockedCharacters
	{
		get{
			// Counts entries in charactersData, which holds every character in the save, locked or
			// not.
			return charactersData.Count(character => character.unlocked);
		}
	}

	/// <summary>
	/// Determines whether there is a character with none played games.
	/// </summary>
	/// <value><c>true</c> if have new character; otherwise, <c>false</c>.</value>
	public bool HaveNewCharacter
	{
		// Unlocked but never played. Locked characters always have zero games, so they are
		// excluded explicitly.
		get{return charactersData.Any(character => character.gamesPlayed == 0 && character.unlocked);}
	}

	/// <summary>
	/// Determines whether there is a character with maxed level.
	/// </summary>
	/// <value><c>true</c> if have maxed level character; otherwise, <c>false</c>.</value>
	public bool HaveMaxedLevelCharacter
	{
		// 5 is the level cap used by addEXP and MaxLevel.
		get{return charactersData.Any(character => character.level == 5);}
	}

	/// <summary>
	/// Determines whether there is a character with maxed quests.
	/// </summary>
	/// <value><c>true</c> if have maxed quests character; otherwise, <c>false</c>.</value>
	public bool HaveMaxedQuestsCharacter
	{
		// 15 is the cap QuestCompleted stops at.
		get{return charactersData.Any(character => character.questsDone == 15);}
	}

	/// <summary>
	/// Adds the EXP to the current character.
	/// 
	/// Calculates the character level upgrade.
	/// </summary>
	/// <param name="exp">Exp.</param>
	public void addEXP(int exp)
	{
		int characterID = MainController.instance.currentCharacter.ID;
		// The threshold is indexed by the current level and re-read after every level-up.
		int expNeeded = RPGManager.Instance.expNeeded[charactersData[charactersDataLookup[characterID]].level];
		charactersData[charactersDataLookup[characterID]].exp += exp;
		// Carries surplus across several levels. For example, with thresholds 100 and 150, adding
		// 280 at level 0 gives level 1, then 180 minus 150 gives level 2 with 30 left.
		while( charactersData[charactersDataLookup[characterID]].exp >= expNeeded)
		{
			charactersData[charactersDataLookup[characterID]].exp -= expNeeded;
			if(charactersData[charactersDataLookup[characterID]].level < 5)
			{
				charactersData[charactersDataLookup[characterID]].level++;
			} 
			// Stops at level 5 and keeps any leftover exp, so no threshold for level 5 is read
			// inside the loop.
			if(charactersData[charactersDataLookup[characterID]].level == 5) 
			{
				SocialManager.Instance.UnlockAchievement(GameIds.Achievements.MaxLevel);
				break;
			}
			expNeeded = RPGManager.Instance.expNeeded[charactersData[charactersDataLookup[characterID]].level];
		}
	}

	/// <summary>
	/// Sets this character max level.
	/// </summary>
	/// <param name="id">Character ID.</param>
	public void MaxLevel(int id)
	{
		charactersData[charactersDataLookup[id]].level = 5;
	}

	/// <summary>
	/// Resets the character level to zero.
	/// </summary>
	/// <param name="id">Character ID.</param>
	public void ResetLevel(int id)
	{
		charactersData[charactersDataLookup[id]].level = 0;
	}

	/// <summary>
	/// Determines the Quest in progress and saves it in character data.
	/// </summary>
	/// <param name="quest">Quest in progress.</param>
	public void setCurrentQuest(int quest)
	{
		int characterID = MainController.instance.currentCharacter.ID;
		charactersData[charactersDataLookup[characterID]].currentQuestID = quest;
	}

	/// <summary>
	/// Fills the character data.
	/// Fill default data.
	/// </summary>
	private void FillCharacterData() {
		Debug.Log ("filling new savedata");
		List<Dictionary<string, object>> charactersCSV = CSVReader.Read(characterListCSV);
		for (int i = 0; i < charactersCSV.Count; i++)
		{
			int id = (int)charactersCSV[i]["id"];
			SaveDataCharacter charData = new SaveDataCharacter(id);
			// Id 0 is the only character unlocked in a new save.
			if(id == 0) //first character
			{
				charData.unlocked = true;
			}
			charactersData.Add(charData);
		}
		// The lookup is built after the whole list is filled. A duplicate id in the CSV makes Add
		// throw.
		for (int i = 0; i < charactersData.Count; i++)
		{
			charactersDataLookup.Add(charactersData[i].characterId, i);
		}
	}

    /// <summary>
    /// A value type, so the stats fields are updated in place, and SaveData receives a copy of them
    /// when saving.
    /// </summary>
    [Serializable]
    public struct Statistics
    {
        public long timeOfSave;
        public int gamesPlayed;
        public int bestScore;
        public int averageScore;
        public int clonesCrashed;
        public int itemsCollected;
        public int questsCompleted;
    }

    /// <summary>
    /// Adds the game played to general and character statistics.
    /// </summary>
    public void GamePlayed()
	{
		// The tutorial counts as singleplayer. Every other mode goes to the multiplayer counters.
		if(Config.mode == GameDomain.Singleplayer || Config.mode == GameDomain.Tutorial)
		{
			statsSingleplayer.gamesPlayed += 1;
			statsSingleplayerDaily.gamesPlayed += 1;
		    string eventName = "GameStarted";
		    Dictionary<string, object> parameters = new Dictionary<string, object>();
            // The level parameter uses the lifetime singleplayer count, so the first counted game
            // is "level1".
            parameters.Add("level", "level" + statsSingleplayer.gamesPlayed);
            parameters.Add("numbeOfCharacters", CountUnlockedCharacters);
            Analytics.CustomEvent(eventName, parameters);
            foreach (var achievement in GameIds.Achievements.IncGameplayRounds)
            {
                SocialManager.Instance.IncrementAchievement(achievement, 1);
            }
        } else
		{
			statsMultiplayer.gamesPlayed += 1;
			statsMultiplayerDaily.gamesPlayed += 1;
		}
		
		// Character game count
		int characterID = MainController.instance.currentCharacter.ID;
		// Requires the current character's id to be registered in the lookup.
		charactersData[charactersDataLookup[characterID]].gamesPlayed++;
	}

    /// <summary>
    /// Adds the game played to selected character statistics.
    /// </summary>
    /// <param name="id">Character ID.</param>
    public void AddPlayedGameToCharacter(int id)
	{
		charactersData[charactersDataLookup[id]].gamesPlayed++;
	}

	/// <summary>
	/// Save the best score achieved in single and multiplayer and sends score to leaderboards.
	/// 
	/// Save the average score as well
	/// </summary>
	/// <param name="score">Player score.</param>
	public void ScoreAchieved (int score)
	{
		if(Config.mode == GameDomain.Singleplayer || Config.mode == GameDomain.Tutorial)
		{
			// Every score reaches the singleplayer leaderboard below, while the local highscores
			// keep only the maximum.
			scoreSingle = Mathf.Max(scoreSingle, score);
			statsSingleplayer.bestScore = Mathf.Max(statsSingleplayer.bestScore, score);
			statsSingleplayerDaily.bestScore = Mathf.Max(statsSingleplayerDaily.bestScore, score);
			// The zero check avoids a division by zero when no game has been counted yet.
			if(statsSingleplayer.gamesPlayed==0)
			{
				statsSingleplayer.averageScore = 0;
			} else
			{
				// Integer division of items collected by games played, so 17 items over 4 games
				// gives 4.
				statsSingleplayer.averageScore = statsSingleplayer.itemsCollected / statsSingleplayer.gamesPlayed;
			}
			
			if(statsSingleplayerDaily.gamesPlayed == 0)
			{
				statsSingleplayerDaily.averageScore = 0;
			} else
			{
				statsSingleplayerDaily.averageScore = statsSingleplayerDaily.itemsCollected / statsSingleplayerDaily.gamesPlayed;
			}

            SocialManager.Instance.PostToLeaderboard(GameIds.LeaderboardId, score);
        } else
		{
			scoreMulti = Mathf.Max(scoreMulti, score);
			statsMultiplayer.bestScore = Mathf.Max(statsMultiplayer.bestScore, score);
			statsMultiplayerDaily.bestScore = Mathf.Max(statsMultiplayerDaily.bestScore, score);
			
			if(statsMultiplayer.gamesPlayed==0)
			{
				statsMultiplayer.averageScore = 0;
			} else
			{
					statsMultiplayer.averageScore = statsMultiplayer.itemsCollected / statsMultiplayer.gamesPlayed;
            }

            if (statsMultiplayerDaily.gamesPlayed == 0)
			{
				statsMultiplayerDaily.averageScore = 0;
			} else
			{
				statsMultiplayerDaily.averageScore = statsMultiplayerDaily.itemsCollected / statsMultiplayerDaily.gamesPlayed;
			}
		}
	}

	/// <summary>
	/// Saves the brexit poll results and sends them to leader boards
	/// </summary>
	/// <param name="UK">Uk.</param>
	/// <param name="EU">Eu.</param>
	public void BrexitPollResults(int UK, int EU)
	{
		// The totals accumulate, and the leaderboards receive the running totals rather than this
		// call's amounts.
		brexitEU += EU;
		brexitUK += UK;
        SocialManager.Instance.PostToLeaderboard(GameIds.LeaderboardFlagsEU, brexitEU);
        SocialManager.Instance.PostToLeaderboard(GameIds.LeaderboardFlagsUK, brexitUK);
	}

	/// <summary>
	/// Adds the quest completed.
	/// </summary>
	public void QuestCompleted()
	{
		// Quests only count in singleplayer or tutorial. Multiplayer completions are ignored here.
		if(Config.mode == GameDomain.Singleplayer || Config.mode == GameDomain.Tutorial)
		{
			statsSingleplayer.questsCompleted ++;
			statsSingleplayerDaily.questsCompleted ++;
			
			int characterID = MainController.instance.currentCharacter.ID;
			// questsDone stops at 15, matching QuestManager's "all quests done" value.
			if(charactersData[charactersDataLookup[characterID]].questsDone < 15)
			{
				charactersData[charactersDataLookup[characterID]].questsDone ++ ;
			}
			// Checked after the cap, so the achievement is requested again on every completion
			// once 15 is reached.
			if(charactersData[charactersDataLookup[characterID]].questsDone == 15)
			{
                SocialManager.Instance.UnlockAchievement(GameIds.Achievements.MaxQuests);
            }
		}
	}

	/// <summary>
	/// Adds the item collected.
	/// </summary>
	public void ItemCollected ()
	{
		if(Config.mode == GameDomain.Singleplayer || Config.mode == GameDomain.Tutorial)
		{
			statsSingleplayer.itemsCollected ++;
			statsSingleplayerDaily.itemsCollected ++;
		} else
		{
			statsMultiplayer.itemsCollected ++;
			statsMultiplayerDaily.itemsCollected ++;
		}
	}

	/// <summary>
	/// Adds player crashed each time one of players crashed
	/// </summary>
	public void PlayerCrashed ()
	{
		if(Config.mode == GameDomain.Singleplayer || Config.mode == GameDomain.Tutorial)
		{
			statsSingleplayer.clonesCrashed ++;
			statsSingleplayerDaily.clonesCrashed ++;
		} else
		{
			statsMultiplayer.clonesCrashed ++;
			statsMultiplayerDaily.clonesCrashed ++;
		}
	}
	
	/// <summary>
	/// Holds the saved progress of a single character.
	/// </summary>
	[Serializable]
	public class SaveDataCharacter
	{
        /// <summary>
        /// ID of the character in the loaded .csv file.
        /// </summary>
		public int characterId;

        /// <summary>
        /// Indicates wether the character is unlocked.
        /// </summary>
        public bool unlocked;

        /// <summary>
        /// The collected experience points of the character.
        /// </summary>
        public int exp;

        /// <summary>
        /// The level of the character.
        /// </summary>
        public int level;

        /// <summary>
        /// The quests done.
        /// </summary>
        public int questsDone;

        /// <summary>
        /// The current quest in progress index.
        /// </summary>
        public int currentQuestID;

        /// <summary>
        /// The games played with this character.
        /// </summary>
        public int gamesPlayed;

        public SaveDataCharacter(int id) {
			characterId = id;
			unlocked = false;
			exp = 0;
			level = 0;
			questsDone = 0;
			// -1 means no quest in progress. QuestManager then assigns a new quest instead of
			// loading one.
			currentQuestID = -1;
			gamesPlayed = 0;
		}
	}
}
