/*
 * Packs bit fields most-significant-first into bytes on a BigEndianWriter3. Unwritten bits stay in
 * buffer, aligned below bit 24, and their count stays in bitCount between calls. Every 0xFF byte
 * written is followed by a zero byte.
 */
using System;

internal sealed class BitWriter3
{
    private readonly BigEndianWriter3 writer;

    private int buffer;

    private int bitCount;

    public BitWriter3(BigEndianWriter3 writer)
    {
        this.writer = writer;
        bitCount = 0;
        buffer = 0;
    }

    public BigEndianWriter3 GetOutput()
    {
        return writer;
    }

    public void WriteBits(int value, int length)
    {
        if (length == 0)
        {
            throw new Exception(StringTable.GetString(1522708715));
        }
        int bits = value;
        int count = bitCount;
        bits &= (1 << length) - 1;
        count += length;
        bits <<= 24 - count;
        bits |= buffer;
        for (; count >= 8; count -= 8)
        {
            int current = bits >> 16 & 255;
            writer.WriteByte((byte)current);
            if (current == 255)
            {
                writer.WriteByte(0);
            }
            bits <<= 8;
        }
        buffer = bits;
        bitCount = count;
    }

    public void Flush()
    {
        // Pads with one-bits. With 3 pending bits the total is 10, so one byte is written and the
        // reset drops the 2 bits left over.
        WriteBits(127, 7);
        buffer = 0;
        bitCount = 0;
    }
}
