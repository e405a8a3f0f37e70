/*
 * Raster of integer indexes placed at a location, with its size kept by the base class. CropTo
 * builds a new instance centered inside the requested region and takes its indexes from one of
 * RasterizerProvider's rasterizers. ReadIndexes and WritePixels both call EnsureRasterized first,
 * which replaces the indexes once through RasterizerProvider.Rasterize when it is given a palette
 * of at most 16 entries.
 */
using System;
using SelneNo;

internal sealed class IndexedRaster2 : RasterSource
{
    private int[] indexes;
    private Point location;
    /// <summary>
    /// Starts true on every instance, including those CropTo returns, and is cleared by the first
    /// qualifying EnsureRasterized call.
    /// </summary>
    private bool rasterizePending = true;
    public IndexedRaster2()
    {}

    public override Rectangle GetBounds()
    {
        var width = this.GetWidth();
        var height = this.GetHeight();

        return new Rectangle(location.X, location.Y, width, height);
    }

    /// <summary>
    /// Calculates the recommended output region.
    /// </summary>
    /// <param name="region">The region.</param>
    /// <returns>
    /// Recommended output region
    /// </returns>
    public override RasterSource CropTo(Rectangle region)
    {
        IndexedRaster2 result = new IndexedRaster2();
        int width = 0, height = 0;
        int[] rasterIndexes = null;

        Rectangle target = region;
        double minSize;
        if (RasterizerProvider.IsLargeImage(region))
        {
            target.Size = RasterizerProvider.LargeImageThreshold;
            minSize = Math.Max(region.Width, region.Height);
            int size = 0;
            // size is 4% of the longer side when that reaches the threshold width, else the
            // threshold width when the side does, else the side itself. With a threshold width of
            // 100, a side of 5000 gives 200 and a side of 1500 gives 100.
            size = minSize * 0.04 >= RasterizerProvider.LargeImageThreshold.Width ? (int) (minSize * 0.04) : ((int) minSize >= RasterizerProvider.LargeImageThreshold.Width ? RasterizerProvider.LargeImageThreshold.Width : (int) minSize);
            int fixedSize = size;
            // The square is used only if it fits both region dimensions; otherwise target keeps
            // the threshold size set above.
            if (fixedSize <= region.Width && fixedSize <= region.Height)
            {
                target.Size = new Size(fixedSize, fixedSize);
            }
        }
        else
        {
            // Smaller regions start as a square of the shorter side, and each dimension becomes 4%
            // of the matching region side only when that exceeds the threshold width. With a
            // threshold width of 100, a width of 3000 gives 120, while 2000 gives 80 and keeps the
            // square side.
            int shortestSide = Math.Min(target.Width, target.Height);
            target.Height = target.Width = shortestSide;

            minSize = region.Width;
            int size = 0;
            size = minSize * 0.04 >= RasterizerProvider.LargeImageThreshold.Width ? (int) (minSize * 0.04) : ((int) minSize >= RasterizerProvider.LargeImageThreshold.Width ? RasterizerProvider.LargeImageThreshold.Width : (int) minSize);

            if (size > RasterizerProvider.LargeImageThreshold.Width)
            {
                minSize = region.Width;
                size = minSize * 0.04 >= RasterizerProvider.LargeImageThreshold.Width ? (int) (minSize * 0.04) : ((int) minSize >= RasterizerProvider.LargeImageThreshold.Width ? RasterizerProvider.LargeImageThreshold.Width : (int) minSize);
                target.Width = size;
            }

            minSize = region.Height;
            size = minSize * 0.04 >= RasterizerProvider.LargeImageThreshold.Width ? (int) (minSize * 0.04) : ((int) minSize >= RasterizerProvider.LargeImageThreshold.Width ? RasterizerProvider.LargeImageThreshold.Width : (int) minSize);

            if (size > RasterizerProvider.LargeImageThreshold.Width)
            {
                minSize = region.Height;
                size = minSize * 0.04 >= RasterizerProvider.LargeImageThreshold.Width ? (int) (minSize * 0.04) : ((int) minSize >= RasterizerProvider.LargeImageThreshold.Width ? RasterizerProvider.LargeImageThreshold.Width : (int) minSize);
                target.Height = size;
            }

        }

        var offset = target.Size;
        // Centers target with integer division; a region at X 10 of width 300 and a target width
        // of 100 give X 110.
        target.X += (region.Width - offset.Width) / 2;
        target.Y += (region.Height - offset.Height) / 2;

        width = target.Width;
        height = target.Height;

        if (RasterizerProvider.IsLargeImage(region))
        {
            rasterIndexes = RasterizerProvider.GetSharedRasterizer().CreateIndexes(width, height);
        }
        else
        {
            rasterIndexes = RasterizerProvider.GetFallbackRasterizer().CreateIndexes(width, height);
        }

        result.indexes = rasterIndexes;
        result.location = target.Location;
        result.SetWidth(target.Width);
        result.SetHeight(target.Height);

        return result;
    }

    /// <summary>
    /// Writes the pixels of the region to the output buffer
    /// </summary>
    /// <param name="region">The Rectangle region.</param>
    /// <param name="data">The buffer.</param>
    /// <param name="bufferRectangle">Buffer rectangle</param>
    /// <param name="rawDataSettings">Raw data settings</param>
    /// <param name="options">The options.</param>
    /// <param name="context">The color transform context.</param>
    public override void WritePixels(Rectangle region, byte[] data, Rectangle bufferRectangle, RawDataSettings rawDataSettings, object options, ColorTransformContext context)
    {
        // Rasterizing first makes the writer see the final indexes; a missing palette or one with
        // more than 16 entries leaves the indexes as created.
        EnsureRasterized(rawDataSettings.ColorPalette);

        RawPixelWriter writer = new RawPixelWriter(indexes, this.GetBounds(), rawDataSettings);
        writer.WriteRegion(region, data, bufferRectangle);
    }

    /// <summary>
    /// Indexed image
    /// </summary>
    /// <param name="region">Region of image to retrieve</param>
    /// <param name="palette">The color palette</param>
    /// <returns>Indexed image</returns>
    public override int[] ReadIndexes(Rectangle region, IColorPalette palette)
    {
        int[] array = this.indexes;
        if (array == null || array.Length == 0)
        {
            throw new InvalidOperationException(StringTable.GetString(1522779082));
        }

        array = EnsureRasterized(palette);
        Rectangle intersect = Rectangle.Intersect(this.GetBounds(), region);
        int num = intersect.Width * intersect.Height;
        // Only the element count is compared, so a region covering the whole bounds gets the
        // instance's own array rather than a copy, and changes to it alter the raster.
        if (num == array.Length)
        {
            return array;
        }

        // Otherwise a new array holds just the intersection; 10 by 10 bounds with a 5 by 4 overlap
        // give 20 entries.
        int[] array2 = new int[num];
        ArrayHelper2.CopyRegion<int>(array, this.GetBounds(), array2, intersect);
        return array2;
    }

    private int[] EnsureRasterized(IColorPalette palette)
    {
        int[] x = this.indexes;
        if (this.rasterizePending && palette != null && ColorPaletteComparer.GetEntriesCount(palette) <= 16)
        {
            // Cleared before Rasterize runs, so rasterizing happens at most once, even if
            // Rasterize throws. A null or larger palette leaves the flag set for a later call.
            this.rasterizePending = false;
            x = RasterizerProvider.Rasterize(this.GetBounds(), x);
            this.indexes = x;
        }

        return x;
    }
}
