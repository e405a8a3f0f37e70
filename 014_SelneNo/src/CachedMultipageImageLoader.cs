using SelneNo;

/// <summary>
/// Loads pixels and raw data from the image held by a cached multipage image.
/// </summary>
[Configuration(FormatKind.Binary)]
internal class CachedMultipageImageLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    /// <summary>
    /// The holder of the cached multipage image.
    /// </summary>
    protected ImageHolder<RasterCachedMultipageImage> cachedImage;

    /// <summary>
    /// Initializes a new instance of the <see cref="CachedMultipageImageLoader"/> class.
    /// </summary>
    /// <param name="image">The <see cref="RasterCachedMultipageImage"/>.</param>
    public CachedMultipageImageLoader(RasterCachedMultipageImage image)
    {
        // The holder keeps the image reached through GetTarget; every pixel and raw-data call
        // reads the image through it, so it must be set before any load.
        this.cachedImage = new ImageHolder<RasterCachedMultipageImage>(image);
    }

    /// <summary>
    /// Used by the binary serializer; the holder is then set through the Context setter when
    /// Context is restored.
    /// </summary>
    [DefaultConstructor]
    private CachedMultipageImageLoader()
    {
    }

    // Gets a value indicating whether this IRasterImageRawDataLoader has the raw data.
    public virtual bool IsRawDataAvailable
    {
        get
        {
            // GetRasterImage uses "as", so a non-raster inner image gives null and this throws
            // NullReferenceException rather than an InvalidCastException.
            return this.GetRasterImage().IsRawDataAvailable;
        }
    }

    // Gets the raw data settings.
    public virtual RawDataSettings RawDataSettings
    {
        get
        {
            return this.GetRasterImage().RawDataSettings;
        }
    }

    /// <summary>
    /// Gets the image of the cached multipage image as a raster image.
    /// </summary>
    /// <returns>The <see cref="RasterImage"/>.</returns>
    protected RasterImage GetRasterImage()
    {
        // Returns null when the cached image's inner image is not a RasterImage; callers here
        // dereference the result without a check.
        return this.cachedImage.GetTarget().GetImage() as RasterImage;
    }

    /// <summary>
    /// Gets or sets the context.
    /// </summary>
    [Serialized]
    private RasterCachedMultipageImage Context
    {
        get
        {
            // Null-conditional because during deserialization the holder may not exist yet when
            // the serializer reads Context.
            return this.cachedImage?.GetTarget();
        }

        set
        {
            // Setting rebuilds the holder; a null value still produces a holder, whose target is
            // then null.
            this.cachedImage = new ImageHolder<RasterCachedMultipageImage>(value);
        }
    }

    public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader loader)
    {
        // Pure delegation: the rectangle is passed on unchanged, so its bounds are checked by the
        // inner raster image.
        this.GetRasterImage().LoadPartialArgb32Pixels(rectangle, loader);
    }

    public void LoadRawData(Rectangle rectangle, RawDataSettings rawSettings, IPartialRawDataLoader loader)
    {
        this.GetRasterImage().LoadRawData(rectangle, rawSettings, loader);
    }
}
