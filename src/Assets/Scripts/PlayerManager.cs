/*
 * Drives the four coloured players as one moving body. It listens to game events through
 * EventManager, totals each player's score, and speeds everything up as the combined score grows.
 * Game start sets the velocity multiplier to 1 and marks the score as unreported. After that, each
 * LateUpdate reads distance from the x position, checks the speedup threshold and sets the
 * Rigidbody velocity. Collected expanders add score and activate or recolour the matching player,
 * while lost lives count players down and start the end branch at zero. In single-player mode,
 * Start adds one ability component based on the current character's level.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Listens to the following:
///     <see cref="Floaties.Events.GameStartEvent"/>
///     <see cref="Floaties.Events.CollectedItemEvent"/>
///     <see cref="Floaties.Events.LifeLostEvent"/>
///     <see cref="Floaties.Events.RessurectResultEvent"/>
/// </summary>
public partial class PlayerManager : MonoBehaviour
{
    /// <summary>
    /// Static, so other code can read it without a reference to this manager; it is reset to 0 in
    /// Start and overwritten each LateUpdate.
    /// </summary>
    public static float distanceTraveled;
    /// <summary>
    /// Holds the combined Score as it stood after the latest collected expander; it is reset to 0
    /// in Start.
    /// </summary>
    public static int currentCollected;
    public static int numberOfPlayersTotal;

    public AudioMixer audioMixer;

    /// <summary>
    /// Materials of the different colours.
    /// </summary>
    public Material 
        blueMaterial, 
        greenMaterial, 
        redMaterial, 
        yellowMaterial;

    /// <summary>
    /// References to the objects of the different players.
    /// </summary>
    public Player
        playerBlue,
        playerGreen, 
        playerRed, 
        playerYellow;

    /// <summary>
    /// Direction of movements
    /// </summary>
    public Vector3 movementVector;

    /// <summary>
    /// Starts at 1. Each newly activated player adds one and each lost life subtracts one, and
    /// reaching exactly 0 triggers the end branch in OnLifeLost.
    /// </summary>
    protected int playersActive = 1;
    /// <summary>
    /// Multiplied into movementVector for the velocity. It stays 0 until GameStartEvent sets it to
    /// 1, so the body does not move before the game starts.
    /// </summary>
    protected int gameRunningMultiplier;
    /// <summary>
    /// Starts true, so SaveScore and OnApplicationQuit raise nothing before play; OnGameStarted
    /// sets it false.
    /// </summary>
    protected bool scoreUpdated = true;

    public float slowMotionSpeed;
    
    /// <summary>
    /// Reference to the UI Text where the current score is displayed.
    /// </summary>
    public Text counter;

    /// <summary>
    /// Added to the collecting player's score per expander. It is kept out of serialization so it
    /// starts at 1 rather than at an Inspector value.
    /// </summary>
    [System.NonSerialized]
    public int scoreMultiplier = 1;
    /// <summary>
    /// Coins passed to CoinManager per collected coin; it starts at 1 like scoreMultiplier.
    /// </summary>
    [System.NonSerialized]
    public int coinMultiplier = 1;

    // Used to spedup the game over time.
    int speedupCounter = 100;
    /// <summary>
    /// With these defaults the first speedup happens at a combined score of 100, then at 150, 200
    /// and so on.
    /// </summary>
    int speedupInterval = 50;

    /// <summary>
    /// Score of the floater.
    /// </summary>
    public int Score
    {
        get
        {
            // Sums all four players whether or not they are currently active.
            return playerBlue.score 
                + playerGreen.score 
                + playerRed.score 
                + playerYellow.score;
        }
    }

    public int currentNumberOfPlayers
    {
        get
        {
            return playersActive;
        }
    }

    /// <summary>
    /// Cached in Start, which Unity runs before the first LateUpdate that writes its velocity.
    /// </summary>
    public Rigidbody rb { get; protected set; }

    /// <summary>
    /// The four handlers are attached only while the component is enabled; OnDisable removes the
    /// same four.
    /// </summary>
    private void OnEnable()
    {
        EventManager.instance.AddListener<Floaties.Events.CollectedItemEvent>(OnItemCollected);
        EventManager.instance.AddListener<Floaties.Events.GameStartEvent>(OnGameStarted);
        EventManager.instance.AddListener<Floaties.Events.LifeLostEvent>(OnLifeLost);
        EventManager.instance.AddListener<Floaties.Events.RessurectResultEvent>(OnRessurectResult);
    }

    private void OnDisable()
    {
        EventManager.instance.RemoveListener<Floaties.Events.CollectedItemEvent>(OnItemCollected);
        EventManager.instance.RemoveListener<Floaties.Events.GameStartEvent>(OnGameStarted);
        EventManager.instance.RemoveListener<Floaties.Events.LifeLostEvent>(OnLifeLost);
        EventManager.instance.RemoveListener<Floaties.Events.RessurectResultEvent>(OnRessurectResult);
    }

    /// <summary>
    /// Raises score update event if game hasn't ended.
    /// </summary>
    public void OnApplicationQuit()
    {
        if (!scoreUpdated)
            EventManager.instance.Raise(new Floaties.Events.ScoreUpdateEvent(Score));
    }

    /// <summary>
    /// Raises score update event if game hasn't ended.
    /// </summary>
    public void SaveScore()
    {
        if (!scoreUpdated)
            EventManager.instance.Raise(new Floaties.Events.ScoreUpdateEvent(Score));
    }

    public virtual void Start()
    {
        // Sets the exposed PlayerVolume parameter of the mixer to 0 at the start of each run.
        audioMixer.SetFloat("PlayerVolume", 0f);
        distanceTraveled = 0;
        currentCollected = 0;
        counter.text = "0";
        rb = GetComponent<Rigidbody>();

        //Ability only available in classic mode
        if (Config.mode == GameDomain.Singleplayer)
        {
            GetAbility();
        }
    }

    private void GetAbility()
    {
        int characterID = MainController.instance.currentCharacter.ID;
        int characterLevel = Singleton<DataManager>.Instance.getCharactersData(characterID).level;

        // Level 0 grants no ability. Level n reads the ability description at index n-1, so level
        // 3 uses entry 2.
        if (characterLevel > 0)
        {
            int ability = MainController.instance.currentCharacter.AbilityID;
            AbilityDescription abilityDescription = Singleton<RPGManager>.Instance.GetAbility(ability, characterLevel - 1);

            // Each case adds one component to this GameObject and copies effect, triggerAmount and
            // duration into it, casting to int wherever the target field is an int.
            switch (abilityDescription.category)
            {
                case AbilityCategory.itemMagnet:
                    ItemMagnet itemMagnet = gameObject.AddComponent<ItemMagnet>();
                    itemMagnet.attracts = ItemType.Expander;
                    // Range takes the effect value without the int cast used for the counts.
                    itemMagnet.range = abilityDescription.effect;
                    itemMagnet.triggerCount = (int) abilityDescription.triggerAmount;
                    itemMagnet.duration = (int) abilityDescription.duration;
                    AddParticlesMagnet(itemMagnet);
                    break;
                case AbilityCategory.coinMagnet:
                    ItemMagnet coinMagnet = gameObject.AddComponent<ItemMagnet>();
                    coinMagnet.attracts = ItemType.Coin;
                    coinMagnet.range = abilityDescription.effect;
                    coinMagnet.triggerCount = (int) abilityDescription.triggerAmount;
                    coinMagnet.duration = (int) abilityDescription.duration;
                    AddParticlesMagnet(coinMagnet);
                    break;
                case AbilityCategory.itemMultiplier:
                    MultiplierScoreCoin scoreMult = gameObject.AddComponent<MultiplierScoreCoin>();
                    scoreMult.multiplies = MultiplierScoreCoin.ScoreOrCoin.Score;
                    scoreMult.multiplier = (int) abilityDescription.effect;
                    scoreMult.triggerCount = (int) abilityDescription.triggerAmount;
                    scoreMult.duration = (int) abilityDescription.duration;
                    // The multiplier ability is given this manager, which owns scoreMultiplier and
                    // coinMultiplier.
                    scoreMult.manager = this;
                    break;
                case AbilityCategory.coinMultiplier:
                    MultiplierScoreCoin coinMult = gameObject.AddComponent<MultiplierScoreCoin>();
                    coinMult.multiplies = MultiplierScoreCoin.ScoreOrCoin.Coin;
                    coinMult.multiplier = (int) abilityDescription.effect;
                    coinMult.triggerCount = (int) abilityDescription.triggerAmount;
                    coinMult.duration = (int) abilityDescription.duration;
                    coinMult.manager = this;
                    break;
                case AbilityCategory.everythingRainbow:
                    ItemChanger rainbowChanger = gameObject.AddComponent<ItemChanger>();
                    rainbowChanger.changesItemTo = ItemType.Rainbow;
                    rainbowChanger.triggerCount = (int) abilityDescription.triggerAmount;
                    rainbowChanger.duration = (int) abilityDescription.duration;
                    break;
                case AbilityCategory.everythingCoin:
                    ItemChanger coinChanger = gameObject.AddComponent<ItemChanger>();
                    coinChanger.changesItemTo = ItemType.Coin;
                    coinChanger.triggerCount = (int) abilityDescription.triggerAmount;
                    coinChanger.duration = (int) abilityDescription.duration;
                    break;
                case AbilityCategory.coinForClone:
                    CoinForCrash CFCrash = gameObject.AddComponent<CoinForCrash>();
                    CFCrash.amountOfCoins = (int) abilityDescription.effect;
                    CFCrash.triggerCount = (int) abilityDescription.triggerAmount;
                    CFCrash.duration = (int) abilityDescription.duration;
                    break;
                case AbilityCategory.invulnerability:
                    Invulnerability Invul = gameObject.AddComponent<Invulnerability>();
                    Invul.triggerCount = (int) abilityDescription.triggerAmount;
                    Invul.duration = (int) abilityDescription.duration;
                    break;
                case AbilityCategory.obstacleSlowdown:
                    ObstacleSlower ObstacleSlows = gameObject.AddComponent<ObstacleSlower>();
                    ObstacleSlows.percentSlower = (int) abilityDescription.effect;
                    ObstacleSlows.triggerCount = (int) abilityDescription.triggerAmount;
                    ObstacleSlows.duration = (int) abilityDescription.duration;
                    break;
                // rainbowDrop, coinDrop and any other category add no component.
                case AbilityCategory.rainbowDrop:
                    break;
                case AbilityCategory.coinDrop:
                    break;
                default:
                    break;
            }
        }
    }

    private void AddParticlesMagnet(ItemMagnet magnet)
    {
        // The prefab is loaded once and cloned four times, one hidden copy per character, stored
        // in slots 0 to 3 in blue, green, red, yellow order.
        GameObject particlesMagnet = Resources.Load<GameObject>("AbilitiesUI/MagnetParticles");

        GameObject particlesMagnetInstance = Instantiate(particlesMagnet);
        particlesMagnetInstance.transform.SetParent(playerBlue.character.transform);
        // SetParent keeps world position by default, so local position and scale are reset to
        // centre the particles on the character.
        particlesMagnetInstance.transform.localPosition = Vector3.zero;
        particlesMagnetInstance.transform.localScale = Vector3.one;
        particlesMagnetInstance.SetActive(false);
        // magnetParticles must already have at least four slots, or these assignments throw.
        magnet.magnetParticles[0] = particlesMagnetInstance;

        particlesMagnetInstance = Instantiate(particlesMagnet);
        particlesMagnetInstance.transform.SetParent(playerGreen.character.transform);
        particlesMagnetInstance.transform.localPosition = Vector3.zero;
        particlesMagnetInstance.transform.localScale = Vector3.one;
        particlesMagnetInstance.SetActive(false);
        magnet.magnetParticles[1] = particlesMagnetInstance;

        particlesMagnetInstance = Instantiate(particlesMagnet);
        particlesMagnetInstance.transform.SetParent(playerRed.character.transform);
        particlesMagnetInstance.transform.localPosition = Vector3.zero;
        particlesMagnetInstance.transform.localScale = Vector3.one;
        particlesMagnetInstance.SetActive(false);
        magnet.magnetParticles[2] = particlesMagnetInstance;

        particlesMagnetInstance = Instantiate(particlesMagnet);
        particlesMagnetInstance.transform.SetParent(playerYellow.character.transform);
        particlesMagnetInstance.transform.localPosition = Vector3.zero;
        particlesMagnetInstance.transform.localScale = Vector3.one;
        particlesMagnetInstance.SetActive(false);
        magnet.magnetParticles[3] = particlesMagnetInstance;
        
    }

    private void LateUpdate()
    {
        // The player doesn't move only the map, therefore the distance is teh position.
        distanceTraveled = transform.localPosition.x;

        // The score check runs before the velocity is set, so a speedup triggered this frame
        // already affects this frame's velocity.
        UpdateScore();

        // Velocity is in the opposite direction
        rb.velocity = movementVector * gameRunningMultiplier;
    }

    protected virtual void UpdateScore()
    {
        // Only one step fires per frame. If the score jumps from 99 to 160, the 100 step fires
        // now, moving the threshold to 150, and the 150 step fires on the next frame.
        if (Score >= speedupCounter)
        {
            speedupCounter = speedupCounter + speedupInterval;

            playerBlue.Faster(0.5f);
            playerGreen.Faster(0.5f);
            playerRed.Faster(0.5f);
            playerYellow.Faster(0.5f);

            // Raises the x component of the movement by 0.5, in step with each player's
            // Faster(0.5f).
            movementVector += new Vector3(0.5f, 0, 0);
        }
    }

    private void OnGameStarted(Floaties.Events.GameStartEvent e)
    {
        gameRunningMultiplier = 1;
        scoreUpdated = false;
    }

    private void OnLifeLost(Floaties.Events.LifeLostEvent e)
    {
        // The count has no lower bound; only the exact transition to 0 starts the end branch.
        playersActive--;

        if (playersActive == 0)
        {
            // When a tutorial exists, game over waits until it reaches Finished. Before that, the
            // tutorial shows its death message instead.
            if (TutorialManager.Instance != null)
            {
                if (TutorialManager.Instance.tutorialStage == TutorialManager.TutorialStage.Finished)
                {
                    StartCoroutine(GameOver());
                }
                else
                {
                    TutorialManager.Instance.infoDeath();
                }
            }
            else
            {
                StartCoroutine(GameOver());
            }
        }
    }

    private void OnItemCollected(Floaties.Events.CollectedItemEvent e)
    {
        // Only expanders add score and recolour players. Coins add coinMultiplier to CoinManager,
        // and other item types do nothing.
        if (e.collectedItem == ItemType.Expander)
        {
            AddScoreToPlayer(e.whoCollectedItem);

            // Read after AddScoreToPlayer, so it includes the item just collected.
            currentCollected = Score;

            // The item's colour, not the collector, decides which player is activated or
            // recoloured. Rainbow updates all four, and each newly activated player raises
            // playersActive.
            switch (e.collectedColour)
            {
                case ItemColour.Blue:
                    UpdatePlayer(playerBlue, PlayerColour.Blue);
                    break;
                case ItemColour.Green:
                    UpdatePlayer(playerGreen, PlayerColour.Green);
                    break;
                case ItemColour.Red:
                    UpdatePlayer(playerRed, PlayerColour.Red);
                    break;
                case ItemColour.Yellow:
                    UpdatePlayer(playerYellow, PlayerColour.Yellow);
                    break;
                case ItemColour.Rainbow:
                    UpdatePlayer(playerBlue, PlayerColour.Blue);
                    UpdatePlayer(playerGreen, PlayerColour.Green);
                    UpdatePlayer(playerRed, PlayerColour.Red);
                    UpdatePlayer(playerYellow, PlayerColour.Yellow);
                    break;
                default:
                    break;
            }
        }
        else if (e.collectedItem == ItemType.Coin)
        {
            Singleton<CoinManager>.Instance.AddAmount(coinMultiplier);
        }
    }

    private void AddScoreToPlayer(PlayerColour whoCollectedItem)
    {
        // Adds scoreMultiplier to the collector only: a multiplier of 2 adds 2 per expander, and
        // an unmatched colour adds nothing.
        switch (whoCollectedItem)
        {
            case PlayerColour.Blue:
                playerBlue.score += scoreMultiplier;
                break;
            case PlayerColour.Green:
                playerGreen.score += scoreMultiplier;
                break;
            case PlayerColour.Red:
                playerRed.score += scoreMultiplier;
                break;
            case PlayerColour.Yellow:
                playerYellow.score += scoreMultiplier;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Activates and colours the player according to the colour.
    /// </summary>
    /// <param name="p">player</param>
    /// <param name="c">colour it should change to</param>
    protected void UpdatePlayer(Player p, PlayerColour c)
    {
        // Only an inactive player increments playersActive, so recolouring an already active
        // player leaves the count unchanged.
        if (!p.active)
        {
            p.Activate();
            playersActive++;
        }
        p.Colorize(c);
    }

    /// <summary>
    /// Return the transform the first active player.
    /// </summary>
    /// <returns>first active player</returns>
    public Transform GetActivePlayer()
    {
        // Checks the players in the fixed order blue, green, red, yellow, and returns null when
        // none is active.
        if (playerBlue.active)
            return playerBlue.transform;
        else if (playerGreen.active)
            return playerGreen.transform;
        else if (playerRed.active)
            return playerRed.transform;
        else if (playerYellow.active)
            return playerYellow.transform;
        else
            return null;
    }

    /// <summary>
    /// Resets all the players to active.
    /// </summary>
    public void ReviveAllPlayers(bool withInvulnerability = true)
    {
        // Already active players are only recoloured, so playersActive rises by exactly the number
        // of players revived.
        UpdatePlayer(playerBlue, PlayerColour.Blue);
        UpdatePlayer(playerGreen, PlayerColour.Green);
        UpdatePlayer(playerRed, PlayerColour.Red);
        UpdatePlayer(playerYellow, PlayerColour.Yellow);

        if(withInvulnerability)
        {
            // Each coroutine is started on the player's own component, so it runs with that player
            // rather than with this manager.
            playerBlue.StartCoroutine(playerBlue.SetInvulnerableFor(3));
            playerGreen.StartCoroutine(playerGreen.SetInvulnerableFor(3));
            playerRed.StartCoroutine(playerRed.SetInvulnerableFor(3));
            playerYellow.StartCoroutine(playerYellow.SetInvulnerableFor(3));
        }
    }

    /// <summary>
    /// Does nothing here; it is virtual so a subclass can react to resurrection results.
    /// </summary>
    protected virtual void OnRessurectResult(Floaties.Events.RessurectResultEvent e) {}
}
