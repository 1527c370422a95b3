using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialAbilities : MonoBehaviour
{
    //The panel for the tutorial itself
    public CanvasGroup group;

    //The popup with the Continue button
    public GameObject popup;
    public GameObject background;
    public GameObject reactivationButton;

    //Just to show what it's talking about
    public GameObject powerupImage;

    //The text shown in the popup
    public Text tutorialText;

    //Class varibles
    int tutorialStage;

    //Enable
    void OnEnable()
    {
        EventManager.instance.AddListener<Floaties.Events.GameStartEvent>(OnGameStarted);
    }
    //Disable
    void OnDisable()
    {
        EventManager.instance.RemoveListener<Floaties.Events.GameStartEvent>(OnGameStarted);
    }

    /// <summary>
    /// Initiate the tutorial behind the powerup move and make the popup invisible.
    /// </summary>
    void Start()
    {
        popup.SetActive(false);
        background.SetActive(false);
        reactivationButton.SetActive(false);
        powerupImage.SetActive(false);
    }
    //The information behind the active powerup
    private void OnGameStarted(Floaties.Events.GameStartEvent e)
    {
        int characterID = MainController.instance.currentCharacter.ID;
        int characterLevel = DataManager.Instance.getCharactersData(characterID).level;

        string abilityText = RPGManager.Instance.GetEffectText(MainController.instance.currentCharacter.AbilityID, characterLevel);
        StartCoroutine(infoAbilities(abilityText));
    }
    // Only has one explanation on a popup, with the white flash to provide a transition.
    IEnumerator infoAbilities(string abilityText)
    {
        // Wait for 2.5 before starting the fade.
        yield return new WaitForRealSeconds(2.5f);

        background.SetActive(true);
        while (group.alpha < 1)
        {
            // Rounding to two decimals keeps the steps exact. Starting from an alpha of 0 and a
            // timeScale of 1, twenty steps bring alpha to 1 and timeScale to 0.
            group.alpha = Mathf.Round((group.alpha + 0.05f) * 100) / 100;
            Time.timeScale = Mathf.Round((Time.timeScale - 0.05f) * 100) / 100;
            yield return new WaitForRealSeconds(0.01f);
        }
        popup.SetActive(true);
        reactivationButton.SetActive(true);

        tutorialStage = 0;
        // Pins the game at a full stop however the fade loop ended.
        Time.timeScale = 0;
        tutorialText.text = LocalizationManager.instance.GetWord("t_ability1") + System.Environment.NewLine + System.Environment.NewLine + LocalizationManager.instance.GetWord("t_ability2") + " " + abilityText;
        // Each Continue call advances one stage and releases one of these waits.
        while (tutorialStage == 0) { yield return null; }

        tutorialText.text = LocalizationManager.instance.GetWord("t_ability3");
        powerupImage.SetActive(true);
        while (tutorialStage == 1) { yield return null; }

        // Records that the ability tutorial has been completed. Time is restored before the object
        // is destroyed.
        PlayerPrefs.SetInt("TAbility", 1);
        Time.timeScale = 1;
        Destroy(gameObject);
    }
    // Next button call for progressing on the tutorial stage.
    public void Continue()
    {
        tutorialStage++;
    }
}
