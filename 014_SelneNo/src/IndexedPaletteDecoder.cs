/*
 * Expands packed palette indices into int pixel values. Each input byte selects a palette row, and
 * the pixel's position within that byte selects the entry in the row.
 */
using System;
using SelneNo;

internal sealed class IndexedPaletteDecoder : BitPackedPixelWriter
{
    private readonly int[][] palette;

    public IndexedPaletteDecoder(int sourceWidth, int targetWidth, int size, int[][] pal, Rectangle r)
        : base(sourceWidth, targetWidth, size, r)
    {
        palette = pal;
    }

    protected override void WritePixels(object data, ref int dataOutOffset, byte[] inData, int inOffset, int skipBits, int count)
    {
        int[] array = data as int[];
        int num = GetCursor();
        int num2 = GetBitsPerPixel();
        // A unit is at least 8 bits wide. Above 8 bits per pixel, one unit holds exactly one
        // pixel.
        int num3 = ((num2 > 8) ? num2 : 8);
        int i = 0;
        while (i < count)
        {
            // Example with 2 bits per pixel, skipBits 4 and count 10: the first pass writes
            // entries 2 and 3 of palette[inData[inOffset]]. skipBits then reaches 8 and resets to
            // 0, and inOffset moves on by the cursor step.
            int num4 = skipBits / num2;
            int num5 = (num3 - skipBits) / num2;
            int num6 = Math.Min(count - i, num5);
            int[] array2 = palette[inData[inOffset]];
            int j = 0;
            int num7 = num4;
            for (; j < num6; j++)
            {
                array[dataOutOffset++] = array2[num7++];
                i++;
            }
            skipBits += num6 * num2;
            if (skipBits == num3)
            {
                skipBits = 0;
                inOffset += num;
            }
        }
    }
}
