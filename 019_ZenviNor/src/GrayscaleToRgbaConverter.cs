/// <summary>
/// Expands 8-bit gray pixels to four-byte pixels with full alpha.
/// </summary>
internal sealed class GrayscaleToRgbaConverter : PixelFormatConverter
{
    /// <summary>
    /// The source has one byte per pixel, and each becomes four destination bytes: the gray value
    /// three times, then 255. Source rows advance by DestStride and destination rows by
    /// destinationStride.
    /// </summary>
    protected override void ConvertRows(byte[] source, int sourceOffset, int startBit, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + this.DestStride * row;
            int targetIndex = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++)
            {
                byte gray = source[column + rowStart];
                destination[targetIndex++] = gray;
                destination[targetIndex++] = gray;
                destination[targetIndex++] = gray;
                destination[targetIndex++] = 255;
            }
        }
    }
}
