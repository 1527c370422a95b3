/*
 * Base for debuffs. While enabled, each instance listens for collected items, and when a debuff
 * item arrives and it is not already active, it runs its ActivateDebuff override.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Floaties.Events;

public class MyDebuff : MonoBehaviour
{
    public bool active { get; set; }

    void OnEnable()
    {
        EventManager.instance.AddListener<CollectedItemEvent>(OnItemCollected);
    }

    void OnDisable()
    {
        EventManager.instance.RemoveListener<CollectedItemEvent>(OnItemCollected);
    }

    void OnItemCollected(CollectedItemEvent e)
    {
        if (e.collectedItem == ItemType.Debuff && !active)
        {
            ActivateDebuff();
        }
    }

    public IEnumerator DelayedMethod(System.Action method, float time)
    {
        // WaitForSeconds uses scaled time, so the Faster debuff's time scale shortens these delays
        // and a time scale of zero stalls them.
        yield return new WaitForSeconds(time);
        method();
    }

    public virtual void ActivateDebuff()
    { }

}
