/*
 * Represents an area chart series: it reports the Area chart type, maps the stacking stage to a 3D
 * area series type, and reads its axis id and position by key from the settings object returned by
 * zob().
 */
using System.Runtime.CompilerServices;
using ZenbeMex.Drawing.Charts;

internal sealed class AreaChartSeries : ChartSeriesBase, IChartAxisSource, IChartAxisHolder
{
    public AreaChartSeries()
    {
    }

    [SpecialName]
    internal override ChartType SeriesKind()
    {
        return ChartType.Area;
    }

    [SpecialName]
    internal override ChartSeriesType SeriesChartType()
    {
        // PercentStacked gives Area3DPercentStacked and Stacked gives Area3DStacked; any other
        // stage falls through to plain Area3D.
        Stage stage = zob().afjr();
        if (stage != Stage.PercentStacked)
        {
            if (stage == Stage.Stacked)
                return ChartSeriesType.Area3DStacked;
        }
        else
            return ChartSeriesType.Area3DPercentStacked;
        return ChartSeriesType.Area3D;
    }

    [SpecialName]
    public int GetAxisId()
    {
        object value = zob().afjo(nlr.AxisId);
        // A missing axis id is reported as -1, and that value is what GetAxis passes on to fbli.
        if (value == null)
            return -1;
        return (int)value;
    }

    [SpecialName]
    public ChartAxis GetAxis()
    {
        return znr().fbli(GetAxisId());
    }

    internal int Position()
    {
        return (int)zob().afjo(nlr.Position);
    }

    internal void Position(int value)
    {
        zob().afjo(nlr.Position, value);
    }
}
