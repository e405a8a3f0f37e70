/// <summary>
/// A SequenceBase built from the given metrics, parent and data, whose entry count is simply the
/// Count of GetEntries().
/// </summary>
internal sealed class CountingCollection : SequenceBase
{
    public CountingCollection(FontMetrics2 metrics, ChildItem parent, TableDataSet data) : base(metrics, parent, data) { }

    public override int CountEntries()
    {
        return GetEntries().Count;
    }
}
