/*
 * Parses a delimited text table whose first row lists column names and whose later rows each begin
 * with a key. Read builds a map from key to (column name → cell), while LoadTags returns only the
 * keys in row order. Both split lines on any newline style and pick comma or semicolon by counting
 * them in the header row. Both also skip rows whose first cell is empty.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public static class LoadLocalization {
    /// <summary>
    /// Matches a separator only when an even number of double quotes follows it, so a separator
    /// inside a quoted cell does not split that cell.
    /// </summary>
    private static string SPLIT_RE_SEMICOLON = @"[;](?=(?:[^""]*""[^""]*"")*(?![^""]*""))";
    private static string SPLIT_RE_COMMA = @"[,](?=(?:[^""]*""[^""]*"")*(?![^""]*""))";
    private static string LINE_SPLIT_RE = @"\r\n|\n\r|\n|\r";
    private static char[] TRIM_CHARS = { '\"' };

    public static Dictionary<string, Dictionary<string, string>> Read(TextAsset languageFile)
	{
		Dictionary<string, Dictionary<string, string>> returnDict = new Dictionary<string, Dictionary<string, string>>();
		
        string[] lines = Regex.Split(languageFile.text, LINE_SPLIT_RE);

        // A file with no text or only a header row yields an empty map.
        if (lines.Length <= 1)
        {
            return returnDict;
        }
		
		// Header "key,en,de" gives 2 commas and 0 semicolons, so commas are used; a tie, including
		// none of either, falls to semicolons.
		int numOfCommas = lines[0].Length - lines[0].Replace(",", string.Empty).Length;
		int numOfSemicolons = lines[0].Length - lines[0].Replace(";", string.Empty).Length;
		
		string SPLIT_RE = numOfCommas > numOfSemicolons ? SPLIT_RE_COMMA : SPLIT_RE_SEMICOLON;

        string[] header = Regex.Split(lines[0], SPLIT_RE);
        for (int i = 1; i < lines.Length; i++)
		{
            string[] values = Regex.Split(lines[i], SPLIT_RE);
            if (values.Length == 0 || values[0] == "")
                continue;

            int j;
			string key = values[0];
			Dictionary<string, string> valueDict = new Dictionary<string, string>();
			
			// Cells beyond the header width are dropped, and missing trailing cells leave that
			// column out of the inner map.
			for (j = 1; j < header.Length && j < values.Length; j++)
			{
				string value = values[j];
				// Strips surrounding double quotes and removes every backslash from the cell.
				value = value.TrimStart(TRIM_CHARS).TrimEnd(TRIM_CHARS).Replace("\\", "");
				valueDict[header[j]] = value;
			}

			// Add throws if the same key appears in two rows.
			returnDict.Add(key, valueDict);
		}
		
		return returnDict;
	}
	
	public static List<string> LoadTags(TextAsset languageFile)
	{
		List<string> tags = new List<string>();
		
		string[] lines = Regex.Split(languageFile.text, LINE_SPLIT_RE);
		
		if(lines.Length <= 1)
		{
			return tags;
		}
		
		int numOfCommas = lines[0].Length - lines[0].Replace(",", string.Empty).Length;
		int numOfSemicolons = lines[0].Length - lines[0].Replace(";", string.Empty).Length;
		
		string SPLIT_RE = numOfCommas > numOfSemicolons ? SPLIT_RE_COMMA : SPLIT_RE_SEMICOLON;
		
		for(int i = 1; i < lines.Length; i++)
		{
			string[] values = Regex.Split(lines[i], SPLIT_RE);
			if(values.Length == 0 || values[0] == "")
				continue;
			
			string key = values[0];
			
			tags.Add(key);
		}
		
		return tags;
	}
}
