/*
 * Reads three bytes per pixel, bwqz bytes apart, matches each as an opaque color against bwqw and
 * replaces indices above bwqv with aclb. The ackn-bit indices are ORed into boeb at a falling
 * shift, highest bits first; a byte is written and cleared when the shift drops below zero or the
 * row ends, so a row's last byte may carry zero low bits.
 */
namespace SelneNo
{
    internal sealed partial class IndexedBitPacker : ixc
    {
        protected override void ConvertRowsWithIndex(
          byte[] source,
          int sourceOffset,
          int bitOffset,
          int width,
          int rowCount,
          byte[] destination,
          int destinationOffset,
          int destinationStride,
          int startShift)
        {
            for (int row = 0; row < rowCount; ++row)
            {
                int pixelStart = sourceOffset + this.ackr * row;
                int destinationIndex = row * destinationStride + destinationOffset;
                // Each row restarts at startShift, while later bytes restart at bwqx; with ackn 4
                // and bwqx 4, indices 3 then 10 fill one byte as 0x3A.
                int shift = startShift;
                for (int x = 0; x < width; ++x)
                {
                    int sourceIndex = pixelStart;
                    byte blue = source[sourceIndex++];
                    byte green = source[sourceIndex++];
                    byte red = source[sourceIndex];
                    int color = -16777216 | red << 16 | green << 8 | blue;
                    int colorIndex = this.bwqw.GetNearestColorIndex(color);
                    if (colorIndex > this.bwqv)
                        colorIndex = this.aclb;
                    byte bits = (byte) (colorIndex << shift);
                    this.boeb |= bits;
                    shift -= this.ackn;
                    if (shift < 0 || x + 1 == width)
                    {
                        shift = this.bwqx;
                        destination[destinationIndex++] = this.boeb;
                        this.boeb = (byte) 0;
                    }
                    pixelStart += this.bwqz;
                }
            }
        }
    }
}
