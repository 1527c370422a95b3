/*
 * Plays a sand particle system and fades a canvas group to darkAlpha over one second. After five
 * seconds it stops the particles and fades back out over one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sandstorm : MyDebuff
{
	public ParticleSystem sand;
	public CanvasGroup group;
	[Range(0,1)]
	public float darkAlpha;


	public override void ActivateDebuff()
	{
		StartSand();
		StartCoroutine(DelayedMethod(StopSand, 5f));
	}

	private void StopSand()
	{
		active = false;
		sand.Stop();
		StartCoroutine(FadeOut(1f));
	}

	private void StartSand()
	{
        // Clears a fade-out left from a previous storm so it doesn't keep lowering alpha during
        // the new fade-in.
        StopAllCoroutines();
		active = true;
		sand.Play();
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
