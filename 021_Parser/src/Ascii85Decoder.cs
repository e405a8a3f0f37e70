/*
 * Decodes Ascii85 text into bytes. Each group of five characters from '!' to 'u' is read as a
 * base-85 number and written by WriteBlock as four big-endian bytes. A 'z' at a group boundary
 * stands for four zero bytes. A final partial group of two to four characters is padded and cut
 * down to one to three bytes. Whitespace, delimiters or any other character outside that range
 * throws.
 */
using System;
using System.IO;

internal static class Ascii85Decoder
{
    /// <summary>
    /// The powers 85^4 down to 85^0, indexed by a character's position within its group.
    /// </summary>
    private static readonly uint[] powers = { 52200625u, 614125u, 7225u, 85u, 1u };

    public static byte[] Decode(string text)
    {
        int count = 0;
        uint value = 0u;
        if (text == null)
        {
            throw new Exception();
        }

        MemoryStream output = new MemoryStream(text.Length * 4 / 5);
        try
        {
            for (int index = 0; index < text.Length; index++)
            {
                char character = text[index];
                // 'z' counts only between groups, where value is still zero, so four zero bytes
                // are written; inside a group it falls through to the range check and throws.
                if (character == 'z' && count == 0)
                {
                    WriteBlock(output, value, 0);
                }
                else
                {
                    if (character < '!' || character > 'u')
                    {
                        throw new Exception();
                    }

                    // checked turns a five-character group worth more than uint.MaxValue into an
                    // OverflowException.
                    value = checked(value + (uint)((long)powers[count] * (character - 33)));
                    count++;
                    if (count == 5)
                    {
                        WriteBlock(output, value, 0);
                        count = 0;
                        value = 0u;
                    }
                }
            }

            // A single leftover character cannot encode even one byte, so it is rejected.
            if (count == 1)
            {
                throw new Exception();
            }

            if (count > 1)
            {
                for (int padding = count; padding < 5; padding++)
                {
                    value = checked(value + 84u * powers[padding]);
                }

                // Padding with digit 84 and skipping 5 - count bytes keeps count - 1 bytes, so two
                // characters give one byte.
                WriteBlock(output, value, 5 - count);
            }

            return output.ToArray();
        }
        finally
        {
            output.Dispose();
        }
    }

    /// <summary>
    /// Writes the bytes of value high byte first and stops early, so that 4 - skippedBytes bytes
    /// are written.
    /// </summary>
    private static void WriteBlock(Stream output, uint value, int skippedBytes)
    {
        output.WriteByte((byte)(value >> 24));
        if (skippedBytes == 3)
        {
            return;
        }

        output.WriteByte((byte)(value >> 16));
        if (skippedBytes == 2)
        {
            return;
        }

        output.WriteByte((byte)(value >> 8));
        if (skippedBytes == 1)
        {
            return;
        }

        output.WriteByte((byte)value);
    }
}
