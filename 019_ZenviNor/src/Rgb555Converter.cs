/// <summary>
/// Converts 15-bit RGB pixels to four-byte pixels with full alpha.
/// </summary>
internal sealed class Rgb555Converter : PixelFormatConverter
{
    protected override void ConvertRows(byte[] source, int sourceOffset, int startBit, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + this.DestStride * row;
            int targetIndex = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++)
            {
                // Each pixel is two bytes, combined little-endian into one 16-bit value.
                int position = column * 2;
                int value = source[rowStart + position] | source[rowStart + position + 1] << 8;
                // Bits 10-14 are red, 5-9 green and 0-4 blue. The factor is 255/31, and +0.5
                // rounds: 31 gives 255 and 16 gives 132.
                byte red = (byte)(8.225806451612904 * ((value & 31744) >> 10) + 0.5);
                byte green = (byte)(8.225806451612904 * ((value & 992) >> 5) + 0.5);
                byte blue = (byte)(8.225806451612904 * (value & 31) + 0.5);
                // Output order is blue, green, red, then an opaque alpha.
                destination[targetIndex++] = blue;
                destination[targetIndex++] = green;
                destination[targetIndex++] = red;
                destination[targetIndex++] = 255;
            }
        }
    }
}
