/// <summary>
/// Packs grey samples into 2-byte 5-5-5 pixels with the same 5-bit value in all three fields. It
/// reads the first byte of each 2-byte source sample, with source rows ctpw bytes apart.
/// </summary>
internal sealed class GrayToRgb555Converter2 : PixelConverterBase
{
    public GrayToRgb555Converter2()
    {
    }

    protected override void ConvertRows(
      byte[] source,
      int sourceOffset,
      int startBit,
      int width,
      int height,
      byte[] destination,
      int destinationOffset,
      int destinationStride)
    {
        for (int row = 0; row < height; ++row)
        {
            int rowStart = sourceOffset + this.ctpw * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; ++column)
            {
                int sourceIndex = column * 2 + rowStart;
                byte gray = source[sourceIndex];
                // Gray 200 gives 200/8.2258 + 0.5 = 24.8, so 24 in each field. The packed value is
                // 0x6318, written as 0x18 then 0x63.
                int packed = 31 & (int) ((double) gray / 8.2258064516129039 + 0.5) | (31 & (int) ((double) gray / 8.2258064516129039 + 0.5)) << 5 | (31 & (int) ((double) gray / 8.2258064516129039 + 0.5)) << 10;
                destination[destinationIndex++] = (byte) packed;
                destination[destinationIndex++] = (byte) ((packed & 65280) >> 8);
            }
        }
    }
}
