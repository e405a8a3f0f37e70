/*
 * Recodes packed palette-index data one whole byte at a time. OnInitialized, which requires both
 * palettes, fills ditherLookup so every possible source byte maps to a byte with each index field
 * replaced by its target index. ConvertRows then only looks bytes up. Because fields keep their
 * bit positions, source and target share targetBitsPerPixel and field layout.
 */
using System;
using SelneNo;

internal partial class OrderedDitherConverter : PixelConverter2
{
    public OrderedDitherConverter() : base()
    {
    }

    protected override void OnInitialized()
    {
        if (sourcePalette == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522897631));
        }
        if (targetPalette == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522897611));
        }
        ditherLookup = new byte[256];
        int value;
        int shift;
        // Number of distinct indices in one field, such as 16 for 4 bits; mask is one less and is
        // also the largest target index a field can hold.
        int levelCount = (int) Math.Pow(2, targetBitsPerPixel);
        int mask;
        byte packed;
        int pixel;
        int index;
        byte[] converted = null;
        var pixelsPerByte = 8 / targetBitsPerPixel;
        mask = levelCount - 1;
        var maxIndex = mask;
        if (ditheringMethod == DitheringMethods.CustomConverter)
        {
            converted = ConvertIndexed(customConverter, targetFormat, targetFormat, levelCount, levelCount);
            for (value = 0; value < 256; value++)
            {
                shift = 8 - targetBitsPerPixel;
                packed = 0;
                for (pixel = 0; pixel < pixelsPerByte; pixel++)
                {
                    // Fields are read from the most significant end: with 4 bits per pixel, byte
                    // 0x3A gives indices 3 then 10, and their converted values land in the same
                    // nibbles.
                    var sourceIndex = value >> shift & mask;
                    index = converted[sourceIndex];
                    packed |= (byte) (index << shift);
                    shift -= targetBitsPerPixel;
                }
                ditherLookup[value] = packed;
            }
        }
        else
        {
            var entries = PixelConverter2.ExpandPalette(sourcePalette, targetBitsPerPixel).Argb32Entries;
            var nearestPalette = new CachedColorPalette(targetPalette);
            for (value = 0; value < 256; value++)
            {
                shift = 8 - targetBitsPerPixel;
                packed = 0;
                for (pixel = 0; pixel < pixelsPerByte; pixel++)
                {
                    var entryIndex = value >> shift & mask;
                    var argb = entries[entryIndex];
                    index = nearestPalette.GetNearestColorIndex(argb);
                    // A nearest match outside the range a field can hold is replaced by quality
                    // rather than written with its high bits cut off.
                    if (index > maxIndex)
                    {
                        index = quality;
                    }
                    packed |= (byte) (index << shift);
                    shift -= targetBitsPerPixel;
                }
                ditherLookup[value] = packed;
            }
        }
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceBitOffset, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
    {
        // Counts the bytes spanned by width pixels starting at sourceBitOffset; the casts
        // truncate, which equals floor for nonnegative values. Example: offset 0, width 5 and 2
        // bits per pixel give lastByte (10 - 1) / 8 = 1, so 2 bytes per row.
        int lastByte = (int) ((sourceBitOffset + width * targetBitsPerPixel - 1) / 8.0);
        int row, column;
        var firstByte = (int) (sourceBitOffset / 8.0);
        var byteCount = lastByte - firstByte + 1;
        for (row = 0; row < rows; row++)
        {
            int rowStart = sourceOffset + sourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (column = 0; column < byteCount; column++)
            {
                var packed = ditherLookup[source[rowStart + column]];
                destination[destinationIndex + column] = packed;
            }
        }
    }
}
