using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

// Save data and statistics, languages, sound, social, credits and quit, from the menu.
public class MenuTests
{
    [Fact]
    public void StatisticsAreSavedShownAndDailyOnesStartAgainNextDay()
    {
        string dir = Pilot.PlayedBefore();
        // With the folder's earlier game, this run makes the all-time count 2, while the daily
        // count shows only this run.
        Play.Run(dir, "wait 5", "click Play", "hold", "wait 0.5", "release", "wait 3", "quit");

        string shown = Play.Run(dir, "wait 5", "click Statistics", "show");
        Assert.Equal("2", Play.Line(shown, "SingleAllTimeGamesPlayed"));
        Assert.Equal("1", Play.Line(shown, "SingleDailyGamesPlayed"));
        Assert.Equal(Play.Line(shown, "Highscore"), Play.Line(shown, "SingleAllTimeBestScore"));
        Assert.Equal("0", Play.Line(shown, "MultiAllTimeGamesPlayed"));
        // The save is read after quitting, so it holds this run's statistics.
        Play.Commands("quit");

        // The save as it was left yesterday.
        string file = Path.Combine(dir, "SaveData.dat");
        object save;
        using (var stream = File.OpenRead(file))
            save = new BinaryFormatter().Deserialize(stream);
        // The save's type is not referenced here, so its fields are reached by reflection.
        var daily = save.GetType().GetField("statsSingleplayerDaily");
        object stats = daily.GetValue(save);
        // Moving the daily save time back one day in UTC ticks makes the next load treat it as
        // yesterday's.
        stats.GetType().GetField("timeOfSave").SetValue(stats, DateTime.UtcNow.AddDays(-1).Ticks);
        // If the stats are a value type, GetValue returned a boxed copy, so the change is written
        // back into the save.
        daily.SetValue(save, stats);
        using (var stream = File.Create(file))
            new BinaryFormatter().Serialize(stream, save);

        shown = Play.Run(dir, "wait 5", "click Statistics", "show");
        // The daily figures start again, but the all-time count is kept.
        Assert.Equal("0", Play.Line(shown, "SingleDailyGamesPlayed"));
        Assert.Equal("2", Play.Line(shown, "SingleAllTimeGamesPlayed"));
        Assert.Equal("0", Play.Line(shown, "SingleDailyBestScore"));
    }

    [Fact]
    public void SaveFileHoldingAForeignTypeIsRefused()
    {
        string dir = Pilot.PlayedBefore();
        string file = Path.Combine(dir, "SaveData.dat");
        using (var stream = File.Create(file))
            new BinaryFormatter().Serialize(stream, new System.Collections.Generic.List<string> { "foreign" });
        byte[] foreign = File.ReadAllBytes(file);

        var log = new StringWriter();
        var error = Console.Error;
        // The log goes to standard error. It is caught here and restored in finally, even if the
        // run throws.
        Console.SetError(log);
        try
        {
            Play.Run(dir, "wait 1", "quit");
        }
        finally
        {
            Console.SetError(error);
        }
        Assert.Contains("SerializationException: Unexpected type in save data: System.Collections.Generic.List", log.ToString());
        GC.Collect(); // Load leaves the refused file open; its handle goes with the collection
        GC.WaitForPendingFinalizers();
        // The refused file is left byte for byte as it was, not overwritten by a new save.
        Assert.Equal(foreign, File.ReadAllBytes(file));
    }

    [Fact]
    public void LanguageButtonSwitchesQuestsAndAbilitiesAndIsKept()
    {
        // A quest is set before boot, so there is a description to compare across the two
        // languages.
        string dir = Pilot.PlayedBefore(setup: character => PlayerPrefs.SetInt("TQuest", 1));
        string shown = Play.Run(dir, "wait 5", "show");
        string quest = Play.Line(shown, "QuestDescription");
        Assert.Equal("en", LocalizationManager.instance.GetLang());
        Assert.NotEqual("", quest);

        shown = Play.Commands("click Language", "frames 2", "show");
        Assert.Equal("fi", LocalizationManager.instance.GetLang());
        Assert.NotEqual(quest, Play.Line(shown, "QuestDescription"));
        DataManager.Instance.getCharactersData(0).level = 2;
        shown = Play.Commands("click Characters", "wait 1", "click Land1Forest_1", "wait 1", "show");
        Assert.StartsWith("Kerää 3 tehostetta", Play.Line(shown, "Ability"));
        Play.Commands("quit");

        // A new boot on the same folder keeps Finnish.
        shown = Play.Run(dir, "wait 5", "show");
        Assert.Equal("fi", LocalizationManager.instance.GetLang());
        Assert.StartsWith("Kerää", Play.Line(shown, "QuestDescription"));
    }

    [Fact]
    public void SoundSettingsAreKeptAndRespectedByPauseAndMusicFollowsTheWorld()
    {
        string dir = Pilot.PlayedBefore();
        Play.Run(dir, "wait 5", "click Settings");
        var settings = UnityEngine.Object.FindObjectOfType<Settings>();
        Play.Commands("toggle MusicOff on", "toggle SoundOff on", "click SettingsClose");
        Assert.Equal("MusicMute", settings.musicMute.audioMixer.snapshotInForce.name);
        Assert.Equal("SoundMute", settings.soundMute.audioMixer.snapshotInForce.name);

        Assert.Equal("", Play.Commands("click Play", "wait 1", "click Pause"));
        Play.Commands("click Resume", "wait 4");
        // Resuming from pause keeps sound muted.
        Assert.Equal("SoundMute", settings.soundMute.audioMixer.snapshotInForce.name);
        // This character starts the England world on the next boot, which the scene list below
        // shows.
        EncryptedPlayerPrefs.SetInt("lastCharacter", 40);
        Play.Commands("quit");

        // A new start is muted and keeps both settings; an English character plays the England track, a forest one the basic track.
        string shown = Play.Run(dir, "wait 5", "show");
        Assert.Equal("SoundMute, MusicMute", Play.Line(shown, "snapshots"));
        shown = Play.Commands("click Settings", "show");
        Assert.Contains("toggles: MusicOff on, SoundOff on", shown);
        Assert.Contains("scenes: MainScene, Game, Land9England", shown);
        var music = UnityEngine.Object.FindObjectOfType<MusicSource>().GetComponent<AudioSource>();
        Assert.Equal("England", music.clip.name);

        Play.Commands("click SettingsClose", "click Characters", "wait 1", "click Land1Forest_1", "wait 1", "click Play", "wait 4");
        Assert.Equal("Basic", music.clip.name);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void SocialGetsRoundsAndScoresAndMenuButtonsOpenItsViews()
    {
        string dir = Pilot.PlayedBefore();
        Play.Run(dir, "wait 5", "click Play", "hold", "wait 0.5", "release", "wait 2", "quit");
        // The count is 2: the folder's earlier game plus this one.
        Assert.Contains("ReportProgress ACHIEVEMENT_ROUNDS_50_ID_PLACEHOLDER 2", Social.Recorded);
        Assert.Contains(Social.Recorded, r => r.StartsWith("ReportScore LEADERBOARD_ID_PLACEHOLDER "));

        Play.Run(dir, "wait 5", "click Achievements", "click Leaderboards");
        // Only the Show calls are compared, in the order of the clicks.
        Assert.Equal(new[] { "ShowAchievementsUI", "ShowLeaderboardUI" }, Social.Recorded.Where(r => r.StartsWith("Show")));
    }

    [Fact]
    public void CreditsOpenTheirLinksAndExitEndsTheGame()
    {
        Play.Run(null, "wait 5", "click Credits", "click PrivacyPolicy", "click Webpage", "click StorePage", "click CreditsClose", "click Quit");
        Assert.Equal(3, Engine.OpenedURLs.Count);
        Assert.StartsWith("https://www.dordario.com/privacy", Engine.OpenedURLs[0]);
        // Quit alone does not end the game; only Exit does.
        Assert.False(Host.Game.Ended);
        Play.Commands("click Exit");
        Assert.True(Host.Game.Ended);
    }
}
