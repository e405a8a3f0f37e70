/*
 * Decodes Ascii85 text into bytes. Each run of five characters from '!' to 'u' is read as the
 * base-85 digits of one 32-bit value, and WriteGroup writes that value as four big-endian bytes. A
 * 'z' at a group boundary stands for four zero bytes. A trailing partial group is filled with the
 * highest digit, and WriteGroup then drops the padded bytes.
 */
using System;
using System.IO;

/// <summary>
/// Converter from Ascii85 class.
/// </summary>
internal static class Ascii85Decoder
{
    /// <summary>
    /// Coefficients.
    /// </summary>
    private static readonly UInt32[] coefficients = { 52200625U, 614125U, 7225U, 85U, 1U };

    /// <summary>
    /// Decodes ascii85 string to byte array.
    /// </summary>
    /// <param name="data">Ascii85 data.</param>
    /// <returns>Decode data.</returns>
    public static Byte[] Decode(String data)
    {
        if (data == null)
        {
            throw new Exception();
        }

        // The capacity is only an estimate of four bytes per five characters; 'z' can make the
        // output larger, and the stream grows as needed.
        MemoryStream stream = new MemoryStream((data.Length * 4) / 5);
        try
        {
            Int32 count = 0;
            UInt32 value = 0;
            foreach (Char symbol in data)
            {
                if ((symbol == 'z') && (count == 0))
                {
                    // z is valid for zero.
                    WriteGroup(stream, value, 0);
                }
                else
                {
                    // 'z' is 122, which is above 117, so a 'z' inside a group throws here.
                    // Whitespace throws here too.
                    if ((symbol < 33) || (symbol > 117))
                    {
                        throw new Exception();
                    }

                    // Digit weights run from 85^4 down to 1. Because of checked, a group above
                    // 4294967295 throws OverflowException. For example, a group starting with 't'
                    // (digit 83) gives 83 * 52200625, which is already too large.
                    value = checked(value + (UInt32)((Int64)coefficients[count] * (symbol - 33)));
                    count++;
                    if (count == 5)
                    {
                        WriteGroup(stream, value, 0);

                        count = 0;
                        value = 0;
                    }
                }
            }

            // One leftover character cannot encode a byte, so it is rejected. Two to four leftover
            // characters give count-1 bytes; for example, three characters give padding 2 and two
            // bytes.
            if (count == 1)
            {
                throw new Exception();
            }
            else if (count > 1)
            {
                // Zero-padding.
                for (Int32 index = count; index < 5; index++)
                {
                    value = checked(value + (84U * coefficients[index]));
                }

                WriteGroup(stream, value, 5 - count);
            }

            return stream.ToArray();
        }
        finally
        {
            stream.Dispose();
        }
    }

    private static void WriteGroup(Stream stream, UInt32 value, Int32 padding)
    {
        stream.WriteByte((Byte)(value >> 24));
        if (padding == 3)
        {
            return;
        }

        stream.WriteByte((Byte)(value >> 16));
        if (padding == 2)
        {
            return;
        }

        stream.WriteByte((Byte)(value >> 8));
        if (padding == 1)
        {
            return;
        }

        stream.WriteByte((Byte)value);
    }
}
