/*
 * Drives one numbered player in the multiplayer mode. Awake finds the PlayerManagerMulti, whose
 * materials and multiplayerInput the other methods read. GetCharacter and the Reset coroutine load
 * a character prefab chosen by player number and Config's player count, connect its sounds and
 * apply the material for its colour. ApplyInput pushes the body up or down from this player's own
 * input, and Colorize recolours the body without activating it.
 */
using UnityEngine;
using System.Collections;

public class PlayerMulti : Player
{
    /// <summary>
    /// The player number is 1-based. It picks the prefab slot in GetCharacter and Reset and the
    /// multiplayerInput getter that ApplyInput reads.
    /// </summary>
    public int playerNo;

    private float maxVelocity = 4.5f;

    private PlayerManagerMulti manager
    {
        get;
        set;
    }

    public override void Awake()
    {
        // The manager is found before base.Awake so it is already set for anything the base runs
        // there.
        manager = FindObjectOfType<PlayerManagerMulti>();
        base.Awake();
    }

    protected override void GetCharacter()
    {
        // With two players, (playerNo - 1) / 2 maps players 1 and 2 to prefab 0 and players 3 and
        // 4 to prefab 1, giving one character per team. With three or four players each one has
        // its own slot.
        if (Config.lastNumberOfPlayers == 2)
        {
            characterObject = Instantiate(Resources.Load("Characters/" + Config.playerPrefabs[(playerNo - 1) / 2])) as GameObject;
        }
        if (Config.lastNumberOfPlayers == 3 || Config.lastNumberOfPlayers == 4)
        {
            characterObject = Instantiate(Resources.Load("Characters/" + Config.playerPrefabs[playerNo - 1])) as GameObject;
        }

        // Passing false keeps the prefab's local position, rotation and scale under this player.
        characterObject.transform.SetParent(transform, false);
        character = characterObject.GetComponent<Character>();

        // Only player 1's character supplies the shared CollectibleList instance.
        if (playerNo == 1)
        {
            CollectibleList.Instance = characterObject.GetComponent<CollectibleList>();
        }

        toChange = character.gameObject.GetComponent<ChangeMyMaterial>();

        if (MainController.instance)
        {
            audioDown.clip = character.soundDefault;
            audioUp.clip = character.soundUp;
            audioDeath.clip = character.soundCrash;
        }
        else
        {
            // Without a MainController the up and down sources are switched off, but the death
            // source stays enabled.
            audioDown.enabled = false;
            audioUp.enabled = false;
        }

        
        switch (colour)
        {
            case PlayerColour.Blue:
                Activate();
                toChange.Set(manager.blueMaterial);
                break;
            case PlayerColour.Green:
                Activate();
                toChange.Set(manager.greenMaterial);
                break;
            case PlayerColour.Red:
                Activate();
                toChange.Set(manager.redMaterial);
                break;
            case PlayerColour.Yellow:
                Activate();
                toChange.Set(manager.yellowMaterial);
                break;
            default:
                break;
        }
        
    }

    protected override void ApplyInput()
    {
        base.ApplyInput();
        // Each branch needs both a positive reading and a matching playerNo, so a player reacts
        // only to its own getter. Every other case, including no input, pushes the body down with
        // the same doubled force.
        if (manager.multiplayerInput.GetPlayerOne() > 0 && playerNo == 1)
        {
            rb.AddForce(0f, currentAcceleration*2f, 0f, ForceMode.Force);
            // Vertical speed is clamped to ±4.5 and the z velocity is zeroed, which keeps motion
            // in the x-y plane.
            rb.velocity = new Vector3(rb.velocity.x,
                       Mathf.Clamp(rb.velocity.y, -maxVelocity, maxVelocity), 0f);
        } else if (manager.multiplayerInput.GetPlayerTwo() > 0 && playerNo == 2)
        {
            rb.AddForce(0f, currentAcceleration * 2f, 0f, ForceMode.Force);
            rb.velocity = new Vector3(rb.velocity.x,
                       Mathf.Clamp(rb.velocity.y, -maxVelocity, maxVelocity), 0f);
        } else if (manager.multiplayerInput.GetPlayerThree() > 0 && playerNo == 3)
        {
            rb.AddForce(0f, currentAcceleration * 2f, 0f, ForceMode.Force);
            rb.velocity = new Vector3(rb.velocity.x,
                       Mathf.Clamp(rb.velocity.y, -maxVelocity, maxVelocity), 0f);
        } else if (manager.multiplayerInput.GetPlayerFour() > 0 && playerNo == 4)
        {
            rb.AddForce(0f, currentAcceleration * 2f, 0f, ForceMode.Force);
            rb.velocity = new Vector3(rb.velocity.x,
                       Mathf.Clamp(rb.velocity.y, -maxVelocity, maxVelocity), 0f);
        }
        else
        {
            rb.AddForce(0f, -currentAcceleration * 2f, 0f, ForceMode.Force);
            rb.velocity = new Vector3(rb.velocity.x,
            Mathf.Clamp(rb.velocity.y, -maxVelocity, maxVelocity), 0f);
        }
    }

    // Manually Colorize when game starts
    public override void Colorize(PlayerColour colour)
    {
        // Unlike GetCharacter and Reset, this only swaps the material and never calls Activate.
        this.colour = colour;
        switch (colour)
        {
            case PlayerColour.Blue:
                toChange.Set(manager.blueMaterial);
                break;
            case PlayerColour.Green:
                toChange.Set(manager.greenMaterial);
                break;
            case PlayerColour.Red:
                toChange.Set(manager.redMaterial);
                break;
            case PlayerColour.Yellow:
                toChange.Set(manager.yellowMaterial);
                break;
            default:
                break;
        }
    }

    public override void ResetPlayerCharacter()
    {
        StartCoroutine(Reset());
    }

    IEnumerator Reset()
    {
        // The old character is destroyed first, and the coroutine waits until the frame ends, by
        // which time Unity's deferred Destroy has removed it, before the replacement is spawned.
        if (characterObject)
        {
            Destroy(characterObject);
        }
        
        yield return new WaitForEndOfFrame();

        // This reads Config.lastNumberOfPlayers, which UpdatePlayers sets before it asks for the
        // reset, so the new character matches the new count.
        if (Config.lastNumberOfPlayers == 2)
        {
            characterObject = Instantiate(Resources.Load("Characters/" + Config.playerPrefabs[(playerNo - 1) / 2])) as GameObject;
        }
        if (Config.lastNumberOfPlayers == 3 || Config.lastNumberOfPlayers == 4)
        {
            characterObject = Instantiate(Resources.Load("Characters/" + Config.playerPrefabs[playerNo - 1])) as GameObject;
        }


        characterObject.transform.SetParent(transform, false);
        character = characterObject.GetComponent<Character>();
        

        // An existing toChange reference is kept; the component is looked up on the new character
        // only when toChange compares equal to null.
        if (toChange == null)
        {
            toChange = character.gameObject.GetComponent<ChangeMyMaterial>();
        }

        // Unlike GetCharacter, this switches off no audio source when MainController is absent.
        if (MainController.instance)
        {
            audioDown.clip = character.soundDefault;
            audioUp.clip = character.soundUp;
            audioDeath.clip = character.soundCrash;
        }

        switch (colour)
        {
            case PlayerColour.Blue:
                Activate();
                toChange.Set(manager.blueMaterial);
                break;
            case PlayerColour.Green:
                Activate();
                toChange.Set(manager.greenMaterial);
                break;
            case PlayerColour.Red:
                Activate();
                toChange.Set(manager.redMaterial);
                break;
            case PlayerColour.Yellow:
                Activate();
                toChange.Set(manager.yellowMaterial);
                break;
        }

    }

}
