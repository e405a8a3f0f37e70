/*
 * Converts bytes to and from a Base64-style text form, where every 3 input bytes become 4 symbols
 * from a 64-entry alphabet and a padding byte fills out a short last group. EncodeBlocks does the
 * bit packing into a caller's buffer, and WriteBytes drives it in fixed chunks onto a stream.
 * FlushBytes (byte input) and WriteString (string input) run the reverse. Both trim trailing
 * whitespace, decode each full group before the last four characters while skipping whitespace,
 * and pass those last four to DecodeLastBlock, which handles padding. Both decoding paths share
 * the decode table that the constructor builds.
 */
using System;
using System.IO;

internal class Base64Codec2 : IStreamEncoder
{
    /// <summary>
    /// Holds the symbol for each 6-bit value, indexed 0 to 63. decodeTable is built as its inverse,
    /// so the two must stay in step.
    /// </summary>
    protected readonly byte[] alphabet = new byte[64]
    {
        65,
        66,
        67,
        68,
        69,
        70,
        71,
        72,
        73,
        74,
        75,
        76,
        77,
        78,
        79,
        80,
        81,
        82,
        83,
        84,
        85,
        86,
        87,
        88,
        89,
        90,
        97,
        98,
        99,
        100,
        101,
        102,
        103,
        104,
        105,
        106,
        107,
        108,
        109,
        110,
        111,
        112,
        113,
        114,
        115,
        116,
        117,
        118,
        119,
        120,
        121,
        122,
        48,
        49,
        50,
        51,
        52,
        53,
        54,
        55,
        56,
        57,
        43,
        47
    };
    protected byte padding = 61;
    /// <summary>
    /// Maps a character code below 128 to its 6-bit value. Codes not in the alphabet keep the fill
    /// value 255, which the decoders catch as any value of 128 or more.
    /// </summary>
    protected readonly byte[] decodeTable = new byte[128];

    public Base64Codec2()
    {
        InitializeTable();
    }

    protected void InitializeTable()
    {
        // The fill comes first so that every code absent from the alphabet reads as invalid; the
        // loop then overwrites only the 64 alphabet entries.
        ByteUtil.Fill(decodeTable, byte.MaxValue);
        for (int i = 0; i < alphabet.Length; i++)
            decodeTable[(int)alphabet[i]] = (byte)i;
    }

    public int EncodeBlocks(byte[] data, int offset, int length, byte[] output, int outOffset)
    {
        int outIndex;
        int inIndex = offset;
        // The limit stops two short of the end so the loop takes only whole 3-byte groups. For
        // length 5 the limit is offset+3, so one group is encoded and 2 bytes remain.
        int limit = offset + length - 2;
        outIndex = outOffset;
        while (inIndex < limit)
        {
            uint b1 = (uint)data[inIndex++];
            uint b2 = (uint)data[inIndex++];
            uint b3 = (uint)data[inIndex++];
            // The 24 bits of b1, b2 and b3 split into four 6-bit indices, top bits first: the high
            // six of b1, the low two of b1 with the high four of b2, the low four of b2 with the
            // high two of b3, then the low six of b3.
            output[outIndex++] = alphabet[(int)b1 >> 2 & 63];
            output[outIndex++] = alphabet[((int)b1 << 4 | (int)b2 >> 4) & 63];
            output[outIndex++] = alphabet[((int)b2 << 2 | (int)b3 >> 6) & 63];
            output[outIndex++] = alphabet[(int)b3 & 63];
        }

        // 0, 1 or 2 bytes are left over; 0 adds nothing more.
        int remaining = length - (inIndex - offset);
        switch (remaining)
        {
            // One byte gives two symbols, the second holding the byte's low two bits shifted up
            // over zero fill, then two padding bytes.
            case 1:
                uint last = (uint)data[inIndex++];
                output[outIndex++] = alphabet[(int)last >> 2 & 63];
                output[outIndex++] = alphabet[(int)last << 4 & 63];
                output[outIndex++] = padding;
                output[outIndex++] = padding;
                break;
            // Two bytes give three symbols and one padding byte, so output is always a multiple of
            // 4; 5 input bytes give 8.
            case 2:
                uint first = (uint)data[inIndex++];
                uint second = (uint)data[inIndex++];
                output[outIndex++] = alphabet[(int)first >> 2 & 63];
                output[outIndex++] = alphabet[((int)first << 4 | (int)second >> 4) & 63];
                output[outIndex++] = alphabet[(int)second << 2 & 63];
                output[outIndex++] = padding;
                break;
        }

        return outIndex - outOffset;
    }

    public int WriteBytes(byte[] data, int offset, int length, Stream output)
    {
        if (length < 0)
            return 0;
        // 54 input bytes encode to exactly 72 symbols. Since 54 is a multiple of 3, only the final
        // chunk can carry padding, so the chunked output matches encoding the whole range at once.
        byte[] block = new byte[72];
        int remaining = length;
        while (remaining > 0)
        {
            int chunk = Math.Min(54, remaining);
            int count = EncodeBlocks(data, offset, chunk, block, 0);
            output.Write(block, 0, count);
            offset += chunk;
            remaining -= chunk;
        }

        // Returns the computed encoded length rather than a sum of the counts. (length+2)/3*4
        // rounds up to whole groups, so length 5 gives 8.
        return (length + 2) / 3 * 4;
    }

    private bool IsWhitespace(char c)
    {
        switch (c)
        {
            case '\n':
            case '\r':
            case '\t':
            case ' ':
                return true;
            default:
                return c == ' ';
        }
    }

    /// <summary>
    /// Decodes the encoded bytes in data[start, start+length) onto output and returns how many
    /// decoded bytes were written.
    /// </summary>
    public int FlushBytes(byte[] data, int start, int length, Stream output)
    {
        byte[] buffer = new byte[54];
        int offset = 0;
        int decoded = 0;
        int end;
        // Trailing whitespace is trimmed so that the last remaining characters form the final
        // group, which may hold padding.
        for (end = start + length; end > start && IsWhitespace((char)data[end - 1]); --end)
        {
        }

        // Groups before limit can't hold padding and are decoded here; the final four characters
        // go to DecodeLastBlock.
        int limit = end - 4;
        int index;
        for (index = SkipWhitespace(data, start, limit); index < limit; index = SkipWhitespace(data, index, limit))
        {
            byte b1 = decodeTable[(int)data[index++]];
            index = SkipWhitespace(data, index, limit);
            byte b2 = decodeTable[(int)data[index++]];
            index = SkipWhitespace(data, index, limit);
            byte b3 = decodeTable[(int)data[index++]];
            index = SkipWhitespace(data, index, limit);
            byte b4 = decodeTable[(int)data[index++]];
            // OR-ing the four lookups tests for the 255 marker in one step, since every valid
            // value is below 64.
            if (((int)b1 | (int)b2 | (int)b3 | (int)b4) >= 128)
                throw new IOException(StringTable.GetString(1246204687));
            // Rebuilds three bytes from four 6-bit values, and the casts drop any bits above the
            // low eight. For example, 19, 22, 5, 46 give 77, 97 (from 353) and 110 (from 366).
            buffer[offset++] = (byte)((int)b1 << 2 | (int)b2 >> 4);
            buffer[offset++] = (byte)((int)b2 << 4 | (int)b3 >> 2);
            buffer[offset++] = (byte)((int)b3 << 6 | (int)b4);
            // Output is written in 54-byte batches (18 groups) instead of byte by byte; any
            // leftover bytes are written after the loop.
            if (offset == buffer.Length)
            {
                output.Write(buffer, 0, offset);
                offset = 0;
            }

            decoded += 3;
        }

        if (offset > 0)
            output.Write(buffer, 0, offset);
        // Finds the last four non-whitespace characters from where the loop stopped, with each
        // search starting one past the previous find.
        int p1 = SkipWhitespace(data, index, end);
        int p2 = SkipWhitespace(data, p1 + 1, end);
        int p3 = SkipWhitespace(data, p2 + 1, end);
        int p4 = SkipWhitespace(data, p3 + 1, end);
        int result = decoded + DecodeLastBlock(output, (char)data[p1], (char)data[p2], (char)data[p3], (char)data[p4]);
        return result;
    }

    private int SkipWhitespace(byte[] data, int index, int end)
    {
        for (; index < end && IsWhitespace((char)data[index]); ++index)
        {
        }

        return index;
    }

    /// <summary>
    /// Decodes the same way as FlushBytes but over a string, writing each byte straight to output.
    /// After trimming, at least four characters must remain to form the final group.
    /// </summary>
    public int WriteString(string text, Stream output)
    {
        int decoded = 0;
        int end = text.Length;
        for (; end > 0 && IsWhitespace(text[end - 1]); --end)
        {
        }

        int limit = end - 4;
        for (int index = SkipWhitespace(text, 0, limit); index < limit; index = SkipWhitespace(text, index, limit))
        {
            byte b1 = decodeTable[(int)text[index++]];
            index = SkipWhitespace(text, index, limit);
            byte b2 = decodeTable[(int)text[index++]];
            index = SkipWhitespace(text, index, limit);
            byte b3 = decodeTable[(int)text[index++]];
            index = SkipWhitespace(text, index, limit);
            byte b4 = decodeTable[(int)text[index++]];
            if (((int)b1 | (int)b2 | (int)b3 | (int)b4) >= 128)
                throw new IOException(StringTable.GetString(1246204687));
            output.WriteByte((byte)((int)b1 << 2 | (int)b2 >> 4));
            output.WriteByte((byte)((int)b2 << 4 | (int)b3 >> 2));
            output.WriteByte((byte)((int)b3 << 6 | (int)b4));
            decoded += 3;
        }

        // Here the final group is simply the last four characters, with no whitespace skipping
        // inside it.
        int result = decoded + DecodeLastBlock(output, text[end - 4], text[end - 3], text[end - 2], text[end - 1]);
        return result;
    }

    /// <summary>
    /// Decodes the final group and returns its byte count. Padding in the third place must be
    /// matched by padding in the fourth and yields 1 byte; padding only in the fourth yields 2; no
    /// padding yields 3. Padding anywhere else, or a code below 128 that is not in the alphabet,
    /// throws IOException.
    /// </summary>
    private int DecodeLastBlock(Stream output, char c1, char c2, char c3, char c4)
    {
        if ((int)c3 == (int)padding)
        {
            if ((int)c4 != (int)padding)
                throw new IOException(StringTable.GetString(1246204627));
            byte b1 = decodeTable[(int)c1];
            byte b2 = decodeTable[(int)c2];
            if (((int)b1 | (int)b2) >= 128)
                throw new IOException(StringTable.GetString(1246204627));
            output.WriteByte((byte)((int)b1 << 2 | (int)b2 >> 4));
            return 1;
        }

        if ((int)c4 == (int)padding)
        {
            byte b1 = decodeTable[(int)c1];
            byte b2 = decodeTable[(int)c2];
            byte b3 = decodeTable[(int)c3];
            if (((int)b1 | (int)b2 | (int)b3) >= 128)
                throw new IOException(StringTable.GetString(1246204627));
            output.WriteByte((byte)((int)b1 << 2 | (int)b2 >> 4));
            output.WriteByte((byte)((int)b2 << 4 | (int)b3 >> 2));
            return 2;
        }

        byte v1 = decodeTable[(int)c1];
        byte v2 = decodeTable[(int)c2];
        byte v3 = decodeTable[(int)c3];
        byte v4 = decodeTable[(int)c4];
        if (((int)v1 | (int)v2 | (int)v3 | (int)v4) >= 128)
            throw new IOException(StringTable.GetString(1246204627));
        output.WriteByte((byte)((int)v1 << 2 | (int)v2 >> 4));
        output.WriteByte((byte)((int)v2 << 4 | (int)v3 >> 2));
        output.WriteByte((byte)((int)v3 << 6 | (int)v4));
        return 3;
    }

    private int SkipWhitespace(string text, int index, int end)
    {
        for (; index < end && IsWhitespace(text[index]); ++index)
            ;
        return index;
    }
}
