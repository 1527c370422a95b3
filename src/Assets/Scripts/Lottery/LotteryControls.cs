/*
 * Drives the character lottery. Spin charges the spin price, picks a rarity tier from
 * probabilityTiers and triggers the wheel animation. LateUpdate watches the animator and asks the
 * gift to show the tier once the wheel's state finishes. PrizeManager.GetPrize then calls
 * InstantiatePrize, which Start installs as its callback. InstantiatePrize draws a character of
 * that tier and places its model in prizeSlot. It then either unlocks the character or offers
 * coins through RecyclePrize. The drawn character and its ID are used for sharing and by
 * PlayWithNewCharacter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.IO;

public class LotteryControls : MonoBehaviour {
	public TextAsset characterListCSV;
	/// <summary>
	/// Outer index is rarity 0–4, matching the PrizeTier cast; each inner list holds that rarity's
	/// rows from the CSV.
	/// </summary>
	List<List<CharacterInfo>> characterList;

	public Animator wheelAnimator;
	public string animatorTrigger;
	public string animatorInt;

	public PrizeManager panelPrize;
	public CharacterGift gift;
	public Transform prizeSlot;

	public Button recycleButton;
	public Button playButton;
	public Button shareButton;
	public Button spinButton;
	public Button backButton;

	public ParticleSystem confetti;
	public ParticleSystem coinParticles;
	public IntRange recycleRange;

	public int[] probabilityTiers;
	public AudioClip confettiPop;
	public AudioClip characterNew;
	public AudioClip characterOld;

	/// <summary>
	/// True from the moment the wheel animation starts until it finishes, so LateUpdate calls
	/// gift.Show once per spin.
	/// </summary>
	bool rolling;
	PrizeTier prize;
	int newID;

	CharacterInfo drawnCharacter;

	public void Start() {
		Time.timeScale = 1f;
		// Spinning is possible only when the balance covers Config.CharacterSpinPrice.
		spinButton.interactable = Singleton<CoinManager>.Instance.CurrentBalance >= Config.CharacterSpinPrice;
		spinButton.GetComponentInChildren<TextWithIcon> ().text = string.Format(LocalizationManager.instance.GetWord("spinfor"), Config.CharacterSpinPrice.ToString()) + "  $";
		panelPrize.InstantiatePrize = InstantiatePrize;
		FillCharacterInfo ();
	}

	public void Spin() {
		Singleton<CoinManager>.Instance.SubstractAmount (Config.CharacterSpinPrice);
		ResetState ();
		wheelAnimator.Play("Default", 0, 0);

		// Weights add up as the loop runs: with weights 50, 30, 20 and percentage 65, the sums 50
		// and then 80 pick tier 1. If no sum exceeds percentage, prize stays Legendary and
		// animatorInt keeps its earlier value.
		int percentage = Random.Range (1, 100);
		int sum = 0;
		prize = PrizeTier.Legendary;

		for (int i = 0; i < probabilityTiers.Length; i++) {
			sum += probabilityTiers [i];
			if (sum > percentage) {
				wheelAnimator.SetInteger (animatorInt, i);
				prize = (PrizeTier)i;
				break;
			}
		}

		wheelAnimator.SetTrigger (animatorTrigger);
	}

	void ResetState() {
		panelPrize.Hide ();
		spinButton.gameObject.SetActive (false);
		backButton.gameObject.SetActive (false);
		playButton.gameObject.SetActive (false);
		shareButton.gameObject.SetActive (false);
		recycleButton.gameObject.SetActive (false);

		// Removes the model left from the previous draw; only the first child is destroyed.
		if (prizeSlot.transform.childCount > 0) {
			Destroy (prizeSlot.transform.GetChild(0).gameObject);
		}

		gift.Restore ();
	}

	public void LateUpdate() {
		if (!rolling) {
			// The first frame spent in a non-Default state that has not yet played through marks
			// the wheel as rolling.
			if (!wheelAnimator.GetCurrentAnimatorStateInfo(0).IsName("Default")) {
				if (wheelAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1) {
					rolling = true;
				}
			}
		} else {
			if (!wheelAnimator.GetCurrentAnimatorStateInfo(0).IsName("Default")) {
				// normalizedTime above 1 means the state has played once through, so the tier is
				// handed to the gift and rolling is cleared.
				if (wheelAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1) {
					gift.Show(prize);
					rolling = false;
				}
			}
		}
	}

	/// <summary>
	/// Takes the tier that was spun, sets drawnCharacter and newID, places the model and sets up
	/// the buttons, and returns the character's name for the prize label.
	/// </summary>
	string InstantiatePrize(PrizeTier prize) {
		//Lower the probability of the only 2 beginner unlocks to drop in first 2 rolls,
		//to avoid duplicated unlock that would produce frustration
		if (Singleton<DataManager>.Instance.CountUnlockedCharacters == 1) {
			// With one character unlocked, the draw is repeated within the tier until it is
			// neither in this ID list nor from the Land2Airfield environment.
			List<int> attainableStart = new List<int> () {0,1,8,9,12,19,20,33,34,36,38,39};
			drawnCharacter = characterList [(int)prize] [Random.Range (0, characterList [(int)prize].Count)];

			// Repeat until you find an unlockable character
			while (drawnCharacter.Environment.Equals ("Land2Airfield") || attainableStart.Contains (drawnCharacter.ID)) {
				drawnCharacter = characterList [(int)prize] [Random.Range (0, characterList [(int)prize].Count)];
			}
		} else if (Singleton<DataManager>.Instance.CountUnlockedCharacters == 2) {
			// With two unlocked, the tier draw is replaced by one of these IDs picked at random,
			// searched across all five rarity lists, so the result can come from a tier other than
			// the one spun.
			int[] testSubjects = { 1, 12, 38, 39 };
			int newChar = testSubjects [Random.Range (0, testSubjects.Length)];

			// Repeat until you find a character unlocks from new choice (if other unlocks could cause duplicates)
			drawnCharacter = characterList [(int)prize] [Random.Range (0, characterList [(int)prize].Count)];

			for (int i = 0; i < 5; i++) {
				int found = characterList [i].FindIndex (c => c.ID == newChar);
				if (found >= 0) {
					drawnCharacter = characterList [i] [found];
				}
			}
		} else {
			drawnCharacter = characterList [(int)prize] [Random.Range (0, characterList [(int)prize].Count)];
		}

		newID = drawnCharacter.ID;

		GameObject prizeCharacter = Instantiate (Resources.Load ("Characters/" + drawnCharacter.Prefab)) as GameObject;
		Vector3 scale = prizeCharacter.transform.localScale;
		prizeCharacter.transform.SetParent (prizeSlot);

		// Models larger than size 0.7 are scaled so they appear at 0.7; for example, size 1.4
		// halves the scale.
		float sizeMagicNumber = prizeCharacter.GetComponent<Character> ().size;
		prizeCharacter.transform.localScale = sizeMagicNumber > 0.7f ? 0.7f * scale / sizeMagicNumber : scale;
		prizeCharacter.transform.localPosition = Vector3.zero;
		prizeCharacter.transform.Rotate (0, 40, 0);

		AudioSource asrc = GetComponent<AudioSource> ();

		// A true result from UnlockCharacter counts as a new character and brings confetti plus
		// play and share. A duplicate can only be recycled for coins.
		if (Singleton<DataManager>.Instance.UnlockCharacter (drawnCharacter.ID)) {
			asrc.PlayOneShot (confettiPop);
			asrc.PlayOneShot (characterNew);
			confetti.Play ();

			playButton.gameObject.SetActive (true);
			shareButton.gameObject.SetActive (true);
			recycleButton.gameObject.SetActive (false);
			spinButton.gameObject.SetActive (true);
			backButton.gameObject.SetActive (true);
			spinButton.interactable = Singleton<CoinManager>.Instance.CurrentBalance >= Config.CharacterSpinPrice;

			EventSystem.current.SetSelectedGameObject (playButton.gameObject);
		} else {
			asrc.PlayOneShot (characterOld);

			playButton.gameObject.SetActive (false);
			shareButton.gameObject.SetActive (false);
			recycleButton.gameObject.SetActive (true);
			spinButton.gameObject.SetActive (false);
			backButton.gameObject.SetActive (false);

			EventSystem.current.SetSelectedGameObject (recycleButton.gameObject);
		}

		return drawnCharacter.Name;
	}

	public void RecyclePrize() {
		// Pays a random amount from recycleRange, then clears the prize, brings back the spin and
		// back buttons and resets the wheel.
		Singleton<CoinManager>.Instance.AddAmount (recycleRange.RandomInRange);
		coinParticles.Play ();
		coinParticles.gameObject.GetComponent<AudioSource> ().Play ();

		ResetState ();
		spinButton.gameObject.SetActive (true);
		backButton.gameObject.SetActive (true);
		spinButton.interactable = Singleton<CoinManager>.Instance.CurrentBalance >= Config.CharacterSpinPrice;

		// Focus goes to spin if the balance still covers the price, otherwise to back.
		if (spinButton.interactable)
			EventSystem.current.SetSelectedGameObject (spinButton.gameObject);
		else
			EventSystem.current.SetSelectedGameObject (backButton.gameObject);

		wheelAnimator.Play("Default", 0, 0);
	}

	void FillCharacterInfo()
	{
		int id, rarity, ability;
		string name, prefab, env, collecting;

		characterList = new List<List<CharacterInfo>>();

		for (int i = 0; i < 5; i++)
			characterList.Add(new List<CharacterInfo>());

		// Read csv into a dictionary.  Each line in the csv becomes an element in the list.
		var csvData = CSVReader.Read(characterListCSV);

		// Each row is filed under its rarity column, which must be 0–4 to index characterList.
		for (int i = 0; i < csvData.Count; i++) {
			id = (int)csvData[i]["id"];
			name = (string)csvData[i]["name"];
			prefab = (string)csvData[i]["prefab"];
			env = (string)csvData[i]["environment"];
			collecting = (string)csvData[i]["collecting"];
			rarity = (int)csvData[i]["rarity"];
			ability = (int)csvData[i]["ability"];

			characterList [rarity].Add (new CharacterInfo(id, name, prefab, env, collecting, rarity, ability));
		}
	}

	public void BackToMenu()
	{
		SceneQueue.toBeLoaded.Add ("MainScene");
		SceneManager.LoadSceneAsync ("Splash");
	}

	public void PlayWithNewCharacter()
	{
		// Destroys every ObjectPool in the scene before the reload. It then stores the new
		// character as lastCharacter, which MainController reads in Awake.
		ObjectPool[] pools = FindObjectsOfType<ObjectPool>();

		foreach(ObjectPool pool in pools)
		{
			Destroy (pool.gameObject);
		}

		EncryptedPlayerPrefs.SetInt ("lastCharacter", newID);
		Singleton<DataManager>.Instance.AddPlayedGameToCharacter(newID);
		SceneQueue.toBeLoaded.Add ("MainScene");
		SceneManager.LoadSceneAsync ("Splash");
	}

	public void Share() {
		StartCoroutine(TakeAndShareScreenshot());
	}

	/// <summary>
	/// Requests the screenshot, waits 0.2 s of real time, then ShareAndroid sends screenshot.png
	/// from persistentDataPath.
	/// </summary>
	public IEnumerator TakeAndShareScreenshot() {
		Singleton<ScreenshotStager>.Instance.TakeScreenshot (drawnCharacter);
		yield return new WaitForRealSeconds(0.2f);

		ShareAndroid();
	}

	void ShareAndroid()
	{
		// Builds an ACTION_SEND intent with an image type, subject, text and a file URI to the
		// screenshot, then opens it in the system chooser from Unity's current activity.
		string path = Path.Combine(Application.persistentDataPath, "screenshot.png");

		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "image/*");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Check out Floaties!");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "I just got a new character in #floaties, game via https://www.games.example");
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse","file://" + path);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share via...");
		currentActivity.Call ("startActivity", jChooser);
	}
}
