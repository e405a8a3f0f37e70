/*
 * Copies rows of packed pixels byte for byte, without shifting bits. InitializeState records in
 * bpik whether ackm equals ackr; ConvertRows uses one block copy when that holds and the rows span
 * byte 0 through byte acks, and otherwise copies each row separately, ackr bytes apart.
 */
using System;
namespace SelneNo
{
    internal sealed partial class RowCopier : PixelRowConverterBase
    {
        protected override void InitializeState() => this.bpik = this.ackm == this.ackr;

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
            // Index of the byte holding the last bit: bitOffset 4, width 3 and acku 4 give (4 + 12
            // - 1) / 8 = 1, so with firstByte 0 each row copies 2 bytes.
            int lastByte = (bitOffset + width * this.acku - 1) / 8;
            int firstByte = bitOffset / 8;
            bool copyWhole = this.bpik && rowCount > 1 && firstByte == 0 && lastByte == this.acks;
            if (copyWhole)
            {
                Buffer.BlockCopy((Array) source, sourceOffset, (Array) destination, destinationOffset, destinationStride * rowCount);
            }
            else
            {
                int count = lastByte - firstByte + 1;
                int sourceIndex = sourceOffset;
                for (int row = 0; row < rowCount; ++row)
                {
                    Buffer.BlockCopy((Array) source, sourceIndex, (Array) destination, row * destinationStride + destinationOffset, count);
                    sourceIndex += this.ackr;
                }
            }
        }
    }
}
