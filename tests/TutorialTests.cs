/*
 * Plays the first-launch tutorial to its end and records each popup text in the order shown. It
 * then checks that order against localized keys and that the following run is single-player. Each
 * pass clicks any Continue, keeps holding, and looks at the screen every half second, for up to
 * 300 passes or until Restart appears.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The tutorial on the first launch.
public class TutorialTests
{
    [Fact]
    public void FirstLaunchPlaysThePopupsInTurnAndTheNextRunIsSingleplayer()
    {
        string shown = Play.Run(null, "wait 5", "click Play", "show");
        Assert.StartsWith("scenes: MainScene, GameTutorial", shown);
        string end = LocalizationManager.instance.GetWord("t_end");
        var seen = new List<string>();
        for (int i = 0; i < 300 && !shown.Contains("Restart"); i++)
        {
            // \b keeps names such as QuestContinue or AbilityContinue from counting as the
            // tutorial's Continue button.
            if (Regex.IsMatch(shown, @"buttons:.*\bContinue\b"))
            {
                seen.Add(Play.Line(shown, "TutorialText"));
                Play.Commands("click Continue", "hold");
                // When the death popup is dismissed, all four birds must be back.
                if (seen.Last() == LocalizationManager.instance.GetWord("t_death"))
                    Assert.Equal(4, Object.FindObjectsOfType<Player>().Count(p => p.active));
            }
            else if (shown.Contains("TutorialText: " + end) && seen.Last() != end)
                seen.Add(end);
            shown = Play.Commands("wait 0.5", "show");
        }

        // The death popup comes only when the whole flock is lost before the recolourer (random obstacles).
        var keys = new[] { "t_items1", "t_items2", "t_fly", "t_obstacles1", "t_obstacles2", "t_obstacles3", "t_changecolour", "t_end" };
        // t_death is filtered out because it only appears when the flock is lost.
        Assert.Equal(keys.Select(LocalizationManager.instance.GetWord), seen.Where(t => t != LocalizationManager.instance.GetWord("t_death")));
        Assert.StartsWith("scenes: MainScene, Game,", Play.Commands("release", "click Restart", "wait 5", "show"));
        Assert.Equal(GameDomain.Singleplayer, Config.mode);
    }
}
