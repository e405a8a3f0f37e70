/// <summary>
/// Expands 2-byte source pixels to 4-byte output pixels. The first byte of each source pixel is
/// copied into the first three output bytes, the fourth output byte is set to 255, and the second
/// source byte is skipped. Rows advance by sourceStride and destinationStride.
/// </summary>
internal sealed class GrayToRgbaConverter2 : PixelConverterBase
{
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int y = 0; y < height; y++)
        {
            int target = y * destinationStride + destinationOffset;
            int position = sourceOffset + sourceStride * y;
            for (int x = 0; x < width; x++)
            {
                byte gray = source[position];
                destination[target++] = gray;
                destination[target++] = gray;
                destination[target++] = gray;
                destination[target++] = 255;
                position += 2;
            }
        }
    }
}
