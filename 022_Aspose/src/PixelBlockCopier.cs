/*
 * Copies a block of ARGB pixels into the buffer of a PixelsData, writing only where the block
 * overlaps its Bounds. Both buffers are row-major with one int per pixel. Buffer.BlockCopy counts
 * in bytes, so offsets and lengths are multiplied by 4.
 */
using System;
using Aspose.PSD;

internal sealed class PixelBlockCopier : IArgbPixelSaver
{
    private readonly PixelsData pixelsData;

    public PixelBlockCopier(PixelsData pixelsData)
    {
        this.pixelsData = pixelsData;
    }

    public void SaveArgb32Pixels(Rectangle rectangle, int[] pixels)
    {
        Rectangle targetBounds = this.pixelsData.Bounds;
        int[] targetPixels = this.pixelsData.Pixels;
        Rectangle overlap = Rectangle.Intersect(targetBounds, rectangle);

        // Example: Bounds are (0,0,50,50) and the rectangle is (40,10,20,5), so the overlap is
        // (40,10,10,5). sourceStart is 0, targetStart is 40 + 10*50 = 540, and rowBytes is 40. For
        // row 1, the byte offsets are 80 and 2360.
        int sourceStart = (overlap.Left - rectangle.Left) + (overlap.Top - rectangle.Top) * rectangle.Width;
        int targetStart = (overlap.Left - targetBounds.Left) + (overlap.Top - targetBounds.Top) * targetBounds.Width;
        int rowCount = overlap.Height;
        int rowBytes = overlap.Width * 4;

        // Each row is copied separately because source and target have different widths, so
        // overlapping rows are not contiguous in either buffer.
        for (int row = 0; row < rowCount; row++)
        {
            int sourceOffset = (sourceStart + row * rectangle.Width) * 4;
            int targetOffset = (targetStart + row * targetBounds.Width) * 4;
            Buffer.BlockCopy(pixels, sourceOffset, targetPixels, targetOffset, rowBytes);
        }
    }
}
