/*
 * Menu button handlers that pass starting the game and opening character selection to
 * MainController.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Floaties.Events;

public class MainMenu : MonoBehaviour {

	public void StartGame() {
		MainController.instance.StartGame();
	}

	public void OpenCharacters () {
		MainController.instance.OpenCharacters();
	}
}
