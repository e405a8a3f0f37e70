/*
 * Writes a rectangle of pixels into a destination mirrored left to right, with one parallel task
 * per row. A pixel at (column, row) of the rectangle goes to destination row row + Top and column
 * W − (column + Left) − 1, where W is the destination width held in sourceHeight. An in-memory
 * destination list is written directly; without one, each pixel is written as four bytes into the
 * destination stream.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SelneNo;

internal sealed class RotatePixelProcessor : PixelProcessorBase
{
    public override unsafe void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        RotateContext context = new RotateContext();
        context.owner = this;
        Size size = GetDestinationSize();
        context.sourceHeight = size.Width;
        context.sourceWidth = rectangle.Width;
        int height = rectangle.Height;
        context.offsetTop = rectangle.Top;
        context.offsetLeft = rectangle.Left;
        context.destination = GetDestinationPixels();
        // Pinning keeps the pointer valid while the parallel rows read it; Parallel.For finishes
        // before the using block unpins.
        using (PinnedArray<int> pinned = new PinnedArray<int>(pixels))
        {
            context.source = pinned.GetPointer();
            if (context.destination != null)
            {
                Parallel.For(0, height, new Action<int>(context.ProcessRowUnlocked));
                return;
            }

            Parallel.For(0, height, new Action<int>(context.ProcessRowLocked));
        }
    }

    private sealed class RotateContext
    {
        public int sourceWidth;
        public int sourceHeight;
        public int offsetLeft;
        public int offsetTop;
        public IList<int> destination;
        public RotatePixelProcessor owner;
        public unsafe int* source;

        internal unsafe void ProcessRowUnlocked(int row)
        {
            int sourceOffset = row * sourceWidth;
            int column = 0;
            while (column < sourceWidth)
            {
                // e.g. with W 100 and Left 10, column 5 lands at 100 − 15 − 1 = 84.
                int mirroredColumn = sourceHeight - (column + offsetLeft) - 1;
                int rowOffset = (row + offsetTop) * sourceHeight;
                destination[mirroredColumn + rowOffset] = source[sourceOffset + column];
                column++;
            }
        }

        internal unsafe void ProcessRowLocked(int row)
        {
            int sourceOffset = row * sourceWidth;
            for (int column = 0; column < sourceWidth; column++)
            {
                int mirroredColumn = sourceHeight - (column + offsetLeft) - 1;
                int rowOffset = (row + offsetTop) * sourceHeight;
                int position = (mirroredColumn + rowOffset) * 4;
                // Seek and Write share one lock so that another row's task cannot move the stream
                // position between them; the position is the pixel index times 4, e.g. index 10
                // starts at byte 40.
                lock (owner.GetDestinationStream().SyncRoot)
                {
                    owner.GetDestinationStream().Seek(position, SeekOrigin.Begin);
                    owner.GetDestinationStream().Write(BitConverter.GetBytes(source[sourceOffset + column]), 0, 4);
                }
            }
        }
    }
}
