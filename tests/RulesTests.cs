/*
 * Checks three shared pieces without playing: CSV parsing, a listener removing itself while its
 * own event is raised, and the Singleton rule for duplicates. The singleton fact alone resets the
 * engine and steps one frame.
 */
using Floaties.Events;
using UnityEngine;
using Xunit;

public class RulesTests
{
    /// <summary>
    /// A bare Singleton subclass, so the duplicate rule is checked without game components.
    /// </summary>
    public class FirstKept : Singleton<FirstKept> { }

    [Fact]
    public void CsvCellsAreIntFloatOrStringAndBlankLinesAreSkipped()
    {
        // A header, one data row and a trailing blank line that must not become a row.
        var rows = CSVReader.Read(new TextAsset("id,speed,name\n7,1.5,Ann\n\n"));

        Assert.Single(rows);
        Assert.Equal(7, rows[0]["id"]);
        Assert.Equal(1.5f, rows[0]["speed"]);
        Assert.Equal("Ann", rows[0]["name"]);
    }

    [Fact]
    public void AListenerMayRemoveItselfWhileItsEventIsRaised()
    {
        var events = new EventManager();
        int overs = 0;
        EventManager.EventDelegate<GameOverEvent> onOver = null;
        // Declared as null first so the lambda can refer to itself when it removes itself.
        onOver = e => { overs++; events.RemoveListener(onOver); };
        events.AddListener(onOver);

        events.Raise(new GameOverEvent());
        events.Raise(new GameOverEvent());

        // The second Raise finds no listener, so the count stays at one.
        Assert.Equal(1, overs);
    }

    [Fact]
    public void SingletonKeepsTheFirstAndDestroysALaterDuplicate()
    {
        Host.Game.Quit(); // ends a game an earlier test left running, as its process would
        Engine.Reset();
        var first = new GameObject("first").AddComponent<FirstKept>();
        var second = new GameObject("second").AddComponent<FirstKept>();
        // One frame lets the later component find the first one and destroy itself; Unity's ==
        // reports a destroyed object as null.
        Engine.Frame();

        Assert.True(first.gameObject != null);
        Assert.True(second == null);
        Assert.Same(first, FirstKept.Instance);
    }
}
