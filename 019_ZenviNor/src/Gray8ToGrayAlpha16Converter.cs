internal sealed class Gray8ToGrayAlpha16Converter : RowPixelConverter
{
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        // Each row is read at the source offset and stride and written at the destination offset
        // and stride, two bytes per pixel.
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + SourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                destination[destinationIndex] = source[sourceIndex];
                destination[destinationIndex + 1] = 255;
                destinationIndex += 2;
                sourceIndex++;
            }
        }
    }
}
