using System.IO;
using UnityEngine;

// Writes the picture of a drawn character for sharing.
public class ScreenshotStager : Singleton<ScreenshotStager>
{
    public void TakeScreenshot(CharacterInfo character)
    {
        Texture2D picture = new Texture2D(Screen.width, Screen.height);
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "screenshot.png"), picture.EncodeToPNG());
    }
}
