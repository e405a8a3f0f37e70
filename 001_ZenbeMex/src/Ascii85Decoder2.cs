using System;
using System.IO;

/// <summary>
/// Decoder for data that is stored as Base85 (a.k.a. ASCII85).
/// </summary>
internal static class Ascii85Decoder2
{
    public static byte[] Decode85(string data)
    {
        if (data == null)
            throw new Exception();
        
        uint tuple = 0;
        MemoryStream decoded = new MemoryStream(data.Length * 4 / 5); // Approximately the count of decoded bytes
        
        try
        {
            int count = 0;
            // checked makes a five-character group above uint.MaxValue throw OverflowException.
            // For example, "uuuuu" is 85^5 - 1 = 4437053124.
            checked
            {
                foreach (char c in data)
                {
                    // 'z' means four zero bytes and is allowed only between groups. Inside a group
                    // it fails the range check below.
                    if (c == 'z' && count == 0)
                    {
                        WriteTuple(decoded, tuple, 0);
                        continue;
                    }

                    // Whitespace and any delimiters must be removed beforehand, because they fail
                    // this check.
                    if (c < '!' || c > 'u')
                        throw new Exception();

                    tuple += powers85[count] * ((uint) c - '!');
                    count++;

                    if (count == 5)
                    {
                        WriteTuple(decoded, tuple, 0);
                        count = 0;
                        tuple = 0;
                    }
                }

                // A single leftover character cannot encode a whole byte, so it is rejected.
                if (count == 1)
                    throw new Exception();

                // For example, 3 leftover characters are padded with two digits, and the group
                // yields 2 bytes.
                if (count > 1)
                {
                    // If we didn't get to 5 when we were inserting chars, the rest are: u's which is 84. So add that providing 5-count was 84 for each digit.
                    for (int i = count; i < 5; i++)
                        tuple += 84 * powers85[i];

                    WriteTuple(decoded, tuple, 5 - count);
                }
            }

            return decoded.ToArray();
        }
        finally
        {
            decoded.Dispose();
        }
    }

    /// <summary>
    /// Writes the tuple byte by byte to stream, most significant byte first, leaving out the given number of trailing bytes.
    /// </summary>
    private static void WriteTuple(Stream decoded, uint tuple, int unused)
    {
        decoded.WriteByte((byte) (tuple >> 24));

        if (unused == 3)
            return;

        decoded.WriteByte((byte) (tuple >> 16));

        if (unused == 2)
            return;

        decoded.WriteByte((byte) (tuple >> 8));

        if (unused == 1)
            return;

        decoded.WriteByte((byte) tuple);
    }

    private static readonly uint[] powers85 = {85*85*85*85, 85*85*85, 85*85, 85, 1};
}
