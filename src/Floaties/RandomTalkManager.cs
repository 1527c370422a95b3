/*
 * Counts input presses after the game starts, and each time the countdown runs out it makes one
 * randomly chosen active talker speak. The first talk comes after 3 or 4 presses, and later ones
 * after 10 to 14.
 */
using System.Collections.Generic;
using UnityEngine;
using Floaties.Events;

public class RandomTalkManager : MonoBehaviour {

	private List<RandomTalk> talkers = new List<RandomTalk>();
	private List<RandomTalk> activeTalkers = new List<RandomTalk>();

	private bool gameRunning = false;

	private int counter;

	void OnEnable()
	{
		EventManager.instance.AddListener<GameStartEvent>(OnGameStarted);
	}

	void OnDisable()
	{
		EventManager.instance.RemoveListener<GameStartEvent>(OnGameStarted);
    }

    void OnGameStarted(GameStartEvent e)
    {
        gameRunning = true;
    }

	void Start ()
	{
		// The integer overload excludes the upper bound, so the first countdown is 3 or 4.
		counter = Random.Range(3, 5);
	}
	
	void Update ()
	{
		if (gameRunning && Singleton<GameInput>.Instance.input.inputDown)
		{
			counter--;

			if (counter <= 0)
			{
				// Inactive talkers are filtered out on each pick, so registered but hidden objects
				// stay silent.
				activeTalkers = talkers.FindAll(talker => talker.gameObject.activeInHierarchy);
				if (activeTalkers.Count > 0)
				{
					activeTalkers[Random.Range(0, activeTalkers.Count)].Talk();
				}
				// The countdown restarts even if no talker was active to speak.
				counter = Random.Range(10, 15);
			}
		}
	}

	public void Register(RandomTalk randomTalk)
	{
		talkers.Add(randomTalk);
	}

	public void Deregister(RandomTalk randomTalk)
	{
		talkers.Remove(randomTalk);
	}
}
