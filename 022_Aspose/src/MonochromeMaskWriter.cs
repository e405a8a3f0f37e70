/*
 * Packs ARGB pixels into a one-bit-per-pixel mask, most significant bit first. A pixel whose
 * alpha, red, green and blue are all above 127 clears its bit, and any other pixel sets it.
 * ReadBlock can start partway into a byte at bit outStart and keeps the other bits already in each
 * destination byte.
 */
using System;

internal sealed class MonochromeMaskWriter : IBlockReader
{
    private static readonly byte[] bitMasks;
    private static readonly byte[] inverseBitMasks;

    static MonochromeMaskWriter()
    {
        bitMasks = new byte[8];
        inverseBitMasks = new byte[8];
        for (int i = 0; i < 8; i++)
        {
            // Bit index i maps to mask 1 << (7 - i), so index 0 is 0x80 and index 7 is 0x01.
            int shq = 7 - i % 8;
            byte val = (byte)(1 << shq);
            bitMasks[i] = val;
            val = (byte)~val;
            inverseBitMasks[i] = val;
        }
    }

    public void ReadBlock(int bitness, int[] argb32Pixels, long start, long length, ChunkedByteArray destData, long offset, long outStart)
    {
        while (length > 0)
        {
            // limit is the bit index where this pass stops inside the current byte. With outStart
            // 5 and length 10, the first pass covers bits 5–7 and the second covers bits 0–6 of
            // the next byte.
            long limit = Math.Min(8 - outStart, length) + outStart;
            byte value = destData[offset];
            for (long i = outStart; i < limit; i++)
            {
                int argb32color = argb32Pixels[start++];
                byte a = (byte)(argb32color >> 24);
                byte r = (byte)(argb32color >> 16);
                byte g = (byte)(argb32color >> 8);
                byte b = (byte)argb32color;
                if (r > 127 && g > 127 && b > 127 && a > 127)
                {
                    value = (byte)(value & inverseBitMasks[i]);
                }
                else
                {
                    value = (byte)(value | bitMasks[i]);
                }
            }

            long increment = limit - outStart;
            outStart = 0;
            length -= increment;
            destData[offset] = value;
            // offset advances only when a byte is filled through bit 7. A partly filled last byte
            // stays at offset with its unwritten bits preserved.
            if (limit % 8 == 0)
            {
                offset++;
            }
        }
    }
}
