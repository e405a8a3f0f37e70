/*
 * Packs pixels with a four-byte stride into two-byte 5-5-5 values row by row; the first three
 * bytes of each pixel are scaled to 0..31 and stored at bits 0, 5 and 10, and the fourth byte is
 * never read.
 */
namespace SelneNo
{
    internal sealed class Argb32ToRgb555Packer : PixelRowConverterBase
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
                    int sourceIndex = x * 4 + rowStart;
                    byte first = source[sourceIndex++];
                    byte second = source[sourceIndex++];
                    byte third = source[sourceIndex];
                    // Dividing by 8.2258... and adding 0.5 before truncating maps 0..255 onto
                    // 0..31, so 255 gives 31 and 128 gives 16; bit 15 stays zero, and the low byte
                    // is written first.
                    int packed = 31 & (int) (first / 8.225806451612904 + 0.5) | (31 & (int) (second / 8.225806451612904 + 0.5)) << 5 | (31 & (int) (third / 8.225806451612904 + 0.5)) << 10;
                    destination[destinationIndex++] = (byte) packed;
                    destination[destinationIndex++] = (byte) ((packed & 65280) >> 8);
                }
            }
        }
    }
}
