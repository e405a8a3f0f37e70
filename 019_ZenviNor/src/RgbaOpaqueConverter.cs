/// <summary>
/// Widens three-byte pixels to four-byte pixels by copying the three bytes in order and adding 255
/// as the fourth.
/// </summary>
internal sealed class RgbaOpaqueConverter : FloatConverterBase
{
    public RgbaOpaqueConverter()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            // The source advances three bytes per pixel and the destination four, so each row's
            // source data is read contiguously from the row start.
            int sourceIndex = sourceOffset + SourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex++];
                destination[destinationIndex++] = first;
                destination[destinationIndex++] = second;
                destination[destinationIndex++] = third;
                destination[destinationIndex++] = 255;
            }
        }
    }
}
