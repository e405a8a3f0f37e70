using ZenbeMex.Drawing.Charts;

internal class PieChartType : ChartContext
{
    /// <summary>
    /// Initializes a new instance of the PieChartType class.
    /// </summary>
    public PieChartType()
    {
    }

    /// <summary>
    /// Pie charts always vary colours between points.
    /// </summary>
    internal override bool UsesVaryColors()
    {
        return true;
    }

    internal override OpaqueKind GetChartKind()
    {
        return OpaqueKind.Pie;
    }

    /// <summary>
    /// Returns the series type that is specified for the chart.
    /// </summary>
    internal override ChartSeriesType GetSeriesKind()
    {
        return ChartSeriesType.Pie;
    }

    /// <summary>
    /// Reads the FirstSliceAngle attribute. It returns 0 instead when the chart kind is Pie3D or
    /// OfPie, so callers get 0 for those kinds whatever is stored.
    /// </summary>
    internal int GetVaryColors()
    {
        if (IsPie3DOrOfPie() == false)
            return (int)GetAttributes().GetValue(AttributeKind.FirstSliceAngle);

        return 0;
    }

    internal void SetVaryColors(int value)
    {
        // Stores the value whatever the chart kind is. The getter applies the Pie3D/OfPie rule
        // only when reading.
        GetAttributes().SetValue(AttributeKind.FirstSliceAngle, value);
    }

    private bool IsPie3DOrOfPie()
    {
        return (GetChartKind() == OpaqueKind.Pie3D ||
            GetChartKind() == OpaqueKind.OfPie);
    }
}
