/// <summary>
/// Copies a block of ARGB pixels into the image while mirroring it left to right: source column
/// col, row row of the area goes to destination row row+top and column imageWidth-1-(col+left).
/// Process pins the input array and fills one ColumnCopyState shared by the workers. It then runs a
/// parallel loop over the area's rows, writing either into the int list from GetIntBuffer or, when
/// that is null, as 4-byte values into the stream buffer.
/// </summary>
internal sealed class ColumnRasterizer : Argb32PixelBuffer
{
    public ColumnRasterizer(int width, int height) : base(new SelneNo.Size(width, height))
    {
        /* Empty stub */
    }

    public override unsafe void Process(SelneNo.Rectangle area, int[] argbPixels, SelneNo.Point start, SelneNo.Point end)
    {
        ColumnRasterizer.ColumnCopyState state = new ColumnRasterizer.ColumnCopyState();
        state.owner = this;

        state.imageWidth = this.GetSize().Width;
        state.width = area.Width;
        int height = area.Height;
        state.top = area.Top;
        state.left = area.Left;
        state.rawPixels = this.GetIntBuffer();
        {
            PinnedArray<int> pinnedArray = new PinnedArray<int>(argbPixels);
            try
            {
                // The pointer is only dereferenced by the loops started inside the try, before
                // finally releases the pin.
                state.pixels = pinnedArray.GetPointer();

                if (state.rawPixels != null)
                {
                    ParallelRunner.ParallelForRange(0, height, new Action1<int>(state.CopyColumnToList));
                }
                else
                {
                    ParallelRunner.ParallelForRange(0, height, new Action1<int>(state.WriteColumnToStream));
                }
            }
            finally
            {
                ((System.IDisposable)pinnedArray).Dispose();
            }
        }
    }

    private sealed class ColumnCopyState
    {
        public int width;
        public int imageWidth;
        public int left;
        public int top;
        public System.Collections.Generic.IList<int> rawPixels;
        public ColumnRasterizer owner;
        public unsafe int* pixels;

        internal unsafe void CopyColumnToList(int row)
        {
            int rowPosition = row * width;
            for (int col = 0; col < width; col++)
            {
                // Example: imageWidth 8, left 1, top 0, row 2, col 0 gives column 8-1-1 = 6 and
                // row offset 16, so pixels[2 * width] lands at index 22.
                int bufPosition = imageWidth - (col + left) - 1;
                int outPosition = (row + top) * imageWidth;
                rawPixels[bufPosition + outPosition] = pixels[rowPosition + col];
            }
        }

        internal unsafe void WriteColumnToStream(int row)
        {
            int rowStart = row * width;
            int col;

            for (col = 0; col < width; col++)
            {
                int pos = imageWidth - (col + left) - 1;
                int outPosition = (row + top) * imageWidth;
                int offset = (pos + outPosition) * 4;
                // Seek and Write share one stream position, so they are locked together across
                // parallel rows; the element index is scaled by four bytes per int.
                lock (owner.GetStreamBuffer().SyncRoot)
                {
                    owner.GetStreamBuffer().Seek(offset, SelneNo.SeekOrigin.Begin);
                    owner.GetStreamBuffer().Write(System.BitConverter.GetBytes(pixels[rowStart + col]), 0, 4);
                }
            }
        }
    }
}
