/// <summary>
/// TIFF raster writer that passes options and size to its base and also keeps the requested width
/// and height; the constructor does not set the byte order.
/// </summary>
internal sealed class TiffExporter : RasterWriterBase
{
    private readonly int m_requestedWIdth;
    private readonly int m_requestedHeight;
    private TiffByteOrder m_byteOrder;

    public TiffExporter(Aspose.PSD.ImageOptions.TiffOptions options, int width, int height)
        : base(options, width, height)
    {
        m_requestedWIdth = width;
        m_requestedHeight = height;
    }
}
