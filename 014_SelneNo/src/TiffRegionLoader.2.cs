/// <summary>
/// Loads a TIFF region as 32-bit pixels. The constructor builds a strip reader, seeks it to the
/// area's top row and creates a codec as PixelSource. ProcessRegion decodes the whole area once
/// through come, then RectangleTiler hands sub-rectangles to RegionCopyLoader, which copies each
/// out of that buffer for the caller's loader.
/// </summary>
internal class TiffRegionLoader : IRectangleStatistics, IPixelSource, IDisposableRaster {
    protected readonly SelneNo.IPartialArgb32PixelLoader PixelLoader;
    protected readonly RegionLoaderBase PixelSource;
    private readonly SelneNo.LoadOptions loadOptions;
    private MemoryTracker tag;
    public TiffRegionLoader(TiffRasterLoader raster, SelneNo.FileFormats.Tiff.FileManagement.TiffStreamReader reader, SelneNo.IPartialArgb32PixelLoader loader, SelneNo.Rectangle area) {
        PixelLoader = loader;
        int blockHeight = raster.GetBlockHeight();
        TiffStripReader stripReader = new TiffStripReader(reader, raster.Options, raster.Height, raster.DataOffsets, raster.DataByteCounts, blockHeight);
        int startPosition = stripReader.Seek(area.Y);
        // The last argument is true for every photometric except MinIsBlack.
        IBitState bitState = new PatternScanline(area, raster.Width, startPosition, !(raster.Options.Photometric == SelneNo.FileFormats.Tiff.Enums.TiffPhotometrics.MinIsBlack));
        // ProcessRegion casts these options to IProgressSource, so they must implement it.
        loadOptions = raster.czwh();
        PixelSource = TiffCodecFactory.CreateCodec(raster, stripReader, area, bitState);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public MemoryTracker GetTag() {
        return tag;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetTag(MemoryTracker value) {
        tag = value;
    }
    public virtual void ProcessRegion(SelneNo.Rectangle area) {
        TiffRegionLoader.RegionCopyLoader copyLoader = new TiffRegionLoader.RegionCopyLoader(PixelSource.come(area), PixelLoader, area);
        RectangleTiler.ProcessRegion(area, copyLoader, (IProgressSource)loadOptions);
    }
    public ulong GetRectangleSize(SelneNo.Rectangle area) {
        // Estimated as height × width × 16 bytes; for example, a 10-wide, 20-high area gives 3200.
        return (ulong)area.Height * GetRectangleOffset(area);
    }
    public ulong GetRectangleOffset(SelneNo.Rectangle area) {
        return (ulong)area.Width * GetTotalSize();
    }
    public ulong GetTotalSize() {
        return 16ul;
    }
    private sealed class RegionCopyLoader : IPixelSource {
        private readonly SelneNo.IPartialArgb32PixelLoader loader;
        private readonly int[] pixels;
        private readonly SelneNo.Rectangle bounds;
        public RegionCopyLoader(int[] pixels, SelneNo.IPartialArgb32PixelLoader loader, SelneNo.Rectangle bounds) {
            this.loader = loader;
            this.pixels = pixels;
            this.bounds = bounds;
        }
        public void ProcessRegion(SelneNo.Rectangle area) {
            // When the tile equals the whole decoded area, the buffer is passed on without
            // copying.
            if (area == bounds) {
                loader.Process(area, pixels, area.Location, new SelneNo.Point(area.Right, area.Bottom));
                return;
            }
            int width = area.Width;
            int height = area.Height;
            int count = width * height;
            int[] buffer = new int[count];
            // row and column are the tile's offsets inside the decoded area, whose rows are
            // bounds.Width pixels long.
            int row = area.Top - bounds.Top;
            int stride = bounds.Width;
            // A full-width tile is one contiguous run and needs a single copy; for example, bounds
            // 100 wide and a tile from row 5 with 3 rows copies 300 values starting at 500.
            if (area.Left == bounds.Left && area.Right == bounds.Right) {
                System.Array.Copy(pixels, row * stride, buffer, 0, count);
            } else {
                int column = area.Left - bounds.Left;
                // Otherwise each row is copied separately, starting at row × stride + column.
                for (int i = 0; i < height; i++) {
                    int offset = row++ * stride + column;
                    System.Array.Copy(pixels, offset, buffer, i * width, width);
                }
            }
            loader.Process(area, buffer, area.Location, new SelneNo.Point(area.Right, area.Bottom));
        }
    }
}
