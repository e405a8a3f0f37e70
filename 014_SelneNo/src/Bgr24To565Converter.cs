/// <summary>
/// Packs 3-byte source pixels into 2-byte 15-bit values, row by row, with sourceStride between
/// source rows and destinationStride between output rows. Each byte is divided by 8.225806451612904
/// and rounded, so 255 gives 31 and 128 gives 16. The first byte fills bits 0–4, the second bits
/// 5–9 and the third bits 10–14. Each value is written low byte first.
/// </summary>
internal sealed class Bgr24To565Converter : PixelConverterBase
{
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int y = 0; y < height; y++)
        {
            int rowStart = sourceOffset + sourceStride * y;
            int target = y * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                int position = x * 3 + rowStart;
                byte first = source[position++];
                byte second = source[position++];
                byte third = source[position];
                int packed = (31 & (int)(first / 8.225806451612904 + 0.5))
                    | ((31 & (int)(second / 8.225806451612904 + 0.5)) << 5)
                    | ((31 & (int)(third / 8.225806451612904 + 0.5)) << 10);
                destination[target++] = (byte)packed;
                destination[target++] = (byte)((packed & 0xFF00) >> 8);
            }
        }
    }
}
