/*
 * Counts power-up pickups raised through EventManager. On each triggerCount-th one, it runs a
 * coroutine that calls the subclass's SetActive(true), waits duration seconds, then calls
 * SetActive(false). Listening follows enable and disable, so overrides must call the base methods.
 */
using System.Collections;
using UnityEngine;

// A character's ability: collecting triggerCount power-ups activates it for duration seconds.
public abstract class Ability : MonoBehaviour
{
    public int triggerCount;
    public int duration;

    int collected;

    protected virtual void OnEnable()
    {
        EventManager.instance.AddListener<CollectedItemEvent>(OnItemCollected);
    }

    protected virtual void OnDisable()
    {
        EventManager.instance.RemoveListener<CollectedItemEvent>(OnItemCollected);
    }

    void OnItemCollected(CollectedItemEvent e)
    {
        if (e.collectedItem != ItemType.Powerup || ++collected < triggerCount)
            return;
        collected = 0;
        // A trigger while the ability is already active stops the running Run before its
        // SetActive(false), so the ability stays on and the full duration starts again.
        StopAllCoroutines();
        StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        SetActive(true);
        yield return new WaitForSeconds(duration);
        SetActive(false);
    }

    protected abstract void SetActive(bool active);

    // Lets the PlayerManager's trigger reach items within radius.
    protected void Reach(ref SphereCollider zone, float radius, bool active)
    {
        if (zone == null)
        {
            zone = gameObject.AddComponent<SphereCollider>();
            zone.isTrigger = true;
        }
        zone.radius = radius;
        zone.enabled = active;
    }
}
