using UnityEngine;
using UnityEngine.UI;

// This changes the sprite of an image with the current character item
public class CollectibleImageSwitcher : MonoBehaviour
{
    void Start ()
    {
        // Initializes the character item to the current main character one
        GetComponent<Image>().sprite = Resources.Load<Sprite>("ImageCollectibles/" + MainController.instance.currentCharacter.CollectedItem);
    }
}
