using System.Collections.Generic;
using Floaties.Events;
using UnityEngine;
using Xunit;

public class RulesTests
{
    public class FirstKept : Singleton<FirstKept> { }

    [Fact]
    public void CsvCellsAreIntFloatOrTrimmedString()
    {
        var rows = CSVReader.Read(new TextAsset("id,speed,name\n7,1.5,\"Bob, the fish\"\n\n8,2,Ann\n"));

        Assert.Equal(2, rows.Count);
        Assert.Equal(7, rows[0]["id"]);
        Assert.Equal(1.5f, rows[0]["speed"]);
        Assert.Equal("Bob, the fish", rows[0]["name"]);
        Assert.Equal(2, rows[1]["speed"]);
    }

    [Fact]
    public void EventsReachOnlyTheirListenersUntilRemoved()
    {
        var events = new EventManager();
        var scores = new List<int>();
        int overs = 0;
        EventManager.EventDelegate<ScoreUpdateEvent> onScore = e => scores.Add(e.score);
        EventManager.EventDelegate<GameOverEvent> onOver = null;
        onOver = e => { overs++; events.RemoveListener(onOver); };
        events.AddListener(onScore);
        events.AddListener(onOver);

        events.Raise(new ScoreUpdateEvent(3));
        events.Raise(new GameOverEvent());
        events.Raise(new GameOverEvent());
        events.RemoveListener(onScore);
        events.Raise(new ScoreUpdateEvent(4));

        Assert.Equal(new[] { 3 }, scores);
        Assert.Equal(1, overs);
    }

    [Fact]
    public void SingletonKeepsTheFirstAndDestroysALaterDuplicate()
    {
        Host.Game.Quit(); // ends a game an earlier test left running, as its process would
        Engine.Reset();
        var first = new GameObject("first").AddComponent<FirstKept>();
        var second = new GameObject("second").AddComponent<FirstKept>();
        Engine.Frame();

        Assert.True(first.gameObject != null);
        Assert.True(second == null);
        Assert.Same(first, FirstKept.Instance);
    }

    [Fact]
    public void EncryptedPrefsRefuseATamperedValue()
    {
        Application.persistentDataPath = Play.NewDataDir();
        Host.Game.Quit(); // ends a game an earlier test left running, as its process would
        Engine.Reset();
        EncryptedPlayerPrefs.SetInt("balance", 50);
        Assert.Equal(50, EncryptedPlayerPrefs.GetInt("balance", 0));

        byte[] stored = System.Convert.FromBase64String(PlayerPrefs.GetString("balance"));
        stored[20] ^= 1;
        PlayerPrefs.SetString("balance", System.Convert.ToBase64String(stored));

        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("balance", 0));
    }
}
