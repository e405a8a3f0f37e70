/*
 * Converts four-byte source pixels to three output bytes per pixel through the lookup table cabl,
 * skipping the fourth source byte. The output bytes use segments 0/256/512, 768/1024/1280 and
 * 1280/1536/1792 for the first, second and third source bytes; each sum is shifted right by 16.
 */
namespace SelneNo
{
    internal sealed class YcbcrToRgbRowConverter : jlv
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
                    // The (byte) cast keeps the low 8 bits without clamping; the largest index
                    // read is 1792 + 255.
                    destination[destinationIndex++] = (byte) (this.cabl[first] + this.cabl[second + 256] + this.cabl[third + 512] >> 16);
                    destination[destinationIndex++] = (byte) (this.cabl[first + 768] + this.cabl[second + 1024] + this.cabl[third + 1280] >> 16);
                    destination[destinationIndex++] = (byte) (this.cabl[first + 1280] + this.cabl[second + 1536] + this.cabl[third + 1792] >> 16);
                }
            }
        }
    }
}
