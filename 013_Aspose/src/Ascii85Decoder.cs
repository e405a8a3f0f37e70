/*
 * Decodes Ascii85 text into bytes. Each run of five characters from '!' to 'u' is read as base-85
 * digits, most significant first, and written out as four big-endian bytes. A 'z' at a group
 * boundary stands for four zero bytes. A trailing group of two to four characters is padded with
 * 'u' and yields one byte fewer than its character count. A lone trailing character, any character
 * outside the range (whitespace included) and any group above the uint range all throw.
 */
using System;

internal static class Ascii85Decoder
{
    /// <summary>
    /// Weights of the five digits in a group, from 85^4 down to 85^0.
    /// </summary>
    private static readonly uint[] powersOf85 =
    {
        52200625, 614125, 7225, 85, 1
    };

    public static byte[] Decode(System.String text)
    {
        if (text == null)
        {
            throw new System.Exception();
        }

        int count;
        uint tuple;
        using (System.IO.MemoryStream output = new System.IO.MemoryStream(text.Length * 4 / 5))
        {
            count = 0;
            tuple = 0;
            foreach (System.Char ch in text)
            {
                if ((ch == 'z') && (count == 0))
                {
                    Ascii85Decoder.WriteTuple(output, tuple, 0);
                }
                else
                {
                    if ((ch < '!') || (ch > 'u'))
                    {
                        throw new System.Exception();
                    }

                    // checked makes a group such as "uuuuu" throw OverflowException instead of
                    // wrapping, because 84 times the sum of all weights is about 4.44 billion.
                    tuple = checked(tuple + (uint)(powersOf85[count] * (ch - '!')));
                    count += 1;
                    if (count == 5)
                    {
                        Ascii85Decoder.WriteTuple(output, tuple, 0);
                        count = 0;
                        tuple = 0;
                    }
                }
            }

            if (count == 1)
            {
                throw new System.Exception();
            }

            if (count > 1)
            {
                for (Int32 i = count; i < 5; i += 1)
                {
                    tuple = checked(tuple + (84u * powersOf85[i]));
                }

                // Padding with digit 84 rounds the partial group up so the kept bytes come out
                // right; with two characters missing is 3, so only the top byte is written.
                Ascii85Decoder.WriteTuple(output, tuple, 5 - count);
            }

            return output.ToArray();
        }
    }

    /// <summary>
    /// Writes value big-endian and drops its last missing bytes.
    /// </summary>
    private static void WriteTuple(System.IO.Stream stream, uint value, Int32 missing)
    {
        stream.WriteByte((byte)(value >> 24));
        if (missing == 3)
        {
            return;
        }

        stream.WriteByte((byte)(value >> 0x10));
        if (missing == 2)
        {
            return;
        }

        stream.WriteByte((byte)(value >> 8));
        if (missing == 1)
        {
            return;
        }

        stream.WriteByte((byte)value);
    }
}
