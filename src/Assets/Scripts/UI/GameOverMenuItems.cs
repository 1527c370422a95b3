using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class GameOverMenuItems : MonoBehaviour {
	public CoinGift gift;
	public VideoAd ad;
	public CharacterLotteryButton lotteryButton;

	public GameObject panelQuests;
	public GameObject panelGift;
	public GameObject panelAd;
	public GameObject panelLottery;
	public GameObject panelLike;
	public GameObject particleCoins;

	/// <summary>
	/// Static, so the count survives scene reloads.
	/// </summary>
	public static int gamesPlayed;

	private bool showGift;

	/// <summary>
	/// Static, so after the ad panel shows once, the next game over skips it.
	/// </summary>
	private static bool adShownPreviously;
	private bool showAd;

	private bool showCharacters;

	private static bool showRateQueue;

	public void OnEnable () {

		panelQuests.SetActive (Config.mode == GameDomain.Singleplayer);

		// increment number of games played
		gamesPlayed++;

		// Show the coin gift if needed
		showGift = gift.IsAvailable ();

		// Show the ad if it wasn't shown previously
		showAd = !adShownPreviously && Advertisement.IsReady ();

		//reset prev AD being watched
		adShownPreviously = false;

		// show the coin gift first, else the ad, else the coin gift
		if (showGift) {
			panelGift.SetActive (true);
			panelAd.SetActive (false);
		} else if (showAd) {
			panelGift.SetActive (false);
			panelAd.SetActive (true);
			adShownPreviously = true;

		} else {
			// When neither applies, the gift panel still shows with its countdown running.
			panelGift.SetActive (true);
			panelAd.SetActive (false);
		} 

		// Show a character button if the player has enough coins
		showCharacters = Singleton<CoinManager>.Instance.CurrentBalance >= Config.CharacterSpinPrice;

		// every 5 games, determine whether the player has rated this app
		if (!showRateQueue  && gamesPlayed % 5 == 0) {
			// Once queued, the rate panel waits for a game over where a spin is unaffordable, and
			// it is cleared only when shown.
			showRateQueue = !UniRate.Instance.ratedThisVersion;
		}

		// if they have coins to purchase a character, show the character button and timer
		if (showCharacters) {
			panelLottery.SetActive (true);
			panelLike.SetActive (false);
			lotteryButton.SetEnabled ();
		} else {
			// else try to show the rate panel before showing the character button
			if (showRateQueue) {
				panelLottery.SetActive (false);
				panelLike.SetActive (true);
				showRateQueue = false;
			} else {
				panelLottery.SetActive (true);
				panelLike.SetActive (false);
				// Passes the coin shortfall, which is positive here because the balance is below
				// the price.
				lotteryButton.SetEnabledAfter (Config.CharacterSpinPrice - Singleton<CoinManager>.Instance.CurrentBalance);
			} 
		}
	}	


	// Go to the appstore page to rate the app
	public void ToTheAppstore () {
		UniRate.Instance.RateIfNetworkAvailable ();
	}

	// start the ad if they pressed the 3rd panel
	public void StartAd () {
		ad.WatchAd (HandleAdShowResult);
	}


	// handle the result of the ad
	public void HandleAdShowResult (ShowResult result) {
		switch (result) {
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			particleCoins.SetActive (true);
			// The panels are recomputed after the reward because the new balance may now afford a
			// spin.
			Singleton<CoinManager>.Instance.AddAmount (20);  // add coins

			// ad panel disabled
			panelAd.SetActive (false);  // switch panels

			showCharacters = Singleton<CoinManager>.Instance.CurrentBalance >= Config.CharacterSpinPrice;
			

			// if they have coins to purchase a character, show the character button and timer
			if (showCharacters) {
				panelLottery.SetActive (true);
				panelLike.SetActive (false);
				lotteryButton.SetEnabled ();
			} else {
				panelLottery.SetActive (true);
				panelLike.SetActive (false);
				lotteryButton.SetEnabledAfter (Config.CharacterSpinPrice - Singleton<CoinManager>.Instance.CurrentBalance);
			} 

			break;
		// A skipped or failed ad grants nothing and leaves the ad panel showing.
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}

	}

	// Metod to assign to the button to launch the shuffling of Characters
	public void OpenLottery () {
		SceneManager.LoadScene ("LotteryCharacter");
	}

	// Metod to assign to the button to launch the coins lottery
	public void OpenLotteryCoins () {
		SceneManager.LoadScene ("LotteryCoins");
	}
}
