/*
 * Expands packed 1-bit pixels into ARGB ints, with a clear bit giving white and a set bit giving
 * black, reading each source byte from its most significant bit.
 */
using System;

internal sealed class BitUnpacker : IRasterBlockWriter
{
    private static readonly int[][] lookupTable;

    static BitUnpacker()
    {
        int[] palette = new int[2];
        palette[0] = ColorConversionHelper.WhiteArgb();
        palette[1] = ColorConversionHelper.BlackArgb();
        BitUnpacker.lookupTable = new int[256][];
        for (int i = 0; i < BitUnpacker.lookupTable.Length; i++)
        {
            BitUnpacker.lookupTable[i] = new int[8];
            for (int j = 0; j < 8; j++)
            {
                // Bit j counts from the top, so for byte 0x80, j = 0 yields black and j = 1
                // through 7 yield white.
                int bit = i >> 7 - j & 1;
                BitUnpacker.lookupTable[i][j] = palette[bit];
            }
        }
    }
    public BitUnpacker()
    {
    }
    public void RenderBlock(int row, int[] destination, long destinationIndex, long count, ChunkedByteArray source, long sourceIndex, long bitOffset)
    {
        while (count > 0L)
        {
            // With bitOffset 5 and count 10, the first pass writes bits 5 to 7 and moves to the
            // next byte. The second writes bits 0 to 6 and stays on that byte.
            long end = Math.Min(8L - bitOffset, count) + bitOffset;
            int[] pixels = lookupTable[(int)source[sourceIndex]];
            for (long bit = bitOffset; bit < end; bit += 1L)
            {
                destination[destinationIndex++] = pixels[bit];
            }
            long written = end - bitOffset;
            bitOffset = 0L;
            count -= written;
            if (end % 8L == 0L)
            {
                sourceIndex += 1L;
            }
        }
    }
}
