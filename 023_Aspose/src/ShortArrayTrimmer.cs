/*
 * Copies a short array without its trailing zeros, always keeping the first element. Null input
 * throws, and empty or one-element arrays are copied as they are.
 */
using System;

internal static class ShortArrayTrimmer
{
    public static short[] TrimTrailingZeros(short[] values)
    {
        if (values == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405876305));
        }

        short[] result = new short[0];
        // An empty input returns the empty array made above, and a one-element array is copied
        // whole, even when its value is zero.
        if (values.Length < 2)
        {
            if (values.Length == 1)
            {
                result = new short[1];
                result[0] = values[0];
            }

            return result;
        }

        int zeroCount = 0;
        // The scan stops before index 0, so an all-zero input keeps one zero: {0,0,0} gives {0},
        // and {5,0,0} gives {5}.
        for (int index = values.Length - 1; index != 0; index--)
        {
            if (values[index] != 0)
            {
                break;
            }

            zeroCount++;
        }

        // The first Length minus zeroCount elements are copied, so {3,0,7,0} gives {3,0,7}.
        result = new short[values.Length - zeroCount];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = values[i];
        }

        return result;
    }
}
