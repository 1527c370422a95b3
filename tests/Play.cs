using System;
using System.IO;
using System.Linq;
using System.Reflection;

// Test helper: a fresh data folder, the host booted on it, typed commands as a player types them.
static class Play
{
    public static string NewDataDir()
    {
        // A new GUID per folder keeps tests from sharing save data.
        string dir = Path.Combine(Path.GetTempPath(), "floaties-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // Boots the host on dataDir (a new folder when null) and runs the commands; returns the last command's output.
    // Random is seeded so that a run is the same each time.
    public static string Run(string dataDir, params string[] commands)
    {
        UnityEngine.Random.InitState(1);
        // Statics survive between boots in one test process, so they are reset for each boot.
        NewProcess();
        Host.Game.Boot(dataDir ?? NewDataDir());
        return Commands(commands);
    }

    // Ends a game an earlier boot left running and sets the game's statics as a new process holds them.
    static void NewProcess()
    {
        // The earlier game is ended before its statics are reset.
        Host.Game.Quit();
        Config.mode = GameDomain.NotSet;
        Config.playerPrefabs = new string[4];
        Config.lastNumberOfPlayers = 2;
        SceneTransitions.initial = true;
        SceneQueue.toBeLoaded.Clear();
        MainController.instance = null;
        CollectibleList.Instance = null;
        GameOverMenuItems.gamesPlayed = 0;
        // Private fields are set by reflection. If a field is renamed, GetField returns null and
        // SetValue throws.
        SetStatic(typeof(LocalizationManager), "current", null);
        SetStatic(typeof(MainController), "shouldUpdateRandomPlayers", true);
        SetStatic(typeof(QuestManager), "lastQuestID", -1);
        SetStatic(typeof(StoreManager), "m_StoreController", null);
        SetStatic(typeof(StoreManager), "m_StoreExtensionProvider", null);
        SetStatic(typeof(GameOverMenuItems), "adShownPreviously", false);
        SetStatic(typeof(GameOverMenuItems), "showRateQueue", false);
        SetStatic(typeof(CharacterUpsale), "bundleUpsellActive", false);
        SetStatic(typeof(CharacterUpsale), "countAppearance", -1);
        SetStatic(typeof(CharacterUpsale), "showBundle", true);
        SetStatic(typeof(InputVariant), "m_State", InputMethod.TOUCH);
    }

    public static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
    }

    public static string Commands(params string[] commands)
    {
        string output = "";
        foreach (string command in commands)
            output = Host.Game.Command(command);
        return output;
    }

    // Starts a run and floats up until the flock is lost: the resurrection offer, or the game over.
    public static string Die()
    {
        string shown = Commands("wait 5", "click Play", "hold");
        // At most 200 × 0.5 s = 100 s. It stops at the resurrection offer or the game over.
        for (int i = 0; i < 200 && !shown.Contains("RessurectSkip") && !shown.Contains("Restart"); i++)
            shown = Commands("wait 0.5", "show");
        // Released so the hold does not carry into the next commands.
        Commands("release");
        return shown;
    }

    // Hurries the resurrection offer along until the game-over panels show, and shows them.
    public static string GameOver()
    {
        string shown = "";
        // At most 120 × 0.5 s = 60 s of skipping.
        for (int i = 0; i < 120 && !shown.Contains("Restart"); i++)
            shown = Commands("click RessurectSkip", "wait 0.5", "show");
        return Commands("wait 2", "show");
    }

    // The text of the line "name: text" in what `show` printed.
    public static string Line(string shown, string name)
    {
        // The ": " suffix keeps one name from matching a longer name it begins.
        return shown.Split('\n').First(l => l.StartsWith(name + ": ")).Substring(name.Length + 2).Trim();
    }
}
