/*
 * Copies a rectangle of pixels to its rotated place, either into an in-memory destination buffer
 * or into the output stream, splitting the work with Parallel.For. Process puts image and area
 * sizes into a RotateContext, pins the pixel array so a raw pointer to it stays valid, and runs
 * one loop per column when a buffer exists, or one per row otherwise. Area column c and row y go
 * to index (ImageHeight - (c + AreaLeft) - 1) * ImageWidth + (y + AreaTop), so source x becomes a
 * destination row counted from the bottom and source y becomes a destination column.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SelneNo;

/// <summary>
/// Rotates a pixel area in parallel into a buffer or the output stream.
/// </summary>
internal sealed class ParallelRasterRotator : PixelProcessorBase
{
    public override unsafe void Process(Rectangle rectangle, int[] data, Point sourcePoint, Point destinationPoint)
    {
        RotateContext context = new RotateContext();
        context.Owner = this;
        Size imageSize = GetImageSize();
        context.ImageHeight = imageSize.Height;
        imageSize = GetImageSize();
        context.ImageWidth = imageSize.Width;

        context.AreaWidth = rectangle.Width;
        context.AreaHeight = rectangle.Height;

        context.AreaTop = rectangle.Top;
        context.AreaLeft = rectangle.Left;

        context.Destination = GetDestinationBuffer();

        // Parallel.For returns only after every iteration ends, so the pointer is used only while
        // the array is pinned.
        using (var pinnedData = new PinnedArray<int>(data))
        {
            context.Pixels = pinnedData.GetPointer();

            if (context.Destination != null)
            {
                // Each column writes a distinct set of destination indices, so the buffer needs no
                // lock.
                Parallel.For(0, context.AreaWidth, new Action<int>(context.ProcessColumn));
            }
            else
            {
                Parallel.For(0, context.AreaHeight, new Action<int>(context.ProcessRowToStream));
            }
        }
    }

    private sealed class RotateContext
    {
        public int ImageHeight;

        public int AreaLeft;

        public int ImageWidth;

        public int AreaTop;

        public IList<int> Destination;

        public int AreaWidth;

        public int AreaHeight;

        public ParallelRasterRotator Owner;

        public unsafe int* Pixels;

        internal unsafe void ProcessColumn(int column)
        {
            // Example: ImageHeight 4, ImageWidth 3, AreaLeft 0 and column 1 give a row offset of
            // (4 - 1 - 1) * 3 = 6, so with AreaTop 0 the pixel at y 2 lands at index 8.
            int rowOffset = (ImageHeight - (column + AreaLeft) - 1) * ImageWidth;
            for (int y = 0; y < AreaHeight; y++)
            {
                int position = y + AreaTop;
                Destination[position + rowOffset] = Pixels[column + y * AreaWidth];
            }
        }

        internal unsafe void ProcessRowToStream(int row)
        {
            int position = row + AreaTop;
            int sourceOffset = row * AreaWidth;
            for (int x = 0; x < AreaWidth; x++)
            {
                int rowOffset = (ImageHeight - (x + AreaLeft) - 1) * ImageWidth;
                // Each index is multiplied by 4 because every pixel is written as a 4-byte int.
                int bytePosition = (position + rowOffset) * 4;
                // Seek and Write on the shared stream must run as one step, or another thread
                // could move the position between them; the lock is taken once per pixel.
                lock (Owner.GetOutputStream().SyncRoot())
                {
                    Owner.GetOutputStream().Seek(bytePosition, SelneNo.SeekOrigin.Begin);
                    Owner.GetOutputStream().Write(BitConverter.GetBytes(Pixels[sourceOffset + x]), 0, 4);
                }
            }
        }
    }
}
