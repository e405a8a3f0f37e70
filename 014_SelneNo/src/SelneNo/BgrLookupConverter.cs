/*
 * Converts four-byte source pixels to three output bytes per pixel through the lookup table cabl,
 * skipping the fourth source byte; each output byte sums one cabl entry per source byte and shifts
 * the sum right by 16.
 */
namespace SelneNo
{
    internal sealed class BgrLookupConverter : jlv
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
                    byte first = source[sourceIndex++];
                    byte second = source[sourceIndex++];
                    byte third = source[sourceIndex++];
                    ++sourceIndex;
                    // Source bytes feed the segments in reverse order, the third byte into segment
                    // 0. The (byte) cast keeps only the low 8 bits with no clamping, and indices
                    // reach 1792 + 255, so cabl needs 2048 entries.
                    destination[destinationIndex++] = (byte) (this.cabl[third] + this.cabl[second + 256] + this.cabl[first + 512] >> 16);
                    destination[destinationIndex++] = (byte) (this.cabl[third + 768] + this.cabl[second + 1024] + this.cabl[first + 1280] >> 16);
                    destination[destinationIndex++] = (byte) (this.cabl[third + 1280] + this.cabl[second + 1536] + this.cabl[first + 1792] >> 16);
                }
            }
        }
    }
}
