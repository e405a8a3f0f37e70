internal sealed partial class RgbToIndexedConverter : PaletteQuantizingConverter
{
    /// <summary>
    /// Each pixel is mapped to its nearest opaque palette color, and indices above MaxPaletteIndex
    /// fall back to DefaultIndex. Indices are packed IndexBitCount bits at a time, high bits first,
    /// beginning at startShift, into the shared field currentByte.
    /// </summary>
    protected override void QuantizeRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride, int startShift)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + SourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            int shift = startShift;
            for (int x = 0; x < width; x++)
            {
                byte red = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte blue = source[sourceIndex++];
                int argb = -16777216 | red << 16 | green << 8 | blue;
                int index = Palette.GetNearestColorIndex(argb);
                if (index > MaxPaletteIndex)
                {
                    index = DefaultIndex;
                }
                byte bits = (byte)(index << shift);
                currentByte |= bits;
                shift -= IndexBitCount;
                // A byte is written once it is full or the row ends, so rows never share a byte.
                // With four-bit indices and shift 4, the second pixel lands at shift 0, and shift
                // −4 triggers the write.
                if (shift < 0 || x + 1 == width)
                {
                    shift = InitialShift;
                    destination[destinationIndex++] = currentByte;
                    currentByte = 0;
                }
            }
        }
    }
}
