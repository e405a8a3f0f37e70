/// <summary>
/// Table that holds a single entry for every index.
/// </summary>
[StringValue]
internal sealed class SingleEntryTable : IndexedEntryTable
{
    private TextStyle3 _entry;

    public SingleEntryTable(TextStyle3 entry)
    {
        _entry = entry;
    }

    /// <summary>
    /// Every index, in range or not, returns the same entry, and FindIndex always gives 0.
    /// </summary>
    public override TextStyle3 GetEntry(int index)
    {
        return _entry;
    }

    public override int FindIndex(int index)
    {
        return 0;
    }
}
