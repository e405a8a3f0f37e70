internal sealed class GrayToYuvConverter2 : PixelConverterBase
{
    public GrayToYuvConverter2() : base()
    {
    }

    /// <summary>
    /// Walks the given rows, read from index and the source row stride and written at
    /// convertedIndex and convertedStride. Each two-byte source pixel yields Y from its first byte
    /// and neutral chroma of 128.
    /// </summary>
    protected override void ConvertGrayToYuv(byte[] pixels, int index, int bitOffset, int width, int height, byte[] convertedPixels, int convertedIndex, int convertedStride)
    {
        for (int row = 0; row < height; row++)
        {
            int i = row * convertedStride + convertedIndex;
            int pi = index + _srcStride * row;
            for (int x = 0; x < width; x++, pi += 2)
            {
                convertedPixels[i] = pixels[pi];
                convertedPixels[i + 1] = 128;
                convertedPixels[i + 2] = 128;

                i += 3;
            }
        }
    }
}
