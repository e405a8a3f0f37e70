/*
 * Writes a block of 64-bit pixels into the image mirrored left to right, processing rows in
 * parallel. The target is the in-memory pixel list, or the pixel stream at 8 bytes per pixel when
 * GetPixelArray returns null. Only Process64 is supported; the 32-bit Process throws
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;

internal sealed class TransposingProcessor : SolidFillRasterImage
{
    public TransposingProcessor(int width, int height) : base(new SelneNo.Size(width, height))
    {

    }

    public override void Process(SelneNo.Rectangle area, int[] pix, SelneNo.Point formPol, SelneNo.Point imageform)
    {
        throw new NotSupportedException();
    }

    public override void Process64(SelneNo.Rectangle area, long[] pix, SelneNo.Point formPol, SelneNo.Point imageform)
    {
        var state = new TransposeState();
        state.source = pix;
        state.owner = this;
        state.imageWidth = GetSize2().Width;
        state.areaWidth = area.Width;
        state.areaHeight = area.Height;
        state.top = area.Top;
        state.left = area.Left;
        state.pixels = GetPixelArray();
        if (state.pixels != null)
        {
            ParallelRunner.ParallelForRange(0, state.areaHeight, new Action1<int>(state.TransposeRow));
            return;
        }
        ParallelRunner.ParallelForRange(0, state.areaHeight, new Action1<int>(state.TransposeRowToStream));
    }

    private sealed class TransposeState
    {
        public int areaWidth;
        public int imageWidth;
        public int left;
        public int top;
        public IList<long> pixels;
        public long[] source;
        public int areaHeight;
        public TransposingProcessor owner;

        internal void TransposeRow(int y)
        {
            var rowStart = areaWidth * y;
            for (var x = 0; x < areaWidth; ++x)
            {
                // The column is counted from the right edge: imageWidth 10, left 2 and x 0 give
                // column 7, in row y + top. Each y writes a different destination row.
                var column = imageWidth - (x + left) - 1;
                var rowOffset = (y + top) * imageWidth;
                pixels[column + rowOffset] = source[rowStart + x];
            }
        }

        internal void TransposeRowToStream(int y)
        {
            var rowStart = areaWidth * y;
            for (var i = 0; i < areaWidth; ++i)
            {
                var column = imageWidth - (i + left) - 1;
                var rowOffset = (y + top) * imageWidth;
                // Byte offset of the pixel at 8 bytes per long. BitConverter writes the value in
                // the platform's byte order.
                var position = (column + rowOffset) * 8;
                // Rows run in parallel, and Seek then Write share one stream position, so the pair
                // runs under a lock on the stream.
                lock (owner.GetPixelStream())
                {
                    owner.GetPixelStream().Seek(position, SelneNo.SeekOrigin.Begin);
                    owner.GetPixelStream().Write(BitConverter.GetBytes(source[rowStart + i]), 0, 8);
                }
            }
        }
    }
}
