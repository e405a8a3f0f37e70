/*
 * Converts three-byte luma/chroma samples to opaque RGB colors, maps each to its nearest palette
 * index and packs the indices ackn bits at a time into destination bytes, highest bits first.
 * InitializeState must run before any conversion: it builds the matcher boed from palette acky and
 * derives the largest valid index and the reset shift. ConvertRows turns the bit offset into a
 * starting shift and hands off to DitherRow, which flushes a byte when it is full or at the row
 * end.
 */
using System;
namespace SelneNo
{
    internal sealed partial class OrderedDitherer : ffa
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
            // Example: with ackw 4, acku 2, ackn 2 and bitOffset 2, (4 - (2 / 2) % 4 - 1) * 2 = 4,
            // so the first pixel lands in bits 4-5; bitOffset 0 gives 6.
            int startShift = (this.ackw - bitOffset / this.acku % this.ackw - 1) * this.ackn;
            this.DitherRow(source, sourceOffset, bitOffset, width, rowCount, destination, destinationOffset, destinationStride, startShift);
        }

        protected override void InitializeState()
        {
            base.InitializeState();
            // The palette is checked only when ackn is 8 or less; the exception message comes from
            // NameLookup.
            if (this.ackn <= 8 && this.acky == null)
                throw new ArgumentNullException(NameLookup.aiyd(342403188));
            this.boed = new iop(this.acky);
            // For ackn 4 this gives 16 colors, a largest index boee of 15 and a reset shift boef
            // of 4.
            int colorCount = (int) Math.Pow(2.0, (double) this.ackn);
            this.boee = colorCount - 1;
            this.boef = 8 - this.ackn;
        }

        protected void DitherRow(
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
                int rowStart = sourceOffset + this.ackr * row;
                int destinationIndex = row * destinationStride + destinationOffset;
                int shift = startShift;
                int sampleRangeLimitOffset = avlb.SampleRangeLimitOffset;
                byte[] table = avlb.Table;
                int sourceIndex = rowStart;
                for (int x = 0; x < width; ++x)
                {
                    byte luma = source[sourceIndex++];
                    byte cb = source[sourceIndex++];
                    byte cr = source[sourceIndex++];
                    int red = table[sampleRangeLimitOffset + luma + ffa.avla[cr]];
                    int green = table[sampleRangeLimitOffset + luma + gm.ord(ffa.avky[cb] + ffa.avkz[cr], 16)];
                    int blue = table[sampleRangeLimitOffset + luma + ffa.avkx[cb]];
                    int color = -16777216 | red << 16 | green << 8 | blue;
                    int nearestColorIndex = this.boed.GetNearestColorIndex(color);
                    if (nearestColorIndex > this.boee)
                        nearestColorIndex = this.aclb;
                    // Indices above boee have already been replaced by aclb; the (byte) cast drops
                    // any bits shifted past bit 7.
                    byte bits = (byte) (nearestColorIndex << shift);
                    this.boec |= bits;
                    shift -= this.ackn;
                    if (shift < 0 || x + 1 == width)
                    {
                        shift = this.boef;
                        destination[destinationIndex++] = this.boec;
                        this.boec = (byte) 0;
                    }
                }
            }
        }
    }
}
