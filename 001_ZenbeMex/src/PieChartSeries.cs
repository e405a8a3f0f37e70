/// <summary>
/// Chart group for pie charts that reports the Pie chart kind and series type and a single series
/// with points. The first slice angle is kept in the property bag, but reading it gives 0 when
/// GetChartKind reports Pie3D or PieOfPie, which only an override could do.
/// </summary>
internal class PieChartSeries : ChartGroupBase
{
    public PieChartSeries()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override ChartTypeCode GetChartKind()
    {
        return ChartTypeCode.Pie;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override ZenbeMex.Drawing.Charts.ChartSeriesType GetDefaultSeriesType()
    {
        return ZenbeMex.Drawing.Charts.ChartSeriesType.Pie;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool HasSingleSeriesWithPoints()
    {
        return true;
    }

    internal int GetFirstSliceAngle()
    {
        if (!this.IgnoresFirstSliceAngle())
        {
            // The stored value is unboxed to int, so the property must hold an int.
            return (int)this.GetPropertyBag().GetProperty(PropertyKey.FirstSliceAngle);
        }
        return 0;
    }

    internal void SetFirstSliceAngle(int angle)
    {
        this.GetPropertyBag().SetProperty(PropertyKey.FirstSliceAngle, angle);
    }

    private bool IgnoresFirstSliceAngle()
    {
        return this.GetChartKind() == ChartTypeCode.Pie3D || this.GetChartKind() == ChartTypeCode.PieOfPie;
    }
}
