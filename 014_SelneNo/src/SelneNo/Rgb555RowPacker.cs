/*
 * Packs three-byte pixels into two-byte 5-5-5 values row by row, with the first byte at bits 0-4,
 * the second at 5-9 and the third at 10-14, and writes the low byte first.
 */
namespace SelneNo
{
    internal sealed class Rgb555RowPacker : PixelRowConverterBase
    {
        protected override void ConvertRows(
          byte[] source,
          int sourceOffset,
          int bitOffset,
          int width,
          int rowCount,
          byte[] destination,
          int destinationOffset,
          int destinationStride)
        {
            for (int row = 0; row < rowCount; ++row)
            {
                int rowStart = sourceOffset + this.ackr * row;
                int destinationIndex = row * destinationStride + destinationOffset;
                for (int x = 0; x < width; ++x)
                {
                    // Pixels sit three bytes apart with no padding inside a row.
                    int sourceIndex = x * 3 + rowStart;
                    byte first = source[sourceIndex++];
                    byte second = source[sourceIndex++];
                    byte third = source[sourceIndex];
                    // Each byte is scaled to 0..31 with rounding, so 255 becomes 31 and 128
                    // becomes 16; bit 15 is always zero.
                    int packed = 31 & (int) (first / 8.225806451612904 + 0.5) | (31 & (int) (second / 8.225806451612904 + 0.5)) << 5 | (31 & (int) (third / 8.225806451612904 + 0.5)) << 10;
                    destination[destinationIndex++] = (byte) packed;
                    destination[destinationIndex++] = (byte) ((packed & 65280) >> 8);
                }
            }
        }
    }
}
