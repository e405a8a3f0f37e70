/*
 * Base for pixel operations on a RasterImage that keeps a bounds rectangle and a cached ARGB pixel
 * buffer for it. Subclasses implement FillPixels and must set bounds and cached pixels before
 * SaveRegion is called. SaveRegion then writes back either the whole cache or the part of it that
 * covers a requested rectangle. The cache is read row by row, each row bounds.Width pixels wide.
 */
using System;
using SelneNo;

/// <summary>
/// MaskedSaveHandlerBase
/// </summary>
internal abstract class ImageOperationBase : IPixelSource
{
    protected readonly RasterImage image;
    private Rectangle bounds;
    private int[] cachedPixels;

    public abstract void FillPixels(Rectangle rectangle, System.Drawing.Bitmap mask,  int[] originalArgb32PixelsInRectangle);

    public ImageOperationBase(RasterImage image)
    {
        this.image = image;
    }

    protected Rectangle GetBounds()
    {
        return bounds;
    }

    protected void SetBounds(Rectangle value)
    {
        bounds = value;
    }

    protected int[] GetCachedPixels()
    {
        return cachedPixels;
    }

    protected void SetCachedPixels(int[] value)
    {
        cachedPixels = value;
    }

    public void SaveRegion(Rectangle rectangle)
    {
        // When the rectangle equals the cached bounds, the cache is written back unchanged, with
        // no copy.
        if (rectangle.Left == bounds.Left && rectangle.Top == bounds.Top && rectangle.Right == bounds.Right && rectangle.Bottom == bounds.Bottom)
        {
            image.SaveArgb32Pixels(rectangle, GetCachedPixels());
        }
        else
        {
            int[] pixels;
            try
            {
                // The size is multiplied as long so a large width times height cannot wrap, and an
                // oversized request is reported as OutOfMemoryException.
                pixels = new int[(long)rectangle.Width * rectangle.Height];
            }
            catch (OverflowException)
            {
                throw new OutOfMemoryException();
            }

            var mods = GetCachedPixels();

            // The rectangle must lie inside bounds, or Array.Copy gets out-of-range indexes. For
            // example, with bounds at (10,20) and 100 wide, a rectangle with left 15 and y 22
            // starts copying at 5 + 2 * 100 = 205.
            for (int y = rectangle.Top; y < rectangle.Bottom; y++)
            {
                int remX = rectangle.Left - bounds.Left;
                int remLine = (y - bounds.Top) * bounds.Width;
                int srcIndex = remX + remLine;
                int destLine = (y - rectangle.Top) * rectangle.Width;

                Array.Copy(mods, srcIndex, pixels, destLine, rectangle.Width);
            }

            image.SaveArgb32Pixels(rectangle, pixels);
        }
    }
}
