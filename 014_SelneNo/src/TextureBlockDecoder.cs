/*
 * Decodes one block of 16 pixels from a bit buffer into an ARGB int array. Two RGB565 endpoints
 * are read, and ColorBlender derives the third and fourth palette colours from them. One int then
 * supplies a 2-bit palette index for each pixel. Each pixel's position comes from the block origin
 * sx, sy, and pixels beyond the bounds width or height are skipped.
 */
using System;
using System.Drawing;

internal static class TextureBlockDecoder
{
    /// <summary>
    /// Decodes the block.
    /// </summary>
    /// <param name="buffer">The buffer.</param>
    /// <param name="sx">The sx.</param>
    /// <param name="sy">The sy.</param>
    /// <param name="bounds">The bounds.</param>
    /// <param name="result">The result.</param>
    /// <exception cref="System.ArgumentNullException">
    /// buffer
    /// or
    /// result
    /// </exception>
    public static void DecodeBlock(BitStreamWriter buffer, int sx, int sy, SelneNo.Rectangle bounds, int[] result)
    {
        if (buffer == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522916359));
        }

        if (result == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522916360));
        }

        // The palette is read before the indexes, which fixes which buffer values become colours
        // and which become index bits.
        SelneNo.Color[] palette = GetPalette(buffer);
        int[] indexes = GetIndexes(buffer);
        for (int pixel = 0; pixel < 16; pixel++)
        {
            Point point = GridIndexHelper.IndexToPoint(sx, sy, pixel);
            // A block overhanging the right or bottom edge writes only its in-bounds pixels.
            if (point.X < bounds.Width && point.Y < bounds.Height)
            {
                int paletteIndex = indexes[pixel];
                SelneNo.Color color = palette[paletteIndex];
                int target = GridIndexHelper.PointToIndex(point, bounds.Width);
                result[target] = ColorConverter3.ToArgbInt(color);
            }
        }
    }

    /// <summary>
    /// Gets the color palette.
    /// </summary>
    /// <param name="tile">The tile.</param>
    private static SelneNo.Color[] GetPalette(BitStreamWriter tile)
    {
        ushort firstValue = tile.cmij();
        ushort secondValue = tile.cmij();
        SelneNo.Color first = ColorConverter3.FromRgb565(firstValue);
        SelneNo.Color second = ColorConverter3.FromRgb565(secondValue);

        SelneNo.Color third, fourth;
        // Whether the first value is below the second selects how ColorBlender derives the two
        // extra colours.
        ColorBlender.BlendColors(firstValue < secondValue, first, second, out third, out fourth);

        return new[] { first, second, third, fourth };
    }

    /// <summary>
    /// Gets the indexes.
    /// </summary>
    /// <param name="tile">The tile.</param>
    private static int[] GetIndexes(BitStreamWriter tile)
    {
        int bits = tile.cmik();
        int[] indexes = new int[16];
        for (int index = 0; index < 16; index++)
        {
            // Pixel n takes bits 2n and 2n+1: for bits 0x1B the first four indexes are 3, 2, 1, 0.
            indexes[index] = (bits >> 2 * index) & 3;
        }

        return indexes;
    }
}
