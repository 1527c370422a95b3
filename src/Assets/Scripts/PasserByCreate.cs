/*
 * When the game starts outside multiplayer, spawns one passer far to the left and attaches a
 * PasserBy carrying this object's height and distance ranges. The ranges are assigned here in the
 * same call, well before PasserBy's coroutine first reads them after its opening wait.
 */
using UnityEngine;
using Floaties.Events;

public class PasserByCreate : MonoBehaviour
{
    public GameObject passerPrefab;
    public FloatRange heightRange = new FloatRange(0.8f, 2f);
    public FloatRange distanceRange = new FloatRange(2f, 5f);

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
            GameObject passer = Instantiate(passerPrefab, new Vector3(-50f, 1f, 2f), Quaternion.identity);
            PasserBy pb = passer.AddComponent<PasserBy>();
            pb.heightRange = heightRange;
            pb.distanceRange = distanceRange;
            // Removing RandomTalk keeps this passer from being chosen as a speaker by
            // RandomTalkManager.
            Destroy(passer.GetComponent<RandomTalk>());
        }
    }
}
