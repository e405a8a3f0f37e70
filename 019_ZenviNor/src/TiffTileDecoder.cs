/*
 * Sets up tile-wise decoding of a TIFF image over a rectangle. It takes rows per strip from the
 * decoder and builds a strip reader from the stream, the directory, the image height and that row
 * count. On release it evicts itself from its data cache before running the base cleanup.
 */
using ZenviNor.FileFormats.Tiff.FileManagement;

internal sealed class TiffTileDecoder : TiffRasterDecoder
{
    private readonly TiffDecoderBase decoder;

    private readonly ZenviNor.Rectangle bounds;

    private readonly TiffStripReader2 stripReader;

    private readonly int rowsPerStrip;

    private readonly int bytesPerRow;

    private IByteTransformer transformer;

    private byte[] buffer;

    private int bufferOffset;

    private bool isInitialized;

    private int currentStrip;

    private StripDecompressor decompressor;

    public TiffTileDecoder(TiffDecoderBase a, TiffStreamReader b, RenderOptions6 c, IRenderOptions2 g, ZenviNor.Rectangle i)
        : base(b, c, g, a)
    {
        decoder = a;
        bounds = i;
        rowsPerStrip = a.GetRowsPerStrip();
        int bitsPerPixel = GetLayerSettings().BitsPerPixel;
        // Rounds the bit count up to whole bytes: a width of 10 at 1 bit per pixel gives (10 + 7)
        // / 8 = 2.
        bytesPerRow = (a.GetImageWidth() * bitsPerPixel + 7) / 8;
        stripReader = new TiffStripReader2(b, a.GetDirectory(), a.GetImageHeight(), rowsPerStrip);
    }

    protected override void ReleaseManagedResources()
    {
        GetData().Evict(this);
        base.ReleaseManagedResources();
    }
}
