using SelneNo;
using SelneNo.FileFormats.Tiff.FileManagement;

/// <summary>
/// Represents a TIFF data region whose raw data is loaded through a nested image.
/// </summary>
internal sealed class TiffRawDataRegion : TiffReaderBase
{
    private readonly RawDataSettings rawSettingsUsedForLoad;
    private readonly IPartialRawDataLoader loadingImageCallback;
    private JpegRecoveryContext tileData;

    public TiffRawDataRegion(TiffStreamReader stream, long dataStreamOffset, LoadContext itemsInfo, RawDataSettings rawSettingsUsedForLoad, IPartialRawDataLoader loadingImageCallback) :
        base(stream, dataStreamOffset, itemsInfo)
    {
        this.rawSettingsUsedForLoad = rawSettingsUsedForLoad;
        this.loadingImageCallback = loadingImageCallback;
    }

    /// <summary>
    /// Loads raw data.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    public override void LoadPixels(Rectangle rectangle)
    {
        // The nested image is loaded lazily on the first request and reused for all later
        // rectangles.
        if (this.tileData == null)
        {
            this.tileData = JpegRecoveryContext.Load2(this.pageContext, this.streamReader, this.bcbe);
        }

        // The raw data is read from the nested image using the settings and callback given at
        // construction.
        this.tileData.GetImage().LoadRawData(rectangle, this.rawSettingsUsedForLoad, this.loadingImageCallback);
    }

    /// <summary>
    /// Gets the number of bytes per pixel.
    /// </summary>
    public override ulong GetTotalSize()
    {
        // The size is always 4, whatever rectangle is requested.
        return 4;
    }

    /// <summary>
    /// Releases the managed resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        // The nested image is disposed and cleared, so a second release does nothing.
        if (this.tileData != null)
        {
            this.tileData.Dispose();
            this.tileData = null;
        }

        base.ReleaseManagedResources();
    }
}
