/*
 * Turns a ';'-separated format string into an mtx. The result holds a percent flag, the length of
 * the decimal match's digit group, a separator style code, a code set from the second section, and
 * a currency text with its position. Beyond one Contains test on the second section, only the
 * first section is analysed.
 */
using System.Text.RegularExpressions;

internal static class NumberFormatParser
{
    private static readonly Regex DecimalPattern = new Regex(StringTable.cgza(1247086688), RegexOptions.Compiled);

    private static readonly Regex GroupPattern = new Regex(StringTable.cgza(1247086655), RegexOptions.Compiled);

    private static readonly char[] DigitPlaceholders = new char[3] { '0', '#', '?' };

    public static mtx ParseFormat(string format)
    {
        // Empty or contentless formats yield style 1, the same as the no-group case for a '.'
        // separator.
        if (!TextUtilities.HasContent(format))
        {
            return new mtx(false, 0, 1, 0, string.Empty, false);
        }
        string[] array = format.Split(';');
        string text = array[0];
        // Code 2 is set only if the second section contains the StringTable text; a missing
        // section counts as empty.
        int num = ((array.Length > 1) ? array[1] : string.Empty).Contains(StringTable.cgza(1247083904)) ? 2 : 0;
        bool flag = text.IndexOf('%') >= 0;
        int num2 = 0;
        char c = '.';
        bool flag2 = false;
        int num3 = -1;
        MatchCollection matchCollection = DecimalPattern.Matches(text);
        if (matchCollection.Count > 0)
        {
            // The last decimal match is used, and the group search is then limited to the text
            // before its separator.
            Match match = matchCollection[matchCollection.Count - 1];
            flag2 = true;
            c = match.Groups[StringTable.cgza(1247086620)].Value[0];
            num3 = match.Groups[StringTable.cgza(1247086620)].Index;
            num2 = match.Groups[StringTable.cgza(1247086602)].Value.Length;
        }
        int num4 = 0;
        string input = (flag2 ? text.Substring(0, num3) : text);
        Match match2 = GroupPattern.Match(input);
        if (match2.Success)
        {
            char c2 = match2.Groups[StringTable.cgza(1247086620)].Value[0];
            num4 = GetGroupedSeparatorStyle(c, c2);
        }
        else
        {
            // Without a group match, the style depends only on the decimal separator. That
            // separator stays '.' when no decimal match was found, which gives 1.
            num4 = GetSeparatorStyle(c);
        }
        string currencySymbol;
        bool isCurrencyAsPrefix;
        if (flag)
        {
            currencySymbol = string.Empty;
            isCurrencyAsPrefix = false;
        }
        else
        {
            string text2 = GetPrefix(text);
            string text3 = GetSuffix(text);
            // Text before the first 0, # or ? takes priority over text after the last one, so
            // "$#,##0" gives prefix currency "$". A format with no placeholder gets no currency.
            if (TextUtilities.HasContent(text2))
            {
                currencySymbol = text2;
                isCurrencyAsPrefix = true;
            }
            else if (TextUtilities.HasContent(text3))
            {
                currencySymbol = text3;
                isCurrencyAsPrefix = false;
            }
            else
            {
                currencySymbol = string.Empty;
                isCurrencyAsPrefix = false;
            }
        }
        return new mtx(flag, num2, num4, num, currencySymbol, isCurrencyAsPrefix);
    }

    private static int GetSeparatorStyle(char decimalSeparator)
    {
        if (decimalSeparator != ',')
        {
            return 1;
        }
        return 3;
    }

    /// <summary>
    /// With a group separator, a ',' decimal gives 2, a '.' decimal with an apostrophe group gives
    /// 4, and anything else gives 0.
    /// </summary>
    private static int GetGroupedSeparatorStyle(char decimalSeparator, char groupSeparator)
    {
        switch (decimalSeparator)
        {
            case ',':
                return 2;
            case '.':
                if (groupSeparator != '\'')
                {
                    return 0;
                }
                return 4;
            default:
                return 0;
        }
    }

    private static string GetPrefix(string format)
    {
        int num = format.IndexOfAny(DigitPlaceholders);
        if (num < 0)
        {
            return string.Empty;
        }
        return format.Substring(0, num);
    }

    private static string GetSuffix(string format)
    {
        int num = format.LastIndexOfAny(DigitPlaceholders);
        if (num < 0)
        {
            return string.Empty;
        }
        return format.Substring(num + 1);
    }
}
