/*
 * Shakes the camera and plays a sound when a debuff item is collected, then clears the active flag
 * after duration seconds so the debuff can fire again.
 */
using UnityEngine;

public class Earthquake : MyDebuff
{
    CameraShake camShake;
    public AudioSource sound;

    public float duration = 4;

    public override void ActivateDebuff()
    {
        StartShake();
        StartCoroutine(DelayedMethod(StopShake, duration));
    }

    private void StopShake()
    {
        active = false;
    }

    private void StartShake()
    {
        if (camShake == null)
        {
            // Found and configured only once; speed scales with duration, so 4 seconds gives 24.
            camShake = FindObjectOfType<CameraShake>();
            camShake.duration = duration;
            camShake.speed = duration * 6;
        }

        active = true;
        camShake.PlayShake();
        sound.Play();
    }
}
