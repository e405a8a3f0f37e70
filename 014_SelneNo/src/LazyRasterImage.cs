using System;
using SelneNo;

/// <summary>
/// Raster image loader that loads the pixels of the wrapped loader on first access.
/// </summary>
internal class LazyRasterImage : RasterImageLoaderBase, IImageLoader2, IPixelWriter, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    /// <summary>
    /// Wrapped image pixels loader.
    /// </summary>
    protected IRasterImageArgb32PixelLoader pixelLoader;

    /// <summary>
    /// Bounds for the image pixels loader.
    /// </summary>
    private readonly Rectangle bounds;

    /// <summary>
    /// Synchronous image.
    /// </summary>
    private ArgbRasterSource image;

    /// <summary>
    /// Synchronous raster image data loader.
    /// </summary>
    private IImageLoader2 syncLoader;

    /// <summary>
    /// Object for lock.
    /// </summary>
    private readonly object syncRoot = new object();

    /// <summary>
    /// Initializes a new instance of the <see cref="LazyRasterImage"/> class.
    /// </summary>
    /// <param name="pixelLoader">The image pixels loader.</param>
    /// <param name="pixelLoaderBounds">The pixels loader bounds.</param>
    /// <param name="colorPalette">Color palette</param>
    /// <exception cref="ArgumentNullException">pixelLoader</exception>
    /// <exception cref="ArgumentException">Bounds are empty</exception>
    public LazyRasterImage(IRasterImageArgb32PixelLoader pixelLoader, Rectangle pixelLoaderBounds, IColorPalette colorPalette)
    {
        if (pixelLoader == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312991034));
        }

        // Both sides must be positive; e.g. a 0x10 rectangle is rejected.
        if (pixelLoaderBounds.Width <= 0 || pixelLoaderBounds.Height <= 0)
        {
            throw new System.ArgumentException(StringDecoder.DecodeString(312991025), StringDecoder.DecodeString(312990956));
        }

        // Non-null until the first full load; null afterwards marks that the pixels have been
        // loaded.
        this.pixelLoader = pixelLoader;

        bounds = pixelLoaderBounds;
    }

    /// <summary>
    /// Gets thevalue indicating whether raw data is available or known data range are available.
    /// Raw data include all channels if present and information about bits count per each channel.
    /// </summary>
    public override bool IsRawDataAvailable
    {
        get
        {
            return this.GetRawDataLoader().IsRawDataAvailable;
        }
    }

    /// <summary>
    /// Gets the raw data settings.
    /// </summary>
    /// <value>
    /// The raw data settings.
    /// </value>
    public override RawDataSettings RawDataSettings
    {
        get
        {
            return this.GetRawDataLoader().RawDataSettings;
        }
    }

    /// <summary>
    /// Get the synchronous image.
    /// </summary>
    /// <returns>Synchronous image.</returns>
    private ArgbRasterSource GetImage()
    {
        // Created once on first call and sized to the loader bounds, e.g. 640x480 gives a 640x480
        // source.
        if (this.image == null)
        {
            var imgBounds = this.bounds;
            this.image = new ArgbRasterSource(imgBounds.Width, imgBounds.Height, this.ParentImage.GetMemoryManager());
        }

        return this.image;
    }

    /// <summary>
    /// Get the current data loader
    /// </summary>
    private IImageLoader2 CurrentLoader
    {
        get
        {
            // Resolved anew on every read, with this instance as the only argument.
            var args = new object[1];
            args[0] = this;
            var imgPixLoader = (IImageLoader2)Resources.GetInvoker().Invoke(
                    Resources.OpenResource(),
                    "%lZ=&1,CU/",
                    args);

            return imgPixLoader;
        }
    }

    /// <summary>
    /// Gets the current raw data loader, synchronous or asynchronous.
    /// </summary>
    /// <returns>Current raw data loader.</returns>
    private IRasterImageRawDataLoader GetRawDataLoader()
    {
        // Read into a local so the null test and the return use the same value; once the wrapped
        // loader is released, the sync loader answers instead.
        var loader = this.pixelLoader;
        if (loader == null)
        {
            IRasterImageRawDataLoader rawLoader = this.syncLoader;
            return rawLoader;
        }

        return loader;
    }

    /// <summary>
    /// Saves the Argb32 pixels.
    /// </summary>
    /// <param name="bounds">The bounds.</param>
    /// <param name="pixels">The pixels.</param>
    public void SaveArgb32Pixels(Rectangle bounds, int[] pixels)
    {
        // Every read and write first forces the full load, so it sees loaded pixels.
        this.WaitForAsyncCompleted();

        this.CurrentLoader.SaveArgb32Pixels(bounds, pixels);
    }

    /// <summary>
    /// Loads the raw data.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="settings">The settings.</param>
    /// <param name="loader">The loader.</param>
    public override void LoadRawData(Rectangle rectangle, RawDataSettings settings, IPartialRawDataLoader loader)
    {
        this.WaitForAsyncCompleted();

        this.GetRawDataLoader().LoadRawData(rectangle, settings, loader);
    }

    /// <summary>
    /// Loads image pixels in the current IPartialArgb32PixelLoader
    /// </summary>
    /// <param name="rectangle">Partial rectanle</param>
    /// <param name="loader">Pixel loader</param>
    public override void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader loader)
    {
        this.WaitForAsyncCompleted();

        this.CurrentLoader.LoadPartialArgb32Pixels(rectangle, loader);
    }

    /// <summary>
    /// Releases the managed resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        (this.pixelLoader as System.IDisposable)?.Dispose();
        (this.syncLoader as System.IDisposable)?.Dispose();

        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Loads all pixels from the wrapped loader if this has not been done yet.
    /// </summary>
    private void WaitForAsyncCompleted()
    {
        // Outer test skips the lock once loading is done; inner test stops a thread that waited on
        // the lock from loading a second time.
        if (this.pixelLoader != null)
        {
            lock (syncRoot)
            {
                if (this.pixelLoader != null)
                {
                    // Copies the whole bounds from the wrapped loader into the current loader,
                    // without progress reporting.
                    var syncImage =
                            new PartialPixelLoader2(this.pixelLoader, new PartialArgbPixelLoader((IPixelWriter)this.CurrentLoader));

                    TileProcessor.Process(this.bounds, (IRegionInvalidator)syncImage, (IProgressSource2)null);

                    if (this.pixelLoader is System.IDisposable)
                    {
                        ((System.IDisposable)this.pixelLoader).Dispose();
                    }

                    // Cleared only after the copy; if processing throws, the loader stays and the
                    // next access tries again.
                    this.pixelLoader = null;
                }
            }
        }
    }
}
