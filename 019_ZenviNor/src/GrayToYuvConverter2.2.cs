internal sealed class GrayToYuvConverter2 : PixelConverterBase
{
    public GrayToYuvConverter2() : base()
    {
    }

    /// <summary>
    /// Walks the entire source array rather than the given rows. Each two-byte source pixel yields
    /// Y from its first byte and neutral chroma of 128.
    /// </summary>
    protected override void ConvertGrayToYuv(byte[] pixels, int index, int bitOffset, int width, int height, byte[] convertedPixels, int convertedIndex, int convertedStride)
    {
        for (int i = 0, pi = 0; pi < pixels.Length; pi += 2)
        {
            convertedPixels[i] = pixels[pi];
            convertedPixels[i + 1] = 128;
            convertedPixels[i + 2] = 128;

            i += 3;
        }
    }
}
