/*
 * Exposes a stored holder as the root header, while GetEntries returns a new empty sorted
 * dictionary on each call, so anything added to it is not kept.
 */
using System.Collections.Generic;

internal sealed class ResourceTable : IResourceMap
{
    private BigEndianReader5 reader;
    private ValueHolder holder;

    public ResourceTable(BigEndianReader5 reader, ValueHolder holder)
    {
        this.reader = reader;
        this.holder = holder;
    }

    public SortedDictionary<string, TrueTypeFontWriter.TableEntry> GetEntries()
    {
        return new SortedDictionary<string, TrueTypeFontWriter.TableEntry>();
    }

    public ResourceHeader GetRoot()
    {
        return this.holder;
    }
}
