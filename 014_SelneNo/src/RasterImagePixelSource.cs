using Newtonsoft.Json;

/// <summary>
/// Pairs a raster image with its ARGB32 loader. The image is held only through a weak reference, so
/// this source does not keep it alive.
/// </summary>
internal class RasterImagePixelSource
{
    protected readonly SelneNo.IRasterImageArgb32PixelLoader loader;

    protected readonly TypedWeakReference<SelneNo.RasterImage> imageReference;

    public RasterImagePixelSource( SelneNo.RasterImage image, SelneNo.IRasterImageArgb32PixelLoader imageLoader)
    {
        this.imageReference = new TypedWeakReference<SelneNo.RasterImage>( image);
        this.loader = imageLoader;
    }

    /// <summary>
    /// Gets the raw data settings.
    /// </summary>
    /// <value>
    /// The raw data settings.
    /// </value>
    [JsonIgnore]
    public SelneNo.RawDataSettings RawSettings
    {
        get
        {
            // Excluded from JSON and read from the loader on every access.
            return this.loader.RawDataSettings;
        }
    }

    /// <summary>
    /// Determines whether raw data available for this instance.
    /// </summary>
    /// <returns>
    /// 	<c>true</c> if raw data available for this instance; otherwise, <c>false</c>.
    /// </returns>
    public bool HasRawData()
    {
        return this.loader.IsRawDataAvailable;
    }

    /// <summary>
    /// Gets the prototype image loader.
    /// </summary>
    public SelneNo.IRasterImageArgb32PixelLoader GetPixelLoader()
    {
        return this.loader;
    }

    internal virtual void ReadPartialArgb32Pixels(
      SelneNo.Rectangle rectangle,
      SelneNo.IPartialArgb32PixelLoader pixelLoader)
    {
        // Partial reads go through the bridge invoker. The argument array is this instance
        // followed by the call's parameters in declared order, and that order must be kept.
        Resources.GetBridgeInvoker().Invoke( Resources.OpenResource(), "\\2?*#1,CV[", new object[3]
        {
            this,
            rectangle,
            pixelLoader
        });
    }

    internal virtual void ReadPartialRawData(
      SelneNo.Rectangle rectangle,
      SelneNo.RawDataSettings rawDataSettings,
      SelneNo.IPartialRawDataLoader rawDataLoader)
    {
        Resources.GetBridgeInvoker().Invoke( Resources.OpenResource(), "E]#[21,CV`", new object[4]
        {
            this,
            rectangle,
            rawDataSettings,
            rawDataLoader
        });
    }
}
