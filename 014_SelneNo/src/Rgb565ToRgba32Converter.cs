/// <summary>
/// Expands 2-byte little-endian pixels to 4-byte pixels written as blue, green, red and an alpha of
/// 255. ConvertRows565 reads 5 bits each for red (bits 10–14), green (bits 5–9) and blue (bits 0–4)
/// and scales them by 8.225806451612904 with rounding, so 31 gives 255 and 1 gives 8.
/// ConvertRows565Alt reads 5-6-5 fields, with red in bits 11–15, green in bits 5–10 and blue in
/// bits 0–4. It scales green by 4.0476190476190474, so 63 gives 255. Both advance rows by
/// sourceStride and destinationStride.
/// </summary>
internal sealed class Rgb565ToRgba32Converter : Rgb16ConverterBase
{
    protected override void ConvertRows565(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int y = 0; y < height; y++)
        {
            int rowStart = sourceOffset + sourceStride * y;
            int target = y * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                int offset = x * 2;
                int value = source[rowStart + offset] | (source[rowStart + offset + 1] << 8);
                byte red = (byte)(8.225806451612904 * ((value & 0x7C00) >> 10) + 0.5);
                byte green = (byte)(8.225806451612904 * ((value & 0x3E0) >> 5) + 0.5);
                byte blue = (byte)(8.225806451612904 * (value & 0x1F) + 0.5);
                destination[target++] = blue;
                destination[target++] = green;
                destination[target++] = red;
                destination[target++] = 255;
            }
        }
    }

    protected override void ConvertRows565Alt(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int y = 0; y < height; y++)
        {
            int rowStart = sourceOffset + sourceStride * y;
            int target = y * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                int offset = x * 2;
                int value = source[rowStart + offset] | (source[rowStart + offset + 1] << 8);
                byte red = (byte)(8.225806451612904 * ((value & 0xF800) >> 11) + 0.5);
                byte green = (byte)(4.0476190476190474 * ((value & 0x7E0) >> 5) + 0.5);
                byte blue = (byte)(8.225806451612904 * (value & 0x1F) + 0.5);
                destination[target++] = blue;
                destination[target++] = green;
                destination[target++] = red;
                destination[target++] = 255;
            }
        }
    }
}
