/// <summary>
/// Copies a block of ARGB pixels into the image while turning it: source column i, row j of the
/// area lands in destination row i+left and destination column stride-1-(j+top). Process pins the
/// caller's array and fills one RowCopyState shared by all workers. It then runs a single parallel
/// loop: over source columns into the int list when GetIntBuffer returns one, otherwise over source
/// rows into the stream buffer as 4-byte values.
/// </summary>
internal sealed class BottomUpRasterizer : Argb32PixelBuffer
{
    public BottomUpRasterizer(int width, int height) : base(new SelneNo.Size(width, height))
    {
        /* Empty stub */
    }

    public override unsafe void Process(SelneNo.Rectangle area, int[] argbPixels, SelneNo.Point start, SelneNo.Point end)
    {
        BottomUpRasterizer.RowCopyState state = new BottomUpRasterizer.RowCopyState();
        state.owner = this;

        state.stride = this.GetSize().Width;
        state.width = area.Width;
        state.height = area.Height;
        state.top = area.Top;
        state.left = area.Left;
        state.rawPixels = this.GetIntBuffer();

        {
            // The pointer kept in state.pixels is only used inside the try, before finally
            // disposes the pin.
            PinnedArray<int> pinnedArray = new PinnedArray<int>(argbPixels);
            try
            {
                state.pixels = pinnedArray.GetPointer();

                if (state.rawPixels != null)
                {
                    ParallelRunner.ParallelForRange(0, state.width, new Action1<int>(state.CopyRowToList));
                }
                else
                {
                    ParallelRunner.ParallelForRange(0, state.height, new Action1<int>(state.WriteRowToStream));
                }
            }
            finally
            {
                ((System.IDisposable)pinnedArray).Dispose();
            }
        }
    }

    private sealed class RowCopyState
    {
        public int left;
        public int stride;
        public int top;
        public System.Collections.Generic.IList<int> rawPixels;
        public int width;
        public int height;
        public BottomUpRasterizer owner;
        public unsafe int* pixels;

        internal unsafe void CopyRowToList(int i)
        {
            // Example: stride 10, left 0, top 2, i 3, j 1 gives row offset 30 and column 10-3-1 =
            // 6, so pixels[3 + width] goes to index 36.
            int outPosition = (i + left) * stride;
            for (int j = 0; j < height; j++)
            {
                int bufPosition = stride - (j + top) - 1;
                rawPixels[bufPosition + outPosition] = pixels[i + j * width];
            }
        }

        internal unsafe void WriteRowToStream(int i)
        {
            int j;
            int targetRow = stride - (i + top) - 1;
            int pixelStart = i * width;
            for (j = 0; j < width; j++)
            {
                int outPosition = (j + left) * stride;
                int offset = (targetRow + outPosition) * 4;
                // Seek then Write move one shared stream position, so the pair is locked to keep
                // parallel workers from writing at each other's offsets; each int fills four
                // bytes, hence the scaling above.
                lock (owner.GetStreamBuffer().SyncRoot)
                {
                    owner.GetStreamBuffer().Seek(offset, SelneNo.SeekOrigin.Begin);
                    owner.GetStreamBuffer().Write(System.BitConverter.GetBytes(pixels[pixelStart + j]), 0, 4);
                }
            }
        }
    }
}
