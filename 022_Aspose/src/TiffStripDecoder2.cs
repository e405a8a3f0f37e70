/// <summary>
/// Holds the state for decoding a TIFF image strip by strip. The constructor reads the strip
/// offsets, rows per strip, width, height and photometric interpretation from the load context
/// once, and keeps the context, the stream reader, a caller-supplied buffer and the pixel loader.
/// The nested loader moves every rectangle and point it receives by a fixed offset before passing
/// them to an inner loader, so pixels described in local coordinates reach that loader in shifted
/// coordinates.
/// </summary>
internal sealed class TiffStripDecoder2 : CodecBase, IPixelRegion, IPartialPixelSource {
    private readonly Aspose.PSD.IPartialArgb32PixelLoader loader;
    private readonly Aspose.PSD.FileFormats.Tiff.FileManagement.TiffStreamReader reader;
    private readonly uint[] stripOffsets;
    private readonly byte[] buffer;
    private readonly Aspose.PSD.FileFormats.Tiff.Enums.TiffPhotometrics photometric;
    private readonly int rowsPerStrip;
    private readonly int width;
    private readonly int height;
    private readonly TiffLoadContext context;
    public TiffStripDecoder2(TiffLoadContext context, Aspose.PSD.FileFormats.Tiff.FileManagement.TiffStreamReader reader, Aspose.PSD.IPartialArgb32PixelLoader loader, byte[] buffer) {
        this.reader = reader;
        this.loader = loader;
        this.buffer = buffer;
        stripOffsets = context.GetStripOffsets();
        rowsPerStrip = context.GetRowsPerStrip();
        width = context.GetWidth();
        height = context.GetHeight();
        photometric = context.GetOptions().Photometric;
        this.context = context;
    }
    private sealed class RectangleOffsetLoader : Aspose.PSD.IPartialArgb32PixelLoader {
        private readonly Aspose.PSD.Point offset;
        private readonly Aspose.PSD.IPartialArgb32PixelLoader inner;
        public RectangleOffsetLoader(Aspose.PSD.Point offset, Aspose.PSD.IPartialArgb32PixelLoader inner) {
            this.offset = offset;
            this.inner = inner;
        }
        /// <summary>
        /// With offset (100,50), a 64x16 rectangle at (0,0) is forwarded at (100,50), and start and
        /// end move by the same amount; the pixel array itself is passed on unchanged.
        /// </summary>
        public void Process(Aspose.PSD.Rectangle pixelsRectangle, int[] pixels, Aspose.PSD.Point start, Aspose.PSD.Point end) {
            pixelsRectangle.Offset(offset);
            start.Offset(offset);
            end.Offset(offset);
            inner.Process(pixelsRectangle, pixels, start, end);
        }
    }
}
