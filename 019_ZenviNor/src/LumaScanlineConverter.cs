/// <summary>
/// Converts four-byte blue, green, red pixels into two-byte output: a weighted luma byte followed
/// by 255. Source rows advance by TargetStride.
/// </summary>
internal sealed class LumaScanlineConverter : PixelRowWriter
{
    protected override void ConvertScanlines(byte[] source, int sourceOffset, int startBit, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int destinationIndex = 0;
        for (int y = 0; y < height; y++)
        {
            int rowStart = sourceOffset + TargetStride * y;
            destinationIndex = y * destinationStride + destinationOffset;
            int sourceIndex = rowStart;
            for (int x = 0; x < width; x++)
            {
                byte blue = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte red = source[sourceIndex++];
                // The fourth source byte of each pixel is skipped.
                sourceIndex++;
                // The weights add up to 1, so the value stays within a byte.
                destination[destinationIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
                destination[destinationIndex++] = 255;
            }
        }
    }
}
