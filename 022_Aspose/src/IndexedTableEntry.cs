/// <summary>
/// Channel entry that refers to an index in a table.
/// </summary>
internal sealed class IndexedTableEntry : ChannelTypeBase
{
    private ColorIndexTable _table;

    private ushort _index;

    /// <summary>
    /// Table and index are never assigned here, so they stay at their defaults.
    /// </summary>
    internal IndexedTableEntry(long o, int le) : base(o, le)
    {
    }

    /// <summary>
    /// Gets the table.
    /// </summary>
    public ColorIndexTable GetTable()
    {
        return this._table;
    }

    /// <summary>
    /// Gets the index.
    /// </summary>
    public ushort GetIndex()
    {
        return this._index;
    }

    internal override string GetChannelName()
    {
        return StringTable.DecodeString(2109589740);
    }
}
