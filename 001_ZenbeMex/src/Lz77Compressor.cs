/// <summary>
/// Compresses bytes into a stream of literal bytes, two-byte back-references, one-byte
/// space-plus-character codes and count-prefixed runs of raw bytes. Compress walks the input once
/// and tries a back-reference first, longest first from 10 down to 3. FindMatch searches the
/// preceding 2047 bytes for that reference.
/// </summary>
internal static class Lz77Compressor
{
    public static byte[] Compress(byte[] data, int length)
    {
        int position;
        var output = new System.IO.MemoryStream(length);

        for (position = 0; position < length;)
        {
            if (position > 10 && length - position > 10)
            {
                int matchStart = -1;

                int matchLength = 10;
                while (matchStart < 0 && matchLength >= 3)
                {
                    matchStart = FindMatch(data, position, matchLength);

                    if (matchStart < 0)
                        matchLength--;
                }

                if (matchStart >= 0)
                {
                    // The top bit marks a reference, 11 bits hold the distance and 3 bits hold the
                    // length minus 3, so lengths 3 to 10 fit. For example, distance 20 and length
                    // 5 give 0x8000 | 160 | 2 = 32930, which is written as 0x80 then 0xA2.
                    int distance = position - matchStart & 2047;
                    int lengthCode = matchLength - 3;
                    int code = 32768 | distance << 3 | lengthCode;

                    output.WriteByte((byte)(code / 256));
                    output.WriteByte((byte)(code % 256));

                    position += matchLength;
                    continue;
                }
            }

            var current = data[position++];
            // A space followed by a byte from 64 to 127 becomes that byte with its top bit set.
            // For example, a space then 0x41 becomes the single byte 0xC1.
            if (current == 32 && position + 1 < length)
            {
                var next = data[position];
                if (next >= 64 && next < 128)
                {
                    output.WriteByte((byte)(next ^ 128));
                    position++;

                    continue;
                }
            }

            if (IsLiteral(current))
            {
                output.WriteByte(current);
            }
            else
            {
                // Bytes 1 to 8 and bytes of 128 and above are not written alone. Up to eight of
                // them in a row are written after a count byte from 1 to 8. For example, 0x80 0x81
                // 0x41 gives 0x02 0x80 0x81, because 0x41 ends the run.
                int count;
                for (count = 1; position < length && count < 8 && !IsLiteral(data[position]); count++, position++)
                {
                }

                output.WriteByte((byte)count);
                output.Write(data, position - count, count);
            }
        }

        return output.ToArray();
    }

    private static bool IsLiteral(byte value)
    {
        return value == 0 || value > 8 && value < 128;
    }

    private static int FindMatch(byte[] data, int position, int matchLength)
    {
        int windowStart = System.Math.Max(0, position - 2047);

        // Starting at position - matchLength keeps the candidate from overlapping the bytes being
        // matched, and scanning downward returns the nearest match.
        for (int candidate = position - matchLength; candidate >= windowStart; candidate--)
        {
            bool matches = true;
            for (int offset = 0; offset < matchLength; offset++)
            {
                if (data[candidate + offset] != data[position + offset])
                {
                    matches = false;
                    break;
                }
            }

            if (matches)
                return candidate;
        }

        return -1;
    }
}
