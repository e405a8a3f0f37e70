/// <summary>
/// Converts rows of three-byte pixels stored b, g, r into one grey byte each, using the Rec. 709
/// luma weights. The weights sum to 1, so the result stays within 0..255; the cast truncates.
/// </summary>
internal sealed class BgrRowToGrayConverter : PixelConverterBase
{
    public BgrRowToGrayConverter() : base()
    {
    }

    protected override void ConvertBgrRowToGray(byte[] pixels, int index, int bitOffset, int width, int height, byte[] convertedPixels, int convertedIndex, int convertedStride)
    {
        for (int y = 0; y < height; y++)
        {
            int rowIndex = index + _srcStride * y;
            int ci = y * convertedStride + convertedIndex;

            for (int x = 0, xIndex = rowIndex; x < width; x++)
            {
                byte b = pixels[xIndex++];
                byte g = pixels[xIndex++];
                byte r = pixels[xIndex++];

                convertedPixels[ci++] = (byte)(0.2126 * r + 0.7152 * g + 0.0722 * b); // luminosity
            }
        }
    }
}
