using System;
using System.IO;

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
    public static string Run(string dataDir, params string[] commands)
    {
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
}
