using UnityEngine;

// Sits on the root of every character prefab.
public class Character : MonoBehaviour
{
    public GameObject crown;
    public AudioClip soundDefault;
    public AudioClip soundUp;
    public AudioClip soundCrash;
    public Animator animator;
    public float size = 1f;
}
