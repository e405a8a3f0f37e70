/*
 * Expands two-byte source pixels into four-byte pixels row by row: only the first byte of each
 * pair is read, it is copied into the first three output bytes, and the fourth is set to 255, so a
 * source of 90 followed by any byte gives 90, 90, 90, 255.
 */
namespace SelneNo
{
    internal sealed class Gray8ToRgb32Expander : PixelRowConverterBase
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
                int sourceIndex = sourceOffset + this.ackr * row;
                for (int x = 0; x < width; ++x)
                {
                    byte gray = source[sourceIndex];
                    destination[destinationIndex++] = gray;
                    destination[destinationIndex++] = gray;
                    destination[destinationIndex++] = gray;
                    destination[destinationIndex++] = byte.MaxValue;
                    sourceIndex += 2;
                }
            }
        }
    }
}
