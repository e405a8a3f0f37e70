using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

/// <summary>
/// Tile reader for partial loading.
/// </summary>
internal sealed class TiffArgbTileLoader : TiffImageReaderBase
{
    /// <summary>
    /// Loads tile pixels through an embedded JPEG reader and passes them straight to the partial
    /// loader.
    /// </summary>
    private readonly IPartialArgb32PixelLoader _partialArgb32PixelLoader;
    private EmbeddedJpegLoader reader;

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffArgbTileLoader"/> class.
    /// </summary>
    /// <param name="streamReader">The stream reader.</param>
    /// <param name="partialArgb32PixelLoader">The partial pixel loader.</param>
    /// <param name="headerOffset">The header offset.</param>
    /// <param name="metadata">The metadata.</param>
    public TiffArgbTileLoader(TiffStreamReader streamReader, IPartialArgb32PixelLoader partialArgb32PixelLoader, long headerOffset, ITiffMetadata metadata)
        : base(streamReader, headerOffset, metadata)
    {
        _partialArgb32PixelLoader = partialArgb32PixelLoader;
    }

    /// <summary>
    /// Processes the specified region of the Tiff file data.
    /// </summary>
    /// <param name="rect">The region.</param>
    public override void SetRegion(Rectangle rect)
    {
        // The reader is opened lazily on the first region and reused for later regions until
        // disposal.
        if (this.reader == null)
        {
            this.reader = EmbeddedJpegLoader.Open(image, base.reader, streamOffset);
        }

        int[] pixels = this.reader.Image().LoadArgb32Pixels(rect);
        // The end point is exclusive, at Right and Bottom.
        this._partialArgb32PixelLoader.Process(rect, pixels, new Point(rect.X, rect.Y), new Point(rect.Right, rect.Bottom));
    }

    /// <summary>
    /// Gets the number of required bytes.
    /// </summary>
    public override ulong GetRequiredBytes()
    {
        // Always asks for four bytes, whatever the region.
        return 4;
    }

    /// <summary>
    /// Disposes underline resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        if (this.reader != null)
        {
            this.reader.Dispose();
            this.reader = null;
        }
        base.ReleaseManagedResources();
    }
}
