/*
 * Serves byte sources for a font table. The main source wraps the data of the table's header,
 * which is cast to FontTable.EmbeddedFontHeader. Indexed entries are wrapped only when first
 * requested and are then cached by index. GetEntry checks the cache first and falls back to the
 * indexed-entry dictionary captured in the constructor.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Core.Helpers;

internal sealed class EntryIndex : CodestreamSource
{
    private FontTable fontTable;
    private ByteSourceBase mainSource;

    private Dictionary<int, ByteSourceBase> sourceCache;

    private Dictionary<int, FontTable.FontEntry> entries;

    public EntryIndex(FontTable fontTable, FontFile fontFile, ProcessingContext context)
        : base(null, fontFile, context)
    {
        this.fontTable = fontTable;
        // The cast throws InvalidCastException if the header is any type other than
        // EmbeddedFontHeader.
        mainSource = new ByteArraySource(((FontTable.EmbeddedFontHeader)this.fontTable.GetHeader()).GetData());
        // Cache capacity matches the entry count, because a source is cached only for an index
        // that exists in the entry dictionary.
        sourceCache = new Dictionary<int, ByteSourceBase>(fontTable.GetIndexedEntries().Count);
        entries = fontTable.GetIndexedEntries();
    }

    public override ByteSourceBase GetMainSource()
    {
        return mainSource;
    }

    public override ByteSourceBase GetEntry(int index)
    {
        ByteSourceBase entrySource = null;
        if (sourceCache.ContainsKey(index))
        {
            entrySource = sourceCache[index];
        }

        if (entrySource == null)
        {
            if (entries.ContainsKey(index))
            {
                entrySource = new ByteArraySource(entries[index].GetData());
                sourceCache[index] = entrySource;
            }
            else
            {
                // An unknown index returns null and is not cached, so a later request for it
                // checks the dictionary again.
                entrySource = null;
            }
        }

        return entrySource;
    }

    public override SourceKind EntryKind()
    {
        return SourceKind.Indexed;
    }
}
