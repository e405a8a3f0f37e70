/*
 * Wraps a chart series as a document operation whose initial name is the series name. ApplyName
 * writes a new name back to the wrapped series, so swapping the series through the Series setter
 * redirects later renames.
 */
using ZenbeMex.Drawing.Charts;

/// <summary>
/// Container for series name data supplied from the chart.
/// </summary>
internal sealed class ChartSeriesWrapper : DocumentOperationBase
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ChartSeries series;

    internal ChartSeriesWrapper(ZenbeMex.Document d, ChartSeries e) : base(d, e.Name)
    {
        series = e;
    }

    protected override void ApplyName(string d)
    {
        series.Name = d;
    }

    internal override SdtType2 Kind()
    {
        return SdtType2.ConditionalDirect;
    }

    internal ChartSeries Series() { return series; }
    internal void Series(ChartSeries d) { series = d; }
}
