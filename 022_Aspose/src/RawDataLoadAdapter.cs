using Aspose.PSD;

/// <summary>
/// <see cref="IPartialRawDataLoader"/> proxy
/// </summary>
internal sealed class RawDataLoadAdapter : IRegionSetter
{
    private readonly IRasterImageArgb32PixelLoader _rasterImage;
    private readonly IPartialRawDataLoader _rawDataloader;
    private readonly RawDataSettings _rawDataSettings;

    /// <summary>
    /// Initializes a new instance of the <see cref="RawDataLoadAdapter"/> class.
    /// </summary>
    /// <param name="rasterImage">The raster image.</param>
    /// <param name="rawDataloader">The raw dataloader.</param>
    /// <param name="rawDataSettings">The raw data settings.</param>
    public RawDataLoadAdapter(IRasterImageArgb32PixelLoader rasterImage, IPartialRawDataLoader rawDataloader,
        RawDataSettings rawDataSettings)
    {
        _rasterImage = rasterImage;
        _rawDataloader = rawDataloader;
        _rawDataSettings = rawDataSettings;
    }

    /// <summary>
    /// Loads the raw data of the rectangle.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    public void SetRegion(Rectangle rectangle)
    {
        _rasterImage.LoadRawData(rectangle, _rawDataSettings, _rawDataloader);
    }
}
