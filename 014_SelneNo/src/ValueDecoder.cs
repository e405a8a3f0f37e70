/*
 * Reads one packed value from a TokenReader, skipping whitespace between characters. Byte 122
 * (Ascii85 shorthand for four zero bytes) yields 0 with a count of 4, and end of input yields 0
 * with a count of 0. Otherwise up to five characters are combined through positional multipliers.
 */
using System;

#pragma warning disable

internal static class ValueDecoder
{
    private static readonly uint[] Multipliers;

    public static uint ReadPackedValue(TokenReader a, out int b)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312984493));
        }
        a.SkipWhitespace();
        if (!ReadZeroMarker(a, out b))
        {
            return ReadGroup(a, out b);
        }
        return 0u;
    }

    private static bool ReadZeroMarker(ReadOnlyStream a, out int b)
    {
        b = 0;
        // GetPosition is used here as a peek at the next byte; a negative result means end of
        // input.
        int value = a.GetPosition();
        if (value < 0)
        {
            return true;
        }
        if (value != 122)
        {
            return false;
        }
        a.ReadByte();
        b = 4;
        return true;
    }

    /// <summary>
    /// Ascii85 stream reading routine, touching as few bytes from the input stream as possible
    /// </summary>
    private static uint ReadGroup(TokenReader a, out int b)
    {
        uint num = 0u;
        b = 0;
        // Each digit adds (byte - 33) times that position's multiplier, and b tracks the index of
        // the last digit taken. An early end returns the partial sum.
        for (int i = 0; i < 5; i++)
        {
            a.SkipWhitespace();
            if (SignatureChecks.CheckMarker(a))
            {
                int num2 = a.ReadByte();
                if (num2 < 0)
                {
                    return num;
                }
                b = i;
                num += (uint)(num2 - 33) * Multipliers[i];
            }
            else
            {
                // A non-digit at position i adds 93 times that multiplier and stops, so three
                // digits followed by a stop leave b at 2.
                num += 93u * Multipliers[i];
                b = i - 1;
                break;
            }
        }
        return num;
    }
}
