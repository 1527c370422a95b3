/*
 * Rolls the main camera 180 degrees for duration seconds, turning over 0.7 seconds each way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlipCamera : MyDebuff
{
    float endTime;
    Transform cam;

    public float duration = 4;

    public override void ActivateDebuff()
    {
        cam = Camera.main.transform;
        UpsideDown();
        StartCoroutine(DelayedMethod(RightSideUp, duration));
    }

    void RightSideUp()
    {
        active = false;
        StartCoroutine(Turn(0.7f, 0, 180));
    }

    void UpsideDown()
    {
        StopAllCoroutines();
        active = true;
        StartCoroutine(Turn(0.7f, 180, 0));
    }

    IEnumerator Turn(float time, float from, float to)
    {
        float startTime = time;

        while (startTime > 0)
        {
            startTime -= Time.unscaledDeltaTime;
            // The fraction counts down from 1 to 0, so the camera moves from to toward from.
            // UpsideDown therefore rolls 0 to 180, and RightSideUp rolls 180 back to 0.
            cam.localRotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(from, to, startTime / time));
            yield return null;
        }
    }
}
