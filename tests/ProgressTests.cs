/*
 * Checks progression over real runs: the quest tutorial and quest rewards, experience and
 * levelling into an ability, each ability's effect and duration, and debuff weather. Saves are
 * prepared by Pilot.PlayedBefore, then DataManager and scene objects are read while Play commands
 * advance frames. Most steps of the ability fact skip normal play: it turns the spawners off,
 * raises CollectedItemEvent directly and calls the private GetAbility by reflection, so each
 * ability is probed on its own.
 */
using System.Linq;
using System.Reflection;
using Floaties.Events;
using UnityEngine;
using Xunit;

// Quests, experience, levels and abilities, and debuffs.
public class ProgressTests
{
    /// <summary>
    /// Fetches Instance on each read, so after a restart it returns the current DataManager rather
    /// than a cached one.
    /// </summary>
    static DataManager Data { get { return Singleton<DataManager>.Instance; } }

    [Fact]
    public void QuestTutorialThenQuestProgressRewardAndTheNextSurvivesARestart()
    {
        // The save holds three games played and a best score of 20; with it, the start shows the
        // quest tutorial.
        string dir = Pilot.PlayedBefore(3, 20);
        string tutorial = Play.Run(dir, "wait 3", "show");
        Assert.Contains("QuestTutorialText", tutorial);
        string quest = Play.Commands("click QuestContinue", "frames 2", "click QuestContinue", "wait 2", "show");
        // The first quest is either five coins or twenty items, and which text is shown decides
        // the item type to fly for.
        bool coins = quest.Contains("Collect 5 coins  0/5");
        Assert.True(coins || quest.Contains("Collect 20 items  0/20"), quest);

        Play.Commands("wait 3", "click Play");
        Pilot.Fly(120, coins ? ItemType.Coin : ItemType.Expander, () => Data.statsSingleplayer.questsCompleted > 0);
        Assert.Equal(1, Data.getCharactersData(0).questsDone);
        int balance = Data.balance;
        // The floor is 10 after the quest, or 15 when the quest was five coins, because the
        // collected coins add to the balance too.
        Assert.True(balance >= 10 + (coins ? 5 : 0), "balance " + balance);

        string next = Play.Commands("click Pause", "click PauseMenu", "wait 3", "show");
        // The pause menu then shows a new quest at zero progress.
        Assert.Matches("QuestDescription: .*  0/", next);
        int id = Data.getCharactersData(0).currentQuestID;
        Assert.NotEqual(-1, id);
        Play.Commands("quit");
        Play.Run(dir, "wait 3");
        // Starting the same folder again must keep both the current quest and the balance.
        Assert.Equal(id, Data.getCharactersData(0).currentQuestID);
        Assert.Equal(balance, Data.balance);

        // A new quest comes from the whole of its difficulty (IDs 3-5), but for the one completed last.
        QuestManager.Instance.questsDone = 5;
        // SetStatic writes the private static last-quest field. With five quests done, GetQuest
        // should draw from IDs 3 to 5 except 4, so 30 draws are expected to give exactly {3, 5}.
        Play.SetStatic(typeof(QuestManager), "lastQuestID", 4);
        Assert.Equal(new[] { 3, 5 }, Enumerable.Range(0, 30).Select(i => QuestManager.Instance.GetQuest().ID).Distinct().OrderBy(i => i));
    }

    [Fact]
    public void ScoreBecomesExperienceLevelGivesTheAbilityPowerupsActivateIt()
    {
        // At 49 experience the character is one point short of the 50 needed for level 1, so
        // nearly any score levels it up.
        string dir = Pilot.PlayedBefore(setup: c => c.exp = 49);
        Play.Run(dir, "wait 5", "click Play");
        Pilot.Fly(10);
        Pilot.Fly(60, until: () => UnityEngine.Object.FindObjectOfType<PlayerManager>().currentNumberOfPlayers == 0, crash: true);
        Play.GameOver();
        int score = UnityEngine.Object.FindObjectOfType<PlayerManager>().Score;
        // The experience above 50 carries over toward the next 100; for example a score of 7 gives
        // 49 + 7 = 56, shown as 6/100 at level 1.
        Assert.Contains("Experience: " + (49 + score - 50) + "/100", Play.Commands("wait 5", "show"));
        Assert.Equal(1, Data.getCharactersData(0).level);

        string tutorial = Play.Commands("click Restart", "wait 5", "click Play", "wait 5", "show");
        // The next run opens with the new ability's tutorial, the magnet.
        Assert.Contains("attract nearby items for 3 seconds", tutorial);
        Play.Commands("click AbilityContinue", "frames 2", "click AbilityContinue", "frames 2");
        var manager = UnityEngine.Object.FindObjectOfType<PlayerManager>();
        var magnet = manager.GetComponent<ItemMagnet>();
        // The magnet triggers on its third power-up.
        Assert.Equal(3, magnet.triggerCount);
        // The magnet counts as on while the manager has an enabled SphereCollider; the pattern
        // also yields false when there is no collider.
        System.Func<bool> on = () => manager.GetComponent<SphereCollider>() is SphereCollider zone && zone.enabled;
        Pilot.Fly(120, ItemType.Powerup, on);
        Assert.True(on(), "magnet on");
        // Still on 2.5 seconds later, then it must turn off within five more seconds.
        Pilot.Fly(2.5f);
        Assert.True(on(), "magnet on for 3 s");
        Pilot.Fly(5, until: () => !on());
        Assert.False(on(), "magnet off after its time");
    }

    // Abilities as GetAbility adds them to a booted Game scene from RPG rows at level 1 (the magnet is above):
    // the text's power-ups activate the effect, which lasts the text's seconds.
    [Fact]
    public void EachAbilityDoesWhatItsTextSaysForItsTime()
    {
        Play.Run(Pilot.PlayedBefore(setup: c => c.level = 1), "wait 1");
        PlayerPrefs.SetInt("TAbility", 1);
        Play.Commands("wait 4", "click Play", "frames 2");
        var m = Object.FindObjectOfType<PlayerManager>();
        // Nobody steers, so nothing spawns: the run lasts and only the test's items and rocks meet the flock.
        Object.FindObjectOfType<ObstacleSpawner>().gameObject.SetActive(false);
        Object.FindObjectOfType<CollectibleSpawner>().gameObject.SetActive(false);
        var events = EventManager.instance;
        // Collecting a Rainbow Expander brings the flock back; it runs after every crash probe so
        // the next probe starts with Blue active.
        System.Action revive = () => events.Raise(new CollectedItemEvent(ItemType.Expander, ItemColour.Rainbow, PlayerColour.Red));
        revive();
        // Takes a pooled collectible of the type, puts it five units above the manager, makes it
        // Blue and runs two frames so the active ability can act on it.
        System.Func<ItemType, Collectible> item = type =>
        {
            var c = CollectibleList.Instance.typePrefab[type].GetPooledInstance<Collectible>();
            c.transform.position = m.transform.position + new Vector3(0, 5, 0);
            c.colour = ItemColour.Blue;
            Play.Commands("frames 2");
            return c;
        };
        // Drops a gray trigger rock onto Blue, runs two frames, removes the rock and reports
        // whether Blue was lost, reviving the flock either way.
        System.Func<bool> blueCrashes = () =>
        {
            var rock = new GameObject("Rock");
            // The += moves Blue five units up and yields its new position, so the rock is placed
            // exactly on the bird.
            rock.transform.position = m.playerBlue.transform.position += new Vector3(0, 5, 0);
            rock.AddComponent<BoxCollider>().isTrigger = true;
            rock.AddComponent<Obstacle>().colour = PlayerColour.Gray;
            Play.Commands("frames 2");
            Object.Destroy(rock);
            bool crashed = !m.playerBlue.active;
            revive();
            return crashed;
        };
        int percent = 100;
        // Starts at 100 and records the percent of each ObstacleSpeedEvent, so the slowdown probe
        // can look for 70.
        EventManager.EventDelegate<ObstacleSpeedEvent> speed = e => percent = e.percent;
        events.AddListener(speed);

        // Each entry holds an RPG row, the power-ups and seconds its description must state, and a
        // probe that is true only while the effect runs: reviving scores 2 more, a coin pays 2,
        // items turn Rainbow, an Expander becomes a coin, a crash still pays 2, obstacles slow to
        // 70 percent, and Blue survives a rock.
        var abilities = new (int row, int powerups, int seconds, System.Func<bool> on)[]
        {
            (11, 3, 5, () => { int s = m.Score; revive(); return m.Score == s + 2; }),
            (12, 3, 5, () => { int b = Data.balance; events.Raise(new CollectedItemEvent(ItemType.Coin, ItemColour.Undefined, PlayerColour.Red)); return Data.balance == b + 2; }),
            (4, 3, 3, () => item(ItemType.Expander).colour == ItemColour.Rainbow),
            (14, 5, 5, () => { var c = item(ItemType.Expander); return !c.gameObject.activeSelf && Object.FindObjectsOfType<Collectible>().Any(n => n.type == ItemType.Coin && n.transform.position == c.transform.position); }),
            (15, 5, 10, () => { int b = Data.balance; return blueCrashes() && Data.balance == b + 2; }),
            (17, 3, 3, () => percent == 70),
            (7, 3, 2, () => !blueCrashes()),
        };
        foreach (var (row, powerups, seconds, on) in abilities)
        {
            // Removes earlier abilities so only the current one reacts; Destroy would keep the
            // component until the end of the frame, so this loop would never end.
            while (m.GetComponent<Ability>() is Ability old)
                Object.DestroyImmediate(old);
            MainController.instance.currentCharacter.AbilityID = row;
            // Calls the private GetAbility, which the test expects to add the ability for the
            // character's AbilityID.
            typeof(PlayerManager).GetMethod("GetAbility", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m, null);
            string text = Singleton<RPGManager>.Instance.GetDescription(row, 1);
            Assert.Contains("Collect " + powerups + " power-ups", text);
            Assert.Contains(seconds + " seconds", text);
            // Raises one power-up fewer than the count, so the probe must still be false.
            for (int i = 1; i < powerups; i++)
                events.Raise(new CollectedItemEvent(ItemType.Powerup, ItemColour.Undefined, PlayerColour.Red));
            Assert.False(on(), text + ": not before the last power-up");
            events.Raise(new CollectedItemEvent(ItemType.Powerup, ItemColour.Undefined, PlayerColour.Red));
            Assert.True(on(), text + ": on");
            // At 60 frames a second this stops 12 frames before the end; for 5 seconds that is 288
            // frames, and the next 24 frames go 12 past the end.
            Play.Commands("frames " + (seconds * 60 - 12));
            Assert.True(on(), text + ": still on");
            Play.Commands("frames 24");
            Assert.False(on(), text + ": off after its time");
        }
        // Detaches the listener so later events don't write to this test's local.
        events.RemoveListener(speed);
    }

    [Fact]
    public void CollectedDebuffStartsTheWorldsWeatherForItsTime()
    {
        Play.Run(Pilot.PlayedBefore(), "wait 5", "click Play");
        var rain = UnityEngine.Object.FindObjectOfType<Rain>();
        Assert.False(rain.rain.isPlaying);
        Pilot.Fly(120, ItemType.Debuff, () => rain.active);
        Assert.True(rain.active);
        // Rain lasts about five seconds: still active at 4.7 with the overlay alpha above 0.4, and
        // gone 0.4 seconds later.
        Pilot.Fly(4.7f);
        Assert.True(rain.active && rain.rain.isPlaying && rain.group.alpha > 0.4f);
        Pilot.Fly(0.4f);
        Assert.False(rain.active || rain.rain.isPlaying);
    }
}
