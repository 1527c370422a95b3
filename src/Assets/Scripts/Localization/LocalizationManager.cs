/*
 * Creates a single instance on first use of instance. Its constructor reads the Localization text
 * asset once, through LoadLocalization, into language tags and per-language word tables. It then
 * restores the saved language, defaulting to the first tag. SetLang stores the choice in
 * PlayerPrefs and raises OnChangeLanguage, and GetWord reads the current language's table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Reads Resources/Localization: a header of word keys, then one row per language tag.
public class LocalizationManager
{
    static LocalizationManager current;

    public static LocalizationManager instance
    {
        get
        {
            if (current == null)
                current = new LocalizationManager();
            return current;
        }
    }

    public List<string> tags;
    public event Action OnChangeLanguage;

    Dictionary<string, Dictionary<string, string>> words;
    string lang;

    LocalizationManager()
    {
        TextAsset file = Resources.Load<TextAsset>("Localization");
        tags = LoadLocalization.LoadTags(file);
        words = LoadLocalization.Read(file);
        lang = PlayerPrefs.GetString("Language", tags[0]);
    }

    public string GetLang()
    {
        return lang;
    }

    public void SetLang(string tag)
    {
        lang = tag;
        PlayerPrefs.SetString("Language", tag);
        if (OnChangeLanguage != null)
            OnChangeLanguage();
    }

    public string GetWord(string key)
    {
        // An unknown language or key throws KeyNotFoundException.
        return words[lang][key];
    }
}
