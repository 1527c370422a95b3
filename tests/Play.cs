using System;
using System.IO;
using System.Linq;

// Test helper: a fresh data folder, the host booted on it, typed commands as a player types them.
static class Play
{
    public static string NewDataDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "floaties-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // Boots the host on dataDir (a new folder when null) and runs the commands; returns the last command's output.
    // Random is seeded so that a run is the same each time.
    public static string Run(string dataDir, params string[] commands)
    {
        UnityEngine.Random.InitState(1);
        Host.Game.Boot(dataDir ?? NewDataDir());
        return Commands(commands);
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
        for (int i = 0; i < 200 && !shown.Contains("RessurectSkip") && !shown.Contains("Restart"); i++)
            shown = Commands("wait 0.5", "show");
        Commands("release");
        return shown;
    }

    // Hurries the resurrection offer along until the game-over panels show, and shows them.
    public static string GameOver()
    {
        string shown = "";
        for (int i = 0; i < 120 && !shown.Contains("Restart"); i++)
            shown = Commands("click RessurectSkip", "wait 0.5", "show");
        return Commands("wait 2", "show");
    }

    // The text of the line "name: text" in what `show` printed.
    public static string Line(string shown, string name)
    {
        return shown.Split('\n').First(l => l.StartsWith(name + ": ")).Substring(name.Length + 2).Trim();
    }
}
