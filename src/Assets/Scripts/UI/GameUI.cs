/*
 * Switches the game scene between the main menu, HUD and game-over screens in response to events
 * from EventManager. It also holds button handlers that restart the scene, change Config.mode and
 * reload, open character selection, achievements and leaderboards. It shows the resurrection panel
 * on request and brings the pause button back only when a resurrection succeeds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Floaties.Events;

public class GameUI : MonoBehaviour {

	public GameObject HUD;
	public GameObject GameOverUI;
	public GameObject MainMenuUI;

	public Ressurection ressurectPanel;
	public GameObject pauseButton;

	/// <summary>
	/// Each load of the scene starts on the main menu, with the HUD and game-over screens hidden.
	/// </summary>
	void Awake() {
		HUD.SetActive(false);
		GameOverUI.SetActive(false);
		MainMenuUI.SetActive(true);
	}

	/// <summary>
	/// Each listener added here is removed in OnDisable, so handlers stop running once this object
	/// is disabled.
	/// </summary>
	void OnEnable () {
		EventManager.instance.AddListener<GameStartEvent> (OnGameStarted);
		EventManager.instance.AddListener<GameOverEvent> (OnGameOver);
		EventManager.instance.AddListener<RessurectQueryEvent> (OnWantRessurect);
		EventManager.instance.AddListener<HidePauseEvent> (OnHide);
		EventManager.instance.AddListener<RessurectResultEvent> (OnRessurectResult);
	}
	
	void OnDisable () {
		EventManager.instance.RemoveListener<GameStartEvent> (OnGameStarted);
		EventManager.instance.RemoveListener<GameOverEvent> (OnGameOver);
		EventManager.instance.RemoveListener<RessurectQueryEvent> (OnWantRessurect);
		EventManager.instance.RemoveListener<HidePauseEvent> (OnHide);
		EventManager.instance.RemoveListener<RessurectResultEvent> (OnRessurectResult);
	}

	void OnHide (HidePauseEvent e) {
		pauseButton.SetActive(false);
	}

	public void Restart() { 
		if (Config.mode == GameDomain.Tutorial) {
			Config.mode = GameDomain.Singleplayer; // stop playing the tutorial on game over
		}
		// Reloading the scene destroys the PlayerManager, so the score is saved first.
		FindObjectOfType<PlayerManager> ().SaveScore ();
		// Config.mode is static, so the value set above survives the reload.
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}
	
	public void StartGame() {
		MainController.instance.StartGame();
		// Clears the UI selection so the pressed button no longer holds focus during play.
		EventSystem.current.SetSelectedGameObject (null);
	}

	public void OpenSingleplayer() {
		Config.mode = GameDomain.Singleplayer;
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	public void OpenMultiplayer() {
		Config.mode = GameDomain.Multiplayer;
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	public void OpenCharacters () {
		MainController.instance.OpenCharacters();
	}

	public void OpenCharactersMultiplayer () {
		MainController.instance.OpenCharactersMultiplayer();
	}

	void OnGameOver(GameOverEvent e) {
		HUD.SetActive(false);
		GameOverUI.SetActive(true);
		// Relies on GameOverUI's child order: its third child gets the initial selection.
		EventSystem.current.SetSelectedGameObject (GameOverUI.transform.GetChild(2).gameObject);
	}

	void OnGameStarted (GameStartEvent e) {
		HUD.SetActive(true);
		MainMenuUI.SetActive(false);
	}

	void OnWantRessurect (RessurectQueryEvent e) {
		ressurectPanel.gameObject.SetActive(true);
	}

	void OnRessurectResult (RessurectResultEvent e) {
		// Only a successful resurrection shows the pause button again; OnHide hid it.
		if (e.state == RessurectState.Ressurect) {
			pauseButton.SetActive(true);
			EventSystem.current.SetSelectedGameObject (null);
		}
	}

	public void SoundClick () {
		Singleton<UIAudio>.Instance.PlayClick ();
	}

	public void OpenAchievements () {
		Singleton<SocialManager>.Instance.ShowAchievementsUI ();
	}

	public void OpenLeaderboards() {
		Singleton<SocialManager>.Instance.ShowLeaderboardUI();
	}
}
