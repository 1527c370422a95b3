/*
 * After the game start event, each frame with an input press has a 20% chance of playing the child
 * particle system; the flag is never reset here, so the effect stays on after the first start.
 */
using UnityEngine;
using Floaties.Events;

public class RandomParticles : MonoBehaviour {

	private ParticleSystem particles;

	private bool gameRunning = false;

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
		particles = GetComponentInChildren<ParticleSystem>();
	}

	void Update ()
	{
		if (gameRunning)
		{
			if (Singleton<GameInput>.Instance.input.inputDown && Random.value < 0.2f)
			{
				particles.Play();
			}
		}
	}
}
