/// <summary>
/// Expands one-byte gray pixels to four-byte pixels by writing the gray value into the first three
/// bytes of each destination pixel.
/// </summary>
internal sealed class Gray8Expander : PixelConverterBase
{
    public Gray8Expander()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + SourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte gray = source[x + rowStart];
                destination[destinationIndex++] = gray;
                destination[destinationIndex++] = gray;
                destination[destinationIndex++] = gray;
                // The fourth destination byte is skipped, so whatever it held before is kept.
                destinationIndex++;
            }
        }
    }
}
