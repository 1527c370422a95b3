/*
 * Runs games on saved data from Pilot.PlayedBefore and checks the resurrection offer, pause with
 * its countdown, and the game-over panels. Those panels cover the coin gap to 100, the rewarded
 * video, the gift timer, the rate prompt and the bundle upsell.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Resurrection, pause and the game-over panels, in runs after the tutorial.
public class PanelsTests
{
    // Boots with one game played (no tutorial) and coins in the save data.
    static void Played(int coins)
    {
        Play.Run(Pilot.PlayedBefore());
        DataManager.Instance.balance = coins;
    }

    // A run that ends: the game-over panels.
    static string GameOver()
    {
        Play.Die();
        return Play.GameOver();
    }

    static bool Invulnerable()
    {
        // The invulnerable state is detected by a material named Invulnerable on any renderer;
        // null material slots are skipped.
        return Object.FindObjectsOfType<Renderer>().Any(r => r.sharedMaterials.Any(m => m != null && m.name == "Invulnerable"));
    }

    [Fact]
    public void ResurrectionForCoinsRevivesTheFlockOncePerRun()
    {
        Played(25);
        Assert.Contains("buttons: RessurectVideo, RessurectCoins, RessurectSkip", Play.Die());
        // The game is frozen while the offer is shown.
        Assert.Equal(0, Time.timeScale);

        string shown = Play.Commands("click RessurectCoins", "wait 1", "show");
        // 25 coins less 20 for the resurrection leaves 5.
        Assert.Equal("5", Play.Line(shown, "Coins"));
        Assert.Contains("Pause", Play.Line(shown, "buttons"));
        Assert.Equal(4, Object.FindObjectsOfType<Player>().Count(p => p.active));
        Assert.True(Invulnerable());
        Play.Commands("wait 3.5");
        // The flock is invulnerable 1 s after the revival but no longer at 4.5 s.
        Assert.False(Invulnerable());

        shown = Play.Die();
        Assert.Contains("Restart", shown);
        Assert.DoesNotContain("Ressurect", shown);
    }

    [Fact]
    public void WithoutCoinsOnlyTheVideoIsOfferedAndAfterFiveSecondsTheRunEnds()
    {
        Played(0);
        Assert.Contains("buttons: RessurectVideo, RessurectSkip", Play.Die());
        // The offer is still there 4 s in and gone after 8 s, and no advert was played.
        Assert.Contains("RessurectVideo", Play.Commands("wait 4", "show"));
        string shown = Play.Commands("wait 4", "show");
        Assert.DoesNotContain("Ressurect", shown);
        Assert.Contains("Restart", shown);
        Assert.Equal(0, UnityEngine.Advertisements.Advertisement.TimesShown);
    }

    [Fact]
    public void PauseStopsTimeAndResumeCountsThreeTwoOne()
    {
        // Character 40 is in Land9England according to the characters data, hence the England
        // music checked below.
        Play.Run(Pilot.PlayedBefore(character: 40));
        // On the menu, pause and resume bring up no Resume button.
        Assert.DoesNotContain("Resume", Play.Commands("wait 5", "pause", "resume", "show"));
        string shown = Play.Commands("click Play", "wait 2", "click Pause", "show");
        Assert.Contains("buttons: Resume, PauseMenu", shown);
        var flock = Object.FindObjectOfType<PlayerManager>().transform;
        float x = flock.position.x;
        Play.Commands("wait 2");
        Assert.Equal(x, flock.position.x);

        // The countdown reads 3 at 0.5 s, 2 at 1.5 s and 1 at 2.5 s after Resume. It is gone at
        // 3.5 s, with time running again.
        Assert.Equal("3", Play.Line(Play.Commands("click Resume", "wait 0.5", "show"), "Countdown"));
        Assert.Equal("2", Play.Line(Play.Commands("wait 1", "show"), "Countdown"));
        Assert.Equal("1", Play.Line(Play.Commands("wait 1", "show"), "Countdown"));
        shown = Play.Commands("wait 1", "show");
        Assert.DoesNotContain("Countdown", shown);
        Assert.Equal("Pause", Play.Line(shown, "buttons"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("SoundPlaying, MusicLow", Play.Line(shown, "snapshots")); // the England run's music again

        // The "pause" command opens the same panel and stops time again.
        Assert.Contains("buttons: Resume, PauseMenu", Play.Commands("pause", "show"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void GameOverOffersTheVideoWhileTheGiftIsNotDueThenItsCountdown()
    {
        Played(90);
        DataManager.Instance.giftsOpened = 1;
        // A gift opened just now means the next one is not yet due.
        DataManager.Instance.lastGiftOpened = UnbiasedTime.Instance.UtcNow().Ticks;
        string shown = GameOver();
        Assert.DoesNotContain("GiftTimer", shown);
        // The +10 is 100 less the 90 coins held.
        Assert.Equal("+10  $", Play.Line(shown, "CoinsMissing"));
        Assert.DoesNotContain("OpenLottery", shown);

        shown = Play.Commands("click WatchAd", "wait 2", "show");
        // The video adds 20, so 90 becomes 110, which clears the gap and offers the lottery.
        Assert.Equal("110", Play.Line(shown, "Coins"));
        Assert.DoesNotContain("CoinsMissing", shown);
        Assert.Contains("OpenLottery", Play.Line(shown, "buttons"));

        Play.Commands("click Restart");
        shown = GameOver();
        Assert.Contains("00:0", Play.Line(shown, "GiftTimer"));
        Assert.DoesNotContain("FreeCoins", shown);
        // Once watched, the video is not offered at the next game over.
        Assert.DoesNotContain("WatchAd", shown);
    }

    [Fact]
    public void RatePanelEveryFifthGameAndUpsellEveryFourthAnsweredUnpaid()
    {
        Played(0);
        // Starting the count at 1 makes the loop's games 2 to 4, and the one after it the fifth.
        GameOverMenuItems.gamesPlayed = 1;
        for (int game = 2; game <= 4; game++)
        {
            string over = GameOver();
            if (game == 2)
            {
                // With no gift ever opened, the timer line shows the free coins word, and 0 coins
                // are 100 short.
                Assert.Equal(LocalizationManager.instance.GetWord("freecoins"), Play.Line(over, "GiftTimer"));
                Assert.Equal("+100  $", Play.Line(over, "CoinsMissing"));
                Assert.Contains("FreeCoins", over);
            }
            Assert.DoesNotContain("RateApp", over);
            Assert.DoesNotContain("Buy", over);
            Play.Commands("click Restart");
        }
        string shown = GameOver();
        Assert.Contains("RateApp", shown);
        Assert.DoesNotContain("OpenLottery", shown);
        Assert.Equal(LocalizationManager.instance.GetWord("bundleinfo"), Play.Line(shown, "UpsaleName"));
        Assert.NotEqual("N/A", Play.Line(shown, "UpsalePrice"));
        Assert.Contains("Buy", Play.Line(shown, "buttons"));

        int locked = DataManager.Instance.GetLockedCharacters().Count;
        shown = Play.Commands("click Buy", "wait 1", "show");
        Assert.Contains("Buy", shown);
        Assert.Equal(locked, DataManager.Instance.GetLockedCharacters().Count);

        Play.Commands("click RateApp");
        Assert.Equal(1, UniRate.Instance.rateRequests);
    }
}
