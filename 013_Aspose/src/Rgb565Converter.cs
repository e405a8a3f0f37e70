/// <summary>
/// Expands 16-bit little-endian pixels into 4-byte RGBA rows. The masks take 5 bits per channel
/// from bits 10–14, 5–9 and 0–4, leaving bit 15 unused, and alpha is always 255.
/// </summary>
internal sealed class Rgb565Converter : Codec
{
    public Rgb565Converter()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceCount, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int i = 0; i < rows; i++)
        {
            int rowStart = sourceOffset + u * i;
            // Destination rows start destinationStride bytes apart, and each pixel writes four
            // bytes from there.
            int target = i * destinationStride + destinationOffset;
            int offset = 0;
            for (int j = 0; j < width; j++)
            {
                int pixel = source[rowStart + offset] | (source[rowStart + offset + 1] << 8);
                // The factor is 255 / 31, so 5-bit values span 0 to 255 after rounding: 31 becomes
                // 255 and 16 becomes 132 (131.6 + 0.5, truncated).
                byte red = (byte)((double)((pixel & 0x7C00) >> 10) * 8.225806451612904 + 0.5);
                byte green = (byte)((double)((pixel & 0x3E0) >> 5) * 8.225806451612904 + 0.5);
                byte blue = (byte)((double)(pixel & 0x1F) * 8.225806451612904 + 0.5);
                destination[target++] = red;
                destination[target++] = green;
                destination[target++] = blue;
                destination[target++] = byte.MaxValue;
                offset += 2;
            }
        }
    }
}
