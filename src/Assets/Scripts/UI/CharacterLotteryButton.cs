using UnityEngine;
using UnityEngine.UI;

// The game-over lottery button: usable with enough coins, else shows the coins still missing.
public class CharacterLotteryButton : MonoBehaviour
{
    public Button button;
    public Text coinsMissingText;

    public void SetEnabled()
    {
        button.interactable = true;
        coinsMissingText.gameObject.SetActive(false);
    }

    public void SetEnabledAfter(int coinsMissing)
    {
        button.interactable = false;
        coinsMissingText.text = "+" + coinsMissing + "  $";
        coinsMissingText.gameObject.SetActive(true);
    }
}
