/// <summary>
/// Expands 16-bit little-endian pixels into three bytes in red, green, blue order. ConvertRgb555
/// takes 5 bits per channel and ignores the top bit; ConvertRgb565 gives green 6 bits. Each field
/// is scaled by about 255/31, or 255/63 for the 6-bit green, and 0.5 is added before truncation so
/// the value rounds. For example, a 5-bit field of 16 gives 131.61 + 0.5, which is written as 132,
/// and 31 gives exactly 255.
/// </summary>
internal sealed class Rgb16ToRgb : Rgb16Converter
{
    protected override void ConvertRgb555(byte[] source, int sourceOffset, int sourceLeft, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + SourceStride * row;
            int targetIndex = row * destinationStride + destinationOffset;
            int byteOffset = 0;
            for (int pixel = 0; pixel < width; pixel++)
            {
                int value = source[rowStart + byteOffset] | source[rowStart + byteOffset + 1] << 8;
                byte red = (byte)(8.225806451612904 * ((value & 0x7C00) >> 10) + 0.5);
                byte green = (byte)(8.225806451612904 * ((value & 0x03E0) >> 5) + 0.5);
                byte blue = (byte)(8.225806451612904 * (value & 0x001F) + 0.5);
                destination[targetIndex++] = red;
                destination[targetIndex++] = green;
                destination[targetIndex++] = blue;
                byteOffset += 2;
            }
        }
    }

    protected override void ConvertRgb565(byte[] source, int sourceOffset, int sourceLeft, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + SourceStride * row;
            int targetIndex = row * destinationStride + destinationOffset;
            int byteOffset = 0;
            for (int pixel = 0; pixel < width; pixel++)
            {
                int value = source[rowStart + byteOffset] | source[rowStart + byteOffset + 1] << 8;
                byte red = (byte)(8.225806451612904 * ((value & 0xF800) >> 11) + 0.5);
                byte green = (byte)(4.0476190476190474 * ((value & 0x07E0) >> 5) + 0.5);
                byte blue = (byte)(8.225806451612904 * (value & 0x001F) + 0.5);
                destination[targetIndex++] = red;
                destination[targetIndex++] = green;
                destination[targetIndex++] = blue;
                byteOffset += 2;
            }
        }
    }
}
