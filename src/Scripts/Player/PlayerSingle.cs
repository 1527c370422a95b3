/*
 * Drives the single body in single-player mode. GetCharacter always loads the first configured
 * prefab, shows the crown for a matching quest count, registers the prefab's CollectibleList and
 * activates only the red body. ApplyInput pushes the body up or down from the shared GameInput
 * value.
 */
using UnityEngine;

public class PlayerSingle : Player
{
    private float maxVelocity = 4.5f;

    private PlayerManagerSingle manager
    {
        get;
        set;
    }

    public override void Awake()
    {
        manager = FindObjectOfType<PlayerManagerSingle>();
        base.Awake();
    }

    protected override void GetCharacter()
    {
        characterObject = Instantiate(Resources.Load("Characters/" + Config.playerPrefabs[0])) as GameObject;
        characterObject.transform.SetParent(transform, false);
        character = characterObject.GetComponent<Character>();

        // The crown appears only when a MainController exists and the current character's
        // questsDone is exactly 15.
        if (MainController.instance && Singleton<DataManager>.Instance.getCharactersData(MainController.instance.currentCharacter.ID).questsDone == 15)
        {
            character.crown.SetActive(true);
        }

        CollectibleList.Instance = characterObject.GetComponent<CollectibleList>();

        toChange = character.gameObject.GetComponent<ChangeMyMaterial>();

        if (MainController.instance)
        {
            // Only a body with thisPlaysSound gets the up and down clips, while the death clip is
            // always set.
            if (thisPlaysSound)
            {
                audioDown.clip = character.soundDefault;
                audioUp.clip = character.soundUp;
            }
            audioDeath.clip = character.soundCrash;
        }

        // Only red starts active. Blue, green and yellow get Deactivate(true) but still receive
        // their materials.
        switch (colour)
        {
            case PlayerColour.Blue:
                Deactivate(true);
                toChange.Set(manager.blueMaterial);
                break;
            case PlayerColour.Green:
                Deactivate(true);
                toChange.Set(manager.greenMaterial);
                break;
            case PlayerColour.Red:
                Activate();
                toChange.Set(manager.redMaterial);
                break;
            case PlayerColour.Yellow:
                Deactivate(true);
                toChange.Set(manager.yellowMaterial);
                break;
            default:
                break;
        }
    }

    protected override void ApplyInput()
    {
        base.ApplyInput();
        // A positive GameInput value pushes the body up with twice currentAcceleration and
        // anything else pushes it down. Vertical speed is then clamped to ±4.5 and the z velocity
        // is zeroed.
        if (Singleton<GameInput>.Instance.input > 0)
        {
            rb.AddForce(0f, currentAcceleration*2f, 0f, ForceMode.Force);
            rb.velocity = new Vector3(rb.velocity.x,
                       Mathf.Clamp(rb.velocity.y, -maxVelocity, maxVelocity), 0f);
            
        } else
        {
            rb.AddForce(0f, -currentAcceleration*2f, 0f, ForceMode.Force);
            rb.velocity = new Vector3(rb.velocity.x,
                       Mathf.Clamp(rb.velocity.y, -maxVelocity, maxVelocity), 0f);
        }
    }
    
    /// <summary>
    /// Activates the body for every colour, unlike GetCharacter, which activates only red.
    /// </summary>
    public override void Colorize(PlayerColour colour)
    {
        this.colour = colour;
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
}
