/*
 * A chart series that reports the Surface3D series type and the efry chart kind.
 */
using ZenbeMex.Drawing.Charts;

/// <summary>
/// A Surface3D chart series.
/// </summary>
internal sealed class Surface3DChartSeries : bly
{
    public Surface3DChartSeries() : base()
    {
    }

    internal override OpaqueKind GetChartType()
    {
        return OpaqueKind.efry;
    }

    internal override ChartSeriesType GetSeriesType()
    {
        return ChartSeriesType.Surface3D;
    }
}
