/*
 * Drives the character selection through the host with typed commands via Play and reads each
 * screen back from the "show" output. It checks the card, playing a character, and buying one with
 * and without an approved payment. The purchase test reboots on the same data folder to see that
 * the unlock was saved.
 */
using UnityEngine.Purchasing;
using Xunit;

// The character selection, buying a character, through the host as a player plays it.
public class CharacterSelectionTests
{
    [Fact]
    public void CardShowsLevelAndAbilityAndPlayFliesItInItsWorld()
    {
        Play.Run(Pilot.PlayedBefore(character: 15), "wait 4");
        // This is changed after boot and before the card opens, so the card reads this level from
        // DataManager.
        DataManager.Instance.getCharactersData(0).level = 2;
        string card = Play.Commands("click Characters", "wait 1", "click Land1Forest_1", "wait 1", "show");
        Assert.Contains("Name: Fox", card);
        Assert.Contains("Amount: 0/150", card);
        Assert.Contains("Ability: Collect 3 power-ups and attract nearby items for 4 seconds", card);
        Assert.Contains("buttons: Close, Play, Back", card);

        string menu = Play.Commands("click Play", "wait 4", "show");
        Assert.Contains("scenes: MainScene, Game, Land1Forest", menu);
        Assert.Equal("Fox", Play.Line(menu, "flock"));
    }

    [Fact]
    public void ApprovedPurchaseUnlocksAndIsSaved()
    {
        string dir = Play.NewDataDir();
        Play.Run(dir, "wait 4");
        // This is set before the Buy click so that the store approves the purchase made below.
        StoreController.ApprovePurchases = true;
        string card = Play.Commands("click Characters", "wait 1", "click Land2Airfield_1", "wait 1", "show");
        Assert.Contains("Name: Pilot", card);
        Assert.NotEqual("N/A", Play.Line(card, "Price"));
        Assert.Contains("Buy", Play.Line(card, "buttons"));

        card = Play.Commands("click Buy", "wait 1", "show");
        Assert.Contains("buttons: Close, Play, Back", card);
        Assert.Contains("Amount: 0/50", card);
        // The game quits before rebooting on the same folder, so the next Run sees only what was
        // saved.
        Play.Commands("quit");

        card = Play.Run(dir, "wait 4", "click Characters", "wait 1", "click Land2Airfield_1", "wait 1", "show");
        Assert.Contains("buttons: Close, Play, Back", card);
        Assert.Contains("scenes: MainScene, Game, Land2Airfield", Play.Commands("click Play", "wait 4", "show"));
    }

    [Fact]
    public void UnpaidPurchaseUnlocksNothing()
    {
        // ApprovePurchases is not set here, so the Buy click is expected to leave Buy on the card.
        string card = Play.Run(null, "wait 4", "click Characters", "wait 1", "click Land2Airfield_1", "wait 1", "click Buy", "wait 1", "show");
        Assert.Contains("buttons: Close, Buy, Back", card);
        Assert.False(DataManager.Instance.getCharactersData(5).unlocked);
        Assert.Contains("scenes: MainScene", Play.Commands("click Back", "wait 1", "show"));
    }
}
