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

    // The text of the line "name: text" in what `show` printed.
    public static string Line(string shown, string name)
    {
        return shown.Split('\n').First(l => l.StartsWith(name + ": ")).Substring(name.Length + 2).Trim();
    }
}
