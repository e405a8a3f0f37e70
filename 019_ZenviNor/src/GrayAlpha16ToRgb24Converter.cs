/// <summary>
/// Drops the alpha of each two-byte gray-and-alpha pixel and copies the gray byte into red, green
/// and blue, so (90, 200) becomes (90, 90, 90). Source rows are SourceStride apart and destination
/// rows destinationStride apart.
/// </summary>
internal sealed class GrayAlpha16ToRgb24Converter : RowPixelConverter
{
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + SourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte gray = source[sourceIndex++];
                sourceIndex++;
                destination[destinationIndex++] = gray;
                destination[destinationIndex++] = gray;
                destination[destinationIndex++] = gray;
            }
        }
    }
}
