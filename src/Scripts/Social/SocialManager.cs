/*
 * Reports achievements and scores through Unity's Social API, each call passing a callback that
 * does nothing with the result. Start keeps the object across scene loads and signs the local user
 * in. Incremental progress is summed in PlayerPrefs under the achievement id.
 */
using UnityEngine;

// Achievements and leaderboards through Unity's Social API; lives through every scene.
public class SocialManager : Singleton<SocialManager>
{
    public class Achievement
    {
        public string id;
        public int steps;

        public Achievement(string id, int steps)
        {
            this.id = id;
            this.steps = steps;
        }
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        Social.localUser.Authenticate(success => { });
    }

    // Progress is counted locally; Social takes it as a percentage.
    public void IncrementAchievement(Achievement achievement, int amount)
    {
        int done = PlayerPrefs.GetInt(achievement.id, 0) + amount;
        PlayerPrefs.SetInt(achievement.id, done);
        // For example, with steps 20, a stored count of 5 and amount 3, done becomes 8 and 40 is
        // reported; the stored count can pass steps while the report stays at 100.
        Social.ReportProgress(achievement.id, Mathf.Min(100f, 100f * done / achievement.steps), success => { });
    }

    public void UnlockAchievement(Achievement achievement)
    {
        Social.ReportProgress(achievement.id, 100.0, success => { });
    }

    public void PostToLeaderboard(string id, int score)
    {
        Social.ReportScore(score, id, success => { });
    }

    public void ShowAchievementsUI()
    {
        Social.ShowAchievementsUI();
    }

    public void ShowLeaderboardUI()
    {
        Social.ShowLeaderboardUI();
    }
}
