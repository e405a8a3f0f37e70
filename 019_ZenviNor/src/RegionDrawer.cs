internal sealed class RegionDrawer : IRegionFiller
{
    private readonly RasterCanvas _canvas;

    public RegionDrawer(RasterCanvas canvas)
    {
        _canvas = canvas;
    }

    /// <summary>
    /// Only the bounds and data are passed to the canvas; start and end are ignored.
    /// </summary>
    public void FillRegion(ZenviNor.Rectangle bounds, int[] data, ZenviNor.Point start, ZenviNor.Point end)
    {
        _canvas.Layout(bounds, data);
    }
}
