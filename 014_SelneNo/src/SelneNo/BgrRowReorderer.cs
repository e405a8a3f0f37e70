/*
 * Reverses the byte order of each three-byte pixel row by row, so source bytes 10, 20, 30 become
 * 30, 20, 10; source rows are ackr bytes apart and destination rows destinationStride apart.
 */
namespace SelneNo
{
    internal sealed class BgrRowReorderer : PixelRowConverterBase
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
            int sourceStride = this.ackr;
            for (int row = 0; row < rowCount; ++row)
            {
                int destinationIndex = row * destinationStride + destinationOffset;
                int sourceIndex = sourceOffset + sourceStride * row;
                // Source and destination both advance three bytes per pixel with no padding
                // skipped inside a row, so width * 3 bytes are read and written per row.
                for (int x = 0; x < width; ++x)
                {
                    byte first = source[sourceIndex++];
                    byte second = source[sourceIndex++];
                    byte third = source[sourceIndex++];
                    destination[destinationIndex++] = third;
                    destination[destinationIndex++] = second;
                    destination[destinationIndex++] = first;
                }
            }
        }
    }
}
