/*
 * Copies a block of 64-bit values into the image's storage mirrored left to right. Each block row
 * lands on the row shifted by the block's top edge, and each column lands at its reflection across
 * the full image width. ReadLongValues packs the geometry into a RotationState and runs one
 * parallel task per block row. When IsDisposed returns a list, the values are written straight
 * into it; otherwise they go one at a time to the fallback buffer under a lock. Int data is
 * rejected.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

internal sealed class ImageRotator : LazyDataSource
{
    public ImageRotator(int dataTypeSize, int maxDegreeOfParallelization)
        : base(new DataSource2(dataTypeSize, maxDegreeOfParallelization))
    {
    }

    public override void Render(IntRect descriptor, int[] data, PackedPoint sourceOffset, PackedPoint targetOffset)
    {
        // Only long data is handled, so int requests always throw.
        throw new NotSupportedException();
    }

    public override void ReadLongValues(IntRect descriptor, long[] data, PackedPoint sourceOffset, PackedPoint targetOffset)
    {
        RotationState cscope = new RotationState();
        cscope.Source = data;
        cscope.Owner = this;
        // RowStride is the full image width and RowLength is the block width, so the reflection
        // spans the whole image, not just the block.
        cscope.RowStride = this.GetDescriptor().GetWidth();
        cscope.RowLength = descriptor.GetWidth();
        cscope.Count = descriptor.GetHeight();
        cscope.ColumnOffset = descriptor.Top();
        cscope.RowOffset = descriptor.Left();
        // A non-null list selects the in-memory path, and null selects the seek-and-write fallback
        // buffer.
        cscope.Destination = this.IsDisposed();
        if (cscope.Destination != null)
        {
            Parallel.For(0, cscope.Count, cscope.FillRows);
            return;
        }

        Parallel.For(0, cscope.Count, cscope.FillColumns);
    }

    /// <summary>
    /// Captures one call's geometry so that the parallel row delegates share it without locking,
    /// since they only read it.
    /// </summary>
    private sealed class RotationState
    {
        public int RowLength;
        public int RowStride;
        public int RowOffset;
        public int ColumnOffset;
        public IList<long> Destination;
        public long[] Source;
        public int Count;
        public ImageRotator Owner;

        public RotationState()
        {
        }

        /// <summary>
        /// Example: with RowStride 10, RowOffset 2, ColumnOffset 3, i 0 and j 0, the column is 10 -
        /// 2 - 1 = 7 and the row base is 30, so source element 0 goes to index 37. Separate rows
        /// write to disjoint indices, so no lock is needed.
        /// </summary>
        internal void FillRows(int i)
        {
            int pixelGlobalOffset = this.RowLength * i;
            for (int j = 0; j < this.RowLength; j++)
            {
                int column = (this.RowStride - (j + this.RowOffset)) - 1;
                int row = (i + this.ColumnOffset) * this.RowStride;
                this.Destination[column + row] = this.Source[pixelGlobalOffset + j];
            }
        }

        /// <summary>
        /// The target byte offset is the element index times 8; for example, index 37 gives 296.
        /// </summary>
        internal void FillColumns(int i)
        {
            for (int j = 0; j < this.RowLength; j++)
            {
                int column = (this.RowStride - (j + this.RowOffset)) - 1;
                int row = (i + this.ColumnOffset) * this.RowStride;
                int offset = (column + row) * sizeof(long);
                // The seek and the write must stay under one lock, or another row's seek could
                // move the position between them.
                lock (this.Owner.GetFallbackBuffer2())
                {
                    this.Owner.GetFallbackBuffer2().sziFd(offset, SeekMode.Begin);
                    long value = this.Source[this.RowLength * i + j];
                    this.Owner.GetFallbackBuffer2().sziFd(BitConverter.GetBytes(value), 0, sizeof(long));
                }
            }
        }
    }
}
