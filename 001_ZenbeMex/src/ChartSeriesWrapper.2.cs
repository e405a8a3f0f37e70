/// <summary>
/// Wraps a chart series as a document item. The base is built with the series name, so a null
/// series throws NullReferenceException. SetSeriesName writes renames back to the series, Kind
/// reports ChartSeries, and SetSeries replaces the wrapped series without touching the name already
/// given to the base.
/// </summary>
internal sealed class ChartSeriesWrapper : DocumentItemBase
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ZenbeMex.Drawing.Charts.ChartSeries series;
    internal ChartSeriesWrapper(ZenbeMex.Document document, ZenbeMex.Drawing.Charts.ChartSeries series) : base(document, series.Name)
    {
        this.series = series;
    }
    protected override void SetSeriesName(string name)
    {
        series.Name = name;
    }
    internal override NodeKind10 Kind()
    {
        return NodeKind10.ChartSeries;
    }
    internal ZenbeMex.Drawing.Charts.ChartSeries GetSeries()
    {
        return series;
    }
    internal void SetSeries(ZenbeMex.Drawing.Charts.ChartSeries value)
    {
        series = value;
    }
}
