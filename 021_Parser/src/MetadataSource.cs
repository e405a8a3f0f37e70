/*
 * Concatenates several child readers, one per entry from GetEntries, into one stream framed by a
 * single outer start and end marker. The first ReadNext emits the start marker and opens the entry
 * enumerator. Later calls forward the current child's groups and drop each child's own start
 * marker. When a child gives its end marker or null, ReadNext disposes that child and opens the
 * next entry. Reset releases both the enumerator and the child, so the next ReadNext starts over.
 */
using System;
using System.Collections.Generic;
using System.Text;

abstract class MetadataSource : ArchiveEntryBase, IDisposable
{
    private IEnumerator<string> entries;

    private ArchiveEntryBase currentReader;

    protected abstract ArchiveEntryBase CreateReader(string entry);

    protected abstract IEnumerator<string> GetEntries();

    protected MetadataSource()
    {
        entries = null;
        currentReader = null;
    }

    public int GetVersion()
    {
        return 1;
    }

    public void Dispose()
    {
        ReleaseResources(disposing: true);
        GC.SuppressFinalize(this);
    }

    public MetadataGroup ReadNext()
    {
        if (entries == null)
        {
            entries = GetEntries();
            return new MetadataGroup(ElementKind.Start, ResourceStrings.GetString(844076642));
        }

        MetadataGroup group = ((currentReader == null) ? ((MetadataGroup)null) : currentReader.ReadNext());
        if (group != null && group.GetLabel() != ResourceStrings.GetString(844076642))
        {
            return group;
        }

        if (group != null && group.GetLabel() == ResourceStrings.GetString(844076642) && group.GetKind() == ElementKind.Start)
        {
            return this.ReadNext();
        }

        if (currentReader != null)
        {
            currentReader.Dispose();
            currentReader = null;
        }

        // Example with entries A and B: A's end marker is dropped when B opens, and B's end marker
        // is returned once the entries run out; with no entries, the second call returns null.
        if (entries.MoveNext())
        {
            currentReader = CreateReader(entries.Current);
            return this.ReadNext();
        }

        return group;
    }

    public void Reset()
    {
        if (entries != null)
        {
            entries.Dispose();
            entries = null;
        }

        if (currentReader != null)
        {
            currentReader.Dispose();
            currentReader = null;
        }
    }

    protected virtual void ReleaseResources(bool disposing)
    {
        if (disposing)
        {
            Reset();
        }
    }
}
