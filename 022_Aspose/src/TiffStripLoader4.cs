/*
 * Prepares strip-based TIFF raw data loading. The constructor caches the loader's bit depth and
 * scanline length and creates a TiffStripReader over the stream.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

internal sealed class TiffStripLoader4 : TiffRawDataLoaderBase
{
    private readonly TiffImageLoaderBase imageLoader;
    private readonly Rectangle visibleBounds;
    private readonly TiffStripReader stripReader;

    private readonly int bitsPerPixel;
    private readonly int scanlineLength;
    private IByteFilter byteFilter;

    private byte[] lastRow;
    private int lastRowIndex;
    private bool hasLastRow;

    private int nextRowIndex;

    private IStateMachine2 stateMachine;

    public TiffStripLoader4(TiffImageLoaderBase imageLoader, TiffStreamReader streamReader, RawDataSettings rawDataSettings,
        IPartialRawDataLoader partialRawDataLoader, Rectangle visibleClipBounds)
        : base(streamReader, rawDataSettings, partialRawDataLoader, imageLoader)
    {
        this.imageLoader = imageLoader;
        visibleBounds = visibleClipBounds;
        this.bitsPerPixel = imageLoader.zhv();
        int scanLinePadding = lrk().yxv;
        // Bits per line are rounded up to whole bytes: a product of 13 from asnx() and yxv gives
        // (13+7)>>3 = 2.
        scanlineLength = (this.imageLoader.asnx() * scanLinePadding + 7) >> 3;
        stripReader = new TiffStripReader(streamReader, imageLoader.asny(), imageLoader.zhs(), this.bitsPerPixel);
    }

    protected override void ReleaseManagedResources()
    {
        // Hands this loader to hfg().aqzt before the base releases its own resources.
        this.hfg().aqzt(this);

        base.ReleaseManagedResources();
    }
}
