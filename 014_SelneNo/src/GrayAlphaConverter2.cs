/// <summary>
/// Converts 8-bit gray pixels to four equal samples.
/// </summary>
internal sealed class GrayAlphaConverter2 : PixelConverter2
{
    public GrayAlphaConverter2()
    {
    }

    protected override void ConvertRow21(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int y = 0; y < height; y++)
        {
            // Each source row holds one byte per pixel, starting at sourceOffset plus y times the
            // inherited sourceStride; each destination pixel takes four bytes.
            int rowStart = sourceOffset + this.sourceStride * y;
            int target = y * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte gray = source[x + rowStart];
                // The gray byte fills all four output bytes, so a gray of 128 becomes
                // 128,128,128,128 and the fourth byte is the gray value too.
                destination[target++] = gray;
                destination[target++] = gray;
                destination[target++] = gray;
                destination[target++] = gray;
            }
        }
    }
}
