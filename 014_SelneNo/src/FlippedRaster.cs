/*
 * Writes a rectangle of 64-bit pixels into an image turned by 180 degrees, mirroring both column
 * and row. Process64 fills a FlipContext with the image size, rectangle geometry and source data,
 * then runs one call per rectangle row in parallel. Rows go into the pixel array when there is
 * one, otherwise straight into the pixel stream. The 32-bit Process overload is not supported.
 */
using System;
using System.Collections.Generic;

using SelneNo;

internal sealed class FlippedRaster : SolidFillRasterImage
{
    public FlippedRaster(int a, int b) : base(new Size(a, b))
    {
    }
    public override void Process(Rectangle a, int[] b, Point c, Point g)
    {
        throw new NotSupportedException();
    }
    public override void Process64(Rectangle a, long[] b, Point c, Point g)
    {
        FlippedRaster.FlipContext context = new FlippedRaster.FlipContext();
        context.Source = b;
        context.Owner = this;
        Size size = GetSize2();
        context.ImageHeight = size.Height;
        size = GetSize2();
        context.ImageWidth = size.Width;
        context.RectWidth = a.Width;
        int num = a.Height;
        context.RectTop = a.Top;
        context.RectLeft = a.Left;
        context.Buffer = GetPixelArray();
        if (context.Buffer != null)
        {
            ParallelRunner.ParallelForRange(0, num, new Action1<int>(context.CopyRowToBuffer));
            return;
        }
        ParallelRunner.ParallelForRange(0, num, new Action1<int>(context.WriteRowToStream));
    }
    private sealed class FlipContext
    {
        public int RectWidth;
        public int ImageWidth;
        public int RectLeft;
        public int ImageHeight;
        public int RectTop;
        public IList<long> Buffer;
        public long[] Source;
        public FlippedRaster Owner;
        public FlipContext()
        {
        }
        internal void CopyRowToBuffer(int a)
        {
            int num = a * this.RectWidth;
            for (int i = 0; i < this.RectWidth; i++)
            {
                // The target column and row count back from the right and bottom edges. In a 4x3
                // image with the rectangle at 0,0, source row 0 column 0 lands at x 3, y 2, index
                // 3 + 2*4 = 11.
                int num2 = this.ImageWidth - (i + this.RectLeft) - 1;
                int num3 = (this.ImageHeight - (a + this.RectTop) - 1) * this.ImageWidth;
                this.Buffer[num2 + num3] = this.Source[num + i];
            }
        }
        internal void WriteRowToStream(int a)
        {
            int num = a * this.RectWidth;
            for (int i = 0; i < this.RectWidth; i++)
            {
                int num2 = this.ImageWidth - (i + this.RectLeft) - 1;
                int num3 = (this.ImageHeight - (a + this.RectTop) - 1) * this.ImageWidth;
                // Each pixel takes 8 bytes in the stream, so index 11 starts at byte 88.
                int num4 = (num2 + num3) * 8;
                // Seek and Write share one stream position across parallel rows, so both run under
                // a lock on the stream to keep each value at its own offset.
                lock (this.Owner.GetPixelStream())
                {
                    this.Owner.GetPixelStream().Seek((long)num4, SeekOrigin.Begin);
                    this.Owner.GetPixelStream().Write(BitConverter.GetBytes(this.Source[num + i]), 0, 8);
                }
            }
        }
    }
}
