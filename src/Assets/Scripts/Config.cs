public static class Config
{
    public static GameDomain mode = GameDomain.NotSet;

    // Prefab names (under Resources/Characters) of the four players.
    public static string[] playerPrefabs = new string[4];

    public static int lastNumberOfPlayers = 2;

    public const int CharacterSpinPrice = 100;
}
