/*
 * Copies a region of 64-bit pixels into a bitmap whose rows are addressed bottom-up, writing one
 * region row per Parallel.For iteration. When the bitmap exposes a target buffer the values go
 * straight into it; otherwise each value is written as eight bytes into the bitmap's stream at its
 * element offset.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

internal sealed class ParallelTransposer : BlockWriterBase
{
    public ParallelTransposer(int width, int height) : base(new Bitmap3(width, height))
    {
    }

    public override void Apply(BlockRegion region, int[] pixels, ColorBuffer source, ColorBuffer target)
    {
        // Only the 64-bit TransposeParallel path is supported; this int-array overload always
        // throws.
        throw new System.NotSupportedException();
    }

    public override void TransposeParallel(BlockRegion region, long[] pixels, ColorBuffer source, ColorBuffer target)
    {
        int bitmapHeight = this.GetBitmap().GetHeight();
        int stride = this.GetBitmap().GetStride();
        int rowLength = region.Width();
        int rowCount = region.Height();
        int offsetY = region.Top();
        int offsetX = region.Left();
        IList<long> buffer = this.GetTargetBuffer();

        long[] data = pixels;

        Action<int> writer = null;
        
        if (buffer != null)
        {
            writer = delegate(int y)
            {
                int rowOffset = y * rowLength;

                for (int x = 0; x < rowLength; x++)
                {
                    int framebufferOffset = x + offsetX;
                    // Rows are flipped: region row y lands on bitmap row bitmapHeight - (y +
                    // offsetY) - 1. Example: height 100, offsetY 10 and y 0 give row 89.
                    int backBufferRowStart = (bitmapHeight - (y + offsetY) - 1) * stride;

                    buffer[framebufferOffset + backBufferRowStart] = data[rowOffset + x];
                }
            };
        }
        else
        {
            writer = delegate(int y)
            {
                int rowOffset = y * rowLength;

                for (int x = 0; x < rowLength; x++)
                {
                    int framebufferOffset = x + offsetX;
                    int backBufferRowStart = (bitmapHeight - (y + offsetY) - 1) * stride;

                    // The stride counts elements, so the element index is multiplied by eight to
                    // get the byte offset of one long.
                    int idx = (framebufferOffset + backBufferRowStart) * 8;

                    // Seek and Write share one stream position across all rows, so they must run
                    // under one lock; otherwise another row could move the position between them.
                    lock (this.GetStream())
                    {
                        this.GetStream().Seek(idx, SeekMode.Begin);

                        this.GetStream().Write(BitConverter.GetBytes(data[rowOffset + x]), 0, 8);
                    }
                }
            };
        }

        // Rows run in any order and on any thread; Parallel.For returns only after every row has
        // finished.
        Parallel.For(0, rowCount, writer);
    }
}
