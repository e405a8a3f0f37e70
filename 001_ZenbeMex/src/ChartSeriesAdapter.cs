/*
 * Adapts a chart series whose default chart kind is Area. The concrete series type comes from the
 * stack mode stored in the series properties. The other members are typed reads and writes of
 * single properties in the same bag.
 */
using ZenbeMex.Drawing.Charts;

internal class ChartSeriesAdapter : ChartSeries2
{
    public ChartSeriesAdapter()
    {
    }

    internal override ChartTypeCode DefaultKind()
    {
        return ChartTypeCode.Area;
    }

    /// <summary>
    /// Gets the type of chart series.
    /// </summary>
    internal override ChartSeriesType SeriesType()
    {
        // Standard, PercentStacked and Stacked map to the three area variants; any other mode
        // falls through to plain Area.
        switch (this.GetSeriesProperties().GetStackMode())
        {
            case SectionState.Standard: return ChartSeriesType.Area;
            case SectionState.PercentStacked: return ChartSeriesType.AreaPercentStacked;
            case SectionState.Stacked: return ChartSeriesType.AreaStacked;
        }
        return ChartSeriesType.Area;
    }

    internal ChartFrame GetFormatData()
    {
        // The property bag returns an object, so this cast throws if the stored value is not a
        // ChartFrame.
        return (ChartFrame)GetSeriesProperties().GetProperty(PropertyKey.FormatData);
    }

    internal bool HasStyle()
    {
        // Unboxing throws if the stored Style value is not a boolean.
        return (bool)GetSeriesProperties().GetProperty(PropertyKey.Style);
    }

    internal SectionState GetStackMode()
    {
        return GetSeriesProperties().GetStackMode();
    }

    internal void SetStackMode(SectionState value)
    {
        GetSeriesProperties().SetStackMode(value);
    }
}
