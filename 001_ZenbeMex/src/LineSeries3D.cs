/*
 * A 3D line chart series that reports its type codes, keeps axis index and spacing in its property
 * store, and resolves its axis through the chart space.
 */
using ZenbeMex.Drawing.Charts;

internal sealed class LineSeries3D : ChartSeriesBase, IChartSeries, ChartWorkbookContext
{
    public LineSeries3D()
    {
    }

    internal override ChartTypeCode GetKind()
    {
        return ChartTypeCode.Line3D;
    }

    internal override ChartSeriesType GetSeriesType()
    {
        return ChartSeriesType.Line3D;
    }

    /// <summary>
    /// Returns -1 when no axis index is stored, and GetAxis passes that value unchanged to
    /// GetAxisById.
    /// </summary>
    public int GetAxisIndex()
    {
        object value = GetProperties().GetValue(PropertyKey.AxisIndex);
        if (value == null)
        {
            return -1;
        }
        return (int)value;
    }

    public ChartAxis GetAxis()
    {
        return GetChartSpace().GetAxisById(GetAxisIndex());
    }

    internal int GetSpacing()
    {
        // Unlike GetAxisIndex, there is no null check before the cast to int.
        return (int)GetProperties().GetValue(PropertyKey.Spacing);
    }

    internal void SetSpacing(int spacing)
    {
        GetProperties().SetValue(PropertyKey.Spacing, spacing);
    }
}
