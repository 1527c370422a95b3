using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 12 (quests), 13 (experience, levels, abilities) and 14 (debuffs).
public class ProgressTests
{
    static DataManager Data { get { return Singleton<DataManager>.Instance; } }

    [Fact]
    public void QuestTutorialThenQuestProgressRewardAndTheNextSurvivesARestart()
    {
        string dir = Pilot.PlayedBefore(3, 20);
        string tutorial = Play.Run(dir, "wait 3", "show");
        Assert.Contains("QuestTutorialText", tutorial);
        string quest = Play.Commands("click QuestContinue", "frames 2", "click QuestContinue", "wait 2", "show");
        bool coins = quest.Contains("Collect 5 coins  0/5");
        Assert.True(coins || quest.Contains("Collect 20 items  0/20"), quest);

        Play.Commands("wait 3", "click Play");
        Pilot.Fly(120, coins ? ItemType.Coin : ItemType.Expander, () => Data.statsSingleplayer.questsCompleted > 0);
        Assert.Equal(1, Data.getCharactersData(0).questsDone);
        int balance = Data.balance;
        Assert.True(balance >= 10 + (coins ? 5 : 0), "balance " + balance);

        string next = Play.Commands("click Pause", "click PauseMenu", "wait 3", "show");
        Assert.Matches("QuestDescription: .*  0/", next);
        int id = Data.getCharactersData(0).currentQuestID;
        Assert.NotEqual(-1, id);
        Play.Commands("quit");
        Play.Run(dir, "wait 3");
        Assert.Equal(id, Data.getCharactersData(0).currentQuestID);
        Assert.Equal(balance, Data.balance);
    }

    [Fact]
    public void ScoreBecomesExperienceLevelGivesTheAbilityPowerupsActivateIt()
    {
        string dir = Pilot.PlayedBefore(setup: c => c.exp = 49);
        Play.Run(dir, "wait 5", "click Play");
        Pilot.Fly(10);
        Pilot.Fly(60, until: () => UnityEngine.Object.FindObjectOfType<PlayerManager>().currentNumberOfPlayers == 0, crash: true);
        string over = "";
        for (int i = 0; i < 120 && !over.Contains("Restart"); i++)
            over = Play.Commands("click RessurectSkip", "wait 0.5", "show");
        int score = UnityEngine.Object.FindObjectOfType<PlayerManager>().Score;
        Assert.Contains("Experience: " + (49 + score - 50) + "/100", Play.Commands("wait 5", "show"));
        Assert.Equal(1, Data.getCharactersData(0).level);

        string tutorial = Play.Commands("click Restart", "wait 5", "click Play", "wait 5", "show");
        Assert.Contains("attract nearby items for 3 seconds", tutorial);
        Play.Commands("click AbilityContinue", "frames 2", "click AbilityContinue", "frames 2");
        var manager = UnityEngine.Object.FindObjectOfType<PlayerManager>();
        var magnet = manager.GetComponent<ItemMagnet>();
        Assert.Equal(3, magnet.triggerCount);
        System.Func<bool> on = () => manager.GetComponent<SphereCollider>() is SphereCollider zone && zone.enabled;
        Pilot.Fly(120, ItemType.Powerup, on);
        Assert.True(on(), "magnet on");
        Pilot.Fly(2.5f);
        Assert.True(on(), "magnet on for 3 s");
        Pilot.Fly(5, until: () => !on());
        Assert.False(on(), "magnet off after its time");
    }

    [Fact]
    public void CollectedDebuffStartsTheWorldsWeatherForItsTime()
    {
        Play.Run(Pilot.PlayedBefore(), "wait 5", "click Play");
        var rain = UnityEngine.Object.FindObjectOfType<Rain>();
        Pilot.Fly(120, ItemType.Debuff, () => rain.active);
        Assert.True(rain.active);
        Pilot.Fly(4.7f);
        Assert.True(rain.active && rain.rain.isPlaying && rain.group.alpha > 0.4f);
        Pilot.Fly(0.4f);
        Assert.False(rain.active || rain.rain.isPlaying);
    }
}
