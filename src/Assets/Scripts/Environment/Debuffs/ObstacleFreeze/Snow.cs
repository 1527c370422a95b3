/*
 * Plays snow particles and a sound while fading a canvas group to darkAlpha over one second. Five
 * seconds later the particles stop and the overlay fades out over one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Snow : MyDebuff
{
	public ParticleSystem snow;
	public CanvasGroup group;
	[Range(0,1)]
	public float darkAlpha;
	public AudioSource sound;

	public override void ActivateDebuff()
	{
		StartSnow();
		StartCoroutine(DelayedMethod(StopSnow, 5f));
	}

	private void StopSnow()
	{
		active = false;
		snow.Stop();
		StartCoroutine(FadeOut(1f));
	}

	private void StartSnow()
	{
        // Cancels any earlier fade so the new fade-in starts without a competing fade-out.
        StopAllCoroutines();
		active = true;
		snow.Play();
		sound.Play();
		StartCoroutine(FadeIn(1f));
	}

	IEnumerator FadeIn(float time)
	{
	    float startTime = time;

	    while (startTime > 0)
	    {
	        startTime -= Time.unscaledDeltaTime;
	        group.alpha = (1 - startTime / time) * darkAlpha;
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
			yield return null;
		}
	}
}
