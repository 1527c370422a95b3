using System.Collections.Generic;
using System.Linq;
using Floaties.Events;
using UnityEngine;
using Xunit;

// Jobs 18 (the Brexit poll in the England world) and 20 (game controllers and input-method detection).
public class PollAndPadTests
{
    static string Line(string shown, string name)
    {
        return shown.Split('\n').First(l => l.StartsWith(name + ": ")).Substring(name.Length + 2).Trim();
    }

    [Fact]
    public void EnglandRunCountsFlagsGivesAVerdictAndSavesAndPostsTotals()
    {
        string dir = Pilot.PlayedBefore(character: 40);
        Play.Run(dir, "wait 5", "click Play");
        var poll = Object.FindObjectOfType<BrexitPollManager>();
        Pilot.Fly(60, ItemType.FlagUK, () => poll.currentPlayUK + poll.currentPlayEU >= 2);
        int uk = poll.currentPlayUK, eu = poll.currentPlayEU;
        Assert.True(uk + eu >= 2, "flags " + uk + "+" + eu);
        string shown = Play.Commands("show");
        Assert.Equal(uk.ToString(), Line(shown, "VotesUK"));
        Assert.Equal(eu.ToString(), Line(shown, "VotesEU"));
        Assert.Equal("", Line(shown, "PollResult"));

        string offer = Play.Commands("release");
        for (int i = 0; i < 60 && !offer.Contains("RessurectSkip"); i++)
            offer = Play.Commands("wait 0.5", "show");
        shown = Play.Commands("click RessurectSkip", "wait 10", "show");
        Assert.NotEqual("", Line(shown, "PollResult"));
        Assert.Contains("ReportScore LEADERBOARD_FLAGS_UK_ID_PLACEHOLDER " + uk, Social.Recorded);
        Assert.Contains("ReportScore LEADERBOARD_FLAGS_EU_ID_PLACEHOLDER " + eu, Social.Recorded);
        Play.Commands("quit");

        shown = Play.Run(dir, "wait 5", "show");
        Assert.Equal(uk, DataManager.Instance.brexitUK);
        Assert.Equal(uk.ToString(), Line(shown, "VotesUK"));
        Assert.Equal(eu.ToString(), Line(shown, "VotesEU"));
    }

    [Fact]
    public void PadKeyAndTouchSwitchTheInputMethod()
    {
        Play.Run(null, "wait 5");
        var changes = new List<InputMethod>();
        EventManager.instance.AddListener<InputChangeEvent>(e => changes.Add(e.inputMethod));

        Play.Commands("joystick XBOX 360 For Windows", "key joystick 1 button 0 down", "frames 2", "key joystick 1 button 0 up");
        Assert.True(PadController.Instance.isNameConnected("XBOX 360"));
        Assert.Equal(InputMethod.CONTROLLER, InputVariant.GetInputVariant());
        Play.Commands("key Space down", "key Space up", "hold", "release");
        Assert.Equal(new[] { InputMethod.CONTROLLER, InputMethod.MOUSEKEYBOARD, InputMethod.TOUCH }, changes);
    }

    [Fact]
    public void SubmitFloatsTheFlockAsATapDoes()
    {
        Play.Run(Pilot.PlayedBefore(), "wait 5", "click Play", "key Submit down", "wait 1");
        var manager = Object.FindObjectOfType<PlayerManager>();
        float up = manager.playerBlue.transform.position.y;
        Play.Commands("key Submit up", "wait 1");
        Assert.True(up > 0.5f, "y " + up);
        Assert.True(manager.playerBlue.transform.position.y < up);
    }
}
