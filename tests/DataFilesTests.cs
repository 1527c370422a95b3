/*
 * Loads the game's CSV and localization files from src/Assets/Resources through CSVReader and
 * LoadLocalization. It checks the rules the game relies on: character rows indexed by id, store
 * product ids that name characters, spawn tiers whose weights sum to 100, quest and ability tables
 * for each language, and a translation for every literal GetWord key in the source. Each Load
 * points the engine at the resource folder first, so each test runs on its own in any order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The data files under src/Assets/Resources, read through the game's own readers, against the constraints the code puts on them.
public class DataFilesTests
{
    /// <summary>
    /// These are the only environment names a character row may carry.
    /// </summary>
    static readonly string[] Worlds = { "Land1Forest", "Land2Airfield", "Land3Desert", "Land4Ocean", "Land5Arctic", "Land6City", "Land7Mountains", "Land8Space", "Land9England" };
    /// <summary>
    /// These character ids are left out when each rarity must have a character outside them.
    /// </summary>
    static readonly int[] StarterIds = { 0, 1, 8, 9, 12, 19, 20, 33, 34, 36, 38, 39 };

    // The repository's src/, beside the folder of this source file (builds may put their output anywhere).
    static string SrcFolder([CallerFilePath] string thisFile = "")
    {
        // For thisFile /repo/tests/DataFilesTests.cs, the two GetDirectoryName calls give /repo,
        // so the result is /repo/src.
        return Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(thisFile)), "src");
    }

    static TextAsset Load(string path)
    {
        Engine.ResourcesFolder = Path.Combine(SrcFolder(), "Assets", "Resources");
        TextAsset asset = Resources.Load<TextAsset>(path);
        Assert.True(asset != null, path + " missing");
        return asset;
    }

    static List<Dictionary<string, object>> Csv(string path)
    {
        return CSVReader.Read(Load(path));
    }

    static List<string> Tags()
    {
        return LoadLocalization.LoadTags(Load("Localization"));
    }

    [Fact]
    public void CharactersAndStoreProducts()
    {
        var characters = Csv("Characters");
        int n = characters.Count;
        Assert.True(n >= 45);
        int abilities = Csv("RPG/RPG_en").Count;
        for (int i = 0; i < n; i++)
        {
            var row = characters[i];
            // Each row's id must equal its position, so indexing the list by id gives that
            // character.
            Assert.Equal(i, (int)row["id"]);
            Assert.All(new[] { "name", "prefab", "environment", "collecting" }, key => Assert.IsType<string>(row[key]));
            Assert.Contains((string)row["environment"], Worlds);
            Assert.InRange((int)row["rarity"], 0, 4);
            // The ability is a row index into the English ability table.
            Assert.InRange((int)row["ability"], 0, abilities - 1);
        }
        Assert.Equal(n, characters.Select(row => row["prefab"]).Distinct().Count());
        // Rows 40 to 44 must all be in Land9England, which needs the 45 rows checked above.
        Assert.All(characters.Skip(40).Take(5), row => Assert.Equal("Land9England", row["environment"]));
        for (int rarity = 0; rarity < 5; rarity++)
            Assert.Contains(characters, row => (int)row["rarity"] == rarity && !StarterIds.Contains((int)row["id"]) && (string)row["environment"] != "Land2Airfield");

        var products = Csv("IAP");
        Assert.Equal(products.Count, products.Select(row => (int)row["id"]).Distinct().Count());
        foreach (var row in products)
        {
            Assert.All(new[] { "name", "GooglePlay", "Apple" }, key => Assert.IsType<string>(row[key]));
            Assert.Contains((string)row["Type"], new[] { "Consumable", "NonConsumable", "Subscription" });
            int id = (int)row["id"];
            // A product id above 100000 packs three character ids in groups of three digits:
            // 5012034 gives 5, 12 and 34. A smaller id names a single character.
            int[] ids = id > 100000 ? new[] { id / 1000000, id % 1000000 / 1000, id % 1000 } : new[] { id };
            Assert.All(ids, c => Assert.InRange(c, 0, n - 1));
        }
        // Every character except id 0 needs a product of its own.
        Assert.All(Enumerable.Range(1, n - 1), id => Assert.Contains(products, row => (int)row["id"] == id));
        Assert.Contains(products, row => (int)row["id"] > 100000);
    }

    [Fact]
    public void SpawnTiers()
    {
        foreach (string file in new[] { "ObstaclesFirstPlay", "Obstacles1", "Obstacles2", "CollectiblesFirstPlay", "Collectibles1", "Collectibles2" })
        {
            bool obstacles = file.StartsWith("Obstacles");
            var tiers = Csv(file);
            Assert.NotEmpty(tiers);
            int lastMilestone = 0;
            foreach (var tier in tiers)
            {
                Assert.True((int)tier["milestone"] >= lastMilestone, file);
                lastMilestone = (int)tier["milestone"];
                if (obstacles)
                    Assert.InRange((int)tier["distanceMin"], 1, (int)tier["distanceMax"]);
                else
                    Assert.InRange((int)tier["useOnceFlag"], 0, 1);
                // Columns whose names are all digits are spawn weights by id, and the length check
                // drops an empty header. For example, columns 1, 2 and 3 holding 50, 30 and 20
                // pass the sum check.
                var ids = tier.Keys.Where(key => key.Length > 0 && key.All(char.IsDigit)).ToList();
                Assert.All(ids, id => Assert.InRange(int.Parse(id), 1, obstacles ? 4 : 3));
                Assert.Equal(100, ids.Sum(id => (int)tier[id]));
            }
        }
    }

    [Fact]
    public void QuestsAndAbilitiesInEveryLanguage()
    {
        // The language tags decide which Quests_ and RPG_ files must exist, one of each per tag.
        var tags = Tags();
        Assert.True(tags.Count >= 2);
        foreach (string tag in tags)
        {
            var quests = Csv("Quests/Quests_" + tag);
            Assert.Equal(quests.Count, quests.Select(row => (int)row["ID"]).Distinct().Count());
            for (int difficulty = 0; difficulty < 4; difficulty++)
                Assert.True(quests.Count(row => (int)row["difficulty"] == difficulty) >= 2, tag + " difficulty " + difficulty);
            foreach (var row in quests)
            {
                // Enum.Parse throws on a task name that QuestTask lacks, which fails the test.
                var task = (QuestTask)Enum.Parse(typeof(QuestTask), (string)row["task"]);
                Assert.True((int)row["X"] > 0 && (int)row["reward"] > 0);
                Assert.Contains("#", (string)row["description"]);
                // The colour column is parsed only for the two tasks that use it, each against its
                // own enum.
                if (task == QuestTask.CollectItems)
                    Enum.Parse(typeof(ItemColour), (string)row["colour"]);
                if (task == QuestTask.CrashIntoPlayer)
                    Enum.Parse(typeof(PlayerColour), (string)row["colour"]);
            }

            var abilities = Csv("RPG/RPG_" + tag);
            // There must be at least 22 rows, since rows 20 and 21 must be the rainbowDrop and
            // coinDrop abilities.
            Assert.True(abilities.Count >= 22);
            Assert.Equal(AbilityCategory.rainbowDrop, Enum.Parse(typeof(AbilityCategory), (string)abilities[20]["category"]));
            Assert.Equal(AbilityCategory.coinDrop, Enum.Parse(typeof(AbilityCategory), (string)abilities[21]["category"]));
            foreach (var row in abilities)
            {
                Enum.Parse(typeof(AbilityCategory), (string)row["category"]);
                Enum.Parse(typeof(AbilityUpgrading), (string)row["upgrading"]);
                Assert.Contains("#", (string)row["activation"] + (string)row["effect"]);
                // A cell here that CSVReader left as text, rather than reading it as an int or
                // float, fails.
                foreach (string key in new[] { "#LVL1", "#LVL2", "#LVL3", "#LVL4", "#LVL5", "staticValue1", "staticValue2" })
                    Assert.True(row[key] is int || row[key] is float, tag + " " + key);
            }
        }
    }

    [Fact]
    public void LanguageFileHoldsEveryWordTheCodeAsks()
    {
        // This collects each string literal passed directly to GetWord in any .cs file under src;
        // keys built at run time are not found by this pattern.
        var words = Directory.GetFiles(SrcFolder(), "*.cs", SearchOption.AllDirectories)
            .SelectMany(file => Regex.Matches(File.ReadAllText(file), "GetWord\\s*\\(\\s*\"([^\"]+)\"").Select(m => m.Groups[1].Value))
            .Distinct().ToList();
        Assert.NotEmpty(words);
        var languages = LoadLocalization.Read(Load("Localization"));
        // The parsed languages must be exactly the tags, in the same order.
        Assert.Equal(Tags(), languages.Keys.ToList());
        foreach (var language in languages)
            Assert.All(words, word => Assert.False(string.IsNullOrEmpty(language.Value.GetValueOrDefault(word)), language.Key + ": " + word));
    }
}
