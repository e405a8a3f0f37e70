/*
 * Chart series that reports kind 4 from afvj and ChartSeriesType.Stock from afvk. Its four
 * accessors each look up a value by attribute kind in the store that bbsk() returns, then cast it
 * to the type the caller expects. A stored value of another type makes the cast throw
 * InvalidCastException, and ShowHighLow throws NullReferenceException when its value is null.
 */
using System.Runtime.CompilerServices;

using ZenbeMex.Drawing.Charts;

/// <summary>
/// Represents a Stock chart.
/// </summary>
internal sealed class StockChartSeries : ChartAxisBase2
{
    public StockChartSeries()
    {
    }

    [SpecialName]
    internal override OpaqueKind afvj()
    {
        return (OpaqueKind)4;
    }

    [SpecialName]
    internal override ChartSeriesType afvk()
    {
        return ChartSeriesType.Stock;
    }

    internal AttributeValue OpenSeries()
    {
        return (AttributeValue)bbsk().bivn((AttributeKind)4);
    }

    internal bool ShowHighLow()
    {
        return (bool)bbsk().bivn((AttributeKind)5);
    }

    internal AttributeValue CloseSeries()
    {
        return (AttributeValue)bbsk().bivn((AttributeKind)6);
    }

    internal ChartAreaFormat VolumeSeries()
    {
        return (ChartAreaFormat)bbsk().bivn((AttributeKind)25);
    }
}
