using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : Singleton<ScoreManager>
{
    public enum Mode { Singleplayer, Multiplayer};
    public Mode mode;

    public Text display;
    public GameObject effect;
    /// <summary>
    /// Static, so it is shared across instances. Start reloads it from DataManager for the current
    /// mode.
    /// </summary>
    public static int topScore;

    public void OnEnable()
    {
        EventManager.instance.AddListener<Floaties.Events.ScoreUpdateEvent>(OnScoreUpdate);
    }
    public void OnDisable()
    {
        EventManager.instance.RemoveListener<Floaties.Events.ScoreUpdateEvent>(OnScoreUpdate);
    }

    /// <summary>
    /// Display the <see cref="topScore"/> onto the display text.
    /// </summary>
    private void Start()
    {
        switch (mode)
        {
            case Mode.Singleplayer:
                topScore = DataManager.Instance.scoreSingle;
                break;
            case Mode.Multiplayer:
                topScore = DataManager.Instance.scoreMulti;
                break;
            // Any other mode keeps whatever topScore held before.
            default:
                break;
        }

        display.text = topScore.ToString();
    }

    /// <summary>
    /// If new score is greater than the <see cref="topScore"/> then update.
    /// </summary>
    /// <param name="e"></param>
    private void OnScoreUpdate(Floaties.Events.ScoreUpdateEvent e)
    {
        if (e.score > topScore)
        {
            topScore = e.score;
            display.text = topScore.ToString();
            // The effect is shown only when the score beats the best.
            effect.SetActive(true);
        }

        // Save this score for the right gamemode:
        DataManager.Instance.ScoreAchieved(e.score);
    }
}
