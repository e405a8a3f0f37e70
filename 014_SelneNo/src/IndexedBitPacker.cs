/// <summary>
/// Packs RGB pixels into palette indexes of a few bits each.
/// </summary>
internal sealed class IndexedBitPacker : DitherBase
{
    /// <summary>
    /// Maps each three-byte RGB pixel to a palette index and packs the indexes into currentByte
    /// from the high bits down, bitsPerIndex bits at a time.
    /// </summary>
    protected override void PackBitsRow(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride, int startShift)
    {
        for (int row = 0; row < height; row++)
        {
            int position = sourceOffset + sourceStride * row;
            int target = row * destinationStride + destinationOffset;
            int shift = startShift;
            for (int x = 0; x < width; x++)
            {
                byte red = source[position++];
                byte green = source[position++];
                byte blue = source[position++];
                int color = -16777216 | red << 16 | green << 8 | blue;
                int colorIndex = PaletteColorIndexer.GetNearestColorIndex(color);
                // Indexes above maxColorIndex are replaced by defaultColorIndex.
                if (colorIndex > maxColorIndex)
                {
                    colorIndex = defaultColorIndex;
                }

                currentByte |= (byte)(colorIndex << shift);
                shift -= bitsPerIndex;
                // The byte is flushed when it is full or when the row ends, so each row ends on a
                // byte boundary; e.g. with 2 bits per index and initialShift 6, the shifts run 6,
                // 4, 2, 0 and every fourth pixel flushes.
                if (shift < 0 || x + 1 == width)
                {
                    shift = initialShift;
                    destination[target++] = currentByte;
                    currentByte = 0;
                }
            }
        }
    }
}
