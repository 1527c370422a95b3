/*
 * Fills a stats panel for one character with an experience bar, the count toward the next level,
 * an ability description and level stars. Start shows it for MainController's current character
 * unless the mode is multiplayer or tutorial, where the panel is hidden. A language change redraws
 * it, and CharacterSelector calls GetInfo directly for the character it shows.
 */
using UnityEngine;
using UnityEngine.UI;
using Floaties;

public class PlayerInfo : MonoBehaviour
{
    public GameObject panel;
    public Text RPGtext;
    public Slider slider;
    public Text amount;
    public PlayerStars stars;

    void OnEnable()
    {
        LocalizationManager.instance.OnChangeLanguage += OnLocalize;
    }

    void OnDisable()
    {
        LocalizationManager.instance.OnChangeLanguage -= OnLocalize;
    }

    void OnLocalize()
    {
        if (MainController.instance)
        {
            // Redraws using MainController's current character.
            GetInfo(MainController.instance.currentCharacter.ID, MainController.instance.currentCharacter.AbilityID);
        }
    }

    // Use this for initialization
    void Start ()
    {
        if (Config.mode == GameDomain.Multiplayer || Config.mode == GameDomain.Tutorial)
        {
            panel.SetActive(false);
        }
        else if (MainController.instance)
        {
            GetInfo(MainController.instance.currentCharacter.ID, MainController.instance.currentCharacter.AbilityID);
        }
    }
	
    public void GetInfo(int characterID, int abilityID)
    {
        int currentExp = Singleton<DataManager>.Instance.getCharactersData(characterID).exp;
        int currentLevel = Singleton<DataManager>.Instance.getCharactersData(characterID).level;
        // Levels 0 to 4 index expNeeded, and level 5 or above shows the max-level text with a full
        // bar.
        if (currentLevel < 5)
        {
            // The float casts avoid integer division, e.g. 30 exp against 120 needed gives 0.25
            // rather than 0.
            slider.value = (float)currentExp / (float)Singleton<RPGManager>.Instance.expNeeded[currentLevel];
            amount.text = currentExp + "/" + Singleton<RPGManager>.Instance.expNeeded[currentLevel];
        }
        else
        {
            slider.value = 1f;
            amount.text = LocalizationManager.instance.GetWord("maxlevel");
        }
        // At level 0 the description is replaced by the "levelup" word.
        RPGtext.text = currentLevel > 0 ? Singleton<RPGManager>.Instance.GetDescription(abilityID, currentLevel) : LocalizationManager.instance.GetWord("levelup");
        stars.SetStars(currentLevel);
    }
}
