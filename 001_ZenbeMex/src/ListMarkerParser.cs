/*
 * Parses list-marker text into a ListMarker by trying five case-insensitive regular expressions in
 * a fixed order: plain number, bracketed, nested, prefixed, then roman. The first pattern that
 * matches decides the kind, the numbers and the widths. Null or blank input, and text that matches
 * none of the patterns, give null. The patterns are compiled once in the static constructor and
 * shared by all calls.
 */
using System.Text.RegularExpressions;

internal static class ListMarkerParser
{
    private static readonly Regex numberPattern;
    private static readonly Regex bracketedPattern;
    private static readonly Regex prefixedPattern;
    private static readonly Regex nestedPattern;
    private static readonly Regex romanPattern;

    public static ListMarker Parse(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return null;
        }

        // The patterns see only the trimmed text.
        string text = value.Trim();
        Match match = ListMarkerParser.numberPattern.Match(text);
        if (match.Success)
        {
            string numberGroup = StringTable.Get(1247024193);
            // int.Parse throws when the captured text does not fit an Int32, so a very long digit
            // run raises an exception instead of returning null.
            return new ListMarker(ListMarkerKind.Number, int.Parse(match.Groups[numberGroup].Value), 0, null, null, ListMarkerParser.MeasureGroups(match), 0);
        }

        match = ListMarkerParser.bracketedPattern.Match(text);
        if (match.Success)
        {
            string numberGroup = StringTable.Get(1247024193);
            return new ListMarker(ListMarkerKind.Bracketed, int.Parse(match.Groups[numberGroup].Value), 0, null, null, 0, 0);
        }

        match = ListMarkerParser.nestedPattern.Match(text);
        if (match.Success)
        {
            string numberGroup = StringTable.Get(1247024193);
            string subNumberGroup = StringTable.Get(1247024145);
            string separatorGroup = StringTable.Get(1246909261);
            // Nested markers keep both numbers. The last width is the separator length plus the
            // sub-number length, so one separator character and a two-digit sub-number give 3.
            return new ListMarker(ListMarkerKind.Nested, int.Parse(match.Groups[numberGroup].Value), int.Parse(match.Groups[subNumberGroup].Value), null, null, ListMarkerParser.MeasureGroups(match), match.Groups[separatorGroup].Length + match.Groups[subNumberGroup].Length);
        }

        match = ListMarkerParser.prefixedPattern.Match(text);
        if (match.Success)
        {
            string prefixGroup = StringTable.Get(1247024177);
            string markGroup = StringTable.Get(1247022057);
            string numberGroup = StringTable.Get(1247024193);
            // Prefixed markers still report kind Number, with the prefix and mark texts joined
            // into the prefix argument.
            return new ListMarker(ListMarkerKind.Number, int.Parse(match.Groups[numberGroup].Value), 0, match.Groups[prefixGroup].Value + match.Groups[markGroup].Value, null, ListMarkerParser.MeasureGroups(match), 0);
        }

        match = ListMarkerParser.romanPattern.Match(text);
        if (match.Success)
        {
            string prefixGroup = StringTable.Get(1247024177);
            string suffixGroup = StringTable.Get(1247024153);
            // Roman markers need a prefix and suffix of equal length, such as both empty or one
            // character each; otherwise the method falls through to null.
            if (match.Groups[prefixGroup].Length == match.Groups[suffixGroup].Length)
            {
                string romanGroup = StringTable.Get(1247024161);
                string roman = match.Groups[romanGroup].Value;
                int number = RomanNumerals.FromRoman(roman);
                // Only values from 1 to 9999 are accepted, and any other result from FromRoman
                // also ends in null.
                if (number > 0 && number <= 9999)
                {
                    // Because the pattern ignores case, the first letter's case picks upper or
                    // lower roman, and empty prefix or suffix groups become null.
                    ListMarkerKind kind = char.IsUpper(roman[0]) ? ListMarkerKind.UpperRoman : ListMarkerKind.LowerRoman;
                    string prefix = match.Groups[prefixGroup].Length > 0 ? match.Groups[prefixGroup].Value : null;
                    string suffix = match.Groups[suffixGroup].Length > 0 ? match.Groups[suffixGroup].Value : null;

                    return new ListMarker(kind, number, 0, prefix, suffix, 0, 0);
                }
            }
        }

        return null;
    }

    private static int MeasureGroups(Match match)
    {
        // Sums the lengths of two named groups, where a group that did not take part counts as 0;
        // for example, lengths 1 and 2 give 3.
        return match.Groups[StringTable.Get(1247022057)].Length + match.Groups[StringTable.Get(1247024193)].Length;
    }

    static ListMarkerParser()
    {
        numberPattern = new Regex(StringTable.Get(1246911545), RegexOptions.Compiled | RegexOptions.IgnoreCase);
        bracketedPattern = new Regex(StringTable.Get(1246911509), RegexOptions.Compiled | RegexOptions.IgnoreCase);
        prefixedPattern = new Regex(StringTable.Get(1246909424), RegexOptions.Compiled | RegexOptions.IgnoreCase);
        nestedPattern = new Regex(StringTable.Get(1246909368), RegexOptions.Compiled | RegexOptions.IgnoreCase);
        romanPattern = new Regex(StringTable.Get(1246909305), RegexOptions.Compiled | RegexOptions.IgnoreCase);
    }
}
