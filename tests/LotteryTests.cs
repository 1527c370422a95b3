/*
 * Drives the character lottery and the free coin gift through the host, with the balance set
 * directly after boot and the lottery scenes loaded by name. The gift test relies on UnbiasedTime
 * counting unscaled game time, so a "wait 300" command makes the next gift due without touching
 * the system clock.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The character lottery and the free coin gift.
public class LotteryTests
{
    // Boots to the menu with coins in the save data and opens the scene as the game-over buttons do.
    static string Open(string scene, int coins)
    {
        // The balance is overwritten in memory after boot, and two frames let the loaded scene
        // start before its buttons are read.
        Play.Run(Pilot.PlayedBefore(), "wait 3");
        DataManager.Instance.balance = coins;
        SceneManager.LoadScene(scene);
        return Play.Commands("frames 2", "show");
    }

    [Fact]
    public void SpinUnlocksANewCharacterToShareAndPlay()
    {
        // With 150 coins the Spin button is offered; the later balance of 50 shows that the spin
        // costs 100.
        Assert.Contains("buttons: Spin, Back", Open("LotteryCharacter", 150));
        string shown = Play.Commands("click Spin", "wait 1.5", "key Submit down", "key Submit up", "wait 1", "show");

        string name = Play.Line(shown, "PrizeName");
        // The prize is identified by its shown name, and its CSV row gives the id, world and
        // prefab checked below.
        var row = CSVReader.Read(Resources.Load<TextAsset>(Host.Game.CharacterList)).First(r => (string)r["name"] == name);
        Assert.Contains("buttons: Play, Share, Back", shown);
        Assert.True(DataManager.Instance.getCharactersData((int)row["id"]).unlocked);
        Assert.Equal(50, DataManager.Instance.balance);

        Play.Commands("click Share", "wait 0.5");
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "screenshot.png")));
        // AndroidJavaObject records each call it is given, and the last one must open the share
        // chooser.
        Assert.Contains("startActivity(android.content.Intent.createChooser(", AndroidJavaObject.Recorded.Last());

        shown = Play.Commands("click Play", "wait 4", "show");
        Assert.EndsWith((string)row["environment"], Play.Line(shown, "scenes"));
        Assert.Equal((string)row["prefab"], Play.Line(shown, "flock"));
        Assert.Equal((int)row["id"], EncryptedPlayerPrefs.GetInt("lastCharacter"));
    }

    [Fact]
    public void OwnedCharacterIsRecycledForCoins()
    {
        Play.Run(null, "wait 3");
        // With every character owned, whatever the spin picks is a duplicate.
        foreach (var character in DataManager.Instance.charactersData)
            character.unlocked = true;
        DataManager.Instance.balance = 100;
        SceneManager.LoadScene("LotteryCharacter");
        string shown = Play.Commands("frames 2", "click Spin", "wait 1.5", "hold", "release", "wait 1", "show");
        Assert.Contains("buttons: Recycle", shown);

        shown = Play.Commands("click Recycle", "wait 1", "show");
        // 100 coins minus the 100-coin spin is 0, so the recycled character brought back 10 to 30
        // coins.
        Assert.InRange(DataManager.Instance.balance, 10, 30);
        Assert.Contains("buttons: Back", shown); // below the price the spin is disabled
    }

    [Fact]
    public void CoinGiftAddsCoinsAndSchedulesTheNextOne()
    {
        Assert.Contains("buttons: Spin", Open("LotteryCoins", 0));
        string shown = Play.Commands("click Spin", "wait 10", "show");

        int amount = int.Parse(Play.Line(shown, "Amount"));
        Assert.InRange(amount, 100, 120);
        // The balance started at 0, so it must equal the amount won.
        Assert.Equal(amount, DataManager.Instance.balance);
        Assert.Equal(1, DataManager.Instance.giftsOpened);
        // Five minutes less the few seconds since the gift opened reads as 00:04:5x.
        Assert.Contains("00:04:5", Play.Line(shown, "Remaining"));

        shown = Play.Commands("click Close", "wait 3", "show");
        // The next gift's notification waits 290 to 300 s: the gift's 5 minutes less the time
        // since it was opened.
        Assert.InRange(LocalNotification.Scheduled.Single().delaySeconds, 290, 300);
        Assert.StartsWith("scenes: MainScene", shown);

        // The next gift waits its 5 minutes of game time: withheld before, paid after.
        Play.Die();
        Assert.DoesNotContain("FreeCoins", Play.GameOver());
        Play.Commands("click Restart", "wait 300");
        Play.Die();
        Assert.Contains("FreeCoins", Play.GameOver());
        Play.Commands("click FreeCoins", "wait 3", "click Spin", "wait 10");
        Assert.Equal(2, DataManager.Instance.giftsOpened);

        // From the fourth gift on, the spin's percentage roll picks a tier: 95 is the top tier, about 200 coins.
        DataManager.Instance.giftsOpened = 3;
        SceneManager.LoadScene("LotteryCoins");
        Play.Commands("frames 2");
        Random.InitState(10); // its first draw, the roll, is 95
        Assert.InRange(int.Parse(Play.Line(Play.Commands("click Spin", "wait 10", "show"), "Amount")), 190, 228);
    }
}
