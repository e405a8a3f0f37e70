/*
 * Stores rectangles of 64-bit pixels into the image's pixel list, or into its pixel stream as
 * 8-byte values when no list exists. The 32-bit path is not supported.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal sealed class ScanlineWriter : SolidFillRasterImage
{
    public ScanlineWriter(int width, int height) : base(new Size(width, height))
    {
    }

    public override void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        throw new NotSupportedException();
    }

    public override void Process64(Rectangle rectangle, long[] pixels, Point start, Point end)
    {
        int stride = this.GetSize2().Width;
        int width = rectangle.Width;
        int height = rectangle.Height;
        int top = rectangle.Top;
        int left = rectangle.Left;
        IList<long> pixelArray = this.GetPixelArray();
        if (pixelArray != null)
        {
            for (int x = 0; x < width; x++)
            {
                // Each column x maps to a run of stride entries, and rows are reversed. With
                // stride 4 and the rectangle at the origin, pixel x 1, y 0 lands at 4 + 3 = 7.
                int column = (x + left) * stride;
                for (int y = 0; y < height; y++)
                {
                    int row = stride - (y + top) - 1;
                    pixelArray[row + column] = pixels[x + y * width];
                }
            }

            return;
        }

        int index = 0;
        for (int y = 0; y < height; y++)
        {
            int row = stride - (y + top) - 1;
            for (int x = 0; x < width; x++)
            {
                int column = (x + left) * stride;
                // Uses the same index as the list path, scaled by 8 bytes per value; the bytes
                // follow BitConverter's platform byte order.
                int offset = (row + column) * 8;
                this.GetPixelStream().Seek(offset, SeekOrigin.Begin);
                this.GetPixelStream().Write(BitConverter.GetBytes(pixels[index++]), 0, 8);
            }
        }
    }
}
