/*
 * Opens the pause menu when the app goes to the background during a game, using the start and
 * game-over events to track whether a game is running.
 */
using UnityEngine;
using Floaties.Events;

public class PauseOnAppPause : MonoBehaviour {

	public Pause pauseObject;
	public Ressurection ressurectPanel;

	bool gameRunning;

	void OnEnable()
	{
		EventManager.instance.AddListener<GameStartEvent>(OnGameStarted);
		EventManager.instance.AddListener<GameOverEvent>(OnGameOver);
	}
	
	void OnDisable()
	{
		EventManager.instance.RemoveListener<GameStartEvent>(OnGameStarted);
		EventManager.instance.RemoveListener<GameOverEvent>(OnGameOver);
	}

	void OnGameStarted(GameStartEvent e)
	{
		gameRunning = true;
	}

	void OnGameOver(GameOverEvent e)
	{
		gameRunning = false;
	}

	public void OnApplicationPause( bool pause)
	{
		if ( pause && gameRunning)
		{
			// A showing resurrection panel has already stopped time, so the pause menu is not
			// opened over it; with no panel assigned, pausing always happens.
			if ( ressurectPanel != null)
			{
				if ( !ressurectPanel.isActiveAndEnabled )
				{
					pauseObject.PauseMe();
				}
			}
			else
			{
				pauseObject.PauseMe();
			}
		}
	}
}
