/*
 * Copies a rectangle of int pixels, stored row by row with the rectangle width as stride, into
 * either the base class's target list or its stream container. Process fills a CopyState and then
 * runs one Parallel.For task per column or per row.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

internal sealed class ParallelPixelCopier : PixelProcessorBase
{
    public override unsafe void Process(SelneNo.Rectangle pixelsRectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
    {
        CopyState state = new CopyState();
        state.owner = this;
        state.imageWidth = GetBounds().Width;
        state.rectWidth = pixelsRectangle.Width;
        state.rectHeight = pixelsRectangle.Height;
        state.top = pixelsRectangle.Top;
        state.left = pixelsRectangle.Left;
        state.target = GetTargetPixels();
        // The pointer is valid only inside this block; Parallel.For returns after all tasks
        // finish, before the pin is released.
        using (PinnedArray<int> pinned = new PinnedArray<int>(pixels))
        {
            state.sourcePixels = pinned.GetPointer();
            if (state.target != null)
            {
                Parallel.For(0, state.rectWidth, state.CopyColumnToTarget);
            }
            else
            {
                Parallel.For(0, state.rectHeight, state.WriteRowToStream);
            }
        }
    }

    private sealed class CopyState
    {
        public int left;
        public int imageWidth;
        public int top;
        public IList<int> target;
        public int rectWidth;
        public int rectHeight;
        public ParallelPixelCopier owner;
        public unsafe int* sourcePixels;

        internal unsafe void CopyColumnToTarget(int column)
        {
            // The destination index is (left + column) * imageWidth + top + row. For example, left
            // 2, top 1, width 10, column 0 and row 3 give 24.
            int offset = (column + left) * imageWidth;
            int row = 0;
            while (row < rectHeight)
            {
                int position = row + top;
                target[position + offset] = sourcePixels[column + row * rectWidth];
                row++;
            }
        }

        internal unsafe void WriteRowToStream(int row)
        {
            int position = row + top;
            int rowStart = row * rectWidth;
            for (int column = 0; column < rectWidth; column++)
            {
                int offset = (column + left) * imageWidth;
                int bytePosition = (position + offset) * 4;
                // The lock keeps each Seek and Write together on the shared stream position; each
                // pixel fills four bytes at four times that index.
                lock (owner.GetStreamContainer().SyncRoot())
                {
                    owner.GetStreamContainer().Seek(bytePosition, SelneNo.SeekOrigin.Begin);
                    owner.GetStreamContainer().Write(System.BitConverter.GetBytes(sourcePixels[rowStart + column]), 0, 4);
                }
            }
        }
    }
}
