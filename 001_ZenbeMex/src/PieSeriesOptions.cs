using ZenbeMex.Drawing.Charts;

/// <summary>
/// Represents the PieOfPie and PieOfBar ChartSeries types. Contains extra properties
/// specific to this type of chart.
/// </summary>
internal sealed class PieSeriesOptions : PieChartType
{
    /// <summary>
    /// Returns the chart kind.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal override OpaqueKind GetChartKind()
    {
        // The chart kind is PieOfPie whatever the split type is; only the series type follows it.
        return OpaqueKind.PieOfPie;
    }

    /// <summary>
    /// Returns the chart series type.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal override ChartSeriesType GetSeriesKind()
    {
        // Only the Bar split type gives PieOfBar; every other split type, including unset
        // defaults, gives PieOfPie.
        switch (GetFormatting().GetSplitType())
        {
            case BorderValue.Bar:
                return ChartSeriesType.PieOfBar;
            default:
                return ChartSeriesType.PieOfPie;
        }
    }

    /// <summary>
    /// Specifies the composition (PieOfPie or BarOfPie) of a Pie of Pie or Bar of Pie chart.
    /// </summary>
    internal BorderValue GetSplitType()
    {
        return GetFormatting().GetSplitType();
    }

    /// <summary>
    /// Specifies the composition (PieOfPie or BarOfPie) of a Pie of Pie or Bar of Pie chart.
    /// </summary>
    internal void SetSplitType(BorderValue d)
    {
        // The split type is written through the single-argument Property overload, not under an
        // attribute key like the other settings.
        GetFormatting().Property(d);
    }

    /// <summary>
    /// Gets the split size.
    /// </summary>
    internal int GetSplitSize()
    {
        // The stored value is unboxed straight to int, so a value of another type throws
        // InvalidCastException.
        return (int)GetFormatting().Property(AttributeKind.SplitSize);
    }

    /// <summary>
    /// Sets the split size.
    /// </summary>
    internal void SetSplitSize(int d)
    {
        GetFormatting().Property(AttributeKind.SplitSize, d);
    }

    /// <summary>
    /// Gets the custom split data.
    /// </summary>
    internal OpaqueRank GetCustomData()
    {
        // A null stored value gives null only if OpaqueRank is a reference type; for a value type
        // the cast throws.
        return (OpaqueRank)GetFormatting().Property(AttributeKind.CustomSplit);
    }

    /// <summary>
    /// Sets the custom split data.
    /// </summary>
    internal void SetCustomData(OpaqueRank d)
    {
        GetFormatting().Property(AttributeKind.CustomSplit, d);
    }

    /// <summary>
    /// Gets the split percentage.
    /// </summary>
    internal double GetSplitPercent()
    {
        // The unboxing cast needs a stored double; an int stored here throws instead of
        // converting.
        return (double)GetFormatting().Property(AttributeKind.SplitPercent);
    }

    /// <summary>
    /// Sets the split percentage.
    /// </summary>
    internal void SetSplitPercent(double d)
    {
        GetFormatting().Property(AttributeKind.SplitPercent, d);
    }

    /// <summary>
    /// Gets the indexes of the data points.
    /// </summary>
    internal int[] GetDataPoints()
    {
        // The stored array is returned directly, so changes made by the caller reach the
        // formatting.
        return (int[])GetFormatting().Property(AttributeKind.SecondPiePoints);
    }

    /// <summary>
    /// Sets the indexes of the data points.
    /// </summary>
    internal void SetDataPoints(int[] d)
    {
        // The array reference is stored as passed; changing it afterwards also changes the series.
        GetFormatting().Property(AttributeKind.SecondPiePoints, d);
    }

    /// <summary>
    /// Gets the size of the second chart.
    /// </summary>
    internal int GetSecondSize()
    {
        return (int)GetFormatting().Property(AttributeKind.SecondSize);
    }

    /// <summary>
    /// Sets the size of the second chart.
    /// </summary>
    internal void SetSecondSize(int d)
    {
        GetFormatting().Property(AttributeKind.SecondSize, d);
    }

    /// <summary>
    /// Returns the data labels of the series.
    /// </summary>
    internal AttributeValue GetDataLabels()
    {
        return (AttributeValue)GetFormatting().Property(AttributeKind.DataLabels);
    }
}
