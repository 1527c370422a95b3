/*
 * Base player controller; subclasses supply GetCharacter, ApplyInput, Colorize and
 * ResetPlayerCharacter. On GameStartEvent it gives a small forward push, then after
 * flyStraightTime it sets gameRunning, from which point FixedUpdate calls ApplyInput and each
 * input press rerolls currentAcceleration. Trigger contacts with obstacles kill or recolour the
 * player unless it is inactive or invulnerable, and invulnerability swaps materials through
 * toChange. Activate and Deactivate toggle the visible character object, and Deactivate also
 * raises life-lost events and records the crash.
 */
using System.Collections;
using Floaties.Events;
using UnityEngine;

public class Player : MonoBehaviour
{
    //Character information
    public Character character;
    /// <summary>
    /// Captured in Awake from the inspector colour, so the starting colour is kept while Colorize
    /// changes colour.
    /// </summary>
    public PlayerColour originalColour { get; set; }
    public PlayerColour colour;
    
    //Acceleration
    public FloatRange accelerationRange;
    /// <summary>
    /// Drawn from accelerationRange when the straight flight ends and again on each input press.
    /// </summary>
    protected float currentAcceleration;
    public float flyStraightTime = 3.0f;

    protected bool gameRunning { get; set; }

    protected Rigidbody rb;
    
    public bool active { get; set; }
    public int score { get; set; }

    public bool thisPlaysSound;
    public AudioSource audioDeath, audioDown, audioUp;

    protected GameObject characterObject;
    private bool invulnerabilityActive;
    protected ChangeMyMaterial toChange;
    public Material materialInvulnerable;

    #region Unity Event Functions

    void OnEnable()
    {
        EventManager.instance.AddListener<GameStartEvent>(OnGameStarted);
        EventManager.instance.AddListener<InvulnerabilityEvent>(OnInvulnerablity);
    }

    void OnDisable()
    {
        EventManager.instance.RemoveListener<GameStartEvent>(OnGameStarted);
        EventManager.instance.RemoveListener<InvulnerabilityEvent>(OnInvulnerablity);
    }

    public virtual void Awake()
    {
        // Resets the time scale to 1 and the physics step to 0.02 seconds, 50 steps per second,
        // whenever a player wakes.
        Time.timeScale = 1;
        Time.fixedDeltaTime = Time.timeScale * 0.02f;

        currentAcceleration = 0f;
        rb = GetComponent<Rigidbody>();
        originalColour = colour;

        GetCharacter();
    }

    protected virtual void GetCharacter()
    { }

    private float volume = 0;

    void LateUpdate()
    {
        //NOTE: "thisPlaysSound" is used to differentiate between more than 1 player in a single game
        if (thisPlaysSound)
        {
            // Upward speed 0 to 5 maps to volume 0 to 1, clamped: at 2.5 the target is 0.5. The
            // lerp rate is 10 while rising and 5 while falling, so the sound swells faster than it
            // fades.
            volume = Mathf.InverseLerp(0f, 5f, rb.velocity.y);

            audioUp.volume = Mathf.Lerp(audioUp.volume, volume, Time.deltaTime * ((volume > audioUp.volume) ? 10 : 5));
        }

        if (character.animator && characterObject.activeSelf)
            character.animator.SetFloat(Animator.StringToHash("VelocityY"), rb.velocity.y);        

        if (gameRunning && Singleton<GameInput>.Instance.input.inputDown)
            currentAcceleration = accelerationRange.RandomInRange;
      
    }

    void FixedUpdate()
    {
        if(gameRunning)
            ApplyInput();
    }

    protected virtual void ApplyInput()
    {}

    void OnTriggerEnter(Collider other)
    {
        // Contacts are ignored while inactive or invulnerable; GetComponentInParent lets any child
        // collider of an obstacle count.
        if (active && !invulnerabilityActive)
        {
            Obstacle o = other.GetComponentInParent<Obstacle>();
            if (o != null)
            {
                switch (o.type)
                {
                    case ObstacleType.Obstacle:
                        if (colour != o.colour)
                        {
                            audioDeath.Play();
                            Deactivate(false);
                        }
                        break;
                    case ObstacleType.Recolourer:
                        if (colour != o.colour)
                        {
                            Colorize(o.colour);
                            EventManager.instance.Raise(new ColorizeEvent(o.colour));
                        }
                        break;
                }
            }
        }
    }

    #endregion

    #region Coroutines and IEnumerators
    
    private void OnInvulnerablity(InvulnerabilityEvent e)
    {
        invulnerabilityActive = e.active;
        if (e.active)
            toChange.ChangeAllToMaterial(materialInvulnerable);
        else
            toChange.ChangeAllBack();
    }

    /// <summary>
    /// Until this finishes, gameRunning stays false, so ApplyInput does not run and presses do not
    /// change acceleration.
    /// </summary>
    private IEnumerator setAcceleration()
    {
        yield return new WaitForSeconds(flyStraightTime);
        gameRunning = true;
        currentAcceleration = accelerationRange.RandomInRange;
    }

    #endregion

    #region Other Functions
    
    public virtual void Colorize(PlayerColour c)
    { }
    
    internal void Activate()
    {
        active = true;
        characterObject.SetActive(true);

        if (Config.mode == GameDomain.Multiplayer)
        {
            if (audioDown.enabled)
                audioDown.Play();
            if (audioUp.enabled)
                audioUp.Play();
        }
    }

    /// <summary>
    /// With silent set, the player vanishes without particle or life-lost events, crash tracking or
    /// stopping multiplayer audio.
    /// </summary>
    internal void Deactivate(bool silent = false)
    {
        active = false;

        if (!silent)
        {
            EventManager.instance.Raise(new EmitParticlesEvent(transform.position, colour));
            EventManager.instance.Raise(new LifeLostEvent(transform.position, colour));
            Singleton<DataManager>.Instance.PlayerCrashed();

            if (Config.mode == GameDomain.Multiplayer)
            {
                audioDown.Stop();
                audioUp.Stop();
            }
        }

        characterObject.SetActive(false);
    }

    private void OnGameStarted(GameStartEvent e)
    {
        // A small x impulse starts forward motion during the straight-flight period.
        rb.AddForce(0.35f, 0, 0, ForceMode.Impulse);
        StartCoroutine(setAcceleration());

        // Audio sources without a clip are disabled, so the Play calls here and in Activate skip
        // them.
        audioDown.enabled = (audioDown.clip != null);
        audioUp.enabled = (audioUp.clip != null);

        if (audioDown.enabled)
            audioDown.Play();
        if(audioUp.enabled)
            audioUp.Play();
    }

    public virtual void ResetPlayerCharacter()
    {}

    /// <summary>
    /// Timed invulnerability in scaled-time seconds, separate from InvulnerabilityEvent; it
    /// restores the materials and clears the flag at the end.
    /// </summary>
    internal IEnumerator SetInvulnerableFor(int seconds)
    {
        invulnerabilityActive = true;
        toChange.ChangeAllToMaterial(materialInvulnerable);

        yield return new WaitForSeconds(seconds);

        toChange.ChangeAllBack();
        invulnerabilityActive = false;
    }

    public void Faster(float acceleration)
    {
        // VelocityChange adds acceleration directly to the x speed, ignoring mass.
        rb.AddForce(acceleration, 0, 0, ForceMode.VelocityChange);
    }
    #endregion
}
