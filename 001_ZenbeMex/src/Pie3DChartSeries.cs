/*
 * Pie series variant that reports the 3-D pie chart kind and series type, and inherits all other
 * behaviour from PieChartSeries.
 */
using ZenbeMex.Drawing.Charts;

internal sealed class Pie3DChartSeries : PieChartSeries
{
    public Pie3DChartSeries()
    {
    }

    internal override ChartTypeCode GetChartKind()
    {
        return ChartTypeCode.Pie3D;
    }

    internal override ChartSeriesType GetDefaultSeriesType()
    {
        return ChartSeriesType.Pie3D;
    }
}
