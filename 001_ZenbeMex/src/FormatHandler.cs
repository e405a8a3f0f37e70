/// <summary>
/// Selects its target from a static slot table by the part's format index; only slot 1 is filled,
/// with an all-null TargetHolder.
/// </summary>
internal sealed class FormatHandler : ColorFormat
{
    private static readonly SlotTable2 DefaultComparer;

    internal FormatHandler(ChartContext part)
        : base(part)
    {
        SetTarget(DefaultComparer[part.GetFormatIndex()]);
    }

    static FormatHandler()
    {
        DefaultComparer = new SlotTable2();
        DefaultComparer[1] = new TargetHolder(null, null, null);
    }

}
