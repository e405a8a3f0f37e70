internal sealed class Rgb24ToGrayAlpha16Converter : StridedPixelConverter
{
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        // Keeps only the first byte of each three-byte pixel as gray. Rows are read at the source
        // offset and stride and written at the destination offset and stride.
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + InputStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                destination[destinationIndex] = source[sourceIndex];
                destination[destinationIndex + 1] = 255;
                destinationIndex += 2;
                sourceIndex += 3;
            }
        }
    }
}
