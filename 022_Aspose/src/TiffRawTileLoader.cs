internal sealed class TiffRawTileLoader : TiffJpegTileDecoder
{
    /// <summary>
    /// The raw data settings.
    /// </summary>
    private readonly Aspose.PSD.RawDataSettings settings;

    /// <summary>
    /// The partial raw data loader.
    /// </summary>
    private readonly Aspose.PSD.IPartialRawDataLoader rawDataLoader;

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffRawTileLoader"/> class.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <param name="headerOffset">The header offset.</param>
    /// <param name="metadata">The metadata.</param>
    /// <param name="settings">The settings.</param>
    /// <param name="rawDataLoader">The raw data loader.</param>
    public TiffRawTileLoader(Aspose.PSD.FileFormats.Tiff.FileManagement.TiffStreamReader reader, long headerOffset, ITiffMetadata metadata,
                             Aspose.PSD.RawDataSettings settings, Aspose.PSD.IPartialRawDataLoader rawDataLoader)
        : base(reader, headerOffset, metadata)
    {
        this.settings = settings;
        this.rawDataLoader = rawDataLoader;
    }

    /// <summary>
    /// Loads the raw data.
    /// </summary>
    /// <param name="loader">The loader.</param>
    /// <param name="imageArea">The image area.</param>
    protected override void RenderTile(JpegRawDataLoader loader, Aspose.PSD.Rectangle imageArea)
    {
        loader.LoadRawData(imageArea, settings, rawDataLoader);
    }
}
