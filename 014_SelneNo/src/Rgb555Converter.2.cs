/// <summary>
/// Unpacks 16-bit little-endian pixels in 5-5-5 or 5-6-5 layout into four-byte blue, green, red,
/// alpha pixels with alpha 255, one row at a time.
/// </summary>
internal sealed class Rgb555Converter : PackedScanlineConverterBase
{
    protected override void ConvertRgb555(byte[] bytes, int byteOffset, int columnCountToRead, int width, int height, byte[] pixels, int graphicsOffset, int byteCountToCopy)
    {
        int row;
        for (row = 0; row < height; row++)
        {
            int offset = byteOffset + (row * bytesPerRow);
            int pixel = (row * byteCountToCopy) + graphicsOffset;
            int col;

            for (col = 0; col < width; col++)
            {
                int index = col * 2;
                // The low byte comes first, so bytes 0x1F, 0x7C give mix 0x7C1F, which is red 31,
                // green 0 and blue 31.
                int mix = bytes[offset + index] | bytes[offset + index + 1] << 8;
                // Each 5-bit value is scaled and rounded by adding 0.5 before truncation: 31 gives
                // 255.5, stored as 255, and 16 gives 132.
                byte r = (byte)((double)((mix & 0x7c00) >> 10) * 8.225806451612904 + 0.5);
                byte g = (byte)((double)((mix & 0x3e0) >> 5) * 8.225806451612904 + 0.5);
                byte b = (byte)((double)(mix & 0x1f) * 8.225806451612904 + 0.5);
                pixels[pixel++] = b;
                pixels[pixel++] = g;
                pixels[pixel++] = r;
                pixels[pixel++] = 255;
            }
        }
    }

    protected override void ConvertRgb565(byte[] bytes, int byteOffset, int columnCountToRead, int width, int height, byte[] pixels, int graphicsOffset, int byteCountToCopy)
    {
        int row;
        for (row = 0; row < height; row++)
        {
            int offset = byteOffset + (row * bytesPerRow);
            int pixel = (row * byteCountToCopy) + graphicsOffset;
            int col;

            for (col = 0; col < width; col++)
            {
                int index = col * 2;
                int mix = bytes[offset + index] | bytes[offset + index + 1] << 8;
                byte x = (byte)((double)((mix & 0xf800) >> 11) * 8.225806451612904 + 0.5);
                // Green has six bits here, so its factor is smaller; 63 gives 255.5, stored as
                // 255.
                byte y = (byte)((double)((mix & 0x7e0) >> 5) * 4.0476190476190474 + 0.5);
                byte z = (byte)((double)(mix & 0x1f) * 8.225806451612904 + 0.5);
                pixels[pixel++] = z;
                pixels[pixel++] = y;
                pixels[pixel++] = x;
                pixels[pixel++] = 255;
            }
        }
    }
}
