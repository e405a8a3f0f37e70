/*
 * Decodes Ascii85 text to bytes. Each character from '!' to 'u' is a base-85 digit (its code minus
 * 33), and five digits form a 32-bit sum that WriteBytes writes high byte first. A 'z' at a group
 * boundary gives four zero bytes. Any other character, a single leftover digit, or a group above
 * UInt32.MaxValue (caught by checked) throws.
 */
using System;
using System.IO;
using String = System.String;

static class Ascii85Codec
{
    static readonly UInt32[] Powers85 = { 52200625U, 614125U, 7225U, 85U, 1U };

    public static byte[] Decode(String input)
    {
        if (input == null) throw new Exception();

        using (var retValue = new MemoryStream(input.Length * 4 / 5))
        {
            var count = 0;
            UInt32 sum = 0;

            foreach (var c in input)
                if (c == 'z' && count == 0)
                    WriteBytes(retValue, sum, 0);
                else
                {
                    if (c < '!' || c > ((byte)'!' + 84)) 
                        throw new Exception();

                    sum = checked(sum + Powers85[count] * ((UInt32)c - 33U));

                    if (++count == 5)
                    {
                        WriteBytes(retValue, sum, 0);

                        count = 0;
                        sum = 0;
                    }
                }

            if (count == 1) throw new Exception();

            if (count > 1)
            {
                // A tail of n digits (2 to 4) is padded with digit 84 ('u') and yields n − 1
                // bytes. For example, three digits leave count 3, so WriteBytes gets 2 and writes
                // only the top two bytes.
                for (var c = count; c < 5; c++) sum = checked(sum + 84 * Powers85[c]);
                WriteBytes(retValue, sum, 5 - count);
            }

            return retValue.ToArray();
        }
    }

    static void WriteBytes(Stream retValue, UInt32 sum, int count)
    {
        retValue.WriteByte((byte)(sum >> 24));
        if (count == 3) return;

        retValue.WriteByte((byte)(sum >> 16));
        if (count == 2) return;

        retValue.WriteByte((byte)(sum >> 8));
        if (count == 1) return;

        retValue.WriteByte((byte)(sum));
    }
}
