/*
 * Counts the EU and UK flags collected in a round, shows the counts on two labels and, at game
 * over, shows a message chosen from their difference. Listeners are registered only while the
 * object is enabled. Game start resets the counts, game over picks the message, and both fire the
 * Animator's Switch trigger. Each score update passes the current counts to DataManager, and Start
 * reads the stored totals from it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BrexitPollManager : MonoBehaviour 
{
	public Text labelUK;
	public Text labelEU;
	public Text result;



	[HideInInspector] public int totalAmoutUK;
	[HideInInspector] public int totalAmoutEU;

	[HideInInspector] public int currentPlayUK=0;
	[HideInInspector] public int currentPlayEU=0;

	string EUmax = "Oh God, thanks for keeping GB strong!";
	string EUmore = "Thanks for saving pensioners living in Spain!";
	string Tie = "Time to decide, play another round!";
	string UKmore = "Oh God, thanks for keeping GB free!";
	string UKmax = " Thanks for keeping GB proud!";

	void OnEnable()
	{	
		EventManager.instance.AddListener<Floaties.Events.CollectedItemEvent>(OnItemCollected);
		EventManager.instance.AddListener<Floaties.Events.ScoreUpdateEvent>(OnScoreUpdate);
		EventManager.instance.AddListener<Floaties.Events.GameStartEvent>(OnGameStarted);
		EventManager.instance.AddListener<Floaties.Events.GameOverEvent>(OnGameOver);

	}
	

	void OnDisable()
	{
		EventManager.instance.RemoveListener<Floaties.Events.CollectedItemEvent>(OnItemCollected);
		EventManager.instance.RemoveListener<Floaties.Events.ScoreUpdateEvent>(OnScoreUpdate);
		EventManager.instance.RemoveListener<Floaties.Events.GameStartEvent>(OnGameStarted);
		EventManager.instance.RemoveListener<Floaties.Events.GameOverEvent>(OnGameOver);
	}


	public void Awake()
	{
		// The object switches itself off unless a scene named Land9England is loaded.
		if (!SceneManager.GetSceneByName ("Land9England").IsValid ()) {
			gameObject.SetActive (false);
		}

	}

	// Use this for initialization
	public void Start () 
	{
		totalAmoutUK = Singleton<DataManager>.Instance.brexitUK;
		totalAmoutEU = Singleton<DataManager>.Instance.brexitEU;

		labelUK.text = (totalAmoutUK + currentPlayUK).ToString ();
		labelEU.text = (totalAmoutEU + currentPlayEU).ToString ();
	}


	void OnItemCollected(Floaties.Events.CollectedItemEvent e)
	{
		if (e.collectedItem == ItemType.FlagEU)
		{
			currentPlayEU++;
			// During a round each label shows only this round's count, while Start showed the
			// stored total plus the current count.
			labelEU.text = (currentPlayEU).ToString ();

		} 
		else if (e.collectedItem == ItemType.FlagUK)
		{			
			currentPlayUK++;
			labelUK.text = (currentPlayUK).ToString ();
		}
	}

	void OnScoreUpdate(Floaties.Events.ScoreUpdateEvent e)
	{
		Singleton<DataManager>.Instance.BrexitPollResults (currentPlayUK, currentPlayEU);
	}



	void OnGameStarted(Floaties.Events.GameStartEvent e)
	{
		currentPlayEU = 0;
		currentPlayUK = 0;
		labelEU.text = "0";
		labelUK.text = "0";
		GetComponent<Animator> ().SetTrigger ("Switch");
	}


	void OnGameOver(Floaties.Events.GameOverEvent e)
	{

		DecideResult ();
		GetComponent<Animator> ().SetTrigger("Switch");
	}


	void DecideResult(){

		// The difference is UK minus EU. 4 or more and 2 to 3 favour UK, -1 to 1 is a tie, and -2
		// to -3 and -4 or less favour EU; for example, 5 UK and 2 EU gives 3.
		int difference = currentPlayUK - currentPlayEU;

		if (difference >= 4) {
			result.text = UKmax;
		} else if (difference >= 2) {
			result.text = UKmore;
		} else if (difference >= -1) {
			result.text = Tie;
		} else if (difference >= -3) {
			result.text = EUmore;
		} else {
			result.text = EUmax;
		}
	}


}
