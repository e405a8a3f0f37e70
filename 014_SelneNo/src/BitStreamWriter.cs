/*
 * Packs bit fields, most significant bit first, into bytes on the underlying stream, and writes a
 * zero byte after each emitted 0xFF.
 */
using System;

internal sealed class BitStreamWriter
{
    private readonly BigEndianStreamWriter stream;
    private int bitBuffer;
    private int bitCount;

    public BitStreamWriter(BigEndianStreamWriter a)
    {
        stream = a;
        bitCount = 0;
        bitBuffer = 0;
    }

    public BigEndianStreamWriter GetStream()
    {
        return stream;
    }

    public void WriteBits(int a, int b)
    {
        if (b == 0)
        {
            throw new Exception(StringDecoder.DecodeString(312993634));
        }

        int c = a;
        int g = bitCount;
        c &= (1 << b) - 1;
        g += b;
        // New bits queue below the pending ones in a 24-bit window, and whole bytes leave from
        // bits 23–16. For example, 3 pending bits plus 5 new ones make g 8, so one byte is
        // written.
        c <<= 24 - g;
        c |= bitBuffer;
        for (; g >= 8; g -= 8)
        {
            int l = c >> 16 & 0xff;
            stream.WriteByte((byte)l);
            if (l == 0xff)
            {
                stream.WriteByte(0);
            }

            c <<= 8;
        }

        bitBuffer = c;
        bitCount = g;
    }

    public void WriteTerminator()
    {
        // Pads the pending bits with 1s up to a byte; any pad bits left over are dropped by the
        // reset.
        WriteBits(127, 7);
        bitBuffer = 0;
        bitCount = 0;
    }
}
