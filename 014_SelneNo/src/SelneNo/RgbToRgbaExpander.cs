/*
 * Widens three-byte pixels to four bytes row by row, copying the three bytes in order and adding
 * 255 as the fourth, so 10, 20, 30 becomes 10, 20, 30, 255.
 */
namespace SelneNo
{
    internal sealed class RgbToRgbaExpander : PixelRowConverterBase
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
                int destinationIndex = row * destinationStride + destinationOffset;
                // Source rows are ackr bytes apart and destination rows destinationStride apart;
                // width * 3 bytes are read and width * 4 are written per row.
                int sourceIndex = sourceOffset + this.ackr * row;
                for (int x = 0; x < width; ++x)
                {
                    byte first = source[sourceIndex++];
                    byte second = source[sourceIndex++];
                    byte third = source[sourceIndex++];
                    destination[destinationIndex++] = first;
                    destination[destinationIndex++] = second;
                    destination[destinationIndex++] = third;
                    destination[destinationIndex++] = byte.MaxValue;
                }
            }
        }
    }
}
