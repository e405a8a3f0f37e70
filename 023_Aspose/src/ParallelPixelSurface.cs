/*
 * Copies a block of ints into the surface in parallel. Render fills one shared ParallelCopyState
 * and pins the source array for raw pointer reads. Then, when IsDisposed returns a list, one task
 * per column writes straight into it; when it returns null, one task per row writes each pixel as
 * four bytes through the owner's fallback buffer.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

internal sealed class ParallelPixelSurface : TileSourceBase
{
    public ParallelPixelSurface(int width, int height) : base(new DataSource2(width, height))
    {
    }

    public override unsafe void Render(IntRect area, int[] pixels, PackedPoint sourceOrigin, PackedPoint destinationOrigin)
    {
        ParallelCopyState state = new ParallelCopyState();
        state.Owner = this;
        // Prepare is called before the stride is read, and that stride is read once for all tasks.
        GetSource().Prepare();
        state.DestStride = GetSource().GetStride();
        state.SourceWidth = area.GetWidth();
        state.Height = area.GetHeight();
        state.OffsetY = area.Top;
        state.OffsetX = area.Left;
        state.Destination = this.IsDisposed();
        // Parallel.For returns only after every task ends, so the pinned pointer stays valid for
        // all of them.
        using (PinnedArray<int> pinned = new PinnedArray<int>(pixels))
        {
            state.Source = pinned.GetPointer();
            if (state.Destination != null)
            {
                Parallel.For(0, state.SourceWidth, new Action<int>(state.CopyRow));
                return;
            }
            Parallel.For(0, state.Height, new Action<int>(state.WriteColumn));
        }
    }

    private sealed class ParallelCopyState
    {
        public int OffsetX;
        public int DestStride;
        public int OffsetY;
        public IList<int> Destination;
        public int SourceWidth;
        public int Height;
        public ParallelPixelSurface Owner;
        public unsafe int* Source;

        public ParallelCopyState()
        {
        }

        internal unsafe void CopyRow(int column)
        {
            // The destination index is (column + OffsetX) * DestStride + row + OffsetY while the
            // source is row-major: with OffsetX 10, OffsetY 5 and stride 100, column 2 row 3 maps
            // to 1208.
            int lineOffset = (column + OffsetX) * DestStride;
            for (int row = 0; row < this.Height; row++)
            {
                int y = row + this.OffsetY;
                this.Destination[y + lineOffset] = this.Source[column + row * this.SourceWidth];
            }
        }

        internal unsafe void WriteColumn(int row)
        {
            int column;
            int y = row + this.OffsetY;
            int sourceRow = row * this.SourceWidth;
            for (column = 0; column < this.SourceWidth; column++)
            {
                int lineOffset = (column + OffsetX) * DestStride;
                // The same index times 4 bytes per int, so 1208 becomes byte 4832.
                int position = (y + lineOffset) * 4;
                // Seek and Write share one position on the fallback buffer, so the pair runs under
                // its sync root to keep parallel rows from interleaving.
                lock (this.Owner.GetFallbackBuffer().GetSyncRoot())
                {
                    this.Owner.GetFallbackBuffer().Seek((long)position, SeekMode.Begin);
                    this.Owner.GetFallbackBuffer().Write(BitConverter.GetBytes(this.Source[sourceRow + column]), 0, 4);
                }
            }
        }
    }
}
