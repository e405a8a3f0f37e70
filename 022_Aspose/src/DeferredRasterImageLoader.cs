using System;
using System.Linq;
using System.Text;
using System.Threading;
using Aspose.PSD;

/// <summary>
/// Performs one-time rasterization for target raster image implementation.
/// </summary>
internal sealed class DeferredRasterImageLoader : DisposableObject, IPixelLoader, IArgbPixelSaver, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, IPaletteHolder
{
    /// <summary>
    /// The bounds
    /// </summary>
    private readonly Rectangle cropBounds;
    /// <summary>
    /// Synchronizator
    /// </summary>
    private readonly object syncRoot = new object();
    /// <summary>
    /// Raster image
    /// </summary>
    private readonly ArgbImageLoader source;
    /// <summary>
    /// Loader
    /// </summary>
    private IRasterImageArgb32PixelLoader pixelLoader;
    /// <summary>
    /// Image raster
    /// </summary>
    private IPixelLoader imageRaster;

    /// <summary>
    /// Initializes a new instance of the <see cref="DeferredRasterImageLoader"/> class.
    /// </summary>
    /// <param name="raster">The raster.</param>
    /// <param name="loader">The loader.</param>
    /// <param name="bounds">The bounds.</param>
    /// <exception cref="ArgumentNullException">loader</exception>
    public DeferredRasterImageLoader(ArgbImageLoader raster, IRasterImageArgb32PixelLoader loader, Rectangle bounds)
    {
        if (raster == null)
        {
            throw new ArgumentNullException("raster");
        }

        if (loader == null)
        {
            throw new ArgumentNullException("loader");
        }

        if (bounds.Width <= 0 || bounds.Height <= 0)
        {
            throw new ArgumentException("cropping bounds are empty.", "bounds");
        }

        source = raster;
        pixelLoader = loader;
        cropBounds = bounds;
    }

    /// <summary>
    /// Gets a value indicating whether this instance has raw data.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance has raw data; otherwise, <c>false</c>.
    /// </value>
    public bool IsRawDataAvailable
    {
        get { return GetRawDataLoader().IsRawDataAvailable; }
    }

    /// <summary>
    /// Gets the raw data settings.
    /// </summary>
    /// <value>
    /// The raw data settings.
    /// </value>
    public RawDataSettings RawDataSettings
    {
        get { return GetRawDataLoader().RawDataSettings; }
    }

    /// <summary>
    /// Gets the palette.
    /// </summary>
    /// <returns>
    /// Image palette,
    /// </returns>
    public IColorPalette Palette()
    {
        return ((IPaletteHolder)imageRaster).Palette();
    }

    /// <summary>
    /// Sets the palette.
    /// </summary>
    /// <param name="palette">The palette.</param>
    public void Palette(IColorPalette palette)
    {
        ((IPaletteHolder)imageRaster).Palette(palette);
    }

    /// <summary>
    /// Gets the raster image loader.
    /// </summary>
    /// <returns>Loader,</returns>
    private IRasterImageRawDataLoader GetRawDataLoader()
    {
        IRasterImageRawDataLoader loader = pixelLoader;
        return loader != null ? loader : (IRasterImageRawDataLoader)imageRaster;
    }

    /// <summary>
    /// Provides the specified target raster image before the load operations beign.
    /// </summary>
    /// <param name="target">The target.</param>
    /// <exception cref="ArgumentNullException">target</exception>
    public void BindRasterImage(RasterImage target)
    {
        if (target == null)
        {
            throw new ArgumentNullException("target");
        }

        imageRaster = source.Convert(target);
    }

    /// <summary>
    /// Saves the ARGB32 pixels in unpacked byte format.
    /// </summary>
    /// <param name="area">rectangle to load from.</param>
    /// <param name="pixels">Array of pixels in the ARGB 32bpp format.</param>
    public void SaveArgb32Pixels(Rectangle area, int[] pixels)
    {
        EnsureLoaded();
        imageRaster.SaveArgb32Pixels(area, pixels);
    }

    /// <summary>
    /// Loads the raw data from the current instance.
    /// </summary>
    /// <param name="area">Area to load.</param><param name="settings">Loaded raw data settings.</param><param name="dataLoader">The raw data loader.</param>
    /// <remarks>Raw data is a packed data in a format supported by the current instance. This raw data retains all information about
    /// the current instance. Usually, the raw data has a higher performance comparing to unpacked ARGB32 byte array.</remarks>
    public void LoadRawData(Rectangle area, RawDataSettings settings, IPartialRawDataLoader dataLoader)
    {
        EnsureLoaded();
        GetRawDataLoader().LoadRawData(area, settings, dataLoader);
    }

    public void LoadPartialArgb32Pixels(Rectangle area, IPartialArgb32PixelLoader partialLoader)
    {
        EnsureLoaded();
        imageRaster.LoadPartialArgb32Pixels(area, partialLoader);
    }

    /// <summary>
    /// Performs the tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        IDisposable disposable = pixelLoader as IDisposable;
        disposable?.Dispose();

        disposable = imageRaster as IDisposable;
        disposable?.Dispose();

        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Loads the entire image into memory.
    /// </summary>
    private void EnsureLoaded()
    {
        if (pixelLoader == null)
        {
            return;
        }
        object obj = default;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj = syncRoot, ref lockTaken);
            if (pixelLoader == null)
            {
                return;
            }

            Argb32LoaderAdapter adapter = new Argb32LoaderAdapter(pixelLoader, new OffsetPixelWriter((IArgbPixelSaver)imageRaster));
            PixelPipeline.Run(cropBounds, adapter, null);

            IDisposable disposable = pixelLoader as IDisposable;
            disposable?.Dispose();

            pixelLoader = null;
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }
}
