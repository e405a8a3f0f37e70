/*
 * Turns ASCII85 text into bytes. Decode adds each group of five characters into a 32-bit value
 * using the base-85 place values in Powers, and WriteTuple writes that value as big-endian bytes.
 * A trailing partial group is padded and written short.
 */
using System;
using System.IO;

internal static class Ascii85Decoder
{
    private static readonly uint[] Powers = new uint[] { 85 * 85 * 85 * 85, 85 * 85 * 85, 85 * 85, 85, 1 };

    /// <summary>
    /// Decodes the ASCII85-encoded data.
    /// </summary>
    /// <param name="text">The data encoded by the ASCII85 method.</param>
    /// <returns>The decoded bytes.</returns>
    public static byte[] Decode(
       string text)
    {
        if (text == null)
            throw new Exception();

        using (MemoryStream stream = new MemoryStream(text.Length * 4 / 5))
        {
            int i = 0;
            uint tuple = 0;

            foreach (char ch in text)
            {
                // 'z' stands for four zero bytes only at a group boundary, where tuple is already
                // zero; anywhere else it fails the range check below.
                if (ch == 'z' && i == 0)
                {
                    WriteTuple(stream, tuple, 0);

                    continue;
                }

                // Only '!' through 'u' are digits, so whitespace also throws.
                if (ch < 33 || ch > 117)
                    throw new Exception();

                // A group worth more than uint.MaxValue raises OverflowException.
                tuple = checked(tuple + Powers[i] * ((uint)ch - 33));

                ++i;

                if (i != 5)
                    continue;

                WriteTuple(stream, tuple, 0);

                i = 0;
                tuple = 0;
            }

            if (i == 1)
                throw new Exception();

            // Pads with 'u' (digit 84) and drops 5 - i bytes, so two leftover characters yield one
            // byte.
            if (i > 1)
            {
                for (int j = i; j < 5; ++j)
                    tuple = checked(tuple + 84 * Powers[j]);

                WriteTuple(stream, tuple, 5 - i);
            }

            return stream.ToArray();
        }
    }

    private static void WriteTuple(
       Stream stream,
       uint tuple,
       int skipped)
    {
        stream.WriteByte((byte)(tuple >> 24));

        if (skipped == 3)
            return;

        stream.WriteByte((byte)(tuple >> 16));

        if (skipped == 2)
            return;

        stream.WriteByte((byte)(tuple >> 8));

        if (skipped == 1)
            return;

        stream.WriteByte((byte)tuple);
    }
}
