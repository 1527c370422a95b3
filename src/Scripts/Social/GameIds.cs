/// <summary>
/// Holds the leaderboard identifier strings and the SocialManager.Achievement values that the game
/// reports against. Each achievement pairs an id string with a number that matches the count named
/// in its comment, and the gameplay-round achievements are grouped in an array.
/// </summary>
public static class GameIds
{
    public static readonly string LeaderboardId = "LEADERBOARD_ID_PLACEHOLDER";
    public static readonly string LeaderboardFlagsEU = "LEADERBOARD_FLAGS_EU_ID_PLACEHOLDER";
    public static readonly string LeaderboardFlagsUK = "LEADERBOARD_FLAGS_UK_ID_PLACEHOLDER";

    /// <summary>
    /// MaxLevel, MaxQuests, CollectFive and CollectTwenty are static but not readonly, unlike
    /// IncGameplayRounds, so they can be reassigned at run time.
    /// </summary>
    public class Achievements
    {
        ////// FLAGS //////

        // Max Level
        public static SocialManager.Achievement MaxLevel = new SocialManager.Achievement("ACHIEVEMENT_MAX_LEVEL_ID_PLACEHOLDER", 1);

        // Max Quests
        public static SocialManager.Achievement MaxQuests = new SocialManager.Achievement("ACHIEVEMENT_MAX_QUESTS_ID_PLACEHOLDER", 1);

        ////// NORMAL //////

        // 5 Collectibles Picked up
        public static SocialManager.Achievement CollectFive = new SocialManager.Achievement("ACHIEVEMENT_COLLECT_FIVE_ID_PLACEHOLDER", 5);

        // 20 Collectibles Picked up
        public static SocialManager.Achievement CollectTwenty = new SocialManager.Achievement("ACHIEVEMENT_COLLECT_TWENTY_ID_PLACEHOLDER", 20);

        ////// INCREMENTALS //////

        // Gameplay Rounds Count
        public static readonly SocialManager.Achievement[] IncGameplayRounds =
        {
            new SocialManager.Achievement("ACHIEVEMENT_ROUNDS_50_ID_PLACEHOLDER", 50),
            new SocialManager.Achievement("ACHIEVEMENT_ROUNDS_100_ID_PLACEHOLDER", 100)
        };
    }
}
