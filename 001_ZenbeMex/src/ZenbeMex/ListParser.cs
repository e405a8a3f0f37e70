/*
 * Splits a string into floats. A number ends at a separator, at a sign, at a second decimal point,
 * or when a per-position width limit is reached. A number that fails to parse makes the whole
 * result null. The optional flag converts every value from pixels to points.
 */
using ZenbeMex;

namespace ZenbeMex
{
    internal static class ListParser
    {
        internal static float[] ParseNumbers(string d, bool e)
        {
            return ListParser.ParseNumbersWith(d, null, e);
        }

        internal static float[] ParseNumbersDefault(string d)
        {
            // The width pattern cuts the fourth and fifth numbers (index 3 and 4, repeating every
            // 7) to one character. For "0 0 0 11" the result is 0, 0, 0, 1, 1.
            return ListParser.ParseNumbersWith(d, new int[] { 0, 0, 0, 1, 1, 0, 0 }, false);
        }

        internal static float[] ParseNumbersWith(string d, int[] e, bool x)
        {
            if (d == null)
                return null;

            IntersectionList numbers = new IntersectionList();
            System.Text.StringBuilder current = new System.Text.StringBuilder(d.Length);
            int numberIndex = 0;
            bool prevWasExponent = false;
            bool hasDecimalPoint = false;

            foreach (char y in d)
            {
                bool hasText = current.Length > 0;

                // possible start of a new number
                bool isNumDelimiter = ((y == '-' || y == '+') && hasText && !prevWasExponent);
                // A second '.' starts a new number, so "1.5.5" gives 1.5 and .5.
                bool isDecimalPoint = (y == '.' && hasDecimalPoint);
                // check whether we need to forcibly split input string into separate numbers
                bool isForciblySeparated = ListParser.IsForcedSplit(e, numberIndex, current.Length);

                if (hasText)
                {
                    // A '-' or '+' right after 'e' or 'E' does not split, so "1e-5" stays one
                    // number while "10-5" gives 10 and -5.
                    if ((StringHelper.brpr(y) || y == ',') || isNumDelimiter || isDecimalPoint || isForciblySeparated)
                    {
                        if (!ListParser.TryAddNumber(x, numbers, current))
                            return null;

                        current.Length = 0;
                        ++numberIndex;
                        hasDecimalPoint = false;
                    }
                }

                bool isNumExponent = y == 'e' || y == 'E';

                // Only these characters are kept. A '+' can end the previous number but is never
                // appended itself.
                if ((StringHelper.brpw(y) || y == '.' || y == '-') || isNumExponent)
                {
                    current.Append(y);

                    if (y == '.')
                        hasDecimalPoint = true;
                }

                prevWasExponent = isNumExponent;
            }

            // The last number has no separator after it, so it is flushed here.
            if ((current.Length > 0 && !ListParser.TryAddNumber(x, numbers, current)))
                return null;

            return numbers.ToArray();
        }

        private static bool TryAddNumber(bool d, IntersectionList e, System.Text.StringBuilder x)
        {
            float value = ListParser.ParseNumber(x.ToString(), d);

            if (float.IsNaN(value))
                return false;

            e.Add(value);

            return true;
        }

        private static float ParseNumber(string d, bool e)
        {
            double value = NumberFormatter3.ParseDouble(d);

            if (double.IsNaN(value))
                return float.NaN;

            if (e)
                value = ConvertUtil.PixelToPoint(value);

            return (float)value;
        }

        /// <summary>
        /// d holds a maximum width per number position, taken modulo its length. A width of 0 means
        /// no limit, and an empty buffer never splits.
        /// </summary>
        private static bool IsForcedSplit(int[] d, int e, int x)
        {
            if (d == null || d.Length == 0 || x == 0)
                return false;

            int i = d[e % d.Length];
            return i > 0 && x >= i;
        }
    }
}
