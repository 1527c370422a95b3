/*
 * Parses a CSV TextAsset into rows. The first line is the header, and each later line is split on
 * commas outside double quotes. Cells pair with header names by position, and extra cells or extra
 * names are dropped. Rows whose first cell is empty, blank lines included, are skipped.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

public static class CSVReader
{
    /// <summary>
    /// A comma splits only when an even number of quotes follows it, so a,"b,c",d gives three
    /// cells.
    /// </summary>
    static string SPLIT_RE = @",(?=(?:[^""]*""[^""]*"")*(?![^""]*""))";
    static string LINE_SPLIT_RE = @"\r\n|\n\r|\n|\r";
    static char[] TRIM_CHARS = { '\"' };

    // One dictionary per row, keyed by the header; each cell an int, else a float, else a string.
    public static List<Dictionary<string, object>> Read(TextAsset data)
    {
        var list = new List<Dictionary<string, object>>();
        string[] lines = Regex.Split(data.text, LINE_SPLIT_RE);
        if (lines.Length <= 1)
            return list;

        string[] header = Regex.Split(lines[0], SPLIT_RE);
        for (int i = 1; i < lines.Length; i++)
        {
            string[] values = Regex.Split(lines[i], SPLIT_RE);
            if (values.Length == 0 || values[0] == "")
                continue;

            var entry = new Dictionary<string, object>();
            for (int j = 0; j < header.Length && j < values.Length; j++)
            {
                // Removes every leading and trailing quote and every backslash.
                string value = values[j].TrimStart(TRIM_CHARS).TrimEnd(TRIM_CHARS).Replace("\\", "");
                int n;
                float f;
                if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
                    entry[header[j]] = n;
                else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                    entry[header[j]] = f;
                else
                    entry[header[j]] = value;
            }
            list.Add(entry);
        }
        return list;
    }
}
