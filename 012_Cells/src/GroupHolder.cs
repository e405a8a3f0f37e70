/// <summary>
/// Pairs a GroupSource with its own list of ValuePair5 entries. CopyFrom takes the other holder's
/// source reference and appends a fresh ValuePair5 filled from each of that holder's entries,
/// keeping any entries already here.
/// </summary>
internal sealed class GroupHolder
{
    private GroupSource _source;

    private PairCollection _entries;

    internal GroupHolder(GroupSource source)
    {
        _source = source;
        _entries = new PairCollection();
    }

    public GroupSource Source()
    {
        return _source;
    }

    public PairCollection Entries()
    {
        return _entries;
    }

    internal void CopyFrom(GroupHolder other)
    {
        _source = other._source;
        foreach (ValuePair5 entry in other._entries)
        {
            ValuePair5 copy = new ValuePair5();
            copy.CopyFrom(entry);
            _entries.AddItem(copy);
        }
    }
}
