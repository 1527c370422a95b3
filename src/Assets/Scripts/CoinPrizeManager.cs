/*
 * Shows the coin prize panel: the coin amount, a lottery button that only appears when the balance
 * covers the character spin price, and a countdown to the next gift. The countdown length depends
 * on how many gifts have been opened, and a coroutine lowers it once per tick while it rewrites
 * the text. Leaving through Close or ToCharacterLottery schedules a local notification for the
 * seconds still remaining, provided setReminder is true.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Floaties.Events;


public class CoinPrizeManager : MonoBehaviour {
    public Text label;
    public Text remainingText;
    public Button buttonLottery;

    public bool setReminder {
        get;
        set;
    }

    private int nextGiftInSeconds;

    public void ShowMoney(int amount, int giftsOpened) {
        gameObject.SetActive(true);

        EventSystem.current.SetSelectedGameObject(GameObject.Find("Close"));
        // Arms the reminder so that leaving the panel schedules a notification.
        setReminder = true;

        label.text = amount.ToString();
        buttonLottery.gameObject.SetActive(Singleton<CoinManager>.Instance.CurrentBalance >= Config.CharacterSpinPrice);

        // The wait grows with the gifts already opened. For example, 2 gives 1800 seconds, and 0,
        // negative values or 5 and above all fall to 21600.
        switch (giftsOpened) {
            case 1:
                nextGiftInSeconds = (5 * 60); //5M
                break;
            case 2:
                nextGiftInSeconds = (30 * 60); //30M;
                break;
            case 3:
                nextGiftInSeconds = (60 * 60); //1H
                break;
            case 4:
                nextGiftInSeconds = (3 * 60 * 60); //3H
                break;
            default:
                nextGiftInSeconds = (6 * 60 * 60); //6H
                break;
        }

        StartCoroutine(UpdateLabel());
    }

    /// <summary>
    /// Ends once the count reaches 0. Close reads nextGiftInSeconds, so the notification delay is
    /// whatever is left at that moment, not the starting value.
    /// </summary>
    IEnumerator UpdateLabel() {
        while (nextGiftInSeconds > 0) {
            remainingText.text = getTimerText(nextGiftInSeconds) + System.Environment.NewLine + " " + LocalizationManager.instance.GetWord("reminder");
            yield return new WaitForRealSeconds(1f);
            nextGiftInSeconds--;
        }
    }

    /// <summary>
    /// The localized "nextgift" text is used as the format string, with hours, minutes and seconds
    /// as arguments 0, 1 and 2. For example, t = 3725 gives 1, 2 and 5.
    /// </summary>
    string getTimerText(int t) {
        int hours = t / 3600;
        int minutes = (t / 60) % 60;
        int seconds = t % 60;
        string s = LocalizationManager.instance.GetWord("nextgift");
        return string.Format(s, hours, minutes, seconds);
    }

    public void Close() {
        if (setReminder) {
            LocalNotification.SendNotification(1, nextGiftInSeconds, "Floaties", LocalizationManager.instance.GetWord("notification"), new Color32(50, 204, 155, 255), true, true, true, "app_icon");
        }
        // Puts MainScene in the queue and then loads Splash, so the main scene is reached through
        // the splash scene.
        SceneQueue.toBeLoaded.Add("MainScene");
        SceneManager.LoadSceneAsync("Splash");
    }

    public void ToCharacterLottery() {
        if (setReminder) {
            LocalNotification.SendNotification(1, nextGiftInSeconds, "Floaties", LocalizationManager.instance.GetWord("notification"), new Color32(50, 204, 155, 255), true, true, true, "app_icon");
        }
        SceneManager.LoadScene("LotteryCharacter");
    }
}
