/// <summary>
/// Before each region it tells the JPEG pixel loader whether the region fails to contain Bounds,
/// then runs the base processing once, or GetLoadedCount times when clipping is needed and the
/// region contains Bounds, resetting processed rows between passes.
/// </summary>
internal sealed class RepeatingRasterFilter : PartialPixelLoaderWrapper
{
    private readonly JpegPixelLoader pixelLoader;

    public RepeatingRasterFilter(SelneNo.RasterImage a, SelneNo.Rectangle b, JpegPixelLoader c, SelneNo.ImageOptionsBase g)
        : base(a, b, c, g, true, 1)
    {
        pixelLoader = c;
    }

    protected override void ProcessRegion(SelneNo.Rectangle a, int[] b)
    {
        bool c = a.Contains(Bounds);
        pixelLoader.SetComplete(!c);
        int num = ((NeedsClipping && c) ? pixelLoader.GetLoadedCount() : 1);
        for (int i = 0; i < num; i++)
        {
            base.ProcessRegion(a, b);
            if (i < num - 1)
            {
                SetProcessedRows(0);
            }
        }
    }
}
