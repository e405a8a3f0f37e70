/// <summary>
/// Packs pixels that sit 4 source bytes apart, using the first three bytes of each, into 2-byte
/// 15-bit values written low byte first. Each byte is divided by 8.225806451612904 and rounded, so
/// 255 gives 31 and 64 gives 8. The first byte goes to bits 0–4, the second to bits 5–9 and the
/// third to bits 10–14. Rows advance by sourceStride and destinationStride.
/// </summary>
internal sealed class Rgb24To565Converter : PixelConverterBase
{
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int y = 0; y < height; y++)
        {
            int rowStart = sourceOffset + sourceStride * y;
            int target = y * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                int position = x * 4 + rowStart;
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
