using SelneNo;

[Configuration(FormatKind.b)]
internal sealed class RasterImageLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    [Serialized]
    private RasterImage rasterImage;

    /// <summary>Prevents a default instance of this class from being created.</summary>
    [DefaultConstructor]
    private RasterImageLoader()
    {
    }

    /// <summary>
    /// Initializes a new instance of this class.
    /// </summary>
    /// <param name="rasterImage">The raster image.</param>
    public RasterImageLoader(RasterImage rasterImage) => this.rasterImage = rasterImage;

    /// <summary>
    /// Gets a value indicating whether raw data is available.
    /// </summary>
    /// <value><c>true</c> if raw data is available; otherwise, <c>false</c>.</value>
    public bool IsRawDataAvailable => false;

    /// <summary>Gets the raw data settings.</summary>
    [SingleUseAttribute2]
    public RawDataSettings RawDataSettings => throw new System.NotSupportedException();

    /// <summary>Loads the partial pixels.</summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="partialPixelLoader">The partial pixel loader.</param>
    public void ProcessPartialPixels(Rectangle rectangle, IPartialPixelLoader partialPixelLoader)
    {
        Point topLeft = new Point(rectangle.Left, rectangle.Top);
        Point bottomRight = new Point(rectangle.Right, rectangle.Bottom);
        if (rasterImage != null)
        {
            Color[] pixels = rasterImage.LoadPixels(rectangle);
            partialPixelLoader.Process(rectangle, pixels, topLeft, bottomRight);
        }
    }

    /// <summary>
    /// Loads the raw data.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="rawDataSettings">The raw data settings.</param>
    /// <param name="loader">The loader.</param>
    /// <exception cref="T:System.NotSupportedException"></exception>
    public void LoadRawData(Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader loader) => 
        throw new System.NotSupportedException();

    /// <summary>
    /// Loads the partial argb32 pixels.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="partialPixelLoader">The partial pixel loader.</param>
    public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader partialPixelLoader)
    {
        Point topLeft = new Point(rectangle.Left, rectangle.Top);
        Point bottomRight = new Point(rectangle.Right, rectangle.Bottom);
        if (rasterImage != null)
        {
            int[] pixels = rasterImage.LoadArgb32Pixels(rectangle);
            partialPixelLoader.Process(rectangle, pixels, topLeft, bottomRight);
        }
    }
}
