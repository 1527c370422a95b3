/*
 * Chooses which collectible patterns to place ahead of a moving spawner and what each point in
 * them becomes. Start builds a four-entry item-type chance table, adjusted by game mode and the
 * current character's ability, reads one CSV into ordered tiers of weighted pattern IDs, and
 * groups the pattern list by ID. A game-start event launches a coroutine that, each time the
 * spawner's x passes a random distance, draws an ID from the current tier, picks a random pattern
 * with that ID, spawns it unless skipSpawn is set, and may move on to the next tier. SpawnThis
 * turns each pattern point into a pooled collectible with a rolled type and colour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Spawns collectibles from list given patterns of points

public class CollectibleSpawner : MonoBehaviour 
{
    public TextAsset probabilityFirstPlay;
    public TextAsset[] probabilityChanges;

    /// <summary>
    /// Kept in CSV row order; currentTier indexes into it and only ever increases.
    /// </summary>
    private List<Tier> tiers = new List<Tier>();
    private int currentTier;
    /// <summary>
    /// Maps a pattern ID to every pattern in patterns carrying that ID; each ID a tier can draw
    /// needs at least one entry, or the lookup in the coroutine throws.
    /// </summary>
    private Dictionary<int, List<SpawnPattern>> patternsByID = new Dictionary<int, List<SpawnPattern>>();
    public SpawnPattern[] patterns;
    public float distanceForward;
    public FloatRange distanceRange;
    /// <summary>
    /// Percent chances out of 100 for each item type; whatever is left after coin, debuff and
    /// powerup goes to the expander type.
    /// </summary>
    private int probabilityCoin = 15;
    private int probabilityRainbow = 20;
    private int probabilityPowerup = 15;
    private int probabilityDebuff = 10;
    /// <summary>
    /// Pairs a chance-band width with an item type, sorted ascending by width in Start and read by
    /// SpawnThis as consecutive bands.
    /// </summary>
    private List<KeyValuePair<int, ItemType>> itemTypeProbabilities = new List<KeyValuePair<int, ItemType>>();
    public bool skipSpawn { get; set; }

    private void OnEnable()
    {
        EventManager.instance.AddListener<Floaties.Events.GameStartEvent>(OnGameStarted);
    }

    private void OnDisable()
    {
        EventManager.instance.RemoveListener<Floaties.Events.GameStartEvent>(OnGameStarted);
    }

    public void Start()
    {
        if (Config.mode == GameDomain.Multiplayer)
        {
            // In multiplayer the spawner's child pattern objects are destroyed, and rainbow
            // colours and powerups are switched off.
            SpawnPattern[] childPatterns = gameObject.GetComponentsInChildren<SpawnPattern>();
            for (int i = 0; i < childPatterns.Length; i++)
                Destroy(childPatterns[i].gameObject);
            probabilityRainbow = 0;
            probabilityPowerup = 0;

            itemTypeProbabilities.Add(new KeyValuePair<int, ItemType>(probabilityCoin, ItemType.Coin));
            itemTypeProbabilities.Add(new KeyValuePair<int, ItemType>(probabilityDebuff, ItemType.Debuff));
            itemTypeProbabilities.Add(new KeyValuePair<int, ItemType>(probabilityPowerup, ItemType.Powerup));
            // With the defaults this gives 15 coin, 10 debuff, 0 powerup and 75 expander; after
            // the sort the bands read 0 powerup, 10 debuff, 15 coin, 75 expander.
            itemTypeProbabilities.Add(new KeyValuePair<int, ItemType>(100 - probabilityCoin - probabilityDebuff - probabilityPowerup, ItemType.Expander));
            itemTypeProbabilities.Sort((pair1,pair2) => pair1.Key.CompareTo(pair2.Key));
        }
        else
        {
            // Level 0 disables powerups; above 0, characters with ability 20 or 21 trade the
            // powerup chance for the bonus GetAbility adds, while others keep the default 15.
            int lvl = Singleton<DataManager>.Instance.getCharactersData(MainController.instance.currentCharacter.ID).level;
            if (lvl > 0)
            {
                if (MainController.instance.currentCharacter.AbilityID == 20 || MainController.instance.currentCharacter.AbilityID == 21)
                {
                    GetAbility(lvl);
                    probabilityPowerup = 0;
                }
            }
            else probabilityPowerup = 0;

            // Any mode reaching this branch other than single player, such as the tutorial, also
            // drops powerups and debuffs, so coin and expander share the 100.
            if(Config.mode != GameDomain.Singleplayer) probabilityPowerup = 0;
            if(Config.mode != GameDomain.Singleplayer)probabilityDebuff = 0;

            itemTypeProbabilities.Add(new KeyValuePair<int, ItemType>(probabilityCoin, ItemType.Coin));
            itemTypeProbabilities.Add(new KeyValuePair<int, ItemType>(probabilityDebuff, ItemType.Debuff));
            itemTypeProbabilities.Add(new KeyValuePair<int, ItemType>(probabilityPowerup, ItemType.Powerup));
            itemTypeProbabilities.Add(new KeyValuePair<int, ItemType>(100 -  probabilityCoin - probabilityDebuff - probabilityPowerup, ItemType.Expander));
            itemTypeProbabilities.Sort((pair1, pair2) => pair1.Key.CompareTo(pair2.Key));
        }

        // Parse CSV

        List<Dictionary<string, object>> data = new List<Dictionary<string, object>>();
        // The tutorial always reads the first-play table; other modes draw one of the change
        // tables at random each time Start runs.
        if (Config.mode == GameDomain.Tutorial)
        {
            data = CSVReader.Read(probabilityFirstPlay);
        }
        else
        {
            data = CSVReader.Read(probabilityChanges[UnityEngine.Random.Range(0, probabilityChanges.Length)]);
        }
        
        for (int i = 0; i < data.Count; i++)
        {
            List<KeyValuePair<int, int>> probs = new List<KeyValuePair<int, int>>();
            foreach (KeyValuePair<string, object> pair in data[i])
            {
                // Columns whose header is all digits are pattern IDs with their weights; the casts
                // expect the reader to have produced boxed ints.
                if (!String.IsNullOrEmpty(pair.Key) && pair.Key.All(char.IsDigit))
                {
                    probs.Add(new KeyValuePair<int, int>(int.Parse(pair.Key), (int)pair.Value));
                }
            }
            // Each row also needs milestone and useOnceFlag columns; a useOnceFlag of 1 marks a
            // tier that is left after a single spawn.
            tiers.Add(new Tier((int)data[i]["milestone"], (int)data[i]["useOnceFlag"], probs));
        }
        SortPatterns();
    }
    
    /// <summary>
    /// Buckets patterns by ID so several variants sharing one ID are drawn with equal chance.
    /// </summary>
    private void SortPatterns()
    {
        for (int i = 0; i < patterns.Length; i++)
        {
            SpawnPattern s = patterns[i];
            if(patternsByID.ContainsKey(s.ID))
            {
                patternsByID[s.ID].Add(s);
            }
            else
            {
                patternsByID.Add(s.ID, new List<SpawnPattern>());
                patternsByID[s.ID].Add(s);
            }
        }
    }
	
	private void OnGameStarted(Floaties.Events.GameStartEvent e) 
	{
        StartCoroutine(SpawnCollectibleFromPatern());
    }

	private IEnumerator SpawnCollectibleFromPatern()
    {
        // Distances are measured along this object's world x, so spawning only advances as the
        // spawner moves right.
        float nextSpawnDistance = transform.position.x + distanceRange.RandomInRange;
        while (true)
        {
            // Checked once per frame; nothing spawns until x reaches the target.
            while (transform.position.x < nextSpawnDistance)
            {
                yield return null;
            }
            int index = tiers[currentTier].GetPatternIndexWithProbability();
            SpawnPattern newPattern = patternsByID[index][UnityEngine.Random.Range(0, patternsByID[index].Count)];
            // A set skipSpawn swallows exactly one spawn and is then cleared, but the tier check
            // and the next distance still run.
            if (skipSpawn)
            {
                skipSpawn = false;
            }
            else
            {
                SpawnThis(newPattern);
            }
            CheckMilestoneReached();

            nextSpawnDistance = transform.position.x + distanceRange.RandomInRange;
        }
    }

    /// <summary>
    /// Spawn this item on the stage
    /// </summary>
    /// <param name="newItem">New spawnpattern to spawn</param>
    /// <param name="keepPatternWorldPosition">If true, keep the assigned pattern's world coordinate unchanged</param>
    public void SpawnThis(SpawnPattern newItem, bool keepPatternWorldPosition = false)
    {
        // Each point gets its own type and colour rolls unless the pattern fixes them.
        Collectible prefab = null;
        for (int i = 0; i < newItem.points.Count; i++)
        {
            if (newItem.isFixedType)
            {
                prefab = CollectibleList.Instance.typePrefab[newItem.whatToSpawn];
            }
            else
            {
                if (CollectibleList.Instance.hasFlags)
                {
                    // When flags exist, each point has a 20 in 100 chance to try a flag; a null
                    // result falls through to the normal type roll.
                    int flagPSeed = UnityEngine.Random.Range(0, 100);
                    if (flagPSeed < 20)
                    {
                        prefab = CollectibleList.Instance.GetFlag();
                    }
                }
                if (prefab == null)
                {
                    // Cumulative bands from the sorted table: with 0, 10, 15, 75 a seed of 7 gives
                    // debuff, 20 gives coin and 60 gives expander, and a zero-width band can never
                    // be hit.
                    int pSeed = UnityEngine.Random.Range(0, 100);
                    if (pSeed < itemTypeProbabilities[0].Key)
                        prefab = CollectibleList.Instance.typePrefab[itemTypeProbabilities[0].Value];
                    else if (pSeed >= itemTypeProbabilities[0].Key && pSeed < itemTypeProbabilities[0].Key + itemTypeProbabilities[1].Key)
                        prefab = CollectibleList.Instance.typePrefab[itemTypeProbabilities[1].Value];
                    else if (pSeed >= itemTypeProbabilities[0].Key + itemTypeProbabilities[1].Key 
                        && pSeed < itemTypeProbabilities[0].Key + itemTypeProbabilities[1].Key + itemTypeProbabilities[2].Key)
                        prefab = CollectibleList.Instance.typePrefab[itemTypeProbabilities[2].Value];
                    else
                        prefab = CollectibleList.Instance.typePrefab[itemTypeProbabilities[3].Value];
                }
            }
            Collectible obj = prefab.GetPooledInstance<Collectible>();
            // Cleared so the next point rolls afresh instead of skipping the roll and reusing this
            // prefab through the null check.
            prefab = null;
            if (keepPatternWorldPosition)
            {
                obj.transform.position = newItem.points[i] + newItem.transform.position;
            }
            else
            {
                // Places the pattern distanceForward ahead of the spawner's x at y 0 and z 0, with
                // each point as an offset.
                obj.transform.position = new Vector3(transform.position.x + distanceForward, 0, 0) + newItem.points[i];
            }
            if (newItem.isFixedColour)
            {
                obj.colour = newItem.spawnColour;
            }
            else
            {
                int prob = UnityEngine.Random.Range(0, 100);
                // Multiplayer sets probabilityRainbow to 0, so this branch never gives rainbow
                // there.
                if (prob < probabilityRainbow)
                    obj.colour = ItemColour.Rainbow;
                else
                {
                    // Three players draw from a narrower enum range; any count outside 1 to 4
                    // leaves the colour the pooled object already had.
                    switch (PlayerManager.numberOfPlayersTotal)
                    {
                        case 1:
                            obj.colour = RandomInEnum.Value<ItemColour>(1, 5); 
                            break;
                        case 2:
                            obj.colour = RandomInEnum.Value<ItemColour>(1, 5); 
                            break;
                        case 3:
                            obj.colour = RandomInEnum.Value<ItemColour>(1, 4); 
                            break;
                        case 4:
                            obj.colour = RandomInEnum.Value<ItemColour>(1,5); 
                            break;
                    }
                }
            }
            obj.Recolour();
        }
    }

    private void CheckMilestoneReached()
    {
        // Moves up at most one tier per spawn and never past the last row; a use-once tier is left
        // right after its spawn, otherwise PlayerManager.currentCollected must reach the next
        // tier's milestone.
        if(currentTier < tiers.Count - 1)
        {
            if(tiers[currentTier].useOnce || tiers[currentTier + 1].milestone <= PlayerManager.currentCollected)
            {
                currentTier++;
            }
        }
    }

    private void GetAbility(int level)
    {
        if (level > 0)
        {
            // Ability levels are read from index 0, so character level 1 reads entry 0; the effect
            // is truncated to an int and, for coins, shrinks the expander remainder.
            AbilityDescription ability = Singleton<RPGManager>.Instance.GetAbility(MainController.instance.currentCharacter.AbilityID, level - 1);
            switch (ability.category)
            {
                case AbilityCategory.rainbowDrop:
                    probabilityRainbow += (int)ability.effect;
                    break;
                case AbilityCategory.coinDrop:
                    probabilityCoin += (int)ability.effect;
                    break;
            } 
        }
    }

    /// <summary>
    /// One CSV row: the collected count that unlocks it, the use-once flag, and pattern ID to
    /// weight pairs.
    /// </summary>
    struct Tier
    {
    	public int milestone;
        public bool useOnce;
        public List<KeyValuePair<int, int>> probabilities;
        public Tier(int m, int once, List<KeyValuePair<int, int>> l)
        {
            milestone = m; useOnce = once == 1; probabilities = l;
            // Sorted by weight, highest first, so the largest weights cover the lowest seeds.
            probabilities.Sort((pair1, pair2) => pair2.Value.CompareTo(pair1.Value));
        }

        public int GetPatternIndexWithProbability()
        {
            // Weights are read as percentages: with 3:50, 7:30, 2:20 a seed of 65 passes 50,
            // reaches 80 and returns 7; if the weights total below 100 a high seed falls back to
            // the last, lowest-weight ID, and a row needs at least one ID column.
            int seed = UnityEngine.Random.Range(0, 100);
            int probability = 0;
            for (int i = 0; i < probabilities.Count; i++)
            {
                probability += probabilities[i].Value;
                if (probability > seed)
                {
                    return probabilities[i].Key;
                }
            }
            return (probabilities[probabilities.Count-1].Key);
        }
    }
}
