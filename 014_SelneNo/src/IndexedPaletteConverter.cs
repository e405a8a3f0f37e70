internal partial class IndexedPaletteConverter : PixelRowConverter3
{
    /// <summary>
    /// Precomputes entries so that every possible source byte, which holds several packed indices,
    /// maps to a byte of remapped indices. ConvertIndexedRows can then work a whole byte at a time.
    /// It throws if either palette is missing.
    /// </summary>
    protected override void OnConfigured()
    {
        if (SourcePalette == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312528483));
        }

        if (TargetPalette == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312528399));
        }

        entries = new byte[256];
        int i, j, step, value;
        // With 2 bits per pixel this gives 4 colors, maxColor 3 and 4 indices per byte.
        int colorsCount = (int)System.Math.Pow(2, TargetBitsPerPixel);
        int maxColor = colorsCount - 1;
        // 8 bit value contain (8 / TargetBitsPerPixel) indexed bit values
        int couples = 8 / TargetBitsPerPixel;

        byte index;

        int rj;

        byte[] data = null;

        int max = maxColor;
        if (DitheringMethod == SelneNo.DitheringMethods.CustomConverter)
        {
            // In this branch, data maps each index straight to its new index, with no palette
            // search.
            data = ConvertIndexedPixels(IndexedConverter, TargetFormat, TargetFormat, colorsCount, colorsCount);
            for (i = 0; i < 256; i++)
            {
                step = 8 - TargetBitsPerPixel;
                index = 0;
                for (j = 0; j < couples; j++)
                {
                    // Receive current bit sequence
                    value = i >> step & maxColor;
                    int res = data[value];
                    // Receive nearest index of a value
                    index |= (byte)(res << step);
                    // Move to the next bits couple
                    step -= TargetBitsPerPixel;
                }

                entries[i] = index;
            }

            return;
        }

        // Receive an indexed pixel stripe palette
        int[] paletteEntries = PixelRowConverter3.ExpandPalette(SourcePalette, TargetBitsPerPixel).Argb32Entries;

        CachedColorPalette cluster = new CachedColorPalette(TargetPalette, 262144, false);

        // Check indexed couples
        for (i = 0; i < 256; i++)
        {
            step = 8 - TargetBitsPerPixel;
            index = 0;
            for (j = 0; j < couples; j++)
            {
                int k = i >> step & maxColor;
                int color = paletteEntries[k];
                rj = cluster.GetNearestColorIndex(color);

                // An index beyond the target's range is replaced by ConversionMode.
                if (rj > max)
                {
                    rj = ConversionMode;
                }

                // Combine couple to single byte
                index |= (byte)(rj << step);

                // Move to the next bits couple
                step -= TargetBitsPerPixel;
            }

            entries[i] = index;
        }
    }
    protected override void ConvertIndexedRows(byte[] data, int offset, int width, int count, int height, byte[] dest, int destIndex, int rowStride)
    {
        // Counts the bytes to translate per row. For example, width 0, count 10 and 4 bits give
        // index (0 + 40 - 1) / 8 = 4, fromIndex 0 and scanSize 5.
        int index = (width + count * TargetBitsPerPixel - 1) / 8;
        int fromIndex = width / 8;
        int scanSize = index - fromIndex + 1;

        int i, j;
        int actualIndex = scanSize;
        for (i = 0; i < height; i++)
        {
            int offsetPos = offset + TargetStride * i;
            int destPos = i * rowStride + destIndex;
            for (j = 0; j < actualIndex; j++)
            {
                // Get a new color with more accurate index
                byte c = entries[data[offsetPos + j]];
                dest[destPos + j] = c;
            }
        }
    }
}
