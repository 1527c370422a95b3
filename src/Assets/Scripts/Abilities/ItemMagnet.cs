using UnityEngine;

// While active, items of type attracts within range fly to the flock (see Collectible).
public class ItemMagnet : Ability
{
    public ItemType attracts;
    public float range;
    public GameObject[] magnetParticles = new GameObject[4];

    SphereCollider zone;

    protected override void SetActive(bool active)
    {
        Reach(ref zone, range, active);
        foreach (GameObject particles in magnetParticles)
            particles.SetActive(active);
    }
}
