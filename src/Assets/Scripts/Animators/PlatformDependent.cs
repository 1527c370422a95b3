/*
 * Destroys its own game object on Awake unless the android flag is set.
 */
using UnityEngine;

public class PlatformDependent : MonoBehaviour
{
    public bool android;
    public bool iOS;
    public bool windows;
    public bool webplayer;

    void Awake()
    {
        if(!android)
            Destroy( this.gameObject );
    }
}
