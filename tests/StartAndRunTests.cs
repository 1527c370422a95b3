/*
 * Checks the launch flow from fresh and prepared data folders and a full single-player run. Also
 * holds Pilot, the scripted player the other test files use. Pilot.PlayedBefore boots once to
 * write a save, quits and returns the folder for a later Play.Run. Fly then steers the current
 * flock in steps of 0.1 seconds, each one a hold or release command followed by five frames.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The start and the single-player run.
public class StartAndRunTests
{
    [Fact]
    public void FirstLaunchPlaysTheTutorialThenTheLastCharactersWorldAndMenu()
    {
        string dir = Play.NewDataDir();
        string first = Play.Run(dir, "wait 3", "show");
        // A first launch loads the tutorial scene with the forest world.
        Assert.Contains("scenes: MainScene, GameTutorial, Land1Forest", first);

        Play.Commands("wait 3", "click Play", "wait 2");
        // Character 15 is saved as the last one played; the next launch must skip the tutorial and
        // open that character's world, Land4Ocean.
        EncryptedPlayerPrefs.SetInt("lastCharacter", 15);
        Play.Commands("quit");
        string next = Play.Run(dir, "wait 3", "show");

        Assert.Contains("scenes: MainScene, Game, Land4Ocean", next);
        Assert.Contains("buttons: Play, Characters", next);
    }

    [Fact]
    public void RunScoresItemsEndsInGameOverSavesAndRestarts()
    {
        string dir = Pilot.PlayedBefore();
        Play.Run(dir, "wait 5", "click Play");
        var manager = UnityEngine.Object.FindObjectOfType<PlayerManager>();
        Pilot.Fly(8);
        Assert.True(manager.currentNumberOfPlayers > 1);
        // Flies for up to 20 more seconds normally, stopping early if the flock is lost.
        Pilot.Fly(20, until: () => manager.currentNumberOfPlayers == 0);
        int score = manager.Score;
        Assert.True(score > 3, "score " + score);
        Assert.Contains("Score: " + score, Play.Commands("show"));

        // Flying into obstacles of other colours loses the flock.
        Pilot.Fly(60, until: () => manager.currentNumberOfPlayers == 0, crash: true);
        // 1.5 seconds after the loss the resurrect offer is on screen, and skipping it leads to
        // game over.
        string offer = Play.Commands("wait 1.5", "show");
        Assert.Contains("RessurectSkip", offer);
        // The score is read again after the crash run, because that value is the one expected as
        // the highscore.
        score = manager.Score;
        string over = Play.Commands("click RessurectSkip", "wait 10", "show");
        Assert.Contains("Restart", over);

        string again = Play.Commands("click Restart", "wait 3", "show");
        Assert.Contains("scenes: MainScene, Game, Land1Forest", again);
        Assert.Contains("Score: 0", again);
        Play.Commands("quit");
        string saved = Play.Run(dir, "wait 3", "show");
        // A new run on the same folder must show the saved highscore.
        Assert.Contains("Highscore: " + score, saved);
    }
}

// A player who watches the screen: flies over or under the next obstacle (or into it, to crash), else towards the next item (of the wanted type first).
static class Pilot
{
    // A data folder whose save holds one played game, so the start skips the tutorial.
    public static string PlayedBefore(int games = 1, int best = 0, int character = 0, Action<DataManager.SaveDataCharacter> setup = null)
    {
        // Boots the game once so DataManager exists, edits its stats in memory, and quits; the
        // test relies on the quit to write the save.
        string dir = Play.NewDataDir();
        Play.Run(dir, "wait 1");
        var data = Singleton<DataManager>.Instance;
        data.statsSingleplayer.gamesPlayed = games;
        data.statsSingleplayer.bestScore = best;
        // setup may change the chosen character's saved data, such as its experience or level.
        setup?.Invoke(data.getCharactersData(character));
        EncryptedPlayerPrefs.SetInt("lastCharacter", character);
        Play.Commands("quit");
        return dir;
    }

    public static void Fly(float seconds, ItemType wanted = ItemType.Expander, Func<bool> until = null, bool crash = false)
    {
        // t counts nominal seconds: each pass adds 0.1 and runs five frames, so 10 seconds means
        // 100 passes. until is checked before each pass.
        for (float t = 0; t < seconds && (until == null || !until()); t += 0.1f)
        {
            var m = UnityEngine.Object.FindObjectOfType<PlayerManager>();
            var flock = new[] { m.playerBlue, m.playerGreen, m.playerRed, m.playerYellow }.Where(p => p.active).ToList();
            // x and y are the flock's mean position, or 0 when no bird is active; target stays 0
            // when nothing is ahead.
            float x = flock.Count > 0 ? flock.Average(p => p.transform.position.x) : 0, y = flock.Count > 0 ? flock.Average(p => p.transform.position.y) : 0, target = 0;
            // Takes the nearest obstacle from 1.5 behind to 7 ahead of the flock.
            var obstacle = UnityEngine.Object.FindObjectsOfType<Obstacle>().Where(o => o.type == ObstacleType.Obstacle && o.transform.position.x > x - 1.5f && o.transform.position.x < x + 7).OrderBy(o => o.transform.position.x).FirstOrDefault();
            // Items of the wanted type rank first because only other items get +100; a wanted item
            // 5 ahead (5) beats another item 1 ahead (101).
            var item = UnityEngine.Object.FindObjectsOfType<Collectible>().Where(c => c.transform.position.x > x && c.transform.position.x < x + 6).OrderBy(c => (c.type == wanted ? 0 : 100) + c.transform.position.x).FirstOrDefault();
            if (obstacle != null)
                target = (obstacle.transform.rotation.eulerAngles.z > 90 ? -3 : 3) * (crash ? -1 : 1);
            else if (item != null)
                target = item.transform.position.y;
            // Holds while below the target and releases otherwise, then lets five frames run.
            Play.Commands(y < target ? "hold" : "release", "frames 5");
        }
    }
}
