/// <summary>
/// Converts 8-bit gray pixels to opaque RGBA pixels.
/// </summary>
internal sealed class GrayToRgbaConverter : PixelConverter2
{
    public GrayToRgbaConverter()
    {
    }

    protected override void ConvertRow17(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int y = 0; y < height; y++)
        {
            // Each source pixel is one byte, and rows are found from sourceOffset and the
            // inherited sourceStride; each pixel writes four destination bytes.
            int rowStart = sourceOffset + this.sourceStride * y;
            int target = y * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte gray = source[x + rowStart];
                destination[target++] = gray;
                destination[target++] = gray;
                destination[target++] = gray;
                // The fourth byte is fixed at 255 whatever the input, so gray 128 becomes
                // 128,128,128,255.
                destination[target++] = 255;
            }
        }
    }
}
