using Aspose.PSD;
using Aspose.PSD.ImageOptions;

/// <summary>
/// Writes image rows through a scanline writer created by the TIFF writer factory.
/// </summary>
internal sealed partial class TiffRowWriter : TiffWriterFactory
{
    /// <summary>
    /// The scanline writer.
    /// </summary>
    private TiffWriterFactory.ScanlineWriter packbits;

    /// <summary>
    /// The row sink.
    /// </summary>
    private TiffRowWriter.TiffRowSink packbitsWriter;

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffRowWriter" /> class.
    /// </summary>
    /// <param name="tiffOptions">The TiffOptions.</param>
    /// <param name="width">The image width.</param>
    /// <param name="height">The image height.</param>
    public TiffRowWriter(TiffOptions tiffOptions, int width, int height)
        : base(tiffOptions, width, height)
    {
    }

    /// <summary>
    /// Writes the rows of the specified tile.
    /// </summary>
    /// <param name="tile">The tile.</param>
    /// <param name="area">The tile area.</param>
    /// <param name="writer">The target flusher.</param>
    public override void WriteInt32Rows(int[] tile, Rectangle area, IPageFlusher writer)
    {
        // The scanline writer is created lazily on the first call, so its options, size and bit
        // depth are read only once and later changes to them are not seen.
        if (packbits == null)
        {
            packbits = TiffWriterFactory.CreateWriter(this.GetTiffOptions(), this.GetWidth(), this.GetHeight(), this.GetBitsPerPixel(), this.Options());
        }

        // A null tile creates the writer but writes nothing.
        if (tile != null)
        {
            // A new sink is made for every tile so that the rows go to the flusher passed with
            // that tile.
            packbitsWriter = new TiffRowSink(writer);
            packbits.WriteRows(tile, packbitsWriter);
        }
    }

    /// <summary>
    /// Releases the resources allocated at runtime.
    /// </summary>
    protected override void ReleaseResources()
    {
        // Disposing and clearing the writer makes a second release do nothing, and a later write
        // would create a new writer.
        if (packbits != null)
        {
            packbits.Dispose();
            packbits = null;
        }

        // The base resources are released only after the scanline writer, which was built from the
        // base options.
        base.ReleaseResources();
    }

    /// <summary>
    /// The sink that forwards the written rows to the original flusher.
    /// </summary>
    private sealed partial class TiffRowSink : IPageFlusher, IOffsetWriter, IClosable
    {
        /// <summary>
        /// The original flusher.
        /// </summary>
        private readonly IPageFlusher originalWriter;

        public TiffRowSink(IPageFlusher writer)
        {
            originalWriter = writer;
            // Close is called at once when the sink is built, before any row has been forwarded.
            Close();
        }
    }
}
