/*
 * Drives a pooled pickup. It spins on spawn and flies toward the active player once a matching
 * magnet's trigger reaches it. On touching the active player, it raises a collection event and
 * returns to the pool. Item changers can recolour it to rainbow or swap it for a pooled coin, and
 * a kill zone returns it to the pool without an event.
 */
using UnityEngine;
using Floaties.Events;

public class Collectible : PoolableObject
{
    public ItemType type;

    public bool hasColour;
    [Tooltip("Is relevant when has Colour is true")]
    public ItemColour colour;
    public int materialIndex;
    public Material materialBlue;
    public Material materialGreen;
    public Material materialRed;
    public Material materialYellow;
    public Material materialRainbow;

    /// <summary>
    /// Holds the magnet target and the squared distance to it when attraction began; that baseline
    /// sets the pull speed in Update.
    /// </summary>
    Transform moveTowards;
    float distanceToMagnet;

    void Start()
    {
        Rigidbody rb = GetComponentInChildren<Rigidbody>();

        // Bodies with X rotation frozen get a fixed spin about Y. Others get a random impulse per
        // axis, where the integer Random.Range gives -10 to 9.
        if ((rb.constraints & RigidbodyConstraints.FreezeRotationX) != 0)
        {
            rb.AddTorque(0, -10, 0, ForceMode.Impulse);
        }
        else
        {
            rb.AddTorque(Random.Range(-10, 10),
                         Random.Range(-10, 10),
                         Random.Range(-10, 10), ForceMode.Impulse);
        }
    }

    public void Update()
    {
        if (moveTowards)
        {
            // Speed grows as the gap closes: mod is 2 times the starting squared distance over the
            // current one. At half the starting distance the ratio is 0.25, so mod is 8.
            float mod = 2f / ((transform.position - moveTowards.position).sqrMagnitude / distanceToMagnet);

            transform.position = Vector3.Lerp(transform.position, moveTowards.position, Time.deltaTime * mod);

            // Within 0.1 units the target is re-read from the player manager, so the item follows
            // whichever player is active.
            if ((transform.position - moveTowards.position).sqrMagnitude < .01f)
            {
                moveTowards = FindObjectOfType<PlayerManager>().GetActivePlayer();
            }
        }
    }

    void OnTriggerEnter(Collider enteredCollider)
    {
        if (enteredCollider.CompareTag("Player"))
        {
            Player colliderScript = enteredCollider.GetComponent<Player>();
            if (colliderScript.active)
            {
                // Only the active player collects. The event carries the item's type and colour
                // plus the player's original colour.
                EventManager.instance.Raise(new CollectedItemEvent(type, colour, colliderScript.originalColour));

                if (type == ItemType.Coin)
                {
                    Singleton<DataManager>.Instance.ItemCollected();
                }
                gameObject.GetComponent<AudioSource>().PlayClipAtPoint(transform.position);

                // Cleared before pooling so a reused instance doesn't resume flying toward an old
                // target.
                moveTowards = null;
                ReturnToPool();
            }
        }
        else if (enteredCollider.CompareTag("KillZone"))
        {
            moveTowards = null;
            ReturnToPool();
        }
        else if (enteredCollider.CompareTag("PlayerManager"))
        {
            ItemMagnet magnet = enteredCollider.GetComponent<ItemMagnet>();
            if (magnet && magnet.attracts == type)
            {
                moveTowards = enteredCollider.GetComponent<PlayerManager>().GetActivePlayer();
                if (moveTowards)
                {
                    distanceToMagnet = (transform.position - moveTowards.position).sqrMagnitude;
                }
            }

            ItemChanger changer = enteredCollider.GetComponent<ItemChanger>();

            if (changer)
            {
                if (changer.changesItemTo == ItemType.Rainbow)
                {
                    colour = ItemColour.Rainbow;
                    Recolour();
                } 
                else if(changer.changesItemTo == ItemType.Coin && type != ItemType.Coin)
                {                    
                    // Items that are already coins skip this branch. Others spawn a pooled coin at
                    // the same spot and return themselves to the pool.
                    Collectible coin = CollectibleList.Instance.typePrefab[ItemType.Coin];
                    Collectible newCoin = coin.GetPooledInstance<Collectible>();
                    newCoin.transform.position = transform.position;
                    ReturnToPool();
                }
            }
        }
    }

    public void Recolour()
    {
        if (hasColour)
        {
            MeshRenderer meshRenderer = GetComponentInChildren<MeshRenderer>();
            Material[] mats = meshRenderer.sharedMaterials;

            // Replaces only the slot at materialIndex; an unlisted colour leaves the materials as
            // they are, though the array is still reassigned.
            switch (colour)
            {
                case ItemColour.Blue:
                    mats[materialIndex] = materialBlue;
                    break;
                case ItemColour.Green:
                    mats[materialIndex] = materialGreen;
                    break;
                case ItemColour.Red:
                    mats[materialIndex] = materialRed;
                    break;
                case ItemColour.Yellow:
                    mats[materialIndex] = materialYellow;
                    break;
                case ItemColour.Rainbow:
                    mats[materialIndex] = materialRainbow;
                    break;
                default:
                    break;
            }

            meshRenderer.sharedMaterials = mats;
            GetComponentInChildren<SetScale>().Set();
        }
    }
}
