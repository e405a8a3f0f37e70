/// <summary>
/// Expands single gray samples into four-byte RGBA pixels, copying the gray value into all three
/// color bytes and writing 255 as alpha. Row y starts at sourceOffset + rowStride × y in the source
/// and at y × destinationStride + destinationOffset in the destination.
/// </summary>
internal sealed class GrayToRgbaConverter : PixelConverterBase
{
    public GrayToRgbaConverter()
    {
    }

    protected override void ConvertRow(byte[] source, int sourceOffset, int sourceChannel, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int y = 0; y < height; y++)
        {
            int sourceIndex = sourceOffset + rowStride * y;
            int destinationIndex = y * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte gray = source[sourceIndex];
                destination[destinationIndex++] = gray;
                destination[destinationIndex++] = gray;
                destination[destinationIndex++] = gray;
                destination[destinationIndex++] = 255;
                // The source step is two bytes, so only every other source byte is read; a row of
                // width 3 reads offsets 0, 2 and 4.
                sourceIndex += 2;
            }
        }
    }
}
