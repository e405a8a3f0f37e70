/*
 * Positioned record that holds NamedEntryTable2 entries by name. The indexer returns null for a
 * missing name instead of throwing.
 */
using System.Collections.Generic;

internal sealed class NamedEntryTable : DwfRecordBase
{
    private Dictionary<string, NamedEntryTable2> entries;

    internal NamedEntryTable(long position) : base(position)
    {
        this.entries = new Dictionary<string, NamedEntryTable2>();
    }

    public NamedEntryTable2 this[string name] {
        get {
            // A null name still throws, because Dictionary.ContainsKey rejects null.
            if (this.entries.ContainsKey(name))
            {
                return this.entries[name];
            }

            return null;
        }
    }

    public Dictionary<string, NamedEntryTable2> GetEntries()
    {
        return this.entries;
    }
}
