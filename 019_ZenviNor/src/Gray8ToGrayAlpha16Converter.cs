internal sealed class Gray8ToGrayAlpha16Converter : RowPixelConverter
{
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int destinationIndex = 0;
        int sourceIndex = 0;
        // Walks the whole source array and ignores the offset, size and stride arguments;
        // destination needs twice the source length.
        while (sourceIndex < source.Length)
        {
            destination[destinationIndex] = source[sourceIndex];
            destination[destinationIndex + 1] = 255;
            destinationIndex += 2;
            sourceIndex++;
        }
    }
}
