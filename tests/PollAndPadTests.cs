/*
 * Drives the game through Play and Pilot commands to check the England world's flag poll, pad and
 * input-method switching, and pad navigation of the menus. Each fact starts the game with Play.Run
 * on a data folder and steers it with Pilot.Fly or raw command strings. It reads state both from
 * the text that "show" returns and from live objects found in the scene. The poll fact runs the
 * same folder again after quitting, so its save checks depend on the first run writing the totals
 * before the quit.
 */
using System.Collections.Generic;
using System.Linq;
using Floaties.Events;
using UnityEngine;
using Xunit;

// The Brexit poll in the England world, and game controllers and input-method detection.
public class PollAndPadTests
{
    [Fact]
    public void EnglandRunCountsFlagsGivesAVerdictAndSavesAndPostsTotals()
    {
        // The save names character 40 as the last one played, and the test relies on that start
        // putting the run in the England world, where the poll manager exists.
        string dir = Pilot.PlayedBefore(character: 40);
        Play.Run(dir, "wait 5", "click Play");
        var poll = Object.FindObjectOfType<BrexitPollManager>();
        // Flies for up to 60 seconds preferring UK flags, and stops as soon as either tally is
        // above zero, so at least one flag is counted before the dump.
        Pilot.Fly(60, ItemType.FlagUK, () => poll.currentPlayUK + poll.currentPlayEU > 0);
        string shown = Play.Commands("show");
        Assert.True(poll.currentPlayUK + poll.currentPlayEU > 0, "no flag");
        Assert.Equal(poll.currentPlayUK.ToString(), Play.Line(shown, "VotesUK"));
        Assert.Equal(poll.currentPlayEU.ToString(), Play.Line(shown, "VotesEU"));
        // During the run the verdict line is still empty; it only gets text at game over.
        Assert.Equal("", Play.Line(shown, "PollResult"));

        // Stop tapping until the game is over.
        Play.Commands("release");
        shown = Play.GameOver();
        // The tallies are read after game over, so the posted scores and the reloaded save are
        // compared against the final totals.
        int uk = poll.currentPlayUK, eu = poll.currentPlayEU;
        Assert.NotEqual("", Play.Line(shown, "PollResult"));
        // Each tally is posted to its own leaderboard, recorded as "ReportScore <id> <value>".
        Assert.Contains("ReportScore LEADERBOARD_FLAGS_UK_ID_PLACEHOLDER " + uk, Social.Recorded);
        Assert.Contains("ReportScore LEADERBOARD_FLAGS_EU_ID_PLACEHOLDER " + eu, Social.Recorded);
        Play.Commands("quit");

        // A fresh run of the same folder shows whether the totals survived the quit, checked both
        // on DataManager and in the shown lines.
        shown = Play.Run(dir, "wait 5", "show");
        Assert.Equal(uk, DataManager.Instance.brexitUK);
        Assert.Equal(uk.ToString(), Play.Line(shown, "VotesUK"));
        Assert.Equal(eu.ToString(), Play.Line(shown, "VotesEU"));
    }

    [Fact]
    public void PadKeyAndTouchSwitchTheInputMethod()
    {
        Play.Run(null, "wait 5");
        var changes = new List<InputMethod>();
        // Records every InputChangeEvent in order, so the list checks both which methods fired and
        // in what sequence.
        EventManager.instance.AddListener<InputChangeEvent>(e => changes.Add(e.inputMethod));

        // Naming a pad and holding its button 0 for two frames switches the input method to
        // controller.
        Play.Commands("joystick XBOX 360 For Windows", "key joystick 1 button 0 down", "frames 2", "key joystick 1 button 0 up");
        Assert.True(PadController.Instance.isNameConnected("XBOX 360"));
        Assert.True(PadController.Instance.KnownPad(0));
        Assert.Equal(InputMethod.CONTROLLER, InputVariant.GetInputVariant());
        // A keyboard key switches to mouse and keyboard, then hold switches to touch, and the held
        // position reads (0.5, 0.5).
        Play.Commands("key A down", "key A up", "hold");
        Assert.Equal(new Vector2(0.5f, 0.5f), GameInput.Instance.input.position);
        Play.Commands("release");
        // The exact list means each switch raises one event, and no other event is raised in
        // between.
        Assert.Equal(new[] { InputMethod.CONTROLLER, InputMethod.MOUSEKEYBOARD, InputMethod.TOUCH }, changes);

        // A pad that no mapping names is not known, and reads as a generic pad: its B button is controller input.
        Play.Commands("joystick Generic USB Joystick", "key joystick 1 button 1 down", "frames 2");
        Assert.False(PadController.Instance.KnownPad(0));
        // Checks only the last entry: going from touch back to controller appends one more event.
        Assert.Equal(InputMethod.CONTROLLER, changes.Last());
    }

    [Fact]
    public void PadButtonFloatsTheFlockAndPressesTheSelectedButtonTheStickMoves()
    {
        // Holding button 0 for a second at the start of the run lifts the flock.
        Play.Run(Pilot.PlayedBefore(), "wait 5", "click Play", "wait 3", "joystick XBOX 360 For Windows", "key joystick 1 button 0 down", "wait 1");
        var manager = Object.FindObjectOfType<PlayerManager>();
        // Gives the highest y among active birds; LINQ Max throws on an empty sequence, so it is
        // only read while some bird is alive.
        System.Func<float> height = () => new[] { manager.playerBlue, manager.playerGreen, manager.playerRed, manager.playerYellow }.Where(p => p.active).Max(p => p.transform.position.y);
        float up = height();
        Play.Commands("key joystick 1 button 0 up", "wait 1");
        // The flock is above 1 while the button is held and lower after it is released.
        Assert.True(up > 1, "y " + up);
        Assert.True(height() < up);

        Pilot.Fly(60, until: () => manager.currentNumberOfPlayers == 0, crash: true);
        Assert.Equal("Restart", Play.Line(Play.GameOver(), "selected"));
        // Game over selects Restart; stick axis 1 at +1 moves the selection to GameOverCharacters,
        // and 0 then -1 returns it to Restart.
        Assert.Equal("GameOverCharacters", Play.Line(Play.Commands("axis 1_X axis 1", "frames 2", "show"), "selected"));
        Assert.Equal("Restart", Play.Line(Play.Commands("axis 1_X axis 0", "frames 2", "axis 1_X axis -1", "frames 2", "show"), "selected"));
        // Button 0 presses the selected Restart, which leads back to the menu.
        string menu = Play.Commands("key joystick 1 button 0 down", "frames 2", "key joystick 1 button 0 up", "wait 3", "show");
        Assert.Contains("buttons: Play, Characters", menu);
    }
}
