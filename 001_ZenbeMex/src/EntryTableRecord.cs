/// <summary>
/// Reads an entry table and reports itself as the EntryTable kind. The layout is a 32-bit index, a
/// 16-bit value that is skipped, a 16-bit count, and then that many 32-bit values, each wrapped in
/// a TableEntry.
/// </summary>
internal sealed class EntryTableRecord : IIndexedEntry
{
    private TableEntry[] entries;
    private int index;

    internal EntryTableRecord()
    {
    }

    internal void ReadEntries(BinaryInput reader)
    {
        index = reader.ReadInt32();
        // This value is read only to move the reader forward; it is not stored.
        reader.ReadInt16();
        // The count is a signed 16-bit value, and it sets the array size directly.
        int cntPItem = reader.ReadInt16();

        entries = new TableEntry[cntPItem];

        for (int i = 0; i < cntPItem; i++)
        {
            entries[i] = new TableEntry(reader.ReadInt32());
        }
    }

    public int Index
    {
        get => index;

        set => index = value;
    }

    IndexValue IIndexedEntry.Value => IndexValue.EntryTable;

    internal TableEntry[] GetEntries() => entries;
}
