using UnityEngine;

public class Fish : MyDebuff
{
    public ParticleSystem[] fish;

    public override void ActivateDebuff()
    {
        StartSnow();
        StartCoroutine(DelayedMethod(StopSnow, 5f));
    }

    private void StopSnow()
    {
        active = false;
    }

    private void StartSnow()
    {
        active = true;
        fish[Random.Range(0, fish.Length)].Play();
    }
}
