using System;
using System.Text.RegularExpressions;

/// <summary>
/// Contains helper functions that parse number format strings.
/// </summary>
internal static class NumberFormatParser
{
    // Regular expressions that match the decimal part and the grouping part of a format string.
    private static readonly Regex decimalPattern = new Regex(StringTable2.Lookup(-2076956468), RegexOptions.Compiled);
    private static readonly Regex groupPattern = new Regex(StringTable2.Lookup(-2076955877), RegexOptions.Compiled);

    // A set of characters that could represent the end of a prefix or the beginning of a suffix.
    private static readonly char[] numericChars = new char[] { '0', '#', '?' };

    /// <summary>
    /// Creates a value object out of a FormatString that contains information about how to write the number that it is given.
    /// </summary>
    /// <param name="d">The format string.</param>
    public static ParseOptions ParseFormat(string d)
    {
        // An invalid format string gives default options.
        if (!StringHelper.IsValid(d))
            return new ParseOptions(false, 0, 1, 0, string.Empty, false);

        // There can be multiple formatting strings separated by semicolons. First take the
        // format string that defines how to output positive numbers.
        string[] parts = d.Split(';');
        string e = parts[0];

        // Value 2 is flagged when the negative section contains the lookup text; otherwise 0.
        int f = (parts.Length > 1 ? parts[1] : string.Empty).Contains(StringTable2.Lookup(-2076844192)) ? 2 : 0;

        // Classify the percentage style.
        bool h = e.IndexOf('%') >= 0;

        // Classify the fractional type.
        int g = 0;
        char j = '.';
        bool k = false;
        int l = -1; // will be set if a decimal

        // check for the decimal format
        MatchCollection above = decimalPattern.Matches(e);
        if (above.Count > 0)
        {
            // The last decimal match wins.
            Match decimalMatch = above[above.Count - 1];

            // found a decimal, handle it
            k = true;
            j = decimalMatch.Groups[StringTable2.Lookup(-2076955848)].Value[0];
            l = decimalMatch.Groups[StringTable2.Lookup(-2076955848)].Index;
            g = decimalMatch.Groups[StringTable2.Lookup(-2076955850)].Value.Length;
        }

        // Classify the grouping style. Make sure to avoid matching against the decimal part
        // of the string, if we've got one.
        int m = 0;
        // Only the text before the decimal separator is searched for grouping.
        string s = k ? e.Substring(0, l) : e;
        Match above3 = groupPattern.Match(s);
        if (above3.Success)
        {
            char groupChar = above3.Groups[StringTable2.Lookup(-2076955848)].Value[0];
            m = ClassifyGrouping(j, groupChar);
        }
        else
        {
            m = ClassifyGrouping(j);
        }

        // Determine suffix and prefix.
        string r;
        bool n;

        if (h)
        {
            // Output percentages have no relevance to prefixes or suffixes.
            r = string.Empty;
            n = false;
        }
        else
        {
            // Get the prefix. Stop when we've found a character that usually represents the start of the numeric section.
            string t = GetPrefix(e);
            string u = GetSuffix(e);

            if (StringHelper.IsValid(t))
            {
                // We found a prefix
                r = t;
                n = true;
            }
            else if (StringHelper.IsValid(u))
            {
                // We found a suffix
                r = u;
                n = false;
            }
            else
            {
                // We found neither
                r = string.Empty;
                n = false;
            }
        }

        return new ParseOptions(h, g, m, f, r, n);
    }

    /// <summary>
    /// Classifies the grouping style using only the decimal character.
    /// </summary>
    /// <param name="d">The decimal character.</param>
    private static int ClassifyGrouping(char d)
    {
        // With no group match, a comma decimal gives style 3; anything else gives 1.
        if (d == ',')
        {
            return 3;
        }

        return 1;
    }

    /// <summary>
    /// Classifies the grouping style using a decimal character and a group character as input.
    /// </summary>
    private static int ClassifyGrouping(char d, char e)
    {
        // Style 4 needs a '.' decimal with an apostrophe group, style 2 a ',' decimal, and
        // everything else gives 0.
        if (d == '.')
        {
            if (e == '\'')
                return 4;
        }
        else if (d == ',')
        {
            return 2;
        }

        return 0;
    }

    private static string GetPrefix(string d)
    {
        // The prefix is the text before the first 0, # or ?, and empty when none is present.
        int e = d.IndexOfAny(numericChars);
        if (e < 0)
            return string.Empty;

        return d.Substring(0, e);
    }

    private static string GetSuffix(string d)
    {
        int e = d.LastIndexOfAny(numericChars);
        if (e < 0)
            return string.Empty;

        return d.Substring(e + 1);
    }
}
