/*
 * Copies a row-major block of ints into a bottom-up bitmap, one parallel task per block row.
 * WriteBlock gathers the bitmap height and stride and the block size and offset into a
 * WriteContext, then pins the source array. When a buffer exists, values go straight into it;
 * otherwise each value is written as four bytes at its position in the owner's stream.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

internal sealed class ParallelBlockWriter : BlockOperation
{
    public ParallelBlockWriter(int width, int height)
        : base(new Bitmap3(width, height))
    {
    }

    public override unsafe void WriteBlock(BlockRegion v, int[] kernel, ColorBuffer c, ColorBuffer t)
    {
        var context = new WriteContext();
        context.Owner = this;
        context.TotalRows = GetBitmap().GetHeight();
        context.RowStride = GetBitmap().GetStride();
        context.BlockWidth = v.GetWidth();
        var height = v.GetHeight();
        context.RowOffset = v.GetTop();
        context.ColumnOffset = v.GetLeft();
        context.Destination = GetBuffer();

        // Pinning keeps Source valid, and Parallel.For returns only after every row finishes, so
        // no row reads the pointer after it is released.
        using (var handle = new PinnedArray<int>(kernel))
        {
            context.Source = handle.GetPointer();

            if (context.Destination != null)
            {
                Parallel.For(0, height, new Action<int>(context.CopyRowDirect));
                // Returning here keeps the stream path from also running.
                return;
            }

            Parallel.For(0, height, new Action<int>(context.CopyRowToStream));
        }
    }

    private sealed class WriteContext
    {
        public int BlockWidth;
        public int ColumnOffset;
        public int TotalRows;
        public int RowOffset;
        public int RowStride;
        public IList<int> Destination;
        public ParallelBlockWriter Owner;
        public unsafe int* Source;

        internal unsafe void CopyRowDirect(int y)
        {
            var parallelCount = y * BlockWidth;

            for (var k = 0; k < BlockWidth; k++)
            {
                var sourceOffsetX = k + ColumnOffset;
                // Rows are flipped: with TotalRows 10, RowOffset 2 and y 0, the value lands in
                // bitmap row 7.
                var offsetYDiff = (TotalRows - (y + RowOffset) - 1) * RowStride;

                Destination[sourceOffsetX + offsetYDiff] = Source[parallelCount + k];
            }
        }

        internal unsafe void CopyRowToStream(int y)
        {
            var parallelCount = y * BlockWidth;

            for (var k = 0; k < BlockWidth; k++)
            {
                var sourceOffsetX = k + ColumnOffset;
                var offsetYDiff = (TotalRows - (y + RowOffset) - 1) * RowStride;
                // Each int takes four bytes, so the element index is scaled by 4.
                var position = (sourceOffsetX + offsetYDiff) * 4;

                // The lock keeps each seek paired with its write while rows run concurrently.
                lock (Owner.GetStream())
                {
                    Owner.GetStream().Seek((long)position, SeekMode.Begin);
                    Owner.GetStream().Write(BitConverter.GetBytes(Source[parallelCount + k]), 0, 4);
                }
            }
        }
    }
}
