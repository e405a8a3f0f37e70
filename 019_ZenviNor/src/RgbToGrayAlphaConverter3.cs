internal sealed class RgbToGrayAlphaConverter3 : PixelConverterBase
{
    public RgbToGrayAlphaConverter3() : base()
    {
    }

    /// <summary>
    /// Walks the region row by row, three bytes per pixel. Only the first byte is used as grey,
    /// and alpha is set to 255.
    /// </summary>
    protected override void ConvertRgbRowToGrayAlpha(byte[] pixels, int index, int bitOffset, int width, int height, byte[] convertedPixels, int convertedIndex, int convertedStride)
    {
        for (int y = 0; y < height; y++)
        {
            int pi = index + _srcStride * y;
            int i = convertedIndex + y * convertedStride;
            for (int x = 0; x < width; x++, pi += 3)
            {
                convertedPixels[i] = pixels[pi];
                convertedPixels[i + 1] = 255;

                i += 2;
            }
        }
    }
}
