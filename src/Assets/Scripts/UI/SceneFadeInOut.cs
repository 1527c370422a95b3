/*
 * Fades a full-screen GUITexture between black and clear over a given number of unscaled seconds,
 * so fades also run while the game is paused; callers start FadeIn or FadeOut as coroutines.
 */
using System.Collections;
using UnityEngine;

public class SceneFadeInOut : MonoBehaviour
{
	private GUITexture texture; // the texture used to fade in and out.
	
	private void Awake()
	{
		texture = GetComponent<GUITexture>();
		texture.pixelInset = new Rect(0f,0f,Screen.width, Screen.height);
	}
	
	private void FadeToClear(float percent)
	{
		texture.color = Color.Lerp(Color.black, Color.clear, percent);
	}
	
	private void FadeToBlack(float percent)
	{
		texture.color = Color.Lerp(Color.clear, Color.black, percent);
	}
	
	public IEnumerator FadeIn(float time)
	{
		// After 0.5 s of a 2 s fade the blend is 0.25; the last frame overshoots 1, which
		// Color.Lerp clamps.
		float startTime = time;
		while (startTime > 0f)
		{
			startTime -= Time.unscaledDeltaTime;
			FadeToClear(1f - startTime / time);
			yield return null;
		}
		// The texture is turned off only when nearly transparent, so after a fade out it stays on
		// and black.
		if ( texture.color.a <= 0.05f )
		{
			texture.color = Color.clear;
			texture.enabled = false;
		}
	}
	
	public IEnumerator FadeOut(float time)
	{
		texture.enabled = true;
		float startTime = time;
		while (startTime > 0f)
		{
			startTime -= Time.unscaledDeltaTime;
			FadeToBlack(1f - startTime / time);
			yield return null;
		}
		if ( texture.color.a <= 0.05f )
		{
			texture.color = Color.clear;
			texture.enabled = false;
		}
	}
}
