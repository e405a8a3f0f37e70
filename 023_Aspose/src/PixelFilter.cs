/// <summary>
/// Passes scanline regions to a region mapper. Initialize keeps the given mapper unless
/// NoOpPredicates.Reject(source) is true, in which case an IntTileWriter wrapping it is used.
/// Buffers hold c() times t() ints per region. MapRegion ignores start and end and hands the region
/// to ProcessRow, while E2iFB passes it to the mapper with its location and bottom-right. ZqiFd
/// returns 0 when the mapper is not a Zq.
/// </summary>
internal class PixelFilter : ScanlineFilterBase<int[]>, IRegionMapper, Zq
{
    private IRegionMapper mapper;

    public PixelFilter(ImageSource2 source, ImageRegion region, IRegionMapper mapper, DirectoryBase directory, bool option = false, int margin = 0)
        : base(source, region, directory, option, margin)
    {
        Initialize(source, region, mapper, directory);
    }

    public void MapRegion(ImageRegion region, int[] pixels, Extent start, Extent end)
    {
        ProcessRow(region, pixels);
    }

    public long ZqiFd(long value)
    {
        Zq sizeProvider = mapper as Zq;
        if (sizeProvider == null)
        {
            return 0L;
        }

        return sizeProvider.ZqiFd(value);
    }

    protected override void Release()
    {
        ProcessRemainder();
        // Any IntTileWriter mapper is disposed here, including one passed in directly, and only
        // after ProcessRemainder has run with it still in place.
        IntTileWriter writer = mapper as IntTileWriter;
        if (writer != null)
        {
            writer.Dispose();
            mapper = null;
        }

        base.Release();
    }

    private void Initialize(ImageSource2 source, ImageRegion region, IRegionMapper target, DirectoryBase directory)
    {
        if (NoOpPredicates.Reject((BindingSource)source))
        {
            mapper = new IntTileWriter(source, region, target, directory);
            return;
        }

        mapper = target;
    }

    protected override void E2iFB(ImageRegion region, int[] pixels)
    {
        mapper.MapRegion(region, pixels, region.GetLocation(), region.GetBottomRight());
    }

    protected override int[] E2iFm(ImageRegion region)
    {
        return new int[region.c() * region.t()];
    }
}
