/*
 * Serves ARGB pixels for an image made from an inner image placed at sectionBounds over a parent
 * image. In NotChanged mode the section shows inner pixels and everything outside comes from the
 * parent. In Inverted mode the section is produced by Argb32TileLoader from parent and inner
 * pixels, while any area inside excludedBounds shows plain inner pixels inside the section and
 * zero pixels outside it. The inner image is addressed relative to the section's top-left corner,
 * and OffsetPixelLoader moves its results back to image coordinates.
 */
using SelneNo;
using System;
using System.Collections.Generic;

internal sealed class RegionRasterImage : MemoryManagedBase
{
    /// <summary>
    /// Owned by this object: it is disposed in ReleaseManagedResources.
    /// </summary>
    private readonly ImageDataSource innerImage;
    private readonly RasterImage parentImage;
    private readonly Rectangle sectionBounds;
    /// <summary>
    /// An empty rectangle turns off all exclusion handling in both loading paths.
    /// </summary>
    private readonly Rectangle excludedBounds;
    private readonly BlendMode2 blendMode;
    /// <summary>
    /// Used only when building the Argb32TileLoader for inverted section pixels.
    /// </summary>
    private readonly int imageType;

    public RegionRasterImage(ImageDataSource innerImage, RasterImage parentImage, Rectangle sectionBounds, Rectangle exX, BlendMode2 type, int imageType)
    {
        this.innerImage = innerImage;
        this.parentImage = parentImage;
        this.sectionBounds = sectionBounds;
        this.excludedBounds = exX;
        this.blendMode = type;
        this.imageType = imageType;
    }

    public override RawDataSettings RawDataSettings
    {
        get
        {
            // No raw-data settings exist; LoadRawData throws, so only the ARGB path is usable.
            return null;
        }
    }

    public override RasterImage ParentImage
    {
        get
        {
            // Forwards to the inner image's ParentImage, not to the parentImage field used for
            // loading.
            return this.innerImage.ParentImage;
        }

        set
        {
            this.innerImage.ParentImage = value;
        }
    }

    public override void LoadRawData(Rectangle area, RawDataSettings rawDataSettings, IPartialRawDataLoader rawDataLoader)
    {
        throw new NotSupportedException();
    }

    public override void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader argb32PixelLoader)
    {
        // The parent is cached before any parent pixels are read in either mode.
        if ((this.parentImage != null) && !this.parentImage.IsCached)
            this.parentImage.CacheData();

        // Blend modes other than these two load no pixels.
        switch (this.blendMode)
        {
            case BlendMode2.NotChanged:
                this.LoadNotChangedPixels(rectangle, argb32PixelLoader);
                break;

            case BlendMode2.Inverted:
                this.LoadInvertedPixels(rectangle, argb32PixelLoader);
                break;
        }
    }

    protected override void ReleaseManagedResources()
    {
        if (this.innerImage != null)
            this.innerImage.Dispose();

        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Loads the clear color argb32 pixels.
    /// </summary>
    /// <param name="loadingRectangle">The loading rectangle.</param>
    /// <param name="pixelLoader">The pixel loader.</param>
    private static void LoadClearPixels(Rectangle loadingRectangle, IPartialArgb32PixelLoader pixelLoader)
    {
        Rectangle currentRect = Rectangle.Empty;

        // A new int array is zero-filled, so every pixel passed on has all four channels zero.
        int[] pixels = new int[loadingRectangle.Width];

        // The rectangle is handed over one row at a time, each row being Width by 1, reusing the
        // same array.
        foreach (Rectangle nextRect in loadingRectangle.Split(loadingRectangle.Width, 1))
        {
            currentRect = nextRect;
            pixelLoader.Process(currentRect, pixels, currentRect.Location, currentRect.GetEndPoint());
        }
    }

    /// <summary>
    /// Loads clear color argb32 pixels.
    /// </summary>
    /// <param name="loadingRectangle">The loading rectangle.</param>
    /// <param name="pixelLoader">The pixel loader.</param>
    private void LoadNotChangedPixels(Rectangle loadingRectangle, IPartialArgb32PixelLoader pixelLoader)
    {
        Rectangle sectionBounds = this.sectionBounds;
        // A request wholly inside the section needs no parent pixels.
        if (sectionBounds.Contains(loadingRectangle))
        {
            this.LoadInnerPixels(loadingRectangle, pixelLoader);
            return;
        }

        Rectangle intersection = Rectangle.Intersect(loadingRectangle, this.sectionBounds);
        // Intersect gives an empty rectangle when there is no overlap, so both sizes are checked.
        if (intersection.Width > 0)
        {
            if (intersection.Height > 0)
                this.LoadInnerPixels(intersection, pixelLoader);
        }

        // LoadParentPixels subtracts the section, so the part already loaded above is not loaded
        // again.
        this.LoadParentPixels(loadingRectangle, pixelLoader);
    }

    /// <summary>
    /// Loads inverted color argb32 pixels.
    /// </summary>
    /// <param name="loadingRectangle">The loading rectangle.</param>
    /// <param name="pixelLoader">The pixel loader.</param>
    private void LoadInvertedPixels(Rectangle loadingRectangle, IPartialArgb32PixelLoader pixelLoader)
    {
        // The shortcut applies only without exclusions, because excluded areas need different
        // pixels.
        if (this.excludedBounds.IsEmpty && this.sectionBounds.Contains(loadingRectangle))
        {
            this.LoadInvertedSectionPixels(loadingRectangle, pixelLoader);
            return;
        }

        Rectangle intersection = Rectangle.Intersect(loadingRectangle, this.sectionBounds);
        if (intersection.Width > 0)
        {
            if (intersection.Height > 0)
            {
                if (this.excludedBounds.IsEmpty)
                {
                    this.LoadInvertedSectionPixels(intersection, pixelLoader);
                }
                else
                {
                    // The excluded part of the section shows the inner image unchanged; the rest
                    // of the section is loaded inverted.
                    Rectangle exLIntersection = Rectangle.Intersect(intersection, this.excludedBounds);
                    if ((exLIntersection.Width > 0) && (exLIntersection.Height > 0))
                        this.LoadInnerPixels(exLIntersection, pixelLoader);

                    foreach (Rectangle rect in RectangleSplitter.SubtractRectangle(intersection, this.excludedBounds))
                    {
                        this.LoadInvertedSectionPixels(rect, pixelLoader);
                    }
                }
            }
        }

        this.LoadParentPixels(loadingRectangle, pixelLoader);
    }

    /// <summary>
    /// Loads the pixels outside the section bounds from the parent image.
    /// </summary>
    /// <param name="loadingRectangle">The loading rectangle.</param>
    /// <param name="pixelLoader">The pixel loader.</param>
    private void LoadParentPixels(Rectangle loadingRectangle, IPartialArgb32PixelLoader pixelLoader)
    {
        if (this.parentImage == null)
            return;

        CmxOffsetArgb32Loader argb32Loader = new CmxOffsetArgb32Loader(pixelLoader, 262144);

        // Only the pieces of the request lying outside the section come from the parent.
        List<Rectangle> subtractedBounds = RectangleSplitter.SubtractRectangle(loadingRectangle, this.sectionBounds);

        if (this.excludedBounds.IsEmpty)
        {
            foreach (Rectangle currentRect in subtractedBounds)
            {
                this.parentImage.LoadPartialArgb32Pixels(currentRect, argb32Loader);
            }
        }
        else
        {
            foreach (Rectangle currentRect in subtractedBounds)
            {
                Rectangle intersection = Rectangle.Intersect(currentRect, this.excludedBounds);
                if ((intersection.Width > 0) && (intersection.Height > 0))
                {
                    // The whole piece is first cleared to zero pixels and then overwritten with
                    // parent pixels except inside the excluded bounds; reversing the order would
                    // clear parent pixels.
                    RegionRasterImage.LoadClearPixels(currentRect, argb32Loader);
                    foreach (Rectangle rect in RectangleSplitter.SubtractRectangle(currentRect, this.excludedBounds))
                    {
                        this.parentImage.LoadPartialArgb32Pixels(rect, argb32Loader);
                    }
                }
                else
                {
                    this.parentImage.LoadPartialArgb32Pixels(currentRect, argb32Loader);
                }
            }
        }
    }

    /// <summary>
    /// Loads the inverted pixels.
    /// </summary>
    /// <param name="loadingRectangle">The loading rectangle.</param>
    /// <param name="pixelLoader">The pixel loader.</param>
    private void LoadInvertedSectionPixels(Rectangle loadingRectangle, IPartialArgb32PixelLoader pixelLoader)
    {
        // Without a parent there is nothing to combine with, so inverted section pixels fall back
        // to plain inner pixels.
        if (this.parentImage == null)
        {
            this.LoadInnerPixels(loadingRectangle, pixelLoader);
            return;
        }

        Rectangle innerRectangle = this.sectionBounds;

        // The section's location lets the tile loader match each area with both the parent and the
        // inner image.
        Argb32TileLoader img = new Argb32TileLoader(this.parentImage, this.innerImage, innerRectangle.Location, this.imageType, pixelLoader, base.MemoryMgr);
        TileProcessor.Process(loadingRectangle, img, null);
    }

    /// <summary>
    /// Calculates the inner loading rectangle.
    /// </summary>
    /// <param name="loadingRectangle">The loading rectangle.</param>
    /// <returns>Inner loading rectangle.</returns>
    private Rectangle GetInnerRectangle(Rectangle loadingRectangle)
    {
        Rectangle sectionBounds = this.sectionBounds;

        // Example: section at Left 100, Top 50 and a request at (120, 70, 10, 10) gives the inner
        // rectangle (20, 20, 10, 10).
        int innerX = loadingRectangle.X - sectionBounds.Left;
        int innerY = loadingRectangle.Y - sectionBounds.Top;

        Rectangle innerLoadingRectangle = new Rectangle(innerX, innerY, loadingRectangle.Width, loadingRectangle.Height);
        return innerLoadingRectangle;
    }

    /// <summary>
    /// Calculates the offset argb32 loader.
    /// </summary>
    /// <param name="argb32Loader">The argb32 loader.</param>
    /// <returns>Offset argb32 loader.</returns>
    private IPartialArgb32PixelLoader GetOffsetLoader(IPartialArgb32PixelLoader argb32Loader)
    {
        Rectangle sectionBounds = this.sectionBounds;

        OffsetPixelLoader offsetLoader = new OffsetPixelLoader(argb32Loader, sectionBounds.Left, sectionBounds.Top);
        return offsetLoader;
    }

    /// <summary>
    /// Loads from the inner stream and sets an Offset.
    /// </summary>
    /// <param name="loadingRectangle">The loading rectangle.</param>
    /// <param name="pixelLoader">The pixel loader.</param>
    private void LoadInnerPixels(Rectangle loadingRectangle, IPartialArgb32PixelLoader pixelLoader)
    {
        // The inner image gets section-relative coordinates, and its results are shifted back by
        // the offset loader before reaching the caller.
        this.innerImage.LoadPartialArgb32Pixels(this.GetInnerRectangle(loadingRectangle), new CmxOffsetArgb32Loader(this.GetOffsetLoader(pixelLoader), 262144));
    }

    private sealed class OffsetPixelLoader : IPartialArgb32PixelLoader
    {
        private readonly IPartialArgb32PixelLoader innerPixelLoader;
        private readonly Size offset;

        public OffsetPixelLoader(IPartialArgb32PixelLoader innerPixelLoader, int left, int top)
        {
            this.innerPixelLoader = innerPixelLoader;
            this.offset = new Size(left, top);
        }

        public void Process(Rectangle area, int[] values, Point srcPosition, Point dstPosition)
        {
            // Adds the section offset to the area and both positions, so inner area (20, 20) is
            // reported at (120, 70).
            this.innerPixelLoader.Process(new Rectangle(area.Location + this.offset, area.Size), values, srcPosition + this.offset, dstPosition + this.offset);
        }
    }
}
