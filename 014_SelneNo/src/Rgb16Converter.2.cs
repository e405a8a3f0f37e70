/// <summary>
/// Converts 16-bit RGB pixels to 24-bit pixels.
/// </summary>
internal sealed class Rgb16Converter : DualModePixelProcessor
{
    public Rgb16Converter()
    {
    }

    /// <summary>
    /// Reads two-byte little-endian pixels with five bits each for red (bits 10–14), green (5–9)
    /// and blue (0–4), and writes three bytes in red, green, blue order; bit 15 is ignored.
    /// </summary>
    protected override void ProcessRowDefault(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int y = 0; y < height; y++)
        {
            int rowStart = sourceOffset + this.sourceStride * y;
            int target = y * destinationStride + destinationOffset;
            int position = 0;
            for (int x = 0; x < width; x++)
            {
                int pixel = source[rowStart + position] | source[rowStart + position + 1] << 8;
                // The factor 8.2258… is 255/31, and adding 0.5 before the truncating cast rounds
                // the result: 31 gives 255, and 16 gives 131.6 + 0.5, which becomes 132.
                byte red = (byte)(8.225806451612904 * ((pixel & 31744) >> 10) + 0.5);
                byte green = (byte)(8.225806451612904 * ((pixel & 992) >> 5) + 0.5);
                byte blue = (byte)(8.225806451612904 * (pixel & 31) + 0.5);
                destination[target++] = red;
                destination[target++] = green;
                destination[target++] = blue;
                position += 2;
            }
        }
    }

    /// <summary>
    /// This is the same walk for the 5-6-5 layout: red in bits 11–15, six bits of green in bits
    /// 5–10 and blue in bits 0–4.
    /// </summary>
    protected override void ProcessRow565(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int y = 0; y < height; y++)
        {
            int rowStart = sourceOffset + this.sourceStride * y;
            int target = y * destinationStride + destinationOffset;
            int position = 0;
            for (int x = 0; x < width; x++)
            {
                int pixel = source[rowStart + position] | source[rowStart + position + 1] << 8;
                byte red = (byte)(8.225806451612904 * ((pixel & 63488) >> 11) + 0.5);
                // Six green bits span 0–63, so the factor is 255/63; 63 maps to 255 and 32 to 130.
                byte green = (byte)(4.0476190476190474 * ((pixel & 2016) >> 5) + 0.5);
                byte blue = (byte)(8.225806451612904 * (pixel & 31) + 0.5);
                destination[target++] = red;
                destination[target++] = green;
                destination[target++] = blue;
                position += 2;
            }
        }
    }
}
