/// <summary>
/// Reorders each four-byte pixel by swapping its first and third bytes and keeping the second and
/// fourth in place, so bytes (10, 20, 30, 40) become (30, 20, 10, 40).
/// </summary>
internal sealed class BgraToRgbaConverter : FloatConverterBase
{
    public BgraToRgbaConverter()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            // Each row is read sequentially from its start for width four-byte pixels; any bytes
            // past that are skipped because the next row restarts at SourceStride.
            int sourceIndex = sourceOffset + SourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex++];
                byte fourth = source[sourceIndex++];
                destination[destinationIndex++] = third;
                destination[destinationIndex++] = second;
                destination[destinationIndex++] = first;
                destination[destinationIndex++] = fourth;
            }
        }
    }
}
