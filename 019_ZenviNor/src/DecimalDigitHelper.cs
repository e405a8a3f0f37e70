/*
 * Formats a double with one fixed invariant-culture format and acts on the characters six places
 * past the start of a marker string. RoundToFraction rewrites up to four of them and parses the
 * text back to double; ExtractDigit reads up to six from the same place and returns one character.
 */
using System;
using System.Globalization;

internal sealed class DecimalDigitHelper
{
    private static readonly string numberFormat = ResourceStrings2.GetString(-923413182);

    private static readonly int prefixDigits = 5;
    private static readonly int fractionDigits = 4;
    private static readonly int digitCount = 6;

    internal static double RoundToFraction(double input, char toReplace)
    {
        string resultString;
        string str = input.ToString(numberFormat, CultureInfo.InvariantCulture);

        string fix1 = ResourceStrings2.GetString(-923413158);
        string fix2 = ResourceStrings2.GetString(-923332216);
        // A marker at position 3 gives index 9: fix1 keeps characters 0–8 and fix2 at most the
        // next four.
        int index = str.IndexOf(ResourceStrings2.GetString(-923333581)) + prefixDigits + 1;
        if (index >= 0)
        {
            fix1 = str.Substring(0, index);
            int length = Math.Min(fractionDigits, (str.Length - index));
            fix2 = str.Substring(index, length);
        }


        if (toReplace == '0')
        {
            resultString = fix1 + ResourceStrings2.GetString(-923332216) + fix2;
        }
        else
        {
            string ch = toReplace.ToString();
            string str2 = int.Parse(fix2).ToString(ResourceStrings2.GetString(-923316904));
            // Every character of ch + str2 must be a hex digit or long.Parse throws
            // FormatException; the value's decimal digits then replace fix2.
            long num = long.Parse(ch + str2, NumberStyles.HexNumber);
            resultString = fix1 + num.ToString().TrimEnd(new Char[] { });
        }

        if (resultString[resultString.Length - 1] == '0')
        {
            resultString = resultString.Remove(resultString.Length - 1) + ResourceStrings2.GetString(-923326934);
        }

        return double.Parse(resultString, CultureInfo.InvariantCulture);
    }

    internal static char ExtractDigit(double input)
    {
        string str = input.ToString(numberFormat, CultureInfo.InvariantCulture);
        string fix2 = ResourceStrings2.GetString(-923332216);
        int index = str.IndexOf(ResourceStrings2.GetString(-923333581)) + prefixDigits + 1;
        if (index >= 0)
        {
            int length = Math.Min(digitCount, (str.Length - index));
            fix2 = str.Substring(index, length);
        }

        string digits = long.Parse(fix2, NumberStyles.Integer).ToString(ResourceStrings2.GetString(-923316904));

        // A raw leading '0' is returned as '0' regardless of the reformatted text.
        return (fix2[0] == '0') ? '0' : digits[0];
    }
}
