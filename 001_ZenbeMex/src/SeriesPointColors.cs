/// <summary>
/// Per-series state for chart point colors: the series and render context passed at construction, a
/// map from int keys to Color, the current point, a resolved flag and a PointCache. The constructor
/// is private, so instances are created only inside this class.
/// </summary>
internal sealed class SeriesPointColors
{
    private readonly ZenbeMex.Drawing.Charts.ChartSeries series;
    private readonly System.Collections.Generic.Dictionary<int, System.Drawing.Color> pointColors = new System.Collections.Generic.Dictionary<int, System.Drawing.Color>();
    private readonly ChartRenderContext context;
    /// <summary>
    /// Static, so one list is shared by every instance.
    /// </summary>
    private static readonly System.Collections.Generic.List<IPathHolder> pathHolders = new System.Collections.Generic.List<IPathHolder>();
    private ZenbeMex.Drawing.Charts.ChartDataPoint currentPoint;
    private bool isResolved;
    private PointCache pointCache;

    private SeriesPointColors(ZenbeMex.Drawing.Charts.ChartSeries chartSeries, ChartRenderContext renderContext)
    {
        series = chartSeries;
        context = renderContext;
    }
}
