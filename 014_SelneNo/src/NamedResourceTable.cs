/*
 * A binary record at a given offset that maps names to item collections. The indexer yields null
 * for unknown names, and GetEntries exposes the live dictionary for filling.
 */
using System.Collections.Generic;

internal sealed class NamedResourceTable: BinaryRecord
{
    internal NamedResourceTable(long offset)
        : base(offset)
    {
        entries = new Dictionary<string, NamedItemCollection2>();
    }

    public NamedItemCollection2 this[string name]
    {
        get
        {
            if (entries.ContainsKey(name))
            {
                return entries[name];
            }
            return null;
        }
    }

    public Dictionary<string, NamedItemCollection2> GetEntries()
    {
        return this.entries;
    }

    private Dictionary<string, NamedItemCollection2> entries;
}
