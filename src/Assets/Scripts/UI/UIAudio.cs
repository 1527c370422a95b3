using UnityEngine;

// The click of the UI: its AudioSource holds the click clip.
public class UIAudio : Singleton<UIAudio>
{
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void PlayClick()
    {
        GetComponent<AudioSource>().Play();
    }
}
