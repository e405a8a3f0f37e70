/// <summary>
/// Converts 32-bit pixels to 16-bit pixels with 5 bits per channel.
/// </summary>
internal sealed class Rgb555Converter2 : PixelConverterBase
{
    protected override void ConvertRow(byte[] source, int sourceOffset, int sourceStep, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            // Source rows are spaced by rowStride; each pixel takes 4 bytes, and its fourth byte
            // is skipped.
            int rowStart = sourceOffset + rowStride * row;
            int target = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++)
            {
                int position = column * 4 + rowStart;
                byte first = source[position++];
                byte second = source[position++];
                byte third = source[position];
                // Each byte is divided by 255/31 and rounded, scaling 0..255 to 0..31; the first
                // byte goes to bits 10-14 and the third to bits 0-4. Bytes (255, 0, 128) give 31
                // << 10 | 16 = 31760.
                int packed = (31 & (int)(third / 8.225806451612904 + 0.5))
                    | ((31 & (int)(second / 8.225806451612904 + 0.5)) << 5)
                    | ((31 & (int)(first / 8.225806451612904 + 0.5)) << 10);
                // Written low byte first.
                destination[target++] = (byte)packed;
                destination[target++] = (byte)((packed & 65280) >> 8);
            }
        }
    }
}
