/*
 * Owns a list of KeyedPayload entries; GetEntries returns that same list, so callers edit it
 * directly.
 */
using System.Collections.Generic;

internal sealed class EntryList
{
    private readonly List<KeyedPayload> entries;

    public EntryList()
    {
        entries = new List<KeyedPayload>();
    }

    public List<KeyedPayload> GetEntries()
    {
        return entries;
    }
}
