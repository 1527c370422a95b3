/*
 * Base pooled obstacle that starts animated copies at a random point, scales animation speed from
 * speed events or SetSpeed, returns to its pool on reaching KillZone, and can be recoloured.
 * Colorize sets a colour tag for the player colour and swaps one material slot on each listed
 * renderer.
 */
using UnityEngine;

public class Obstacle : PoolableObject
{
    public int ID;
    public ObstacleType type;
    public Renderer[] toColorize;
    /// <summary>
    /// Parallel to toColorize: the material slot to replace on each renderer.
    /// </summary>
    public int[] materialIndicies;
    public bool oneSided;
    [Tooltip("Relevant if onesided")]
    public Direction direction;
    public float width;
    private Animator anim;
    
    public PlayerColour colour { get; set; }

    public void OnEnable()
    {
        if(anim == null)
        {
            anim = GetComponent<Animator>();
        }
        if(anim)
        {
            AnimatorStateInfo s = anim.GetCurrentAnimatorStateInfo(0);
            // Starting the current state at a random normalized time keeps pooled copies out of
            // step.
            anim.Play(s.fullPathHash, 0, UnityEngine.Random.value);
        }

        EventManager.instance.AddListener<Floaties.Events.ObstacleSpeedEvent>(OnObstacleSpeed);
    }

    public void OnDisable()
    {
        EventManager.instance.RemoveListener<Floaties.Events.ObstacleSpeedEvent>(OnObstacleSpeed);
    }

    private void OnObstacleSpeed(Floaties.Events.ObstacleSpeedEvent e)
    {
        if (anim)
        {
            // 100 percent maps to exactly 1; otherwise percent over 100, so 75 gives 0.75.
            anim.SetFloat("SpeedMultiplier", (e.percent == 100) ? 1 : (e.percent/100.0f));
        }
    }

    public virtual void SetSpeed(int speedPercent)
    {
        if (anim)
        {
            anim.SetFloat("SpeedMultiplier", (speedPercent == 100) ? 1 : (speedPercent / 100.0f));
        }
    }

    void OnTriggerEnter(Collider enteredCollider)
    {
        if (enteredCollider.CompareTag("KillZone"))
        {
            ReturnToPool();
        }
    }

    internal void Colorize(PlayerColour colour, Material newMaterial)
    {
        this.colour = colour;
        // Colours without a case keep the current tag.
        switch (colour)
        {
            case PlayerColour.Blue:
                gameObject.tag = "ObstacleBlue";
                break;
            case PlayerColour.Green:
                gameObject.tag = "ObstacleGreen";
                break;
            case PlayerColour.Red:
                gameObject.tag = "ObstacleRed";
                break;
            case PlayerColour.Yellow:
                gameObject.tag = "ObstacleYellow";
                break;
            case PlayerColour.Gray:
                gameObject.tag = "ObstacleGray";
                break;
        }
        for (int i = 0; i < toColorize.Length; i++)
        {
            // sharedMaterials returns a copy of the array, so the changed slot only applies once
            // it is assigned back.
            Material[] mats = toColorize[i].sharedMaterials;
            mats[materialIndicies[i]] = newMaterial;
            toColorize[i].sharedMaterials = mats;
        }
    }
}
