/// <summary>
/// Copies a rectangle of ARGB pixels, stored row after row in an int array, into the target image
/// held by the base buffer, flipping the rows vertically on the way. Process loads a
/// RowWriteContext with the target size and the rectangle's origin and width, pins the source
/// array, and runs one row writer per rectangle row in parallel. If the base exposes an int list
/// buffer, pixels are assigned straight into it. Otherwise each pixel goes into the shared stream
/// buffer as four bytes at its computed offset.
/// </summary>
internal sealed class ArgbRowProcessor : Argb32PixelBuffer
{
    // Constructors
    public ArgbRowProcessor(int width, int height) : base(new SelneNo.Size(width, height)) { }

    // Methods
    public override unsafe void Process(SelneNo.Rectangle rectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
    {
        var context = new RowWriteContext();
        context.owner = this;
        context.TargetHeight = GetSize().Height;
        context.TargetWidth = GetSize().Width;
        context.RectWidth = rectangle.Width;
        int height = rectangle.Height;
        context.RectTop = rectangle.Top;
        context.RectLeft = rectangle.Left;
        context.targetBuffer = GetIntBuffer();
        // The pointer taken from the pin stays valid only inside this using block, so both
        // parallel writers must read SourcePixels before it ends.
        using (PinnedArray<int> pinned = new PinnedArray<int>(pixels))
        {
            context.SourcePixels = pinned.GetPointer();
            // A non-null int buffer takes priority; the stream path is used only when GetIntBuffer
            // returns null.
            if (context.targetBuffer != null) ParallelRunner.ParallelForRange(0, height, context.WriteRowToList);
            else ParallelRunner.ParallelForRange(0, height, context.WriteRowToStream);
        }
    }

    /// <summary>
    /// Holds everything one row worker needs, so that WriteRowToList or WriteRowToStream can be
    /// handed to the parallel loop as a single-argument delegate.
    /// </summary>
    private sealed class RowWriteContext
    {
        public int RectWidth;
        public int RectLeft;
        public int TargetHeight;
        public int RectTop;
        public int TargetWidth;
        public System.Collections.Generic.IList<int> targetBuffer;
        public ArgbRowProcessor owner;
        public unsafe int* SourcePixels;

        // Constructors
        public RowWriteContext() { }

        // Methods
        internal unsafe void WriteRowToList(int row)
        {
            // Source rows are packed at RectWidth ints each, so source row 3 of a 50-wide
            // rectangle starts at index 150.
            int rowStart = row * RectWidth;
            for (int column = 0; column < RectWidth; column++)
            {
                int x = column + RectLeft;
                int lineOffset = (TargetHeight - (row + RectTop) - 1) * TargetWidth;
                targetBuffer[x + lineOffset] = SourcePixels[rowStart + column];
            }
        }

        internal unsafe void WriteRowToStream(int row)
        {
            int column;
            int rowStart = row * RectWidth;
            for (column = 0; column < RectWidth; column++)
            {
                int x = column + RectLeft;
                int lineOffset = (TargetHeight - (row + RectTop) - 1) * TargetWidth;
                // Stream offsets are in bytes at four per pixel, so target pixel index 25 is
                // written at byte 100.
                int position = (x + lineOffset) * 4;
                // Seek and Write share one stream position, and row workers run concurrently. The
                // lock keeps each seek-and-write pair together, so one worker cannot move the
                // position before another's write finishes.
                lock (owner.GetStreamBuffer())
                {
                    owner.GetStreamBuffer().Seek(position, SelneNo.SeekOrigin.Begin);
                    owner.GetStreamBuffer().Write(System.BitConverter.GetBytes(SourcePixels[rowStart + column]), 0, 4);
                }
            }
        }
    }
}
