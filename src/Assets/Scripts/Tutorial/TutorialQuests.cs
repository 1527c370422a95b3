using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialQuests : MonoBehaviour
{
    //The popup with the Continue button
    public Text tutorialText;

    //Class varibles
    int tutorialStage;

    /// <summary>
    /// Starts the tutorial about quests.
    /// </summary>
    void Start()
    {
        StartCoroutine(infoQuests());
    }

    // Shows 2 messages of explanation for starting a quest.
    IEnumerator infoQuests()
    {
        tutorialStage = 0;
        // The game stays paused until both messages are dismissed.
        Time.timeScale = 0;
        tutorialText.text = LocalizationManager.instance.GetWord("t_quests1");
        while (tutorialStage == 0) { yield return null; }

        // 15 fills the first placeholder of the localized text.
        tutorialText.text = string.Format(LocalizationManager.instance.GetWord("t_quests2"), 15);

        while (tutorialStage == 1) { yield return null; }

        // Time is restored before the quest is shown and this object is destroyed.
        Time.timeScale = 1;
        QuestManager.Instance.TutorialShowQuest();
        Destroy(gameObject);
    }
    
    // Next button call for progressing on the tutorial stage.
    public void Continue()
    {
        tutorialStage++;
    }
}
