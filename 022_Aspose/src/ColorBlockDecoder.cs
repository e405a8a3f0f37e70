/*
 * Decodes one compressed block of 16 pixels into ARGB values in a flat pixel array. The block
 * supplies two 16-bit RGB565 colours, and two more colours are interpolated from them. It then
 * supplies 32 bits of 2-bit palette indexes, one per pixel. Pixels whose offset lies at or past
 * the data rectangle's width or height are skipped, so blocks on the edge may be partly written.
 */
using System;
using Aspose.PSD;

internal static class ColorBlockDecoder
{
    public static void DecodeBlock(BufferCursor block, int blockX, int blockY, Rectangle dataRectangle, int[] source)
    {
        if (block == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109623284));
        }
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109623267));
        }

        // The colours must be read before the indexes, as both reads advance the same cursor.
        Color[] colors = ui16Colors(block);
        int[] indexes = indexesFromBlock(block);

        for (int i = 0; i < 16; i++)
        {
            var offset = PointHelper.GetBlockPixel(blockX, blockY, i);

            if (offset.X >= dataRectangle.Width ||
                offset.Y >= dataRectangle.Height)
                continue;

            int colorInd = indexes[i];

            Color currentColor = colors[colorInd];
            int offsetPixel =
                PointHelper.GetPixelIndex(offset, dataRectangle.Width);
            source[offsetPixel] = ColorConverter4.ColorToArgb(currentColor);
        }
    }

    private static Color[] ui16Colors(BufferCursor block)
    {
        ushort color0 = block.ReadUInt16();
        ushort color1 = block.ReadUInt16();

        Color colorA = ColorConverter4.Rgb565ToColor(color0);
        Color colorB = ColorConverter4.Rgb565ToColor(color1);
        // Whether the first stored value is numerically smaller than the second selects how the
        // interpolator fills entries 2 and 3.
        bool color0Lower = color0 < color1;

        ColorInterpolator.InterpolateColors(color0Lower, colorA, colorB, out var color2, out var color3);

        Color[] colors = new Color[4];
        colors[0] = colorA; // color0
        colors[1] = colorB; // color1
        colors[2] = color2;
        colors[3] = color3;

        return colors;
    }

    private static int[] indexesFromBlock(BufferCursor block)
    {
        int k = block.ReadInt32();

        int[] indexes = new int[16];

        for (int i = 0; i < 16; i++)
        {
            // Pixel i takes bits 2i and 2i+1; for k = 0x1B, pixels 0, 1 and 2 get indexes 3, 2 and
            // 1.
            indexes[i] = (k >> (i * 2)) & 0x03;
        }

        return indexes;
    }
}
