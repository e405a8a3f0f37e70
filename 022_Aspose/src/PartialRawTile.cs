/// <summary>
/// Tile reader that forwards each requested region's raw pixel data from a JPEG embedded in the
/// TIFF stream at the reader offset, passing along the given settings and loader. The JPEG loader
/// is opened on the first SetRegion call, reused afterwards, and disposed with the reader.
/// </summary>
internal sealed class PartialRawTile : TiffImageReaderBase
{
    private readonly global::Aspose.PSD.RawDataSettings rawDataSettings;
    private readonly global::Aspose.PSD.IPartialRawDataLoader rawDataLoader;
    private EmbeddedJpegLoader jpegLoader;

    public PartialRawTile(global::Aspose.PSD.FileFormats.Tiff.FileManagement.TiffStreamReader tiffReader, long offset, ITiffMetadata metadata, global::Aspose.PSD.RawDataSettings settings, global::Aspose.PSD.IPartialRawDataLoader loader)
        : base(tiffReader, offset, metadata)
    {
        rawDataSettings = settings;
        rawDataLoader = loader;
    }

    public override void SetRegion(global::Aspose.PSD.Rectangle region)
    {
        if (jpegLoader == null)
        {
            jpegLoader = EmbeddedJpegLoader.Open(image, reader, streamOffset);
        }
        jpegLoader.Image().LoadRawData(region, rawDataSettings, rawDataLoader);
    }

    public override ulong GetRequiredBytes()
    {
        return 4;
    }

    protected override void ReleaseManagedResources()
    {
        if (jpegLoader != null)
        {
            jpegLoader.Dispose();
            // Cleared after disposal so that a repeated release does not dispose it twice.
            jpegLoader = null;
        }
        base.ReleaseManagedResources();
    }
}
