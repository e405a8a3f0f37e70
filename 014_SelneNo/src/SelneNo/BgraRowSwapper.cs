/*
 * Swaps the first and third bytes of each four-byte pixel row by row while keeping the second and
 * fourth in place, so bytes 10, 20, 30, 40 become 30, 20, 10, 40.
 */
namespace SelneNo
{
    internal sealed class BgraRowSwapper : PixelRowConverterBase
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
                // both sides advance four bytes per pixel, so width * 4 bytes are read and written
                // per row.
                int sourceIndex = sourceOffset + this.ackr * row;
                for (int x = 0; x < width; ++x)
                {
                    byte first = source[sourceIndex++];
                    byte second = source[sourceIndex++];
                    byte third = source[sourceIndex++];
                    byte fourth = source[sourceIndex++];
                    destination[destinationIndex++] = third;
                    destination[destinationIndex++] = second;
                    destination[destinationIndex++] = first;
                    destination[destinationIndex++] = fourth;
                }
            }
        }
    }
}
