/// <summary>
/// Turns rows of three-byte pixels stored blue, green, red into one gray byte each, weighted 0.2126
/// red, 0.7152 green, 0.0722 blue and truncated. A pure red pixel (0, 0, 255) gives 54. Source rows
/// sit SourceStride apart.
/// </summary>
internal sealed class Bgr24ToGray8Converter : RowPixelConverter
{
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + SourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte blue = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte red = source[sourceIndex++];
                destination[destinationIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
            }
        }
    }
}
