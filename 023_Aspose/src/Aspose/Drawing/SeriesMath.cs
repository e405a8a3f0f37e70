/*
 * Provides static helpers that step an index down with a floor of zero, step it up with a ceiling,
 * and total the values of a dictionary or an array.
 */
using System.Collections.Generic;

namespace Aspose.Drawing
{
    internal sealed class SeriesMath
    {
        public SeriesMath()
        {
        }
        /// <summary>
        /// Examples: 5 gives 4, while 1, 0 and -3 all give 0.
        /// </summary>
        public static int StepBack(int value)
        {
            if (value <= 1)
            {
                return 0;
            }
            else
            {
                return value - 1;
            }
        }

        /// <summary>
        /// Examples with max 5: 3 gives 4, 4 gives 5, and 5 or 9 give 5.
        /// </summary>
        public static int ClampIncrement(int value, int max)
        {
            if (value >= max)
            {
                return max;
            }
            else
            {
                return value + 1;
            }
        }

        public static double Sum(Dictionary<int, double> values)
        {
            double total = 0.0;
            // Keys are ignored, and an empty dictionary returns 0.0.
            foreach (KeyValuePair<int, double> entry in values)
            {
                total += entry.Value;
            }
            return total;
        }

        public static double Sum(double[] values)
        {
            double total = 0.0;
            foreach (double item in values)
            {
                total += item;
            }
            return total;
        }

        /// <summary>
        /// Sums in long, so a total past int.MaxValue does not wrap before it is widened to double.
        /// </summary>
        public static double Sum(int[] values)
        {
            // Example: int.MaxValue and 1 give 2147483648 rather than a wrapped negative total.
            long total = 0;
            foreach (int item in values)
            {
                total += item;
            }
            return total;
        }
    }
}
