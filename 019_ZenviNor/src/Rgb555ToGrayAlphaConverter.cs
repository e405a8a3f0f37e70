/*
 * Unpacks two-byte 5-5-5 pixels, scales each channel to eight bits, and writes a weighted gray
 * byte followed by alpha 255.
 */
#pragma warning disable


/// <summary>
/// Converts 15-bit RGB rows to gray with opaque alpha.
/// </summary>
internal sealed class Rgb555ToGrayAlphaConverter : FloatConverterBase
{
    public Rgb555ToGrayAlphaConverter()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int y = 0; y < height; y++)
        {
            int rowOffset = sourceOffset + SourceStride * y;
            int destinationIndex = y * destinationStride + destinationOffset;
            int byteIndex = 0;
            for (int x = 0; x < width; x++)
            {
                // The first byte is the low half. Red is bits 10-14, green bits 5-9 and blue bits
                // 0-4, and bit 15 is ignored.
                int value = source[rowOffset + byteIndex] | (source[rowOffset + byteIndex + 1] << 8);
                // Multiplying by 255/31 and adding 0.5 rounds to the nearest value: 31 gives 255
                // and 16 gives 132.
                byte red = (byte)(8.225806451612904 * ((value & 0x7C00) >> 10) + 0.5);
                byte green = (byte)(8.225806451612904 * ((value & 0x3E0) >> 5) + 0.5);
                byte blue = (byte)(8.225806451612904 * (value & 0x1F) + 0.5);
                // The cast truncates the weighted sum, and byteIndex restarts at 0 on every row.
                destination[destinationIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
                destination[destinationIndex++] = 255;
                byteIndex += 2;
            }
        }
    }
}
