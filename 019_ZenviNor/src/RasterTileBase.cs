/*
 * Holds a pixel buffer for a rectangular region, and SetBounds passes the pixels for a destination
 * rectangle to a RasterCanvas through Layout. Subclasses implement Rasterize and set the region
 * and buffer through the protected setters.
 */
using ZenviNor;
using System;

internal abstract class RasterTileBase : IBoundsAware
{
    private Rectangle region;

    private int[] buffer;

    protected readonly RasterCanvas target;

    public abstract void Rasterize(Rectangle bounds, RasterImage3 image, int[] pixels);

    public RasterTileBase(RasterCanvas canvas)
    {
        target = canvas;
    }

    protected Rectangle GetRegion()
    {
        return region;
    }

    protected void SetRegion(Rectangle value)
    {
        region = value;
    }

    protected int[] GetPixels()
    {
        return buffer;
    }

    protected void SetPixels(int[] value)
    {
        buffer = value;
    }

    public void SetBounds(Rectangle destRect)
    {
        // An identical rectangle reuses the stored buffer without copying; any other rectangle
        // must lie inside the region and is cropped out row by row.
        if (destRect.Left == region.Left && destRect.Top == region.Top && destRect.Right == region.Right && destRect.Bottom == region.Bottom)
        {
            target.Layout(destRect, GetPixels());
        }
        else
        {
            int[] pixels;
            try
            {
                // The product is computed as a long, so a size beyond the array limit surfaces as
                // OutOfMemoryException.
                pixels = new int[((long)(destRect.Width)) * destRect.Height];
            }
            catch (OverflowException)
            {
                throw new System.OutOfMemoryException();
            }

            int[] tempData = GetPixels();

            for (int y = destRect.Top; y < destRect.Bottom; y++)
            {
                // Example: a region of (0, 0, 100x50) and a destination of (10, 5, 20x10) copy 20
                // pixels per row, and the first row starts at source offset 5 * 100 + 10 = 510.
                int so = (y - region.Top) * region.Width + destRect.Left - region.Left;
                int to = (y - destRect.Top) * destRect.Width;
                System.Array.Copy(tempData, so, pixels, to, destRect.Width);
            }

            target.Layout(destRect, pixels);
        }
    }
}
