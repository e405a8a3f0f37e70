internal sealed class DoughnutChartSeries : PieChartSeries
{
    public DoughnutChartSeries() : base()
    {
        ;
    }

    /// <summary>
    /// Kind and default series type both report Doughnut.
    /// </summary>
    internal override ChartTypeCode GetChartKind()
    {
        return ChartTypeCode.Doughnut;
    }

    internal override ZenbeMex.Drawing.Charts.ChartSeriesType GetDefaultSeriesType()
    {
        return ZenbeMex.Drawing.Charts.ChartSeriesType.Doughnut;
    }

    /// <summary>
    /// Gets the size of the hole.
    /// </summary>
    internal int HoleSize()
    {
        // Unboxes directly, so the stored value must be a boxed int; null or another type throws
        // here.
        return (int)GetPropertyBag().GetProperty(PropertyKey.HoleSize);
    }

    /// <summary>
    /// Sets the size of the hole.
    /// </summary>
    internal void HoleSize(int value)
    {
        GetPropertyBag().SetProperty(PropertyKey.HoleSize, value);
    }
}
