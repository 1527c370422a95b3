/*
 * Starts rain and cloud particles, a sound, a screen-darkening fade and a sun tint change. Five
 * seconds later it stops the particles and fades the overlay and tint back over one second.
 * Restarting cancels any fade still running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rain : MyDebuff
{
    public ParticleSystem rain;
    public ParticleSystem clouds;
    public Renderer sun;
    public CanvasGroup group;
    [Range(0, 1)]
    public float darkAlpha;
    public AudioSource sound;
    public Color sunStart = Color.yellow;
    public Color sunEnd = Color.clear;


    public override void ActivateDebuff()
    {
        StartRain();
        StartCoroutine(DelayedMethod(StopRain, 5f));
    }

    private void StopRain()
    {
        active = false;
        rain.Stop();
        clouds.Stop();
        StartCoroutine(FadeOut(1f));
    }

    private void StartRain()
    {
        StopAllCoroutines();
        active = true;
        rain.Play();
        clouds.Play();
        sound.Play();
        StartCoroutine(FadeIn(1f));
    }

    IEnumerator FadeIn(float time)
    {
        float startTime = time;

        while (startTime > 0)
        {
            startTime -= Time.unscaledDeltaTime;
            // Alpha rises linearly to darkAlpha; with darkAlpha 0.6, half a second into a
            // one-second fade gives 0.3.
            group.alpha = (1 - startTime / time) * darkAlpha;

            if (sun != null)
                sun.material.SetColor("_TintColor", Color.Lerp(sunStart, sunEnd, 1 - startTime / time));

            yield return null;
        }
    }

    IEnumerator FadeOut(float time)
    {
        float startTime = time;

        while (startTime > 0)
        {
            startTime -= Time.unscaledDeltaTime;
            group.alpha = startTime / time * darkAlpha;

            if (sun != null)
                sun.material.SetColor("_TintColor", Color.Lerp(sunEnd, sunStart, 1 - startTime / time));
            yield return null;
        }
    }
}
