/*
 * Packs variable-length bit fields, most significant bit first, into bytes for a ByteSink. Bits
 * that are not yet sent wait at the top of a 24-bit window between calls. Each emitted 255 byte is
 * followed by a zero byte, and Flush fills the final partial byte with 1 bits and then clears the
 * state.
 */
using System;

internal sealed class BitWriter7
{
    private readonly ByteSink sink;

    private int bitBuffer;

    private int bitCount;

    public BitWriter7(ByteSink sink)
    {
        this.sink = sink;
        bitCount = 0;
        bitBuffer = 0;
    }

    public ByteSink GetStream()
    {
        return sink;
    }

    public void WriteBits(int value, int length)
    {
        if (length == 0)
        {
            throw new Exception(ResourceStrings2.GetString(-923678977));
        }
        int buffer = value;
        int count = bitCount;
        // Keeps only the low length bits; the shift then places them just after the pending bits,
        // e.g. with 2 bits pending, 3 new bits shift left by 19 and land at bits 21 to 19.
        buffer &= (1 << length) - 1;
        count += length;
        buffer <<= 24 - count;
        buffer |= bitBuffer;
        while (count >= 8)
        {
            int current = (buffer >> 16) & 255;
            WriteRawByte((byte)current);
            if (current == 255)
            {
                WriteRawByte(0);
            }
            buffer <<= 8;
            count -= 8;
        }
        bitBuffer = buffer;
        bitCount = count;
    }

    public void WriteRawByte(byte value)
    {
        sink.WriteByte(value);
    }

    public void Flush()
    {
        // Seven 1 bits complete any partial byte; with nothing pending they stay under 8 bits and
        // the reset discards them, so no byte is written.
        WriteBits(127, 7);
        bitBuffer = 0;
        bitCount = 0;
    }
}
