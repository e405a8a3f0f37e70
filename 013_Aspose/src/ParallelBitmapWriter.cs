using System;
using System.Threading.Tasks;

/// <summary>
/// Writes pixel blocks into a bitmap in parallel, mirrored horizontally and vertically.
/// </summary>
internal sealed class ParallelBitmapWriter : BlockOperation
{
    /// <summary>Initializes a new instance of the <see cref="ParallelBitmapWriter"/> class. </summary>
    /// <param name="ras">Bitmap width.</param>
    /// <param name="rowToWrite">Bitmap height.</param>
    public ParallelBitmapWriter(int ras, int rowToWrite)
        : base(new Bitmap3(ras, rowToWrite))
    {
    }

    /// <summary>
    /// Writes the block of pixels.
    /// </summary>
    /// <param name="cObject1">Block region.</param>
    /// <param name="buffer">The data to write.</param>
    /// <param name="offset">First buffer.</param>
    /// <param name="stream">Second buffer.</param>
    public override unsafe void Apply(BlockRegion cObject1, int[] buffer, ColorBuffer offset, ColorBuffer stream)
    {
        // The context carries the shared state for the row callbacks run by Parallel.For.
        ParallelContext argumentsHolder = new ParallelContext();
        argumentsHolder.Owner = this;
        argumentsHolder.Rows = iwc().v();
        argumentsHolder.RowStride = iwc().GetWidth();

        argumentsHolder.Columns = cObject1.c();
        int numRowsToConvert = cObject1.t();
        argumentsHolder.OffsetY = cObject1.B();
        argumentsHolder.OffsetX = cObject1.n();
        argumentsHolder.Destination = this.d();

        // The buffer is pinned so the raw pointer stays valid while worker threads read it, and
        // released in finally after all rows finish.
        PinnedArray<int> pinnedBuffer = new PinnedArray<int>(buffer);

        try
        {
            argumentsHolder.Source = pinnedBuffer.d();
            // With a destination list rows are written directly; otherwise each pixel goes through
            // a locked seek and write.
            if (argumentsHolder.Destination != null)
            {
                // Loop thru the pixels and process them.
                Parallel.For(0, numRowsToConvert, new Action<int>(argumentsHolder.WriteRowsDirect));
            }
            else
            {
                // Loop thru the pixels and process them.
                Parallel.For(0, numRowsToConvert, new Action<int>(argumentsHolder.WriteRowsLocked));
            }
        }
        finally
        {
            ((IDisposable)pinnedBuffer).Dispose();
        }
    }

    private sealed class ParallelContext
    {
        /// <summary>
        /// Buffer width.
        /// </summary>
        public int Columns;

        /// <summary>
        /// Image width.
        /// </summary>
        public int RowStride;

        /// <summary>
        /// Horizontal offset.
        /// </summary>
        public int OffsetX;

        /// <summary>
        /// Image height.
        /// </summary>
        public int Rows;

        /// <summary>
        /// Vertical offset.
        /// </summary>
        public int OffsetY;

        /// <summary>
        /// Output array.
        /// </summary>
        public System.Collections.Generic.IList<int> Destination;

        public ParallelBitmapWriter Owner;
        public unsafe int* Source;

        /// <summary>Initializes a new instance of the <see cref="ParallelContext"/> class. </summary>
        public ParallelContext()
        {
        }

        /// <summary>Parallel method invocation. </summary>
        /// <param name="iRow">Current row (vertical) index.</param>
        internal unsafe void WriteRowsDirect(int iRow)
        {
            int index = iRow * this.Columns;

            // Loop thru the pixels and process them.
            for (int i = 0; i < this.Columns; i++)
            {
                // Columns are mirrored: column i plus the offset maps to stride minus it minus 1,
                // so column 0 lands at the last one.
                int b = this.RowStride - (i + this.OffsetX) - 1;

                // Rows are mirrored vertically in the same way, then scaled by the stride.
                int g = ((this.Rows - (iRow + this.OffsetY) - 1) * this.RowStride);

                this.Destination[b + g] = this.Source[index + i];
            }
        }

        /// <summary>Parallel method invocation. </summary>
        /// <param name="iRow">Current row (vertical) index.</param>
        internal unsafe void WriteRowsLocked(int iRow)
        {
            int index = iRow * this.Columns;

            // Loop thru the pixels and process them.
            for (int i = 0; i < this.Columns; i++)
            {
                int b = this.RowStride - (i + this.OffsetX) - 1;

                int g = ((this.Rows - (iRow + this.OffsetY) - 1) * this.RowStride);

                // The byte position is the pixel index times 4, one 32-bit value per pixel.
                int kk = (b + g) * 4;

                // Seek and write must happen together under the lock, or another thread's seek
                // could move the position between them.
                lock (this.Owner.iwb().qziFOpA56jOExLI92y0cACAWmu0T5M4())
                {
                    this.Owner.iwb().oziFd(kk, SeekMode.Begin);
                    // BitConverter uses the machine's byte order for these four bytes.
                    this.Owner.iwb().oziFd(BitConverter.GetBytes(this.Source[index + i]), 0, 4);
                }
            }
        }
    }
}
