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
    /// <param name="format">The format string.</param>
    public static ParseOptions ParseFormat(string format)
    {
        // An invalid format string gives default options.
        if (!StringHelper.IsValid(format))
            return new ParseOptions(false, 0, 1, 0, string.Empty, false);

        // There can be multiple formatting strings separated by semicolons. First take the
        // format string that defines how to output positive numbers.
        string[] parts = format.Split(';');
        string positiveFormat = parts[0];

        // Value 2 is flagged when the negative section contains the lookup text; otherwise 0.
        int negativeStyle = (parts.Length > 1 ? parts[1] : string.Empty).Contains(StringTable2.Lookup(-2076844192)) ? 2 : 0;

        // Classify the percentage style.
        bool isPercent = positiveFormat.IndexOf('%') >= 0;

        // Classify the fractional type.
        int decimalDigits = 0;
        char decimalChar = '.';
        bool hasDecimal = false;
        int decimalIndex = -1; // will be set if a decimal

        // check for the decimal format
        MatchCollection decimalMatches = decimalPattern.Matches(positiveFormat);
        if (decimalMatches.Count > 0)
        {
            // The last decimal match wins.
            Match decimalMatch = decimalMatches[decimalMatches.Count - 1];

            // found a decimal, handle it
            hasDecimal = true;
            decimalChar = decimalMatch.Groups[StringTable2.Lookup(-2076955848)].Value[0];
            decimalIndex = decimalMatch.Groups[StringTable2.Lookup(-2076955848)].Index;
            decimalDigits = decimalMatch.Groups[StringTable2.Lookup(-2076955850)].Value.Length;
        }

        // Classify the grouping style. Make sure to avoid matching against the decimal part
        // of the string, if we've got one.
        int groupingStyle = 0;
        // Only the text before the decimal separator is searched for grouping.
        string integerPart = hasDecimal ? positiveFormat.Substring(0, decimalIndex) : positiveFormat;
        Match groupMatch = groupPattern.Match(integerPart);
        if (groupMatch.Success)
        {
            char groupChar = groupMatch.Groups[StringTable2.Lookup(-2076955848)].Value[0];
            groupingStyle = ClassifyGrouping(decimalChar, groupChar);
        }
        else
        {
            groupingStyle = ClassifyGrouping(decimalChar);
        }

        // Determine suffix and prefix.
        string affix;
        bool isPrefix;

        if (isPercent)
        {
            // Output percentages have no relevance to prefixes or suffixes.
            affix = string.Empty;
            isPrefix = false;
        }
        else
        {
            // Get the prefix. Stop when we've found a character that usually represents the start of the numeric section.
            string prefix = GetPrefix(positiveFormat);
            string suffix = GetSuffix(positiveFormat);

            if (StringHelper.IsValid(prefix))
            {
                // We found a prefix
                affix = prefix;
                isPrefix = true;
            }
            else if (StringHelper.IsValid(suffix))
            {
                // We found a suffix
                affix = suffix;
                isPrefix = false;
            }
            else
            {
                // We found neither
                affix = string.Empty;
                isPrefix = false;
            }
        }

        return new ParseOptions(isPercent, decimalDigits, groupingStyle, negativeStyle, affix, isPrefix);
    }

    /// <summary>
    /// Classifies the grouping style using only the decimal character.
    /// </summary>
    /// <param name="decimalChar">The decimal character.</param>
    private static int ClassifyGrouping(char decimalChar)
    {
        // With no group match, a comma decimal gives style 3; anything else gives 1.
        if (decimalChar == ',')
        {
            return 3;
        }

        return 1;
    }

    /// <summary>
    /// Classifies the grouping style using a decimal character and a group character as input.
    /// </summary>
    private static int ClassifyGrouping(char decimalChar, char groupChar)
    {
        // Style 4 needs a '.' decimal with an apostrophe group, style 2 a ',' decimal, and
        // everything else gives 0.
        if (decimalChar == '.')
        {
            if (groupChar == '\'')
                return 4;
        }
        else if (decimalChar == ',')
        {
            return 2;
        }

        return 0;
    }

    private static string GetPrefix(string format)
    {
        // The prefix is the text before the first 0, # or ?, and empty when none is present.
        int index = format.IndexOfAny(numericChars);
        if (index < 0)
            return string.Empty;

        return format.Substring(0, index);
    }

    private static string GetSuffix(string format)
    {
        int index = format.LastIndexOfAny(numericChars);
        if (index < 0)
            return string.Empty;

        return format.Substring(index + 1);
    }
}
