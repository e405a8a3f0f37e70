/*
 * Copies a rectangle of 64-bit pixels into a full-image target with rows flipped vertically. Rows
 * run in parallel; when a pixel cache list exists the pixels are assigned directly, otherwise each
 * one is written as 8 bytes into a shared cache stream. The 32-bit Process overload throws
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SelneNo;

internal sealed class PixelTransposeFilter : PixelLoaderBase
{
    public override void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        throw new NotSupportedException();
    }

    public override void Process64(Rectangle rectangle, long[] pixels, Point start, Point end)
    {
        int height = this.GetSize().Height;
        int stride = this.GetSize().Width;
        int width = rectangle.Width;
        int rows = rectangle.Height;
        int top = rectangle.Top;
        int left = rectangle.Left;
        IList<long> target = this.GetPixelCache();
        if (target != null)
        {
            Parallel.For(0, rows, row =>
            {
                int sourceOffset = row * width;
                for (int column = 0; column < width; column++)
                {
                    int x = column + left;
                    // Source row r of a rectangle at top T lands on image row height - (T + r) -
                    // 1; with height 100 and top 10, row 0 goes to image row 89.
                    int targetOffset = (height - (row + top) - 1) * stride;
                    target[x + targetOffset] = pixels[sourceOffset + column];
                }
            });
            return;
        }

        Parallel.For(0, rows, row =>
        {
            int sourceOffset = row * width;
            for (int column = 0; column < width; column++)
            {
                int x = column + left;
                int targetOffset = (height - (row + top) - 1) * stride;
                int position = (x + targetOffset) * 8;
                // The lock keeps each Seek and Write pair together across parallel rows; the byte
                // offset is the pixel index times 8.
                lock (this.GetCacheStream())
                {
                    this.GetCacheStream().Seek(position, SeekOrigin.Begin);
                    this.GetCacheStream().Write(BitConverter.GetBytes(pixels[sourceOffset + column]), 0, 8);
                }
            }
        });
    }
}
