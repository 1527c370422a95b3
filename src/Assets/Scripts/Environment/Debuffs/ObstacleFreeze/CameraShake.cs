/*
 * Shakes the object about its resting local position for duration seconds, then restores it. The
 * offset follows sines of Time.time at speed, and at 1.7 times speed on y, scaled by magnitude.
 */
using System.Collections;
using UnityEngine;

// Sits on the camera: shakes it for duration seconds, then puts it back.
public class CameraShake : MonoBehaviour
{
    public float duration = 1f;
    public float speed = 10f;
    public float magnitude = 0.1f;

    float remaining;

    public void PlayShake()
    {
        // A call during a shake only restarts the countdown. A second coroutine would take the
        // shaken position as its origin.
        bool shaking = remaining > 0;
        remaining = duration;
        if (!shaking)
            StartCoroutine(Shake());
    }

    IEnumerator Shake()
    {
        Vector3 origin = transform.localPosition;
        while (remaining > 0)
        {
            float t = Time.time * speed;
            transform.localPosition = origin + new Vector3(Mathf.Sin(t), Mathf.Sin(t * 1.7f), 0f) * magnitude;
            remaining -= Time.deltaTime;
            yield return null;
        }
        transform.localPosition = origin;
    }
}
