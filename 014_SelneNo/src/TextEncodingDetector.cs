/*
 * Picks a text encoding by comparing the start of a buffer with a table of preambles and also
 * offers an int lookup with a fallback. The preambles and preambleEncodings arrays are parallel:
 * entry i of one pairs with entry i of the other. If no preamble matches, the result is null with
 * a length of 0.
 */
using System.Collections;
using System.Text;
#nullable disable

internal static class TextEncodingDetector
{
    static readonly Hashtable intLookup;
    static readonly byte[] defaultPreamble,
        secondPreamble,
        thirdPreamble,
        fourthPreamble,
        fifthPreamble,
        sixthPreamble;
    static readonly byte[][] preambles;
    static readonly Encoding[] preambleEncodings;

    /// <summary>
    /// A missing key yields null from the Hashtable indexer, so defaultValue is returned. A stored
    /// value must be a boxed int for the cast to succeed.
    /// </summary>
    public static int LookupIntOrDefault(int key, int defaultValue)
    {
        object value = intLookup[key];
        if (value == null)
            return defaultValue;

        return (int)value;
    }

    public static Encoding DetectEncoding(byte[] data, int length, out int preambleLength)
    {
        Encoding encoding = null;
        preambleLength = 0;
        // The first match wins, so a preamble that begins with a shorter one must come before it
        // to be found.
        for (int index = 0; index < preambles.Length && encoding == null; index++)
        {
            byte[] preamble = preambles[index];
            int size = preamble.Length;
            // A preamble longer than the available data can never match and is skipped.
            if (size > length)
                continue;

            bool matches = true;
            for (int position = 0; position < size; position++)
            {
                if (preamble[position] == data[position])
                    continue;

                matches = false;
                break;
            }

            if (!matches)
                continue;

            encoding = preambleEncodings[index];
            preambleLength = size;
        }

        return encoding;
    }

    public static byte[] GetDefaultPreamble()
    {
        return defaultPreamble;
    }
}
