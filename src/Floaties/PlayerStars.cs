using UnityEngine;
using UnityEngine.UI;

public class PlayerStars : MonoBehaviour
{
    public Color colorStarActive;
    public Color colorStarInactive;
    public Image[] stars;

    /// <summary>
    /// Colours the first level stars active and the rest inactive, e.g. level 3 with five stars
    /// gives 0–2 active and 3–4 inactive; level is expected to be between 0 and stars.Length.
    /// </summary>
    public void SetStars(int level)
    {
        for (int i = 0; i < level; i++)
        {
            stars[i].color = colorStarActive;
        }
        for (int i = level; i < stars.Length; i++)
        {
            stars[i].color = colorStarInactive;
        }
    }
}
