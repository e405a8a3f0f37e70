/*
 * Copies a short array without its trailing zeros, but always keeps the first element; a null
 * array throws, and an empty array gives an empty result.
 */
using System;

internal static class ArrayTrimmer
{
    public static short[] TrimTrailingZeros(short[] Table)
    {
        if (Table == null)
        {
            throw new ArgumentNullException("Table");
        }

        short[] result = new short[0];

        if (Table.Length < 2)
        {
            if (Table.Length == 1)
            {
                result = new short[1];
                result[0] = Table[0];
            }

            return result;
        }

        int deleteNullElements = 0;
        // The scan stops at index 1, so an array of zeros keeps one element: {7, 0, 0} gives {7},
        // and {0, 0} gives {0}.
        for (int i = Table.Length - 1; i > 0; i--)
        {
            if (Table[i] != 0)
            {
                break;
            }

            deleteNullElements++;
        }

        result = new short[Table.Length - deleteNullElements];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = Table[i];
        }

        return result;
    }
}
