/// <summary>
/// Packs rows of 4-byte pixels into 2-byte 5-5-5 values from the first three bytes of each pixel,
/// with the first byte in the low five bits.
/// </summary>
internal sealed class Rgb32ToRgb555Converter : FloatConverterBase
{
    public Rgb32ToRgb555Converter()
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
            int rowStart = sourceOffset + this.bdda * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; ++column)
            {
                int sourceIndex = column * 4 + rowStart;
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex];
                // Each byte is divided by 255/31 and rounded. First 255, second 0 and third 0 give
                // 31, written as 0x1F then 0x00.
                int packed = 31 & (int) ((double) first / 8.2258064516129039 + 0.5) | (31 & (int) ((double) second / 8.2258064516129039 + 0.5)) << 5 | (31 & (int) ((double) third / 8.2258064516129039 + 0.5)) << 10;
                destination[destinationIndex++] = (byte) packed;
                destination[destinationIndex++] = (byte) ((packed & 65280) >> 8);
            }
        }
    }
}
