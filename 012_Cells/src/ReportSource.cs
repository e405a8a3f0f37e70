/// <summary>
/// Wraps a CellData source, setting the base Source and a pooled fallback string.
/// </summary>
internal sealed class ReportSource : NameInfo
{
    internal string label;
    internal string note;
    internal ReportSource(CellData source) : base(source)
    {
        base.Source = source;
        base.Fallback = StringPool.Lookup(-187919134);
    }
}
