/// <summary>
/// Packs four-byte pixels into two-byte 5-5-5 values. The first three bytes go to bits 0..4, 5..9
/// and 10..14, the fourth byte is skipped and bit 15 is 0. The value is stored low byte first.
/// </summary>
internal sealed class RgbaToRgb555Converter : PixelConverterBase
{
    public RgbaToRgb555Converter() : base()
    {
    }

    protected override void ConvertRgbaRowToRgb555(byte[] pixels, int index, int bitOffset, int width, int height, byte[] convertedPixels, int convertedIndex, int convertedStride)
    {
        for (int y = 0; y < height; y++)
        {
            int rowIndex = index + _srcStride * y;
            int ci = y * convertedStride + convertedIndex;

            for (int x = 0; x < width; x++)
            {
                int xIndex = x * 4 + rowIndex;
                byte r = pixels[xIndex++];
                byte g = pixels[xIndex++];
                byte b = pixels[xIndex];

                // Each byte is scaled by 31/255 and rounded with +0.5, so 255 gives 31 and 128
                // gives 16; the & 31 keeps each field to five bits.
                int p = (31 & (int)(r / (255.0 / 31) + 0.5))
                    | ((31 & (int)(g / (255.0 / 31) + 0.5)) << 5)
                    | ((31 & (int)(b / (255.0 / 31) + 0.5)) << 10);

                convertedPixels[ci++] = (byte)p;
                convertedPixels[ci++] = (byte)((p & 0xFF00) >> 8);
            }
        }
    }
}
