/*
 * Drives local multiplayer through the host: choosing two to four players, floating each by its
 * own key or screen zone, scoring and the podium, and picking characters per player. Opponents'
 * characters are read from Config.playerPrefabs once the menu opens.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Local multiplayer and its character selection.
public class MultiplayerTests
{
    static int Score(string shown, string name)
    {
        // This parses the same way as Play.Line but returns an int; First throws if no line starts
        // with the name.
        return int.Parse(shown.Split('\n').First(l => l.StartsWith(name + ": ")).Substring(name.Length + 2).Trim());
    }

    [Fact]
    public void FourPlayersFloatByTheirKeysScoreAndEndOnThePodium()
    {
        Play.Run(null, "wait 3", "click Multiplayer", "wait 2");
        string shown = Play.Commands("toggle Four on", "show");
        // The toggles act as a group, so turning Four on leaves Two and Three off.
        Assert.Contains("toggles: Two off, Three off, Four on", shown);
        Assert.Contains("Player4Score: 0", shown);

        Play.Commands("click Play", "wait 3.5", "key A down", "wait 1");
        // Players 1 and 3 started level: only the first one's key is down.
        var blue = GameObject.Find("PlayerBlue").transform.position.y;
        var red = GameObject.Find("PlayerRed").transform.position.y;
        Assert.True(blue > red + 1, "A floats player 1 only: " + blue + " " + red);

        shown = Play.Commands("key A up", "wait 15", "show");
        Assert.Contains("buttons: Restart", shown);
        var scores = new Dictionary<Color32, int>();
        // Player n's score belongs to colours[n - 1], so the podium plaques, read by colour, map
        // back to scores.
        Color32[] colours = { Color.blue, Color.green, Color.red, Color.yellow };
        for (int i = 0; i < 4; i++)
            scores[colours[i]] = Score(shown, "Player" + (i + 1) + "Score");
        var placed = Enumerable.Range(1, 3).Select(i => (Color32)GameObject.Find("Plaque" + i).GetComponent<Image>().color).ToList();
        // Three different players stand on the podium, their plaques in non-increasing score
        // order, and each spot holds exactly one child.
        Assert.Equal(3, placed.Distinct().Count());
        Assert.True(scores[placed[0]] >= scores[placed[1]] && scores[placed[1]] >= scores[placed[2]]);
        for (int i = 1; i <= 3; i++)
            Assert.Equal(1, GameObject.Find("Spot" + i).transform.childCount);
    }

    [Fact]
    public void TwoPlayersArePairsOfSpringsWithOneZoneEach()
    {
        Play.Run(null, "wait 3", "click Multiplayer", "wait 2", "toggle Four on");
        string shown = Play.Commands("toggle Two on", "show");
        Assert.Contains("toggles: Two on, Three off, Four off", shown);
        Assert.Contains("Player2Score", shown);
        Assert.DoesNotContain("Player3Score", shown);
        var spring = GameObject.Find("PlayerBlue").GetComponent<SpringJoint>();
        // In the two-player game each player is a pair joined by a spring, here blue to green.
        Assert.Equal(GameObject.Find("PlayerGreen").GetComponent<Rigidbody>(), spring.connectedBody);

        // A touch in the upper left quadrant is the first pair's.
        Play.Commands("click Play", "wait 1", "hold " + Screen.width / 4 + " " + Screen.height * 3 / 4, "frames 2");
        Assert.NotNull(GameObject.Find("Touch12"));
        Assert.Null(GameObject.Find("Touch1"));
    }

    [Fact]
    public void RandomOpponentsComeFromEveryUnlockedCharacter()
    {
        string dir = Play.NewDataDir();
        // Characters 1 and 44 are unlocked once and saved by quit. Each loop reboots on that
        // folder and reseeds after boot, so different opponents can be drawn.
        Play.Run(dir, "wait 3");
        DataManager.Instance.UnlockCharacter(1);
        DataManager.Instance.UnlockCharacter(44);
        Play.Commands("quit");
        var drawn = new HashSet<string>();
        for (int seed = 0; seed < 4; seed++)
        {
            Play.Run(dir, "wait 3");
            Random.InitState(seed);
            Play.Commands("click Multiplayer", "wait 1");
            // This is the second player's prefab, drawn when the multiplayer menu opens.
            drawn.Add(Config.playerPrefabs[1]);
        }
        Assert.Equal(new[] { "Corgi", "Owl" }, drawn.OrderBy(name => name));
    }

    [Fact]
    public void ChosenCharactersPlayTheMultiplayerGame()
    {
        Play.Run(null, "wait 3");
        DataManager.Instance.UnlockCharacter(1);
        DataManager.Instance.UnlockCharacter(2);
        // With three players chosen, the selection screen offers Down buttons for players 1 to 3
        // only.
        string shown = Play.Commands("click Multiplayer", "wait 2", "toggle Three on", "click MultiplayerCharacters", "wait 1", "show");
        Assert.Contains("scenes: CharacterSelectionMultiplayer", shown);
        Assert.Contains("Down1", shown);
        Assert.DoesNotContain("Down4", shown);

        shown = Play.Commands("click Down1", "click Play", "wait 5", "show");
        Assert.Contains("scenes: MainScene, GameMultiplayer, Land1Forest", shown);
        Assert.Contains("Player3Score", shown);
        // Down1 changed player 1's character to Owl, which is spawned as the blue player's first
        // child.
        Assert.Equal("Owl(Clone)", GameObject.Find("PlayerBlue").transform.GetChild(0).name);
        Assert.Equal("Owl", MainController.instance.currentCharacter.Prefab);
    }
}
