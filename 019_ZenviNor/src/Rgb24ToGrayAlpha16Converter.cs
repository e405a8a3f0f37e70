internal sealed class Rgb24ToGrayAlpha16Converter : StridedPixelConverter
{
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int destinationIndex = 0;
        int sourceIndex = 0;
        // Keeps only the first byte of each three-byte pixel as gray and ignores the offset and
        // stride arguments.
        while (sourceIndex < source.Length)
        {
            destination[destinationIndex] = source[sourceIndex];
            destination[destinationIndex + 1] = 255;
            destinationIndex += 2;
            sourceIndex += 3;
        }
    }
}
