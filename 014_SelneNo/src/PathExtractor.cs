/*
 * Scans text for references matched by a regular expression and registers each with a font
 * factory, as a named source or as a folder. For each match, ExtractName pulls out the name and
 * ExtractBetween cuts the value from between marker strings. A value containing one marker is
 * added as a source. Otherwise its directory is resolved and added only if it exists on disk.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;

internal static class PathExtractor
{
    /// <summary>
    /// Captured once when the class is first used, so later changes to the process's current
    /// directory do not affect relative paths.
    /// </summary>
    private static readonly string currentDirectory = Environment.CurrentDirectory;

    internal static void ProcessReferences(string str, string filePath, FontFactory2 inputStorage)
    {
        foreach (string match in FindMatches(str, StringTable.GetString(1523536470)))
        {
            string source = ExtractName(match);
            string value = ExtractBetween(match, StringTable.GetString(1523536456), StringTable.GetString(1522931367));
            if (value.Contains(StringTable.GetString(1523536445)))
            {
                value = ExtractBetween(value, StringTable.GetString(1523536445), StringTable.GetString(1522944746));
                inputStorage.AddSource(source, value);
                continue;
            }
            value = ExtractBetween(value, StringTable.GetString(1523536419), StringTable.GetString(1522944746));
            string path = Path.GetDirectoryName(value);
            if (path.IndexOf(StringTable.GetString(1522931419)) < 0)
            {
                string baseDirectory = currentDirectory;
                // Relative directories resolve against the folder of filePath when one is given,
                // otherwise against the directory captured above.
                if (!string.IsNullOrEmpty(filePath))
                {
                    baseDirectory = Path.GetDirectoryName(filePath);
                }
                if (baseDirectory != null)
                {
                    path = Path.Combine(baseDirectory, path.Replace(StringTable.GetString(1522557914), string.Empty).Replace(StringTable.GetString(1522944738), string.Empty));
                }
            }
            if (Directory.Exists(path))
            {
                inputStorage.AddFolder(path);
            }
        }
    }

    private static string ExtractName(string str)
    {
        string item = ExtractBetween(str, StringTable.GetString(1523536407), StringTable.GetString(1522931367));
        string[] strArray = new string[] { StringTable.GetString(1522944746), StringTable.GetString(1522931961) };
        if (item.Contains(strArray[0]))
        {
            item = ExtractBetween(item, strArray[0], strArray[0]);
        }
        if (item.Contains(strArray[1]))
        {
            item = ExtractBetween(item, strArray[1], strArray[1]);
        }
        return item.Trim();
    }

    private static string[] FindMatches(string str, string pattern)
    {
        List<string> list = new List<string>();
        // Matching ignores case, and empty matches are dropped.
        foreach (Match match in Regex.Matches(str, pattern, RegexOptions.IgnoreCase))
        {
            if (!string.IsNullOrEmpty(match.Value))
            {
                list.Add(match.Value);
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// A missing start marker starts the cut at 0, and a missing end marker runs it to the end of
    /// the string. So ExtractBetween("a[b]c", "[", "]") gives "b", and ExtractBetween("abc", "[",
    /// "]") gives "abc".
    /// </summary>
    private static string ExtractBetween(string str, string firstValue, string lastValue)
    {
        int index = str.IndexOf(firstValue);
        index = (index == -1) ? 0 : (index + firstValue.Length);
        int length = str.IndexOf(lastValue, index);
        if (length == -1)
        {
            length = str.Length;
        }
        int count = length - index;
        return str.Substring(index, count);
    }
}
