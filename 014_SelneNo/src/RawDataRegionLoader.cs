/*
 * Loads a PSD layer's pixels into a raster image for a requested rectangle, either through the
 * layer's pixel pipeline or by handing the raw data to a supplied partial loader. Render just
 * calls LoadPixels. The area read is the layer's bounds intersected with a canvas-sized rectangle
 * placed at srcOffset. Without a raw loader, that area is clipped further to preferableRectangle
 * and pushed through optional sub-loaders, an adapter and a writer into the image.
 */
using System;

// ReSharper disable once CheckNamespace
[LabelAttribute]
internal sealed class RawDataRegionLoader : RasterOperationBase
{
    #region Constructors

    public RawDataRegionLoader(PsdLayer loader, SelneNo.Size rawDataSize, SelneNo.RawDataSettings settings, SelneNo.IPartialRawDataLoader rawDataLoader)
        : base(loader, rawDataSize)
    {
        this.settings = settings;
        this.rawDataLoader = rawDataLoader;
        this.layer = loader;
    }

    #endregion

    #region Fields

    private readonly SelneNo.RawDataSettings settings;

    private readonly SelneNo.IPartialRawDataLoader rawDataLoader;

    private readonly PsdLayer layer;

    #endregion

    #region Methods

    public PsdLayer GetSource()
	{
		return this.layer;
	}

	public SelneNo.IPartialRawDataLoader GetRawLoader()
	{
		return this.rawDataLoader;
	}

    public override void Render(SelneNo.Rectangle preferableRectangle, SelneNo.RasterImage image, SelneNo.Point srcOffset, SelneNo.Point dstOffset)
    {
        LoadPixels(preferableRectangle, image, srcOffset, dstOffset);
    }

    public void LoadPixels(SelneNo.Rectangle preferableRectangle, SelneNo.RasterImage image, SelneNo.Point srcOffset, SelneNo.Point dstOffset)
    {
        PsdLayer loader = GetSource();
        SelneNo.Rectangle src = loader.GetBounds();
        SelneNo.Rectangle srcBounds = new SelneNo.Rectangle(src.Left, src.Top, src.Width, src.Height);
        int x = srcOffset.X;
        int y = srcOffset.Y;
        var sourceSize = this.GetCanvasSize();
        SelneNo.Rectangle srcLoadingBounds = SelneNo.Rectangle.Intersect(srcBounds, new SelneNo.Rectangle(x, y, sourceSize.Width, sourceSize.Height));
        // Without a raw data loader the pixels are composed here. With one, the layer's
        // LoadRawData gets the settings and bounds that are not clipped to preferableRectangle.
        if (this.rawDataLoader == null)
        {
            SelneNo.Rectangle dstLoadingBounds = SelneNo.Rectangle.Intersect(srcLoadingBounds, preferableRectangle);

            // Nothing is written when dqvu is false for the clipped rectangle.
            if (dstLoadingBounds.dqvu)
            {

                SelneNo.IPartialArgb32PixelLoader loader1 = new ImageLoaders.LayerPixelLoader(loader, dstLoadingBounds, srcOffset, preferableRectangle, new int[preferableRectangle.Width * preferableRectangle.Height]);
                ObjectHeader[] effectiveSettings = ImageLoaders.LayerProcessor.GetSubLoaders(loader);

                Argb32RasterImage filter = null;
                try
                {
                    // When the layer has sub-loaders, pixels are first rendered into a temporary
                    // Argb32RasterImage the size of the rectangle, which then replaces loader1 as
                    // the source. The finally block disposes it even if processing throws.
                    if (effectiveSettings.Length > 0)
                    {
                        filter = new Argb32RasterImage(image, preferableRectangle.Width, preferableRectangle.Height);
                        RectangleTiler.ProcessRegion(preferableRectangle, ImageLoaders.LayerProcessor.CreateLoader(loader1, filter, preferableRectangle, effectiveSettings), null);
                        loader1 = filter;
                    }

                    // The adapter offset cancels only a positive rectangle origin: Left 10 and Top
                    // -5 give the point (-10, 0).
                    var dstLoader = new CompositePartialArgb32PixelLoader(new SelneNo.IPartialArgb32PixelLoader[]
                    {
                        new PartialArgb32Adapter(loader1, preferableRectangle, loader.GetCompressionMethod(), loader.GetOpacityByte(), new SelneNo.Point(-Math.Max(0, preferableRectangle.Left), -Math.Max(0, preferableRectangle.Top)), true),
                        new OffsetPixelLoader((IArgbPixelWriter)image)
                    });

                    var dithLoader = new PartialLoaderAdapter(image, dstLoader);

                    // Runs the composite over the whole preferableRectangle, not just the clipped
                    // bounds.
                    RectangleTiler.ProcessRegion(preferableRectangle, dithLoader, null);
                }
                finally
                {
                    if (filter != null)
                        filter.Dispose();
                }
            }
        }
        else
        {
            loader.LoadRawData(srcLoadingBounds, this.settings, this.rawDataLoader);
        }
    }
    #endregion
}
