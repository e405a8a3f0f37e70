/// <summary>
/// Expands 16-bit little-endian packed pixels, in either 5-6-5 or 5-5-5 layout, into 3-byte output
/// pixels written blue, green, red. Each field is scaled to 0 to 255 and rounded.
/// </summary>
internal sealed class Rgb16PixelConverter : PackedScanlineConverterBase
{
    protected override void ConvertRgb565Rows(byte[] buffer, int bufferOffset, int bufferRowSize, int width, int height, byte[] image, int position, int imageRowSize)
    {
        int ipos;
        for (int j = 0; j < height; j++)
        {
            int bufferPos = bufferOffset + SourceStride * j;
            ipos = j * imageRowSize + position;
            for (int i = 0; i < width; i++)
            {
                int offset = i * 2;
                // The first byte is the low byte of the pixel word.
                int col = buffer[bufferPos + offset] | (buffer[bufferPos + offset + 1] << 8);
                // The factors are 255/31 and 255/63, and adding 0.5 before truncating rounds to
                // the nearest value. For example, a red field of 31 gives 255.5, which becomes
                // 255, and 16 gives 132.1, which becomes 132.
                byte r = (byte)(8.225806451612904 * ((col & 0xF800) >> 11) + 0.5);
                byte g = (byte)(4.0476190476190474 * ((col & 0x7E0) >> 5) + 0.5);
                byte b = (byte)(8.225806451612904 * (col & 0x1F) + 0.5);
                image[ipos++] = b;
                image[ipos++] = g;
                image[ipos++] = r;
            }
        }
    }

    protected override void ConvertRgb555Rows(byte[] buffer, int bufferOffset, int bufferRowSize, int width, int height, byte[] image, int position, int imageRowSize)
    {
        int ipos;
        for (int j = 0; j < height; j++)
        {
            int bufferPos = bufferOffset + SourceStride * j;
            ipos = j * imageRowSize + position;
            for (int i = 0; i < width; i++)
            {
                int offset = i * 2;
               int col = buffer[bufferPos + offset] | (buffer[bufferPos + offset + 1] << 8);
                // In this layout red is in bits 10 to 14, green uses 5 bits like the other
                // channels, and bit 15 is ignored.
                byte r = (byte)(8.225806451612904 * ((col & 0x7C00) >> 10) + 0.5);
                byte g = (byte)(8.225806451612904 * ((col & 0x3E0) >> 5) + 0.5);
                byte b = (byte)(8.225806451612904 * (col & 0x1F) + 0.5);
                image[ipos++] = b;
                image[ipos++] = g;
                image[ipos++] = r;
            }
        }
    }
}
