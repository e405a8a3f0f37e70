/*
 * Static helpers that turn integers into text by sign-dependent formatting, zero appending and
 * left padding.
 */
using System.Globalization;

namespace ZenbeMex
{
    internal static class NumberFormatHelper
    {
        public static string FormatSigned(int value)
        {
            // Negative values are negated first, so the negative format receives the magnitude: -5
            // passes 5.
            if (value < 0)
                return string.Format(YFP.O(-745721013), -value);

            return string.Format(YFP.O(-745721054), value);
        }

        public static string AppendZeros(string text, int zeroCount)
        {
            if (zeroCount <= 0)
                return text;

            // For zeroCount 3 the result is text, the first string, "000", then the second string.
            return text + YFP.O(-745721063) + new string('0', zeroCount) + YFP.O(-745852737);
        }

        public static string PadNumber(int value, int width)
        {
            // PadLeft only pads, so 42 with width 5 gives "00042", and longer numbers stay whole.
            return value.ToString(CultureInfo.InvariantCulture).PadLeft(width, '0');
        }
    }
}
