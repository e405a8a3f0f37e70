using System.Collections.Generic;

internal sealed class EntryList2
{
    private readonly List<ListEntry> entries;

    /// <summary>
    /// Default constructor
    /// </summary>
    public EntryList2()
    {
        entries = new List<ListEntry>();
    }

    /// <summary>
    /// Gets the contained entries
    /// </summary>
    public List<ListEntry> GetEntries()
    {
        return entries;
    }
}
