/// <summary>
/// Converts two-byte 5-5-5 pixels, read low byte first, to one grey byte each using the Rec. 709
/// luma weights; the top bit is ignored.
/// </summary>
internal sealed class Rgb555ToGrayConverter : FloatConverterBase
{
    public Rgb555ToGrayConverter() : base()
    {
    }

    protected override void ConvertRgb555Row(byte[] pixels, int index, int bitOffset, int width, int height, byte[] convertedPixels, int convertedIndex, int convertedStride)
    {
        for (int y = 0; y < height; y++)
        {
            int rowIndex = index + _srcStride * y;
            int ci = y * convertedStride + convertedIndex;

            for (int x = 0, xIndex = rowIndex; x < width; x++)
            {
                // Red is bits 10..14, green 5..9 and blue 0..4. Scaling by 255/31 and adding 0.5
                // rounds: 31 gives 255 and 16 gives 132.
                int p = pixels[xIndex] | (pixels[xIndex + 1] << 8);

                // ARGB1555
                byte r = (byte)(255 * ((p & 0x7C00) >> 10) / 31.0 + 0.5);
                byte g = (byte)(255 * ((p & 0x03E0) >> 5) / 31.0 + 0.5);
                byte b = (byte)(255 * (p & 0x001F) / 31.0 + 0.5);

                convertedPixels[ci++] = (byte)(0.2126 * r + 0.7152 * g + 0.0722 * b); // luminosity

                xIndex += 2;
            }
        }
    }
}
