/*
 * Plays one randomly chosen fish particle system and keeps the debuff marked active for five
 * seconds, so another debuff item cannot retrigger it meanwhile.
 */
using UnityEngine;

public class Fish : MyDebuff
{
    public ParticleSystem[] fish;

    public override void ActivateDebuff()
    {
        StartFish();
        StartCoroutine(DelayedMethod(StopFish, 5f));
    }

    private void StopFish()
    {
        active = false;
    }

    private void StartFish()
    {
        active = true;
        fish[Random.Range(0, fish.Length)].Play();
    }
}
