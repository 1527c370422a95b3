using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Floaties.Events;
using UnityEngine;

/// <summary>
/// Manager responsible for assigning and trigger fulfilment of quests
/// </summary>
public class QuestManager : Singleton<QuestManager>
{
    /// <summary>
    /// Particle system that is triggered after player fulfils the quest
    /// </summary>
    public ParticleSystem particles;

    /// <summary>
    /// Sound that is played after player fulfils the quest and gets the coin reward
    /// </summary>
    public AudioSource soundCoins;

    /// <summary>
    /// True only while quest is non-null. Every handler checks this flag before reading quest.
    /// </summary>
    [HideInInspector]
    public bool isQuestAssigned = false;
    
    /// <summary>
    /// Current quest
    /// </summary>
    private Quest quest;

    /// <summary>
    /// The counter for quest to increment/decrement - eg number of collected coins, or survived time
    /// </summary>
    private float counter;

    /// <summary>
    /// Number of quests done by the current character.
    /// </summary>
    [HideInInspector]
    public int questsDone;

    /// <summary>
    /// Id of the active quest, or -1 when none is active.
    /// </summary>
    [HideInInspector]
    public int questInProgress;

    /// <summary>
    /// Dictionary including all quests loaded from the .csv file, grouped by difficulty
    /// </summary>
    private Dictionary<int,List<Quest>> quests; 

    /// <summary>
    /// Last quest ID is temporarily saved to avoid triggering same quest again
    /// </summary>
    private static int lastQuestID = -1; 
	
    /// <summary>
    /// Reference to panel to display the quest
    /// </summary>
    private QuestPanel panel; 

    /// <summary>
    /// Reference to manager for players, so quests can access how many players were/are around
    /// </summary>
    private PlayerManager playerManager; 

    /// <summary>
    /// Quest tutorial prefab that is instantiated first time certain quest type occurs
    /// </summary>
    public GameObject questTutorialPrefab;

    /// <summary>
    /// Quest structure, holding the name of the quest, how much needed to be achieved, a reward and the mechanic how to measure & calculate it and prompt the user with it
    /// </summary>
    public class Quest
    {
        /// <summary>
        /// Difficulty: easy, medium, hard, expert
        /// </summary>
        public int difficulty;

        /// <summary>
        /// Quest index in .csv file
        /// </summary>
        public int ID;

        /// <summary>
        /// Localised text what the quest is about
        /// </summary>
        public string description;

        /// <summary>
        /// The quest related item colour - if the quest is about collecting items
        /// </summary>
        public ItemColour questRelatedItemColour;

        /// <summary>
        /// The quest related player colour - if the quest is about lives - collecting particular colour or with damaged lives
        /// </summary>
        public PlayerColour questRelatedPlayerColour;

        /// <summary>
        /// The mechanic how to measure/count the quest progress
        /// </summary>
        public QuestTask task;

        /// <summary>
        /// How many times/how much needs to be achieved to get the quest done
        /// </summary>
        public int completionAmount;

        /// <summary>
        /// Coins added through CoinManager when the quest is fulfilled.
        /// </summary>
        public int reward;

        public override string ToString()
        {
            return description;
        }
    }

    private void OnEnable()
    {
        EventManager.instance.AddListener<CollectedItemEvent>(OnItemCollected);
        EventManager.instance.AddListener<GameStartEvent>(OnGameStarted);
        EventManager.instance.AddListener<LifeLostEvent>(OnLifeLost);
        EventManager.instance.AddListener<RecolouredEvent>(OnRecolour);
        LocalizationManager.instance.OnChangeLanguage += OnLocalize;
    }

    private void OnDisable()
    {
        EventManager.instance.RemoveListener<CollectedItemEvent>(OnItemCollected);
        EventManager.instance.RemoveListener<GameStartEvent>(OnGameStarted);
        EventManager.instance.RemoveListener<LifeLostEvent>(OnLifeLost);
        EventManager.instance.RemoveListener<RecolouredEvent>(OnRecolour);
        LocalizationManager.instance.OnChangeLanguage -= OnLocalize;
    }

    /// <summary>
    /// Localizes quests that are loaded from the .csv file
    /// </summary>
    private void OnLocalize()
    {
        // Quest texts come from a per-language CSV, so the table is rebuilt on a language change.
        LoadAllQuests();
        if(quest != null)
        {
            // Re-fetches the active quest by id to get its new description without reopening the
            // panel.
            LoadQuest(quest.ID, false);
        }
        if(panel != null && quest != null)
        {
            panel.Localize(quest.description, counter);
        }
    }

    /// <summary>
    /// Shows the tutorial for quests
    /// </summary>
    public void TutorialShowQuest()
    {
        panel = FindObjectOfType<QuestPanel>();
        LoadAllQuests();
        questsDone = DataManager.Instance.getCharactersData(MainController.instance.currentCharacter.ID).questsDone;
        questInProgress = DataManager.Instance.getCharactersData(MainController.instance.currentCharacter.ID).currentQuestID;
        // Same setup as the post-tutorial branch of Start, for starting quests without the
        // tutorial check.
        if (questInProgress == -1 && questsDone < 15) // 15 == all quests done
        {
            AssignQuest();
        }
        else if (questsDone < 15)
        {
            LoadQuest(questInProgress);
        }
        playerManager = FindObjectOfType<PlayerManager>();
        // Need to register when obstacle is overpassed
        if (quest != null && quest.task == QuestTask.EvadeObstacles)
        {
            CountObstacles obstacleCounter = FindObjectOfType<CountObstacles>();
            // Obstacle progress arrives only through this callback, so it is hooked up only for
            // EvadeObstacles quests.
            obstacleCounter.ObstaclePassed = ObstaclePassed;
        }
    }

    public void Start()
    {
        if(Config.mode == GameDomain.Singleplayer) // Quests can be played only in Singleplayer mode
        {
            // PlayerPrefs flag, so the quest tutorial appears at most once per device.
            int tutorialShown = PlayerPrefs.GetInt("TQuest", 0);
            if (tutorialShown == 0)// unwatched Quest tutorial
            {
                // The tutorial appears only after 3 singleplayer games and a best score of 20.
                // That run starts no quest.
                if (DataManager.Instance.statsSingleplayer.gamesPlayed >= 3 && DataManager.Instance.statsSingleplayer.bestScore >= 20)
                {
                    Instantiate(questTutorialPrefab);
                    PlayerPrefs.SetInt("TQuest", 1);
                }
            } else // Tutorial watched
            {
                panel = FindObjectOfType<QuestPanel>();
                LoadAllQuests();
                questsDone = DataManager.Instance.getCharactersData(MainController.instance.currentCharacter.ID).questsDone;
                questInProgress = DataManager.Instance.getCharactersData(MainController.instance.currentCharacter.ID).currentQuestID;
                if (questInProgress == -1 && questsDone < 15) // 15 == all quests done
                {
                    AssignQuest();
                }
                else if (questsDone < 15)
                {
                    LoadQuest(questInProgress);
                }
                playerManager = FindObjectOfType<PlayerManager>();
                // Need to register when obstacle is overpassed
                if (quest != null && quest.task == QuestTask.EvadeObstacles)
                {
                    CountObstacles obstacleCounter = FindObjectOfType<CountObstacles>();
                    obstacleCounter.ObstaclePassed = ObstaclePassed;
                }
            }
        }
    }

    public void Update()
    {
        // OneManShow counts seconds while exactly one player remains. Any other player count
        // resets progress to zero.
        if (isQuestAssigned && quest.task == QuestTask.OneManShow)
        {
            if (playerManager.currentNumberOfPlayers == 1)
            {
                counter += Time.deltaTime;
                panel.UpdateAmount(counter);
                CheckFulfilled();
            } else
            {
                counter = 0f;
                panel.UpdateAmount(counter);
            }
        }
    }

    /// <summary>
    /// One obstacles is passed, increase counter.
    /// </summary>
    private void ObstaclePassed()
    {
        counter++;
        panel.UpdateAmount(counter);
        if (CheckFulfilled())
        {
            CountObstacles obstacleCounter = FindObjectOfType<CountObstacles>();
            // Unhooked after completion because quest is now null, and a later obstacle would
            // otherwise read it.
            obstacleCounter.ObstaclePassed = null;
        }
    }

    /// <summary>
    /// Randomly takes quest from the dictionary, according to dificulty and user achievements, and assignes it to the player.
    /// </summary>
    private void AssignQuest()
    {
        quest = GetQuest();
        // Persisted so the same quest resumes in the next run.
        DataManager.Instance.setCurrentQuest(quest.ID);
        questInProgress = quest.ID;
        isQuestAssigned = true;
        if (panel == null)
        {
            panel = FindObjectOfType<QuestPanel>();
        }
        panel.Open(quest.description, counter, quest.completionAmount);
    }

    /// <summary>
    /// Loads the particular quest by id, eg from the savefile
    /// </summary>
    /// <param name="id">Quest ID</param>
    /// <param name="openPanel">Panel to display the quest - was closed from last game run does not need to open</param>
    private void LoadQuest(int id, bool openPanel = true)
    {
        // The bucket comes from the count of completed quests: 0 to 4 gives 0, 5 to 9 gives 1, and
        // 10 to 14 gives 2.
        int diff = questsDone / 5;
        // Single throws unless the saved id occurs exactly once in that bucket.
        quest = quests[diff].Single(x => x.ID == id);
        questInProgress = quest.ID;
        isQuestAssigned = true;
        if (panel == null)
        {
            panel = FindObjectOfType<QuestPanel>();
        }
        if (openPanel)
        {
            panel.Open(quest.description, counter, quest.completionAmount);
        }
    }

    /// <summary>
    /// Triggers the counting mechanics after player collects item
    /// Runs CheckFulfilled method after each collect
    /// </summary>
    /// <param name="e">event</param>
    private void OnItemCollected(CollectedItemEvent e)
    {
        if (isQuestAssigned)
        {
            if (quest.task == QuestTask.CollectCoins && e.collectedItem == ItemType.Coin)
            {
                counter++;
                panel.UpdateAmount(counter);
            }
            else if (quest.task == QuestTask.CollectItems && e.collectedItem == ItemType.Expander)
            {
                // Undefined colour means any expander counts.
                if (quest.questRelatedItemColour == ItemColour.Undefined)
                {
                    counter++;
                    panel.UpdateAmount(counter);
                }
                else if (quest.questRelatedItemColour == e.collectedColour)
                {
                    counter++;
                    panel.UpdateAmount(counter);
                }
            }
            CheckFulfilled();
        }
    }

    /// <summary>
    /// When game started
    /// Runs QuestTimer mechanic
    /// </summary>
    /// <param name="e">event</param>
    private void OnGameStarted(GameStartEvent e)
    {
        if (isQuestAssigned)
        {
            if(panel == null)
            {
                panel = FindObjectOfType<QuestPanel>();
            }
            panel.Minimize();
            // Progress is per run. The counter is never saved, so every game starts the quest from
            // zero.
            counter = 0;
            panel.UpdateAmount(counter);
            if (quest.task == QuestTask.NoCrash || quest.task == QuestTask.Survive)
            {
                // Time-based tasks are completed by QuestTimer through SetFulfilled, not by
                // CheckFulfilled.
                StartCoroutine(QuestTimer());
            }
        }
    }

    /// <summary>
    /// When a player loses a life
    /// </summary>
    /// <param name="e">event</param>
    private void OnLifeLost(LifeLostEvent e)
    {
	    if (isQuestAssigned)
	    {
	        if(quest.task == QuestTask.CrashIntoPlayer)
	        {
	            if(quest.questRelatedPlayerColour == PlayerColour.Undefined)
	            {
	                counter++;
	                panel.UpdateAmount(counter);
	            }
	            else if(quest.questRelatedPlayerColour == e.colour)
	            {
	                counter++;
	                panel.UpdateAmount(counter);
	            }
	            CheckFulfilled();
	        }
	        else if (quest.task == QuestTask.NoCrash)
	        {
	            // A lost life restarts NoCrash progress. The running timer keeps counting from
	            // zero.
	            counter = 0;
	            panel.UpdateAmount(counter);
	        } else if (quest.task == QuestTask.EvadeObstacles)
	        {
	            counter = 0;
	            panel.UpdateAmount(counter);
	        }
	    }
    }

    /// <summary>
    /// Triggered when player picks up item that recolours the player
    /// </summary>
    /// <param name="e">event</param>
    private void OnRecolour(RecolouredEvent e)
    {
        if (isQuestAssigned && quest.task == QuestTask.Colorize)
        {
            counter++;
            panel.UpdateAmount(counter);
            CheckFulfilled();
        }
    }

    /// <summary>
    /// Coroutine that counts amount of time and displays the time in the quest panel
    /// </summary>
    /// <returns>Timer functionality</returns>
    private IEnumerator QuestTimer()
    {
        // Counts in tenths of a second, so a completion amount of 30 takes about 300 ticks.
        float step = 0.1f;
        counter = 0;
        WaitForSeconds wait = new WaitForSeconds(step);
        while (counter < quest.completionAmount)
        {
            yield return wait;
            counter += step;
            panel.UpdateAmount(counter);
        }
        // Reached only after the counter passes the target, so completion needs no further check.
        SetFulfilled();
    }

    /// <summary>
    /// Checks if quest was fulfilled and triggers reward functions and clears saved quest for next one.
    /// </summary>
    /// <returns>true if the quest was completed</returns>
    private bool CheckFulfilled()
    {
        if (counter >= quest.completionAmount)
        {
            DataManager.Instance.QuestCompleted();
            CoinManager.Instance.AddAmount(quest.reward);
            questsDone++;
            questInProgress = -1;
            // Recorded before quest is cleared so GetQuest can avoid offering it again.
            lastQuestID = quest.ID;
            // Clearing the saved quest makes the next Start assign a new quest instead of
            // reloading this one.
            DataManager.Instance.setCurrentQuest(-1);
            particles.Play();
            soundCoins.Play();
            panel.Close();
            counter = 0;
            // Cleared last, and after this all handlers ignore events until a new quest is
            // assigned.
            isQuestAssigned = false;
            quest = null;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Triggered when there is a need to trigger rewards, quest panel close and assigning new one.
    /// </summary>
    private void SetFulfilled()
    {
        DataManager.Instance.QuestCompleted();
        CoinManager.Instance.AddAmount(quest.reward);
        questsDone++;
        questInProgress = -1;
        lastQuestID = quest.ID;
        DataManager.Instance.setCurrentQuest(-1);
        particles.Play();
        soundCoins.Play();
        panel.Close();
        counter = 0;
        isQuestAssigned = false;
        quest = null;
    }

    /// <summary>
    /// Loads all quests in the .csv file
    /// </summary>
    private void LoadAllQuests()
    {
        // The file name depends on the current language, for example Quests/Quests_ plus the
        // GetLang result.
        TextAsset CSV = Resources.Load<TextAsset>("Quests/Quests_" + LocalizationManager.instance.GetLang());
        List<Dictionary<string, object>> questsCSV = CSVReader.Read(CSV);
        quests = new Dictionary<int, List<Quest>>();
        // Four difficulty buckets, 0 to 3. A CSV difficulty outside that range makes the lookup
        // throw.
        quests.Add(0, new List<Quest>());
        quests.Add(1, new List<Quest>());
        quests.Add(2, new List<Quest>());
        quests.Add(3, new List<Quest>());
        for (int i = 0; i < questsCSV.Count; i++)
        {
            Quest quest = new Quest();
            quest.ID = (int)questsCSV[i]["ID"];
            quest.difficulty = (int)questsCSV[i]["difficulty"];
            quest.task = (QuestTask)Enum.Parse(typeof(QuestTask), (string)questsCSV[i]["task"]);
            quest.completionAmount = (int)questsCSV[i]["X"];
            quest.reward = (int)questsCSV[i]["reward"];
            // "#" in the description is replaced by the target amount, so "Collect # coins" with X
            // 10 reads "Collect 10 coins".
            quest.description = ((string)questsCSV[i]["description"]).Replace("#", quest.completionAmount.ToString());
            // The colour column is read only for these two tasks. Other tasks keep the enums'
            // default values.
            if (quest.task == QuestTask.CollectItems)
            {
                quest.questRelatedItemColour = (ItemColour)Enum.Parse(typeof(ItemColour), (string)questsCSV[i]["colour"]);
                quest.questRelatedPlayerColour = PlayerColour.Undefined;
            }
            if (quest.task == QuestTask.CrashIntoPlayer)
            {
                quest.questRelatedItemColour = ItemColour.Undefined;
                quest.questRelatedPlayerColour = (PlayerColour)Enum.Parse(typeof(PlayerColour), (string)questsCSV[i]["colour"]);
            }
            quests[quest.difficulty].Add(quest);
        }
    }

    /// <summary>
    /// Randomly gets new quest basing on the difficulty, that is calculated from achieved quests, and avodies last quest, so it's not triggered again.
    /// </summary>
    /// <returns>New quest from the dictionary</returns>
    public Quest GetQuest()
    {
        int diff = questsDone / 5;
        // When the last quest is not in this bucket, FindIndex gives -1 and no index is excluded.
        int id = RandomRangeExcept(0, quests[diff].Count, quests[diff].FindIndex(q => q.ID == lastQuestID));
        return quests[diff][id];
    }

    /// <summary>
    /// Takes random in certain range, but prevents it to be equal to the id given
    /// </summary>
    /// <param name="min">minimum</param>
    /// <param name="max">maximum</param>
    /// <param name="except">Value to except</param>
    /// <returns>random value</returns>
    private int RandomRangeExcept(int min, int max, int except)
    {
        // The integer overload excludes max, so the result lies from min to max-1.
        int result = UnityEngine.Random.Range(min, max);
        if (result == except)
	    {
		    // Steps to the next index and wraps, so with max 5 an excluded 4 becomes 0.
		    result = (result + 1) % max;//get a different value in range
        }
        return result;
    }
}
