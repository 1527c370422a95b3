/*
 * Loads ability data from a language-specific CSV under Resources and builds ability descriptions
 * and texts from it. The table is read in Awake and re-read whenever the localization manager
 * reports a language change. Each row is looked up by ability ID, and the level-dependent value
 * comes from the columns #LVL1 to #LVL5.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RPGManager : Singleton<RPGManager>
{

    [NonSerialized]
    public int[] expNeeded = new int[] { 50, 100, 150, 200, 300 };
    [NonSerialized]
    public int[] coinsAwarded = new int[] { 10, 20, 30, 40, 50 };

    public GameObject abilityTutorialPrefab;

    //CVS READER for RPG Files
    List<Dictionary<string, object>> CSVdata;

    void OnEnable()
    {
        LocalizationManager.instance.OnChangeLanguage += OnLocalize;
    }

    void OnDisable()
    {
        LocalizationManager.instance.OnChangeLanguage -= OnLocalize;
    }

    void OnLocalize()
    {
        // Repeats the Awake load so later descriptions use the newly selected language's table.
        TextAsset RPGList = Resources.Load<TextAsset>("RPG/RPG_" + LocalizationManager.instance.GetLang());
        CSVdata = CSVReader.Read(RPGList);
    }

    public override void Awake()
    {
        base.Awake();

        TextAsset RPGList = Resources.Load<TextAsset>("RPG/RPG_" + LocalizationManager.instance.GetLang());
        CSVdata = CSVReader.Read(RPGList);
    }

    public string GetDescription(int abilityID, int characterLevel)
    {
        string activationText = (string)CSVdata[abilityID]["activation"];
        string effectText = (string)CSVdata[abilityID]["effect"];

        // Replace # with Level value        
        if (activationText.Contains("#"))
        {
            // Only one text gets the level value: if activation has a #, the effect text keeps its
            // own # untouched. With characterLevel 3, the value comes from column #LVL3.
            activationText = activationText.Replace("#", CSVdata[abilityID]["#LVL" + characterLevel].ToString());
        }
        else if (effectText.Contains("#"))
        {
            effectText = effectText.Replace("#", CSVdata[abilityID]["#LVL" + characterLevel].ToString());
        }

        // A non-empty activation is joined to the effect with the localized word for "and";
        // otherwise the effect text stands alone.
        if (!string.IsNullOrEmpty(activationText))
            return activationText + " " + LocalizationManager.instance.GetWord("and") + " " + effectText;
        else
            return effectText;
    }

    public string GetEffectText(int abilityID, int characterLevel)
    {
        string effectText = (string)CSVdata[abilityID]["effect"];

        // Replace # with Level value        
        if (effectText.Contains("#"))
        {
            effectText = effectText.Replace("#", CSVdata[abilityID]["#LVL" + characterLevel].ToString());
        }

        return effectText;
    }

    public AbilityDescription GetAbility(int abilityID, int characterLevel)
    {
        // Initialise
        int tutorialShown = PlayerPrefs.GetInt("TAbility", 0);
        // The tutorial is spawned on every call while the TAbility preference is still 0, and this
        // method never sets it.
        if (tutorialShown == 0)
        {
            Instantiate(abilityTutorialPrefab);
        }

        AbilityDescription abilityDesc = new AbilityDescription();
        // Enum.Parse throws if the CSV text doesn't exactly match a member name.
        abilityDesc.category = (AbilityCategory)Enum.Parse(typeof(AbilityCategory), (string)CSVdata[abilityID]["category"]);
        abilityDesc.upgrading = (AbilityUpgrading)Enum.Parse(typeof(AbilityUpgrading), (string)CSVdata[abilityID]["upgrading"]);

        // Indices 0 to 4 map to #LVL1 to #LVL5, so characterLevel must be 0 to 4 here or the
        // lookup below throws.
        float[] tempLVL = {
            Convert.ToSingle(CSVdata[abilityID]["#LVL1"]), Convert.ToSingle(CSVdata[abilityID]["#LVL2"]), Convert.ToSingle(CSVdata[abilityID]["#LVL3"]),
            Convert.ToSingle(CSVdata[abilityID]["#LVL4"]), Convert.ToSingle(CSVdata[abilityID]["#LVL5"])
        };

        float tempStaticValue1 = Convert.ToSingle(CSVdata[abilityID]["staticValue1"]);
        float tempStaticValue2 = Convert.ToSingle(CSVdata[abilityID]["staticValue2"]);


        // The upgrading column picks which field takes the level value, and the two static values
        // fill the rest. For Effect at index 1: effect is #LVL2, triggerAmount is staticValue1 and
        // duration is staticValue2. Any other value leaves all three at their defaults.
        switch (abilityDesc.upgrading)
        {
            case AbilityUpgrading.Duration:
                abilityDesc.duration = tempLVL[characterLevel];
                abilityDesc.triggerAmount = tempStaticValue1;
                abilityDesc.effect = tempStaticValue2;
                break;
            case AbilityUpgrading.TriggerNumber:
                abilityDesc.duration = tempStaticValue1;
                abilityDesc.triggerAmount = tempLVL[characterLevel];
                abilityDesc.effect = tempStaticValue2;
                break;
            case AbilityUpgrading.Effect:
                abilityDesc.duration = tempStaticValue2;
                abilityDesc.triggerAmount = tempStaticValue1;
                abilityDesc.effect = tempLVL[characterLevel];
                break;
            default:
                break;
        }

        return abilityDesc;
    }
}
