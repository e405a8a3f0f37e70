/*
 * Copies a rectangle of packed int pixels into a column-major, vertically flipped target. The
 * target is the list returned by IsDisposed() when that is non-null; otherwise each pixel is
 * written as 4 bytes into the owner's fallback buffer. Render pins the array, fills a
 * ParallelState and runs one Parallel.For, which returns only after every iteration finishes,
 * before the finally unpins the array.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

internal sealed class ParallelPixelWriter : TileSourceBase
{
    public ParallelPixelWriter(int width, int height)
        : base(new DataSource2(width, height))
    {
    }

    public unsafe override void Render(IntRect rect, int[] pixels, PackedPoint location, PackedPoint offset)
    {
        var state = new ParallelState();
        state.owner = this;
        // The column length of the target comes from the source's GetWidth() and is stored in the
        // field named height.
        state.height = this.GetSource().GetWidth();
        state.inputStride = rect.GetWidth();
        state.count = rect.GetHeight();
        state.originY = rect.Top();
        state.originX = rect.Left();
        state.output = this.IsDisposed();

        var pinnedPixels = new PinnedArray<int>(pixels);
        try
        {
            state.input = pinnedPixels.d();
            if (state.output != null)
            {
                Parallel.For(
                    0,
                    state.inputStride,
                    state.ProcessRow);
                return;
            }

            Parallel.For(
                0,
                state.count,
                state.ProcessColumn);
        }
        finally
        {
            ((IDisposable)pinnedPixels).Dispose();
        }
    }

    private sealed class ParallelState
    {
        public int originX;
        public int height;
        public int originY;
        public IList<int> output;
        public int inputStride;
        public int count;
        public ParallelPixelWriter owner;
        public unsafe int* input;

        internal unsafe void ProcessRow(int column)
        {
            // The target index is (column + originX) * height + (height - (row + originY) - 1).
            // With height 10, originX 2, originY 3, column 1 and row 0, that is 30 + 6 = 36, read
            // from source index 1.
            int strideDestination = (column + originX) * height;
            for (int row = 0; row < this.count; row++)
            {
                int indexDestination = height - (row + this.originY) - 1;
                this.output[indexDestination + strideDestination] = this.input[column + (row * this.inputStride)];
            }
        }

        internal unsafe void ProcessColumn(int row)
        {
            int indexDestination = height - (row + this.originY) - 1;
            int strideSource = row * this.inputStride;
            for (var column = 0; column < this.inputStride; column++)
            {
                int strideDestination = (column + originX) * height;
                // Converts the target index to a byte offset at four bytes per pixel.
                int destination = (indexDestination + strideDestination) * 4;
                // Seek and write share one buffer position across threads, so both run under a
                // single lock; without it, another thread could move the position between them.
                lock (this.owner.GetFallbackBuffer().XziFOpA56jOExLI92y0cACAWmu0T5M4())
                {
                    this.owner.GetFallbackBuffer().sziFd(destination, SeekMode.Begin);
                    this.owner.GetFallbackBuffer().sziFd(BitConverter.GetBytes(this.input[strideSource + column]), 0, 4);
                }
            }
        }
    }
}
