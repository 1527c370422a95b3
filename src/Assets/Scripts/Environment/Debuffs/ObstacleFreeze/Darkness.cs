/*
 * Darkens the screen through a canvas group while keeping a spot pinned over the player, then
 * clears it. Activation finds the player and fades alpha up over timeDark. Five seconds of scaled
 * time later it fades back down over timeClear. LateUpdate follows the player only while active is
 * set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Darkness : MyDebuff
{
    public CanvasGroup group;
    RectTransform spot;
    Player player;

    [Range(0, 1)]
    public float darkAlpha;
    public float timeClear = 3f;
    public float timeDark = 1f;

    public void Start()
    {
        spot = group.GetComponent<RectTransform>();
    }

    public void LateUpdate()
    {
        if (active)
        {
            // Viewport coordinates run 0 to 1, the same range as anchors, so setting both anchors
            // to one point centres the spot on the player.
            var display = Camera.main.WorldToViewportPoint(player.transform.position);
            spot.anchorMax = new Vector2(display.x, display.y);
            spot.anchorMin = new Vector2(display.x, display.y);
        }
    }

    public override void ActivateDebuff()
    {
        // Cancels a fade-out still running from an earlier activation so two fades don't fight
        // over alpha.
        StopAllCoroutines();
        ToDark();
        StartCoroutine(DelayedMethod(ToClear, 5f));
    }
    public void ToClear()
    {
        active = false;
        StartCoroutine(FadeOut(timeClear));
    }

    public void ToDark()
    {
        player = FindObjectOfType<Player>();
        active = true;
        StartCoroutine(FadeIn(timeDark));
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
