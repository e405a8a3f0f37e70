internal sealed class RgbToGrayAlphaConverter3 : PixelConverterBase
{
    public RgbToGrayAlphaConverter3() : base()
    {
    }

    /// <summary>
    /// Walks the entire source array, three bytes per pixel. Only the first byte is used as grey,
    /// and alpha is set to 255.
    /// </summary>
    protected override void ConvertRgbRowToGrayAlpha(byte[] pixels, int index, int bitOffset, int width, int height, byte[] convertedPixels, int convertedIndex, int convertedStride)
    {
        for (int i = 0, pi = 0; pi < pixels.Length; pi += 3)
        {
            convertedPixels[i] = pixels[pi];
            convertedPixels[i + 1] = 255;

            i += 2;
        }
    }
}
