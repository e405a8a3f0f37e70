/*
 * Formatting helpers for integers and for number-format strings built from StringTable2 patterns.
 */
using System.Globalization;

namespace ZenbeMex
{
    internal static class NumberText
    {
        public static string FormatNumber(int value)
        {
            if (value < 0)
            {
                // Negative values use their own pattern with the sign removed, so -5 is formatted
                // as 5 inside that pattern.
                return string.Format(StringTable2.Lookup(-2077000387), -value);
            }

            return string.Format(StringTable2.Lookup(-2077000410), value);
        }

        public static string AppendZeros(string format, int count)
        {
            // A count of zero or less returns format unchanged; otherwise count zeros go between
            // two fixed table strings, so 3 gives 000.
            if (count <= 0)
            {
                return format;
            }

            return format + StringTable2.Lookup(-2077000369) + new string('0', count) + StringTable2.Lookup(-2076873935);
        }

        public static string ZeroPad(int value, int width)
        {
            // Uses the invariant culture and only pads: 7 at width 3 gives 007, while 1234 at
            // width 3 stays 1234.
            return value.ToString(CultureInfo.InvariantCulture).PadLeft(width, '0');
        }
    }
}
