using UnityEngine;

// While active, items within range turn into changesItemTo (see Collectible).
public class ItemChanger : Ability
{
    public ItemType changesItemTo;
    public float range = 10f;

    SphereCollider zone;

    protected override void SetActive(bool active)
    {
        Reach(ref zone, range, active);
    }
}
