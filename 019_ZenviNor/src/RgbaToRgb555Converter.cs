/// <summary>
/// Packs four-byte pixels into 15-bit RGB values.
/// </summary>
internal sealed class RgbaToRgb555Converter : PixelFormatConverter
{
    protected override void ConvertRows(byte[] source, int sourceOffset, int startBit, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + this.DestStride * row;
            int targetIndex = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++)
            {
                // Four source bytes per pixel, and the fourth byte is not read.
                int sourceIndex = column * 4 + rowStart;
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex];
                // Each byte is divided by 255/31, rounded, and masked to 5 bits. For example, 255
                // gives 31 and 128 gives 16. The first byte goes to bits 10-14, the second to 5-9
                // and the third to 0-4.
                int packed = 31 & (int)(third / 8.225806451612904 + 0.5)
                             | (31 & (int)(second / 8.225806451612904 + 0.5)) << 5
                             | (31 & (int)(first / 8.225806451612904 + 0.5)) << 10;
                // The packed value is written low byte first, then high byte.
                destination[targetIndex++] = (byte)packed;
                destination[targetIndex++] = (byte)((packed & 65280) >> 8);
            }
        }
    }
}
