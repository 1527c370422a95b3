using System.IO;
using UnityEngine;

// Writes the screen, with the drawn character on show, to a picture for sharing.
public class ScreenshotStager : Singleton<ScreenshotStager>
{
    public void TakeScreenshot(CharacterInfo character)
    {
        Texture2D picture = new Texture2D(Screen.width, Screen.height);
        picture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        // Each call overwrites the same screenshot.png in the persistent data folder.
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "screenshot.png"), picture.EncodeToPNG());
        Destroy(picture);
    }
}
