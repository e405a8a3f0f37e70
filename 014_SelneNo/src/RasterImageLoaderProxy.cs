using SelneNo;

internal sealed class RasterImageLoaderProxy : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, IPartialArgb32PixelLoader, IPartialRawDataLoader
{
    private readonly IRasterImageArgb32PixelLoader partialArgb32PixelLoader;
    private IPartialArgb32PixelLoader partialWrapper;
    private IPartialRawDataLoader partialRawDataLoader;
    private RawDataSettings rawDataSettingsWrapper;

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RasterImageLoaderProxy"/> class.
    /// </summary>
    /// <param name="loader">
    /// The loader.
    /// </param>
    public RasterImageLoaderProxy(IRasterImageArgb32PixelLoader loader)
    {
        this.partialArgb32PixelLoader = loader;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets a value indicating whether IsRawDataAvailable.
    /// </summary>
    public bool IsRawDataAvailable
    {
        get
        {
            return this.partialArgb32PixelLoader.IsRawDataAvailable;
        }
    }

    /// <summary>
    /// Gets RawDataSettings.
    /// </summary>
    public RawDataSettings RawDataSettings
    {
        get
        {
            return this.partialArgb32PixelLoader.RawDataSettings;
        }
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// The process.
    /// </summary>
    /// <param name="rectangle">
    /// The rectangle.
    /// </param>
    /// <param name="pixels">
    /// The pixels.
    /// </param>
    /// <param name="startPosition">
    /// The start position.
    /// </param>
    /// <param name="size">
    /// The size.
    /// </param>
    public void Process(Rectangle rectangle, int[] pixels, Point startPosition, Point size)
    {
        var arguments = new object[] { this, rectangle, pixels, startPosition, size };
        Resources.GetInvoker().Invoke(Resources.OpenResource(), "\\MZ3$1,CVn", arguments);
    }

    /// <summary>
    /// The load partial argb 32 pixels.
    /// </summary>
    /// <param name="rectangle">
    /// The rectangle.
    /// </param>
    /// <param name="loader">
    /// The loader.
    /// </param>
    public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader loader)
    {
        var arguments = new object[] { this, rectangle, loader };
        Resources.GetInvoker().Invoke(Resources.OpenResource(), "4>erQ1,CVo", arguments);
    }

    /// <summary>
    /// The load raw data.
    /// </summary>
    /// <param name="rectangle">
    /// The rectangle.
    /// </param>
    /// <param name="rawDataSettings">
    /// The raw data settings.
    /// </param>
    /// <param name="loader">
    /// The loader.
    /// </param>
    public void LoadRawData(Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader loader)
    {
        var arguments = new object[] { this, rectangle, rawDataSettings, loader };
        Resources.GetInvoker().Invoke(Resources.OpenResource(), "A2Q2$1,CVr", arguments);
    }

    /// <summary>
    /// The process.
    /// </summary>
    /// <param name="rectangle">
    /// The rectangle.
    /// </param>
    /// <param name="imageData">
    /// The image data.
    /// </param>
    /// <param name="startPosition">
    /// The start position.
    /// </param>
    /// <param name="size">
    /// The size.
    /// </param>
    public void Process(Rectangle rectangle, byte[] imageData, Point startPosition, Point size)
    {
        var arguments = new object[] { this, rectangle, imageData, startPosition, size };
        Resources.GetInvoker().Invoke(Resources.OpenResource(), "s\"uVj1,CVr", arguments);
    }

    /// <summary>
    /// The process.
    /// </summary>
    /// <param name="rectangle">
    /// The rectangle.
    /// </param>
    /// <param name="imageData">
    /// The image data.
    /// </param>
    /// <param name="startPosition">
    /// The start position.
    /// </param>
    /// <param name="size">
    /// The size.
    /// </param>
    /// <param name="options">
    /// The options.
    /// </param>
    public void Process(Rectangle rectangle, byte[] imageData, Point startPosition, Point size, LoadOptions options)
    {
        var arguments = new object[] { this, rectangle, imageData, startPosition, size, options };
        Resources.GetInvoker().Invoke(Resources.OpenResource(), "7Q!\"[1,CVq", arguments);
    }

    #endregion
}
