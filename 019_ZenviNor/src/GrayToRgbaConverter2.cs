/// <summary>
/// Expands two-byte grey source pixels to four-byte output. The first byte of each source pixel
/// fills the first three channels, the second source byte is skipped, and the fourth channel is
/// 255.
/// </summary>
internal sealed class GrayToRgbaConverter2 : FloatConverterBase
{
    public GrayToRgbaConverter2() : base()
    {
    }

    protected override void ExpandGrayRow(byte[] pixels, int index, int bitOffset, int width, int height, byte[] convertedPixels, int convertedIndex, int convertedStride)
    {
        for (int y = 0; y < height; y++)
        {
            int rowIndex = index + _srcStride * y;
            int ci = y * convertedStride + convertedIndex;

            for (int x = 0, xIndex = rowIndex; x < width; x++)
            {
                byte p = pixels[xIndex];
                convertedPixels[ci++] = p;
                convertedPixels[ci++] = p;
                convertedPixels[ci++] = p;
                convertedPixels[ci++] = 255;
                xIndex += 2;
            }
        }
    }
}
