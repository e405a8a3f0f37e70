/// <summary>
/// Turns 16-bit 5-5-5 color pixels into two-byte output: a luma byte weighted from the expanded
/// channels, followed by a constant 255.
/// </summary>
internal sealed class GrayscaleScanlineConverter : PixelFormatConverter
{
    /// <summary>
    /// This is 255 divided by 31, so a 5-bit value from 0 to 31 spreads over 0 to 255. For example,
    /// 16 gives 131.6, plus 0.5, cast to 132.
    /// </summary>
    private const double FiveBitScale = 8.225806451612904;

    protected override void ConvertScanlines(byte[] source, int sourceOffset, int startBit, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int h = 0; h < height; h++)
        {
            int sourceIndex = sourceOffset + DestStride * h;
            int destinationIndex = h * destinationStride + destinationOffset;
            int byteOffset = 0;

            for (int n = 0; n < width; n++)
            {
                // Little-endian: the low byte comes first. Bits 10 to 14 are red, 5 to 9 are green
                // and 0 to 4 are blue. Bit 15 is ignored.
                int pixel = source[sourceIndex + byteOffset] | (source[sourceIndex + byteOffset + 1] << 8);
                byte red = (byte)((FiveBitScale * ((pixel & 0x7C00) >> 10)) + 0.5);
                byte green = (byte)((FiveBitScale * ((pixel & 0x3E0) >> 5)) + 0.5);
                byte blue = (byte)((FiveBitScale * (pixel & 0x1F)) + 0.5);
                // The weights add up to 1, so the result stays within a byte.
                destination[destinationIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
                destination[destinationIndex++] = 255;

                byteOffset += 2;
            }
        }
    }
}
