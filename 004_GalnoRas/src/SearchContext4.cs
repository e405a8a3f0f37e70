/*
 * Holds everything one search over an index needs: settings, event hub, dictionaries, executor,
 * suggester pool, index, segment stores, segment lock, options, cancellation and an optional chunk
 * token. Start takes the read lock and prepares every store. SearchSegments then writes matching
 * entries from the stores into this context's search log. Finish flushes the stores and releases
 * the lock, so each Start must be paired with a Finish. Several getters return fields that their
 * names do not suggest.
 */
using GalnoRas.Search;
using GalnoRas.Search.Common;
using GalnoRas.Search.Dictionaries;
using GalnoRas.Search.Events;
using GalnoRas.Search.Options;
using System;

internal sealed class SearchContext4
{
    private readonly IndexSettings settings;
    private readonly EventHub eventHub;
    private readonly DictionaryRepository dictionaryRepository;
    private readonly ParallelExecutor executor;
    private readonly ObjectPool<SpellSuggester> suggesterPool;
    private readonly SearchIndex4 index;
    private readonly DisposableItemList entryStores;
    private readonly ReaderWriterLockWrapper segmentLock;
    private readonly SearchOptions searchOptions;
    private readonly Cancellation cancellation;
    private readonly ChunkSearchToken chunkToken;
    private readonly DebugFlags debugFlags = new DebugFlags();
    private readonly SearchLog searchLog = new SearchLog();

    public SearchContext4(IndexSettings settings, EventHub eventHub, DictionaryRepository dictionaryRepository, ParallelExecutor executor, ObjectPool<SpellSuggester> suggesterPool, SearchIndex4 index, DisposableItemList entryStores, ReaderWriterLockWrapper segmentLock, SearchOptions searchOptions, Cancellation cancellation, ChunkSearchToken chunkToken)
    {
        this.settings = settings;
        this.eventHub = eventHub;
        this.dictionaryRepository = dictionaryRepository;
        this.executor = executor;
        this.suggesterPool = suggesterPool;
        this.index = index;
        this.entryStores = entryStores;
        this.segmentLock = segmentLock;
        this.searchOptions = searchOptions;
        this.cancellation = cancellation;
        this.chunkToken = chunkToken;
    }

    public IndexSettings GetIndexSettings()
    {
        return this.settings;
    }

    /// <summary>
    /// Returns the ParallelExecutor passed to the constructor.
    /// </summary>
    public ParallelExecutor GetIndexer()
    {
        return this.executor;
    }

    /// <summary>
    /// Returns the SpellSuggester pool.
    /// </summary>
    public ObjectPool<SpellSuggester> GetSegments()
    {
        return this.suggesterPool;
    }

    public EventHub GetEventHub()
    {
        return this.eventHub;
    }

    public bool IsCancelled()
    {
        return this.cancellation.IsCancelled;
    }

    /// <summary>
    /// Returns the DebugFlags instance.
    /// </summary>
    public DebugFlags GetMatches()
    {
        return this.debugFlags;
    }

    public DictionaryRepository GetDictionaries()
    {
        return this.dictionaryRepository;
    }

    public SearchOptions GetSearchOptions()
    {
        return this.searchOptions;
    }

    public SearchIndex4 GetIndexLookup()
    {
        return this.index;
    }

    public ChunkSearchToken GetChunkToken()
    {
        return this.chunkToken;
    }

    /// <summary>
    /// Returns the SearchLog that SearchSegments writes into.
    /// </summary>
    public SearchLog GetResults()
    {
        return this.searchLog;
    }

    public void Start()
    {
        // The read lock is held from here until Finish, and the stores are prepared only after it
        // is taken.
        this.segmentLock.AcquireReadLock();
        for (int i = 0; i < this.entryStores.GetItems().Count; i++)
        {
            this.entryStores.GetItems()[i].OnAfterWrite();
        }
    }

    public void Finish()
    {
        try
        {
            for (int i = 0; i < this.entryStores.GetItems().Count; i++)
            {
                this.entryStores.GetItems()[i].Flush();
            }
        }
        finally
        {
            // The lock is released after the stores flush, even if a flush fails.
            this.segmentLock.ReleaseReadLock();
        }
    }

    public void SearchSegments(string segmentKey, string term, SearchOperation operation, string folder)
    {
        int i;
        int folderId;
        // A segment key missing from the position index ends the search with no result and no
        // error.
        int id = this.index.GetPositionIndex().IndexOf(segmentKey);
        if (id < 0)
        {
            return;
        }
        bool useCaseSensitiveSearch = this.searchOptions.UseCaseSensitiveSearch;
        short hashCode = 0;
        // The term hash is computed only for case-sensitive search; otherwise 0 is passed.
        if (useCaseSensitiveSearch)
        {
            int hash = 0;
            for (i = 0; i < term.Length; i++)
            {
                // The hash is multiplied by 31 and the character code added, wrapping on int
                // overflow before only the low 16 bits are kept: "ab" gives 97, then 97*31+98 =
                // 3105.
                hash = (hash * 0x1f) + term[i];
            }
            hashCode = (short) hash;
        }
        // Three cases: no folder gives -2, a folder name the index does not know gives -1, and a
        // known folder gives its mapped id.
        if (folder == null)
        {
            folderId = -2;
        }
        else if (this.index.GetFolderIds().ContainsKey(folder))
        {
            folderId = this.index.GetFolderIds()[folder];
        }
        else
        {
            folderId = -1;
        }
        // Every index type except CompactIndex counts as a full index.
        bool isFullIndex = this.index.GetSettings().IndexType != IndexType.CompactIndex;
        DisposableItemList stores = this.entryStores;
        // With a chunk token, only the store at the chunk's index is searched; an index past the
        // end of the store list searches nothing.
        if (this.chunkToken != null)
        {
            int chunkIndex = this.chunkToken.GetChunkIndex();
            if (chunkIndex < stores.GetItems().Count)
            {
                CacheEntryStore chunkStore = stores.GetItems()[chunkIndex];
                try
                {
                    int position = chunkStore.GetSize(id);
                    // A negative position from GetSize means the store has nothing for this
                    // segment id and is skipped.
                    if (position >= 0)
                    {
                        chunkStore.WriteEntry(this.searchLog, operation, position, term, hashCode, folderId, this.index.GetDocumentSlots(), useCaseSensitiveSearch, isFullIndex);
                    }
                }
                catch (Exception exception)
                {
                    // A failing store is reported through the event hub instead of throwing, and
                    // ReportSegmentError receives that store's GetEntryCount value.
                    this.ReportSegmentError(chunkStore.GetEntryCount(), exception.ToString());
                }
            }
        }
        else
        {
            // Without a chunk token, every store is searched in order, and a failure in one does
            // not stop the rest.
            for (i = 0; i < stores.GetItems().Count; i++)
            {
                CacheEntryStore store = stores.GetItems()[i];
                try
                {
                    int position = store.GetSize(id);
                    if (position >= 0)
                    {
                        store.WriteEntry(this.searchLog, operation, position, term, hashCode, folderId, this.index.GetDocumentSlots(), useCaseSensitiveSearch, isFullIndex);
                    }
                }
                catch (Exception exception)
                {
                    this.ReportSegmentError(store.GetEntryCount(), exception.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Builds a message with the segment number and the exception text, and raises it as an error
    /// event; nothing is thrown.
    /// </summary>
    private void ReportSegmentError(int segment, string details)
    {
        string data = "Perhaps the segment is corrupted: " + segment.ToString() + ". Failed to search in the segment: " + Environment.NewLine + details;
        this.eventHub.RaiseError(data);
    }
}
