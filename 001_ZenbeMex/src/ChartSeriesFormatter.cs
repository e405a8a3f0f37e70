/*
 * Holds a chart series with its context, plus per-instance formatting state: a data point, a
 * formatted flag, a label builder and int-keyed colors. The constructor is private, so only code
 * inside the class can create instances.
 */
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex.Drawing.Charts;

internal sealed class ChartSeriesFormatter
{
    /// <summary>
    /// Static, so one list is shared by every instance.
    /// </summary>
    static readonly List<IParagraphLayout> layouts = new List<IParagraphLayout>();


    readonly ZenbeMex.Drawing.Charts.ChartSeries series;


    readonly SeriesContext context;


    ChartDataPoint dataPoint;


    bool isFormatted;


    SeriesLabelBuilder labelBuilder;


    readonly Dictionary<int, System.Drawing.Color> pointColors = new Dictionary<int, System.Drawing.Color>();

    private ChartSeriesFormatter(ZenbeMex.Drawing.Charts.ChartSeries d, SeriesContext e)
    {
        series = d;
        context = e;
        return;
    }
}
