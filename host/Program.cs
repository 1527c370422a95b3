/*
 * Boots the game on a data directory, passes each input line to Game.Command and prints any
 * non-empty reply, then quits once the game ends or input runs out.
 */
using System;
using System.IO;

namespace Host
{
    static class Program
    {
        static void Main(string[] args)
        {
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".floaties");
            // The loop stops one short of the end, so a trailing "--data" with no value is
            // ignored; when several are given, the last one wins.
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--data")
                    dir = args[i + 1];
            Game.Boot(dir);
            string line;
            while (!Game.Ended && (line = Console.ReadLine()) != null)
            {
                string output = Game.Command(line);
                if (output.Length > 0)
                    Console.WriteLine(output);
            }
            Game.Quit();
        }
    }
}
