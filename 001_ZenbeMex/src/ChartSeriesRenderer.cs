/*
 * Draws a scatter chart group: each visible series that has values gets the series style, its data
 * points and missing-point counts are adjusted by ChartGeometry, turned into render points and
 * drawn as markers, then the whole graph is drawn once.
 */
using System.Drawing;
using ZenbeMex.Drawing.Charts;

internal sealed class ChartSeriesRenderer : ChartRendererBase
{
    private readonly ScatterChartSeries series;

    public ChartSeriesRenderer(ChartGroup d) : base(d)
    {
        // Throws InvalidCastException if the group is not a ScatterChartSeries.
        series = (ScatterChartSeries)d;
    }

    protected override void RenderSeries(IShapePath d, RenderOptions e)
    {
        foreach (ChartSeries x in series.GetSeries())
        {
            if (!x.GetFormat().IsHidden() && x.GetFormat().GetValues().HasItems())
            {
                GetSeriesStyle().Apply(d, e);
                PointF[] y = d.GetDataPoints(x, false);
                int[] @as = d.GetMissingDataPointCount(x);
                ChartGeometry.TouchValueArrays(ChartGeometry.TouchValueArrays(y, @as), e, x, false, series.ShowsValues(), series.IsLineVisible());
                SeriesPoints[] by = SeriesPoints.TransformToRenderPoints(GetRenderContext(), x, y);
                RenderTrueSeriesMarkers(by);
            }
        }

        // Runs after the loop, even when every series was skipped.
        ChartRenderUtil.DrawGraph(series, d, e);
    }

    protected override DataPointResult CreateDataPoint(int d, ChartDataPoint e, SeriesPointArgs rt, RenderOptions px)
    {
        return DataPointFactory.CreateBorder(true, series.ShowsValues(), d, e, rt.GetSolidLineProperties(), rt.GetCustomLineProperties(), px);
    }
}
