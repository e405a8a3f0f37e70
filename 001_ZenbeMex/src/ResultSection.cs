/// <summary>
/// The constructor begins a `ReportWriter` scope with a single empty string. `Flush` runs the base
/// flush before ending that scope.
/// </summary>
internal sealed class ResultSection : ResultBase
{
    public ResultSection(IListSlot slot) : base(slot)
    {
        ReportWriter.Begin(new string[] { string.Empty });
    }

    protected override IColumnSet Kind
    {
        get { return IColumnSet.Section; }
    }

    protected override void Flush()
    {
        base.Flush();
        ReportWriter.End();
    }
}
