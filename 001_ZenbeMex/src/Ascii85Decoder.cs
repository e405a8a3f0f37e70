/*
 * Decodes an Ascii85 string into bytes. Each group of five characters from '!' to 'u' is read as
 * base-85 digits of a 32-bit big-endian value. A 'z' at the start of a group stands for four zero
 * bytes. A final partial group of two to four characters yields one to three bytes. Null input, a
 * lone trailing character, or any other character, including whitespace, throws.
 */
using System;
using System.Text;

internal static class Ascii85Decoder
{
    /// <summary>
    /// Digit weights 85^4 down to 85^0, indexed by the character's position within its
    /// five-character group.
    /// </summary>
    private static readonly uint[] Powers = { 52200625u, 614125u, 7225u, 85u, 1u };

    /// <summary>
    /// Applies the Ascii-85 decoding to a string of ASCII chars.
    /// </summary>
    public static byte[] Decode(string s)
    {
        if (s == null) throw new Exception();
        uint v;
        int idx;
        byte[] retVal;

        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(s.Length * 4 / 5))
        {
            idx = 0;
            v = 0;

            foreach (char c in s)
            {
                // v is still zero when idx is 0, so this writes four zero bytes; inside a group
                // 'z' falls through and fails the range check below.
                if (c == 'z' && idx == 0)
                {
                    WriteBytes(ms, v, 0);
                    continue;
                }

                if (c < '!' || c > 'u') throw new Exception();
                
                // checked makes a group whose value exceeds 0xFFFFFFFF throw OverflowException
                // instead of wrapping.
                v = checked(v + ((uint)Powers[idx] * (uint)(c - '!')));
                
                if (++idx == 5)
                {
                    WriteBytes(ms, v, 0);
                    idx = 0;
                    v = 0;
                }
            }

            // One leftover character cannot carry a whole byte.
            if (idx == 1)
            {
                throw new Exception();
            }
            else if (idx > 1)
            {
                // Missing digits are padded with 84 and the last 5 - idx bytes are dropped: two
                // leftover characters give one byte, four give three.
                for (int i = idx; i < 5; ++i) v = checked(v + 84u * Powers[i]);
                WriteBytes(ms, v, 5 - idx);
            }

            retVal = ms.ToArray();
        }

        return retVal;
    }

    /// <summary>
    /// Writes v big-endian, omitting the last eqs bytes; eqs 0 writes all four.
    /// </summary>
    private static void WriteBytes(System.IO.Stream ms, uint v, int eqs)
    {
        ms.WriteByte((byte)((v & 0xff000000u) >> 24));
        if (eqs == 3) return;
        ms.WriteByte((byte)((v & 0x00ff0000u) >> 16));
        if (eqs == 2) return;
        ms.WriteByte((byte)((v & 0x0000ff00u) >> 8));
        if (eqs == 1) return;
        ms.WriteByte((byte)((v & 0x000000ffu)));
    }
}
