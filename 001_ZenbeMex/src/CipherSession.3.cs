/*
 * Implements a document reader with three backing objects it creates itself: one item store
 * answers both the page and the record requests, a state-file watcher serves as the catalog, and a
 * default record store supplies text metrics. Construction logs an error message from the string
 * table, and disposal releases the item store and the watcher.
 */
using System;
using System.Diagnostics;

internal sealed class CipherSession : IDocumentReader, IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ItemStore itemStore = new ItemStore();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly StateFileWatcher watcher = new StateFileWatcher();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ITextMetrics textMetrics = new DefaultRecordStore();

    internal CipherSession()
    {
        Logger.LogError(StringTable2.Lookup(-2077902061));
    }

    public IPointProvider GetPages()
    {
        return itemStore;
    }

    public IIndexedSource2 GetRecords()
    {
        return itemStore;
    }

    public ITextMetrics GetTextMetrics()
    {
        return textMetrics;
    }

    public IIndexLookup GetCatalog()
    {
        return watcher;
    }

    public void Dispose()
    {
        itemStore.Dispose();
        watcher.Dispose();
    }
}
