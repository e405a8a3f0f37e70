/// <summary>
/// Keeps the first byte of every 3-byte pixel and adds an opaque alpha. Rows are read at the source
/// offset and stride and written at the destination offset and stride.
/// </summary>
internal sealed class ChannelToGrayAlphaConverter : PixelConverterBase
{
    protected override void ConvertPixels(byte[] source, int sourceOffset, int sourceX, int width, int height,
        byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + SourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++, sourceIndex += 3)
            {
                destination[destinationIndex] = source[sourceIndex];
                destination[destinationIndex + 1] = 255;
                destinationIndex += 2;
            }
        }
    }
}
