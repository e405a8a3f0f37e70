/// <summary>
/// Packs the first three bytes of each 4-byte source pixel into a 15-bit little-endian value. Each
/// byte is reduced to 5 bits, and bit 15 is left zero.
/// </summary>
internal sealed class Rgb24To15Converter : RowConverterBase
{
    protected override void ConvertRows(byte[] buffer, int bufferOffset, int bufferRowSize, int width, int height, byte[] image, int position, int imageRowSize)
    {
        int ipos;
        for (int j = 0; j < height; j++)
        {
            int bufferPos = bufferOffset + SourceStride * j;
            ipos = j * imageRowSize + position;
            for (int i = 0; i < width; i++)
            {
                int offset = bufferPos + i * 4;
                byte r = buffer[offset++];
                byte g = buffer[offset++];
                byte b = buffer[offset];
                // Dividing by 255/31 and rounding maps 0 to 255 onto 0 to 31; for example, 255
                // gives 31.5, which becomes 31. The 31 mask keeps each field to 5 bits, with the
                // third byte in the low bits and the first byte at bit 10.
                int col = (31 & (int)(b / 8.225806451612904 + 0.5)) | ((31 & (int)(g / 8.225806451612904 + 0.5)) << 5) | ((31 & (int)(r / 8.225806451612904 + 0.5)) << 10);
                image[ipos++] = (byte)col;
                // The low byte is written first, then the high byte.
                image[ipos++] = (byte)((col & 0xFF00) >> 8);
            }
        }
    }
}
