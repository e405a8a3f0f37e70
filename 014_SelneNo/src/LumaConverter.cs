/// <summary>
/// Reads blue, green, red and alpha bytes and writes two bytes per pixel: luma weighted 0.2126 red,
/// 0.7152 green and 0.0722 blue, then the alpha unchanged. The weighted sum is truncated, so red
/// 200 alone gives 42.52, written as 42.
/// </summary>
internal sealed class LumaConverter : PixelConverter
{
    protected override void ConvertBytes(byte[] source, int sourceOffset, int sourceLeft, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + SourceStride * row;
            int targetIndex = row * destinationStride + destinationOffset;
            for (int pixel = 0; pixel < width; pixel++)
            {
                byte blue = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte red = source[sourceIndex++];
                byte alpha = source[sourceIndex++];
                destination[targetIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
                destination[targetIndex++] = alpha;
            }
        }
    }
}
