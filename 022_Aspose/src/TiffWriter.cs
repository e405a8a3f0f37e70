/*
 * Writes TIFF raster rows through an LZW encoder. The first WriteInt32Rows or WriteByteRows call
 * creates both the scanline writer and the row sink that feeds the encoder. Later calls of either
 * kind reuse them until ReleaseResources disposes the writer. Tile height and the other settings
 * must be set before the first write, because the encoder is built from tileHeight at that point.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.ImageOptions;

/// <summary>
/// Writes TIFF raster data through an LZW encoder.
/// </summary>
internal sealed partial class TiffWriter : TiffWriterFactory
{
    private TiffRowSink rowSink;
    private int tileWidth;
    private int tileHeight;
    private bool usePredictor;
    private TiffPredictor predictor;
    private int compressionLevel;
    private int stripCount;
    private TiffWriterFactory.ScanlineWriter scanlineWriter;

    public TiffWriter(TiffOptions options, int width, int height)
        : base(options, width, height)
    {
    }

    public int GetTileWidth()
    {
        return tileWidth;
    }

    public void SetTileWidth(int value)
    {
        tileWidth = value;
    }

    public int GetTileHeight()
    {
        return tileHeight;
    }

    public void SetTileHeight(int value)
    {
        tileHeight = value;
    }

    public bool GetUsePredictor()
    {
        return usePredictor;
    }

    public void SetUsePredictor(bool value)
    {
        usePredictor = value;
    }

    public TiffPredictor GetPredictor()
    {
        return predictor;
    }

    public void SetPredictor(TiffPredictor value)
    {
        predictor = value;
    }

    public int GetCompressionLevel()
    {
        return compressionLevel;
    }

    public void SetCompressionLevel(int value)
    {
        compressionLevel = value;
    }

    public int GetStripCount()
    {
        return stripCount;
    }

    public void SetStripCount(int value)
    {
        stripCount = value;
    }

    public override void WriteInt32Rows(int[] data, Rectangle bounds, IPageFlusher output)
    {
        // The writer is created lazily; whichever write method runs first decides between the
        // plain and the separated writer.
        if (scanlineWriter == null)
        {
            scanlineWriter = TiffWriterFactory.CreateWriter(asny(), asnx(), zhs(), zhv(), Options());

            // tileHeight is read only here, so changing it after the first write has no effect on
            // the encoder.
            LzwEncoder encoder = new LzwEncoder(output, tileHeight);
            encoder.alok();
            rowSink = new TiffRowSink(encoder, zhs(), zhv());
        }

        scanlineWriter.xbs(data, rowSink);
    }

    public override void WriteByteRows(byte[] data, Rectangle bounds, IPageFlusher output, RawDataSettings settings)
    {
        if (scanlineWriter == null)
        {
            scanlineWriter = TiffWriterFactory.CreateSeparatedWriter(asny(), asnx(), zhs(), zhv(), settings, Options());

            LzwEncoder encoder = new LzwEncoder(output, tileHeight);
            encoder.alok();
            rowSink = new TiffRowSink(encoder, zhs(), zhv());
        }

        scanlineWriter.xbs(data, rowSink);
    }

    protected override void ReleaseResources()
    {
        if (scanlineWriter != null)
        {
            // Clearing the reference means a later write would build a new writer and encoder.
            scanlineWriter.Dispose();
            scanlineWriter = null;
        }
        base.ReleaseResources();
    }

    private sealed partial class TiffRowSink : IPageFlusher, IOffsetWriter, IClosable
    {
        private readonly LzwEncoder encoder;
        private int current;
        private int row;
        private int column;
        private readonly int depth;
        private readonly int width;

        public TiffRowSink(LzwEncoder encoder, int width, int depth)
        {
            this.depth = depth;
            this.encoder = encoder;
            this.width = width;
            // Close() runs right after the fields are stored, so the sink starts from the state
            // Close() leaves.
            Close();
        }
    }
}
