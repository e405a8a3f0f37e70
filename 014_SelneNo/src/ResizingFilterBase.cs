using System;
using System.Collections.Generic;
using SelneNo;

internal abstract class ResizingFilterBase : ResizeLoaderBase
{
    private ImageResizeSettings resizeSettings;

    /// <summary>
    /// Gets the resize settings of the image.
    /// </summary>
    /// <value>
    /// The ImageResizeSettings for the image.
    /// </value>
    public ImageResizeSettings GetResizeSettings()
    {
        return resizeSettings;
    }

    /// <summary>
    /// Sets the resize settings of the image.
    /// </summary>
    /// <value>
    /// The resize settings for the image.
    /// </value>
    public void SetResizeSettings(ImageResizeSettings value)
    {
        resizeSettings = value;
    }

    /// <summary>
    /// Applies the specified replace pixels.
    /// </summary>
    /// <param name="bounds">The bounds.</param>
    /// <param name="replacePixels">The replace pixels.</param>
    /// <param name="startPoint">The start point.</param>
    /// <param name="endPoint">The end point.</param>
    /// <returns>Modified pixels.</returns>
    protected int[] ApplyResize(Rectangle bounds, int[] replacePixels, Point startPoint, Point endPoint)
    {
        // Without resize settings, or without a filter for the type, the input pixels are returned
        // unchanged.
        if (GetResizeSettings() == null)
        {
            return replacePixels;
        }

        var filter = (PixelBufferSource)ImageFilterBase.CreateFilter(GetResizeSettings().FilterType);

        if (filter == null)
        {
            return replacePixels;
        }

        filter.MemoryMgr = GetContext();
        filter.SetBounds(bounds);
        IEnumerable<ClipRegion> regions = filter.ReadPixels(bounds, replacePixels);
        // Falls back to GetPixels when ReadPixels produces no regions.
        if (regions == null)
        {
            regions = filter.GetPixels();
        }


        foreach (ClipRegion filterRegion in regions)
        {
            var rect = filterRegion.GetBounds();
            // A region spanning the full width has contiguous rows, so one copy suffices. For
            // example, bounds top 10, width 100 and region top 12 start at index (12-10)*100 =
            // 200.
            if (rect.Left == bounds.Left && rect.Width == bounds.Width)
            {
                var region = filterRegion.GetIndices();
                int regionStride = bounds.Width;
                var rect1 = filterRegion.GetBounds();
                Array.Copy(region, 0, replacePixels, (rect1.Top - bounds.Top) * regionStride,
                    rect1.Width * rect1.Height);
            }
            else
            {
                // Narrower regions are copied row by row. Row i lands at (i + top - bounds.Top) *
                // bounds.Width + left - bounds.Left.
                for (int i = 0; i < rect.Height; i++)
                {
                    int[] region = filterRegion.GetIndices();
                    var rect1 = filterRegion.GetBounds();
                    int regionStride = rect1.Width * i;
                    rect1 = filterRegion.GetBounds();
                    Array.Copy(region, regionStride, replacePixels,
                        (i + rect1.Top - bounds.Top) * bounds.Width + rect1.Left - bounds.Left,
                        rect1.Width);
                }
            }
        }
        // Disposed only after every region is copied, since regions may be produced lazily.
        // replacePixels is changed in place and the same array is returned.
        filter.Dispose();
        return replacePixels;
    }
}
