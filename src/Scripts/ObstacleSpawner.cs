/*
 * Spawns pooled obstacles at a spawn point as this object moves along x, using difficulty tiers
 * read from a CSV table. Start loads the tutorial table or a randomly chosen one into Tier
 * entries, each with a milestone, a gap range and weights per obstacle ID, then groups the prefabs
 * by ID. A GameStartEvent starts the SpawnObstacles coroutine. It waits for the next spawn x,
 * moves up a tier when enough items are collected, and spawns either a pending tutorial recolourer
 * or a weighted random ID. Spawn sets the speed, position, rotation and colour material of each
 * instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class ObstacleSpawner : MonoBehaviour
{
	/// <summary>
	/// One row of the table; probabilities pairs an obstacle ID with its weight.
	/// </summary>
	struct Tier
	{
		public int milestone;
		public FloatRange distanceRange;

		// Obstacle ID - Probability
		public List<KeyValuePair<int, int>> probabilities;

		public Tier(int m, FloatRange d, List<KeyValuePair<int, int>> l)
		{
			milestone = m;
			distanceRange = d;

			// The list is sorted in place, so the caller's list ends up reordered too.
			probabilities = l;
			/* Sort in descending order, from highest to lowest probabilitiy. */
			probabilities.Sort(delegate(KeyValuePair<int, int> pair1, KeyValuePair<int, int> pair2) {
				return pair2.Value.CompareTo(pair1.Value);
			});
		}

		public int GetObstacleIndexWithProbability()
		{
			// The integer overload of Range excludes its max, so the roll is 1 to 99.
			int randomBounds = UnityEngine.Random.Range(1, 100);

			int lastCheckedBounds = 0;
			// Walks the running sum of weights and returns the first ID whose sum exceeds the
			// roll. With weights 50 (ID 3) and 30 (ID 1), a roll of 50 gives ID 1, and a roll of
			// 85 matches nothing and yields -1.
			for(int i = 0; i < probabilities.Count; ++i)
			{
				lastCheckedBounds += probabilities[i].Value;
				if(lastCheckedBounds > randomBounds) return probabilities[i].Key;
			}
			return -1;
		}
	}

	// PUBLIC MEMBERS

	public TextAsset probabilityFirstPlay;
	public TextAsset[] probabilityChanges;

	public Obstacle[] obstaclePrefabs;
	public Transform[] spawnPoints;

	// PRIVATE MEMBERS

	private List<Tier> tiers = new List<Tier>();
	/// <summary>
	/// Index into tiers; it only rises, one step per spawn, through CheckMilestoneReached.
	/// </summary>
	private int currentTier;
	/// <summary>
	/// When set, the next spawn uses this prefab once and then clears it.
	/// </summary>
	public Obstacle spawnTutorialRecolourer { get; set; }

	private Dictionary<int, List<Obstacle>> obstaclesByID = new Dictionary<int, List<Obstacle>>();

	/// <summary>
	/// Euler angles for the two orientations: 180 degrees about z, and none.
	/// </summary>
	private Vector3 rotationUp = new Vector3(0, 0, 180f);
	private Vector3 rotationDown = new Vector3(0, 0, 0f);

	/// <summary>
	/// Width of the last spawned prefab, added to the following gap.
	/// </summary>
	private float lastSpawnWidth;
	/// <summary>
	/// Passed to SetSpeed on every spawn; ObstacleSpeedEvent changes it for later spawns.
	/// </summary>
	private int obstaclesSpeedPercent = 100;

	void OnEnable()
	{
		EventManager.instance.AddListener<Floaties.Events.GameStartEvent>(OnGameStarted);
		EventManager.instance.AddListener<Floaties.Events.ObstacleSpeedEvent>(OnObstacleSpeed);
	}

	void OnDisable()
	{
		EventManager.instance.RemoveListener<Floaties.Events.GameStartEvent> (OnGameStarted);
		EventManager.instance.RemoveListener<Floaties.Events.ObstacleSpeedEvent> (OnObstacleSpeed);
	}

	public void Start()
	{
		var landProbability = new List<Dictionary<string,object>>();
		if (Config.mode == GameDomain.Tutorial) {
			landProbability = CSVReader.Read (probabilityFirstPlay);	
		} else {			
			landProbability = CSVReader.Read (probabilityChanges[UnityEngine.Random.Range (0,probabilityChanges.Length)]);
		}

		for(int i = 0; i < landProbability.Count; ++i)
		{
			List<KeyValuePair<int, int>> probability = new List<KeyValuePair<int, int>>();
			foreach(KeyValuePair<string, object> columnData in landProbability[i])
			{
				// Only columns whose header is all digits are obstacle IDs. The empty check is
				// needed because All returns true for an empty string.
				if (!string.IsNullOrEmpty(columnData.Key) && columnData.Key.All(Char.IsDigit))
				{
					probability.Add(new KeyValuePair<int, int>(int.Parse(columnData.Key), (int)columnData.Value));
				}
			}
			// Named columns give the tier's milestone and gap range.
			FloatRange distance = new FloatRange((int)landProbability[i]["distanceMin"], (int)landProbability[i]["distanceMax"]);
			tiers.Add(new Tier((int)landProbability[i]["milestone"], distance, probability));
		}
		SortObstacles();
	}

	void SortObstacles()
	{
		for(int i = 0; i < obstaclePrefabs.Length; ++i)
		{
			Obstacle o = obstaclePrefabs[i];

			if(obstaclesByID.ContainsKey(o.ID))
			{
				obstaclesByID[o.ID].Add(o);
			} else {
				// Several prefabs may share an ID, and Spawn picks among them at random.
				obstaclesByID.Add(o.ID, new List<Obstacle>());
				obstaclesByID[o.ID].Add(o);
			}
		}
	}

	void Spawn(int index)
	{
		// A negative index means the weighted roll matched no ID, so nothing is spawned.
		if(index < 0) return;

		// An ID with no prefab throws KeyNotFoundException here.
		Obstacle prefab = obstaclesByID[index][UnityEngine.Random.Range(0, obstaclesByID[index].Count)];
		Obstacle spawned = prefab.GetPooledInstance<Obstacle>();

		lastSpawnWidth = prefab.width;
		spawned.SetSpeed(obstaclesSpeedPercent);
		spawned.transform.localPosition = spawnPoints[0].position;
		// One-sided obstacles keep their Direction: Down uses no rotation, and any other direction
		// uses 180 degrees. Other obstacles get one of the two at random, half the time each.
		if(spawned.oneSided)
		{
			if(spawned.direction == Direction.Down)
			{
				spawned.transform.localRotation = Quaternion.Euler(rotationDown);
			}
			else
			{
				spawned.transform.localRotation = Quaternion.Euler(rotationUp);
			}
		}
		else
		{
			if(UnityEngine.Random.value < 0.5f)
			{
				spawned.transform.localRotation = Quaternion.Euler(rotationDown);
			}
			else
			{
				spawned.transform.localRotation = Quaternion.Euler(rotationUp);
			}
		}

		// Could keep a derived value in PlayerManager for how many colours can be in play at the set times.

		// Only pick a colour that is not yellow for recolourers.
		// Temporary fix for disorienting changes.
		PlayerColour colour = PlayerColour.Undefined;
		// With 3 players, obstacle colours are redrawn until not Yellow and recolourers pass 3
		// instead of 4. Every other player count uses 5 and 4.
		switch(PlayerManager.numberOfPlayersTotal)
		{
			// 1
			case 1:
				if(spawned.type == ObstacleType.Obstacle) colour = RandomInEnum.Value<PlayerColour>(5);

				if(spawned.type == ObstacleType.Recolourer) colour = RandomInEnum.Value<PlayerColour>(4);
				break;
			// 2
			case 2:
				if(spawned.type == ObstacleType.Obstacle) colour = RandomInEnum.Value<PlayerColour>(5);

				if(spawned.type == ObstacleType.Recolourer) colour = RandomInEnum.Value<PlayerColour>(4);
				break;
			// 3
			case 3:
				if(spawned.type == ObstacleType.Obstacle)
				{
					colour = RandomInEnum.Value<PlayerColour>(5);
					while(colour == PlayerColour.Yellow)
					{
						colour = RandomInEnum.Value<PlayerColour>(5);
					}
				}

				if(spawned.type == ObstacleType.Recolourer) colour = RandomInEnum.Value<PlayerColour>(3);
				break;
			// 4
			case 4:
				if(spawned.type == ObstacleType.Obstacle) colour = RandomInEnum.Value<PlayerColour>(5);

				if(spawned.type == ObstacleType.Recolourer) colour = RandomInEnum.Value<PlayerColour>(4);
				break;
			// 5
			default:
				if(spawned.type == ObstacleType.Obstacle) colour = RandomInEnum.Value<PlayerColour>(5);

				if(spawned.type == ObstacleType.Recolourer) colour = RandomInEnum.Value<PlayerColour>(4);
				break;
		}

		// A Gray draw for obstacle ID 7 is redrawn with a limit of 4.
		if(index == 7  && colour == PlayerColour.Gray)
		{
			colour = RandomInEnum.Value<PlayerColour>(4);
		}

		// Types other than Obstacle and Recolourer keep Undefined and are not coloured.
		if(spawned.type == ObstacleType.Obstacle) spawned.Colorize(colour, materialsObstacle[colour]);
		if(spawned.type == ObstacleType.Recolourer) spawned.Colorize(colour, materialsRecolourer[colour]);


	}


	/// <summary>
	/// Spawns a specific prefab, used for the tutorial recolourer.
	/// </summary>
	/// <param name="prefab">Prefab.</param>
	void Spawn(Obstacle prefab)
	{
		// Same steps as Spawn(int), without the ID 7 rule.
		Obstacle spawned = prefab.GetPooledInstance<Obstacle>();

		lastSpawnWidth = prefab.width;
		spawned.SetSpeed(obstaclesSpeedPercent);

		spawned.transform.localPosition = spawnPoints[0].position;
		if(spawned.oneSided)
		{
			if(spawned.direction == Direction.Down)
			{
				spawned.transform.localRotation = Quaternion.Euler(rotationDown);
			}
			else
			{
				spawned.transform.localRotation = Quaternion.Euler(rotationUp);
			}
		}
		else
		{
			if(UnityEngine.Random.value < 0.5f)
			{
				spawned.transform.localRotation = Quaternion.Euler(rotationDown);
			}
			else
			{
				spawned.transform.localRotation = Quaternion.Euler(rotationUp);
			}
		}

		// Could keep a derived value in PlayerManager for how many colours can be in play at the set times.

		// Only pick a colour that is not yellow for recolourers.
		// Temporary fix for disorienting changes.
		PlayerColour colour = PlayerColour.Undefined;
		switch(PlayerManager.numberOfPlayersTotal)
		{
			// 1
			case 1:
				if(spawned.type == ObstacleType.Obstacle) colour = RandomInEnum.Value<PlayerColour>(5);

				if(spawned.type == ObstacleType.Recolourer) colour = RandomInEnum.Value<PlayerColour>(4);
				break;
			// 2
			case 2:
				if(spawned.type == ObstacleType.Obstacle) colour = RandomInEnum.Value<PlayerColour>(5);

				if(spawned.type == ObstacleType.Recolourer) colour = RandomInEnum.Value<PlayerColour>(4);
				break;
			// 3
			case 3:
				if(spawned.type == ObstacleType.Obstacle)
				{
					colour = RandomInEnum.Value<PlayerColour>(5);
					while(colour == PlayerColour.Yellow)
					{
						colour = RandomInEnum.Value<PlayerColour>(5);
					}
				}

				if(spawned.type == ObstacleType.Recolourer) colour = RandomInEnum.Value<PlayerColour>(3);
				break;
			// 4
			case 4:
				if(spawned.type == ObstacleType.Obstacle) colour = RandomInEnum.Value<PlayerColour>(5);

				if(spawned.type == ObstacleType.Recolourer) colour = RandomInEnum.Value<PlayerColour>(4);
				break;
			// 5
			default:
				if(spawned.type == ObstacleType.Obstacle) colour = RandomInEnum.Value<PlayerColour>(5);

				if(spawned.type == ObstacleType.Recolourer) colour = RandomInEnum.Value<PlayerColour>(4);
				break;
		}

		if(spawned.type == ObstacleType.Obstacle) spawned.Colorize(colour, materialsObstacle[colour]);
		if(spawned.type == ObstacleType.Recolourer) spawned.Colorize(colour, materialsRecolourer[colour]);
	}


	IEnumerator SpawnObstacles()
	{
		float currentPosition = this.transform.position.x;
		Tier t = tiers[currentTier];
		// The first spawn is one random gap past where the spawner stands when the game starts.
		float nextSpawnAt = currentPosition + t.distanceRange.RandomInRange;

		while(true)
		{
			// Yields one frame at a time until this object's x reaches the spawn threshold.
			while(this.transform.position.x < nextSpawnAt)
			{
				yield return null;
			}

			// The tier is checked before choosing, so a milestone affects the obstacle spawned
			// now.
			CheckMilestoneReached();

			if (spawnTutorialRecolourer != null) 
			{
				Spawn(spawnTutorialRecolourer);
				spawnTutorialRecolourer = null;
			} else 
			{
				Spawn(tiers[currentTier].GetObstacleIndexWithProbability());
			}


			// The next threshold is the current x plus the previous prefab's width plus a random
			// gap. The width keeps its old value when nothing was spawned.
			nextSpawnAt = this.transform.position.x + lastSpawnWidth + tiers[currentTier].distanceRange.RandomInRange;
		}
	}

	void OnGameStarted(Floaties.Events.GameStartEvent e)
	{
		StartCoroutine(SpawnObstacles());
	}

	void OnObstacleSpeed(Floaties.Events.ObstacleSpeedEvent e)
	{
		obstaclesSpeedPercent = e.percent;
	}

	/// <summary>
	/// A non-generic, serializable subclass, so each colour-to-material table can be filled in the
	/// inspector.
	/// </summary>
	[Serializable]
	public class ColourMaterialPrefab : LinkedLists<PlayerColour, Material>
	{
	}

	public ColourMaterialPrefab materialsObstacle;
	public ColourMaterialPrefab materialsRecolourer;


	// Private

	void CheckMilestoneReached()
	{
		// Stops at the last tier, and returns at once when tiers is empty. At most one tier is
		// gained per call, so with milestones 0, 10 and 25 and 30 items collected, reaching the
		// third tier takes two spawns.
		if(currentTier >= tiers.Count - 1) return;

		if(tiers[currentTier + 1].milestone <= PlayerManager.currentCollected)
		{
			currentTier++;
		}
	}
}
