/// <summary>
/// Tiff raster buffer that hands pixel rows to a JpegTiffEncoder, created on the first ProcessRows
/// call from the stored size, that call's processor, and the buffer's options and metadata. Later
/// calls reuse the encoder. ReleaseResources disposes and clears it before base cleanup, so any
/// later ProcessRows creates a fresh encoder.
/// </summary>
[Configuration((FormatKind)1)]
internal sealed class TiffTileBuffer : TiffBufferedRaster
{
    [Serialized]
    private int width;

    [Serialized]
    private int height;

    [Serialized]
    private JpegTiffEncoder encoder;

    public TiffTileBuffer(SelneNo.ImageOptions.TiffOptions options, int width, int height) : base(options, width, height)
    {
        this.width = width;
        this.height = height;
    }

    [DefaultConstructor]
    protected TiffTileBuffer()
    {
    }

    public override void ProcessRows(int[] pixels, SelneNo.Rectangle area, SelneNo.IAdvancedBufferProcessor processor)
    {
        if (encoder == null)
        {
            encoder = new JpegTiffEncoder(width, height, processor, Options, this, Metadata);
        }
        encoder.WritePixels(pixels, area);
    }

    protected override void ReleaseResources()
    {
        if (encoder != null)
        {
            encoder.Dispose();
            encoder = null;
        }
        base.ReleaseResources();
    }
}
