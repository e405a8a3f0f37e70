/*
 * A resampling filter that also implements the 32-bit loader interface, though its int[] Process
 * always throws NotSupportedException. The nested RowSampler does nearest-neighbour sampling of
 * one destination row from a block of 64-bit source pixels.
 */
namespace SelneNo
{
    using System;

    internal sealed class PartialArgbRowLoader : ResampleFilter, IPartialArgb64PixelLoader, IPartialArgb32PixelLoader
    {
        public PartialArgbRowLoader(int sourceWidth, int sourceHeight, int targetWidth, int targetHeight, IPartialArgb64PixelLoader loader, MemoryTracker tracker)
            : base(sourceWidth, sourceHeight, targetWidth, targetHeight, loader, tracker)
        {
        }

        public override void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
        {
            throw new NotSupportedException();
        }

        private sealed class RowSampler
        {
            public Rectangle sourceBounds;
            public long[] sourcePixels;
            public int rowWidth;
            public double scaleX;
            public int originX;
            public int subOriginX;
            public double scaleY;
            public int originY;
            public int subOriginY;
            public Matrix2<long> destination;
            public int sourceStride;
            public Action1<int> destinationInts;

            internal void SampleRow(int row)
            {
                // Destination rows are stored back to back, so row r starts at r times rowWidth.
                int rowOffset = row * this.rowWidth;
                for (int column = 0; column < this.rowWidth; column++)
                {
                    // Each destination pixel takes the source pixel under its centre. With scaleX
                    // 2 and both origins 0, column 3 gives (int)(2 × 3.5) = 7. sourceBounds.Left
                    // is then subtracted to index into the source block, and sourceStride does the
                    // same for rows.
                    int sourceX = (int)(this.scaleX * (column + this.originX + this.subOriginX + 0.5)) - this.sourceBounds.Left;
                    int sourceY = (int)(this.scaleY * (row + this.originY + this.subOriginY + 0.5)) - this.sourceBounds.Top;
                    this.destination.cwij()[column + rowOffset] = this.sourcePixels[sourceX + sourceY * this.sourceStride];
                }
            }
        }
    }
}
