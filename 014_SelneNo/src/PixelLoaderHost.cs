using SelneNo;
using SelneNo.CoreExceptions;

/// <summary>
/// Raster image argb-32 pixel loader.
/// </summary>
internal class PixelLoaderHost
{
    protected readonly IRasterImageArgb32PixelLoader PixelLoader;
    protected readonly ImageHolder<RasterImage> ImageHolder;

    public PixelLoaderHost(RasterImage image, IRasterImageArgb32PixelLoader pixelLoader)
    {
        this.ImageHolder = new ImageHolder<RasterImage>(image);
        this.PixelLoader = pixelLoader;
    }

    /// <summary>
    /// Gets the raw data settings (bits per pixel, pixel format).
    /// </summary>
    [SingleUseAttribute2]
    public RawDataSettings RawSettings
    {
        get { return this.PixelLoader.RawDataSettings; }
    }

    /// <summary>
    /// Gets a value indicating whether raw data is available.
    /// </summary>
    /// <returns><c>true</c> if raw data is available; otherwise, <c>false</c>.</returns>
    public bool HasRawData()
    {
        return this.PixelLoader.IsRawDataAvailable;
    }

    /// <summary>
    /// Gets the <see cref="IRasterImageArgb32PixelLoader"/> for this instance.
    /// </summary>
    /// <returns>
    /// The <see cref="IRasterImageArgb32PixelLoader"/> for this instance.
    /// </returns>
    public IRasterImageArgb32PixelLoader GetPixelLoader()
    {
        return this.PixelLoader;
    }

    /// <summary>
    /// Loads argb-32 pixels as partial pixel loader.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="loader">The argb-32 loader.</param>
    internal virtual void RaiseArgbLoad(Rectangle rectangle, IPartialArgb32PixelLoader loader)
    {
        ExceptionFactory.ApplyPolicyToException(
            ExceptionType.NotImplemented,
            string.Empty,
            new object[] { this, rectangle, loader });
    }

    /// <summary>
    /// Loads raw data at specified rectangular rawDataBounds and a given raw format width.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="rawDataSettings">The raw data settings.</param>
    /// <param name="loader">The raw pixel data loader.</param>
    internal virtual void RaiseRawLoad(Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader loader)
    {
        ExceptionFactory.ApplyPolicyToException(
            ExceptionType.NotImplemented,
            string.Empty,
            new object[] { this, rectangle, rawDataSettings, loader });
    }
}
