using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : Singleton<TutorialManager>
{
    /// <summary>
    /// Declaration order matters. PlayerManager ends the game only at Finished.
    /// </summary>
    public enum TutorialStage { Start, Items, Items2, Flying, Recolourer, Obstacles, Obstacles2, LifeLost, Death, Finished };

    //Popup parent
    public GameObject popup;
    public GameObject taptocontinue;
    public GameObject reactivationButton;

    //Popup text
    Text tutorialText;

    //Class varibles
    [HideInInspector]
    public TutorialStage tutorialStage;
    int trackItemsCollected;

    bool aboutItemShown;
    bool aboutObstaclesShown;
    bool aboutLifeLostShown;
    bool aboutRecolourerShown;

    //Literally spawns a recolourer for tutorial purposes
    public Obstacle spawnTutorialRecolourer;

    //Enable/Disable
    void OnEnable()
    {
        EventManager.instance.AddListener<Floaties.Events.CollectedItemEvent>(OnItemCollected);
        EventManager.instance.AddListener<Floaties.Events.GameStartEvent>(OnGameStarted);
        EventManager.instance.AddListener<Floaties.Events.LifeLostEvent>(OnLifeLost);
    }

    void OnDisable()
    {
        EventManager.instance.RemoveListener<Floaties.Events.CollectedItemEvent>(OnItemCollected);
        EventManager.instance.RemoveListener<Floaties.Events.GameStartEvent>(OnGameStarted);
        EventManager.instance.RemoveListener<Floaties.Events.LifeLostEvent>(OnLifeLost);
    }

    // Uses the text inside the popup as the popup message box.
    void Start()
    {
        // Uses the first Text found under the popup.
        tutorialText = popup.GetComponentInChildren<Text>();
    }

    // Gets the first tag upwards that isn't "Untagged".
    string GetTag(Transform t)
    {
        // Climbs toward the root. If every transform is untagged, it returns the root's
        // "Untagged".
        if (!t.tag.Equals("Untagged"))
        {
            return t.tag;
        }
        else if (t.parent != null)
        {
            return GetTag(t.parent);
        }
        return t.tag;
    }

    // Gets the Obstacle component upwards and can return null. 
    Obstacle GetObstacleComponentUpwards(Transform t)
    {
        Obstacle component = t.GetComponent<Obstacle>();

        if (component != null)
        {
            return component;
        }
        else if (t.parent != null)
        {
            return GetObstacleComponentUpwards(t.parent);
        }
        return null;
    }

    // Gets obstacle tag first. Then filter down to the first encounter with the Obstacle Type. 
    public void OnTriggerEnter(Collider other)
    {
        // Any tag that contains "Obstacle" qualifies.
        if (GetTag(other.transform).Contains("Obstacle"))
        {
            // Each obstacle type is explained once per tutorial, guarded by its own flag.
            if (GetObstacleComponentUpwards(other.transform).type == ObstacleType.Obstacle && !aboutObstaclesShown)
            {
                aboutObstaclesShown = true;
                tutorialStage = TutorialStage.Obstacles;
                // This popup shows at once, while the recolourer popup waits 0.5 first.
                infoObstacles(0);
            }
            if (GetObstacleComponentUpwards(other.transform).type == ObstacleType.Recolourer && !aboutRecolourerShown)
            {
                aboutRecolourerShown = true;
                tutorialStage = TutorialStage.Recolourer;
                StartCoroutine(infoRecolourer());
            }
        }
    }

    //Start the movement on using the scroll functions on the right UI
    private void OnGameStarted(Floaties.Events.GameStartEvent e)
    {
        StartCoroutine(infoMovement(5f));
    }

    //The item type determines what type of discription the tutorial character should talk about if. 
    //The tutorial currently only checks if it's the general item type.
    private void OnItemCollected(Floaties.Events.CollectedItemEvent e)
    {
        trackItemsCollected++;

        // aboutItemShown is set in Continue, not here. The item text therefore stays pending until
        // the player continues.
        if (e.collectedItem == ItemType.Expander && !aboutItemShown)
        {
            Time.timeScale = 0;
            tutorialStage = TutorialStage.Items;
            tutorialText.text = LocalizationManager.instance.GetWord("t_items1");
            reactivationButton.SetActive(true);
            popup.SetActive(true);
            return;
        }
    }
    //If the currently lose a life and the tutorial hasn't already done the lifelost explanation:
    private void OnLifeLost(Floaties.Events.LifeLostEvent e)
    {
        // The life-lost explanation is shown only once.
        if (!aboutLifeLostShown)
        {
            infoLifeLost();
            return;
        }
    }
    
    //Initiate a movement coroutine for some seconds.
    IEnumerator infoMovement(float seconds)
    {
        // WaitForSeconds uses scaled time, so time spent paused does not count toward the delay.
        yield return new WaitForSeconds(seconds);
        Time.timeScale = 0;
        tutorialText.text = LocalizationManager.instance.GetWord("t_fly");
        reactivationButton.SetActive(true);
        popup.SetActive(true);
    }
    //The explanations for the introduction of an obstacle.
    void infoObstacles(int part)
    {
        if (part == 0)
        {
            tutorialText.text = LocalizationManager.instance.GetWord("t_obstacles1");
        }
        if (part == 1)
        {
            tutorialText.text = LocalizationManager.instance.GetWord("t_obstacles2");
        }
        // Pauses the game until Continue resumes it.
        Time.timeScale = 0;
        reactivationButton.SetActive(true);
        popup.SetActive(true);
    }
    //Whilst on the lifelost, only show these information rewards once. 
    void infoLifeLost()
    {
        tutorialText.text = LocalizationManager.instance.GetWord("t_obstacles3");
        Time.timeScale = 0;

        tutorialStage = TutorialStage.LifeLost;
        reactivationButton.SetActive(true);
        popup.SetActive(true);

        aboutLifeLostShown = true;

        //If the recolourer hasn't been shown yet, the tutorial recolourer is spawned next.
        if (!aboutRecolourerShown)
        {
            FindObjectOfType<CollectibleSpawner>().skipSpawn = true;
            FindObjectOfType<ObstacleSpawner>().spawnTutorialRecolourer = spawnTutorialRecolourer;
        }
    }
    IEnumerator infoRecolourer()
    {
        yield return new WaitForSeconds(0.5f);
        tutorialText.text = LocalizationManager.instance.GetWord("t_changecolour");
        Time.timeScale = 0;
        tutorialStage = TutorialStage.Recolourer;
        reactivationButton.SetActive(true);
        popup.SetActive(true);
    }
    //The finishing stage of the tutorial which:
    //Waits for 2 seconds, shows its popup message box for 5 seconds and doubles the collectible spawn distance.
    IEnumerator infoFinish()
    {
        // Set before the wait, so from here a player death goes straight to game over.
        tutorialStage = TutorialStage.Finished;
        yield return new WaitForSeconds(2f);
        tutorialText.text = LocalizationManager.instance.GetWord("t_end");
        taptocontinue.SetActive(false);
        popup.SetActive(true);
        yield return new WaitForSeconds(5f);
        popup.SetActive(false);

        CollectibleSpawner spawner = FindObjectOfType<CollectibleSpawner>();
        // Doubles both ends of the range. For example, 10 to 20 becomes 20 to 40.
        spawner.distanceRange = new FloatRange(spawner.distanceRange.min * 2, spawner.distanceRange.max * 2);
    }
    //Whilst on a death, write this explanation.
    public void infoDeath()
    {
        StartCoroutine(infoDeathCoroutine());
    }
    IEnumerator infoDeathCoroutine()
    {
        // Waits 1 in game time, then pauses and shows the death message.
        yield return new WaitForSeconds(1f);
        tutorialText.text = LocalizationManager.instance.GetWord("t_death");
        Time.timeScale = 0;
        tutorialStage = TutorialStage.Death;
        reactivationButton.SetActive(true);
        popup.SetActive(true);
    }
    //Continue function for crawling through the information.
    public void Continue()
    {
        // Items and Obstacles each have a second page. A further Continue from Items2 or
        // Obstacles2 falls to default and resumes the game.
        switch (tutorialStage)
        {
            case TutorialStage.Items:
                tutorialText.text = LocalizationManager.instance.GetWord("t_items2");
                tutorialStage = TutorialStage.Items2;
                aboutItemShown = true;
                break;
            case TutorialStage.Obstacles:
                tutorialStage = TutorialStage.Obstacles2;
                infoObstacles(1);
                break;
            case TutorialStage.Recolourer:
                Time.timeScale = 1;
                reactivationButton.SetActive(false);
                popup.SetActive(false);
                StartCoroutine(infoFinish());
                break;
            case TutorialStage.Death:
                Time.timeScale = 1;
                reactivationButton.SetActive(false);
                popup.SetActive(false);
                // Players are revived without invulnerability after a tutorial death.
                FindObjectOfType<PlayerManager>().ReviveAllPlayers(false);
                break;
            default:
                Time.timeScale = 1;
                reactivationButton.SetActive(false);
                popup.SetActive(false);
                break;
        }
    }
}
