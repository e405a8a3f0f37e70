/// <summary>
/// Overrides two hooks of ConverterBase5: the time unit is reported as WarmUpMode.Time, and the
/// metrics filter is created at level 4 with a secondary mask combining the conversion, layout,
/// save, end-of-document and total flags.
/// </summary>
[LabelAttribute2("Used in C# with debug class for logging.")]
[LabelAttribute12("Used in C# with debug class for logging.")]
internal sealed class ConversionTimer : ConverterBase5
{
    protected override WarmUpMode GetTimeUnit()
    {
        return WarmUpMode.Time;
    }

    protected override FilterState CreateMetrics()
    {
        FilterState filterState = new FilterState();
        filterState.SetLevel(4);
        filterState.SetSecondaryMask(LayoutFlags.ModelConversion | LayoutFlags.LayoutBuild | LayoutFlags.LayoutConversion | LayoutFlags.LayoutReflow | LayoutFlags.DocumentSave | LayoutFlags.DocumentToFormat | LayoutFlags.EndDocument | LayoutFlags.Total);
        return filterState;
    }
}
