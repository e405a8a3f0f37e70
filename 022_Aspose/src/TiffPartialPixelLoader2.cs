internal partial class TiffPartialPixelLoader2 : IBufferEstimator, IRegionSetter, IInfoHolder
{
    protected readonly Aspose.PSD.IPartialArgb32PixelLoader pixelLoader;
    protected readonly RowDecoderBase rowLayout;
    private readonly Aspose.PSD.LoadOptions loadOptions;
    private BlockKind options;
    public TiffPartialPixelLoader2(TiffPixelLoader loader, Aspose.PSD.FileFormats.Tiff.FileManagement.TiffStreamReader streamReader, Aspose.PSD.IPartialArgb32PixelLoader targetLoader, Aspose.PSD.Rectangle area)
    {
        pixelLoader = targetLoader;
        // The strip count, together with the loader's layout values, sets up the strip reader that
        // the codec reads through.
        int stripCount = loader.zhv();
        TiffStripReader stripReader = new TiffStripReader(streamReader, loader.asny(), loader.zhs(), loader.asoa(), loader.asoc(), stripCount);
        // Locates the strip offset for the area's top row first, because the scan iterator starts
        // from it.
        int stripOffset = stripReader.SeekStripOffset(area.Y);
        // The last argument is true for every photometric interpretation except MinIsBlack.
        IRangeSetter iterator = new RectangleScanIterator(area, loader.asnx(), stripOffset, !(loader.asny().Photometric == Aspose.PSD.FileFormats.Tiff.Enums.TiffPhotometrics.MinIsBlack));
        loadOptions = loader.GetLoadOptions();
        // The codec walks the area with the iterator and pulls data through the strip reader.
        rowLayout = TiffCodecFactory.CreateCodec(loader, stripReader, area, iterator);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public BlockKind Options()
    {
        return options;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void Options(BlockKind value)
    {
        options = value;
    }

    public virtual void SetRegion(Aspose.PSD.Rectangle area)
    {
        // Decodes the requested area into ARGB pixels through the codec, then wraps them with the
        // target loader and area in a PixelBuffer.
        int[] pixels = rowLayout.smr(area);
        TiffPartialPixelLoader2.PixelBuffer buffer = new TiffPartialPixelLoader2.PixelBuffer(pixels, pixelLoader, area);
        // PixelPipeline.gry is handed the area, the buffer and the load options, cast to
        // IProgressReporter as the progress reporter.
        PixelPipeline.gry(area, (IRegionSetter)buffer, (IProgressReporter)loadOptions);
    }

    public ulong EstimateBytes(Aspose.PSD.Rectangle area)
    {
        // Example: a 100x50 area at 16 bytes per pixel gives 1600 bytes per row and 80000 in all;
        // ulong keeps large areas from overflowing int.
        return (ulong)area.Height * EstimateStride(area);
    }

    public ulong EstimateStride(Aspose.PSD.Rectangle area)
    {
        return (ulong)area.Width * GetRequiredBytes();
    }

    public ulong GetRequiredBytes()
    {
        // A fixed 16 bytes per pixel, whatever the image's actual sample format.
        return 16ul;
    }

    private sealed partial class PixelBuffer : IRegionSetter
    {
        private readonly Aspose.PSD.IPartialArgb32PixelLoader loader;
        private readonly int[] pixels;
        private readonly Aspose.PSD.Rectangle area;
        /// <summary>
        /// Keeps the decoded pixels together with the area and target loader they belong to.
        /// </summary>
        public PixelBuffer(int[] pixels, Aspose.PSD.IPartialArgb32PixelLoader loader, Aspose.PSD.Rectangle area)
        {
            this.loader = loader;
            this.pixels = pixels;
            this.area = area;
        }
    }
}
