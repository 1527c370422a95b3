/*
 * While enabled, listens for the game start event and, outside multiplayer, spawns one copy of the
 * prefab at x = -10; the listener is removed again in OnDisable.
 */
using UnityEngine;
using Floaties.Events;

public class SpawnAtGameStart : MonoBehaviour {

	public GameObject prefab;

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
        if (Config.mode != GameDomain.Multiplayer)
        {
            Instantiate(prefab, new Vector3(-10f, 0f, 0f), Quaternion.identity);
        }
    }
}
