/// <summary>
/// Stages a search-index update on private copies of an index and its cache entry list, then
/// commits them in one locked step. The constructor clones the live index and entries; Reindex and
/// AddDocument then edit the copies rather than the originals. Both methods queue file operations
/// into a shared cursor and record .temp paths for later deletion. ApplyChanges picks a single- or
/// multi-threaded handler, starts it and then calls FinishIndexing. FinishIndexing queues the
/// index-file operations, steps the cursor under the write lock and copies the working state back
/// over the originals only when the forward result succeeds. On failure the originals stay as they
/// were and the errors go to the event hub.
/// </summary>
internal sealed class IndexUpdater2
{
    private readonly global::GalnoRas.Search.IndexSettings settings;
    private readonly global::SearchIndex4 index;
    /// <summary>
    /// Working clone built in the constructor; every edit in this class targets it, and index is
    /// overwritten from it only after a successful commit.
    /// </summary>
    private readonly global::SearchIndex4 indexCopy;
    private readonly global::SearchIndexOptions options;
    private readonly global::DisposableItemList entries;
    /// <summary>
    /// Working clone of entries, handled the same way as indexCopy: edited freely and copied back
    /// only on a successful commit.
    /// </summary>
    private readonly global::DisposableItemList entriesCopy;
    private readonly global::TempFileAllocator fileAllocator;
    private readonly global::ReaderWriterLockWrapper indexLock;
    private readonly global::GalnoRas.Search.Events.EventHub eventHub;
    private readonly global::System.Char[] delimiters;
    private readonly global::GalnoRas.Search.Dictionaries.DictionaryRepository dictionaries;
    private readonly global::GalnoRas.Search.Common.CustomExtractorCollection extractors;
    private readonly global::IndexSession session;
    /// <summary>
    /// Pending file operations shared by Reindex, AddDocument and FinishIndexing; only
    /// FinishIndexing steps it.
    /// </summary>
    private readonly global::ItemCursor operations;
    /// <summary>
    /// Paths of .temp files produced by the queued swaps; they are deleted only after a successful
    /// commit.
    /// </summary>
    private readonly global::System.Collections.Generic.List<global::System.String> tempFiles;
    /// <summary>
    /// Private lock object for AddDocument, so concurrent calls cannot interleave their updates to
    /// the working index, entry list and cursor.
    /// </summary>
    private readonly global::System.Object syncRoot = new global::System.Object();

    /// <summary>
    /// Initializes a new instance working on a copy of the specified index.
    /// </summary>
    public IndexUpdater2(global::GalnoRas.Search.IndexSettings settings, global::SearchIndex4 index, global::SearchIndexOptions options, global::DisposableItemList entries, global::TempFileAllocator fileAllocator, global::ReaderWriterLockWrapper indexLock, global::GalnoRas.Search.Events.EventHub eventHub, global::System.Char[] delimiters, global::GalnoRas.Search.Dictionaries.DictionaryRepository dictionaries, global::GalnoRas.Search.Common.CustomExtractorCollection extractors)
    {
        // Only fileAllocator is checked; the other arguments are stored as given.
        if (fileAllocator == null) {
            throw new global::System.ArgumentNullException();
        }
        this.settings = settings;
        this.index = index;
        // The copy starts from fresh settings and an empty path, then takes its content from the
        // live index through CopyFrom.
        this.indexCopy = new global::SearchIndex4(new global::GalnoRas.Search.IndexSettings(), string.Empty);
        this.indexCopy.CopyFrom(this.index);
        this.options = options;
        this.entries = entries;
        this.entriesCopy = new global::DisposableItemList();
        this.entriesCopy.CopyFrom(this.entries);
        this.fileAllocator = fileAllocator;
        this.indexLock = indexLock;
        this.eventHub = eventHub;
        this.delimiters = delimiters;
        this.dictionaries = dictionaries;
        this.extractors = extractors;
        this.operations = new global::ItemCursor();
        this.tempFiles = new global::System.Collections.Generic.List<global::System.String>();
    }

    /// <summary>
    /// Gets shared index settings.
    /// </summary>
    ///
    /// <returns>
    /// Index settings.
    /// </returns>
    public global::GalnoRas.Search.IndexSettings GetSettings()
    {
        return this.settings;
    }

    /// <summary>
    /// Gets the working copy of the index.
    /// </summary>
    ///
    /// <returns>
    /// Index copy.
    /// </returns>
    public global::SearchIndex4 GetIndexCopy()
    {
        return this.indexCopy;
    }

    public bool IsSuspended()
    {
        return this.options.GetTrackProgress();
    }

    public string GetStatusText()
    {
        return this.options.GetIndexPath();
    }

    public bool IsEnabled()
    {
        return this.options.GetIgnoreErrors();
    }

    public global::TempFileAllocator GetStorage()
    {
        return this.fileAllocator;
    }

    public global::GalnoRas.Search.Events.EventHub GetEventHub()
    {
        return this.eventHub;
    }

    public global::System.Char[] GetDelimiters()
    {
        return this.delimiters;
    }

    public global::GalnoRas.Search.Dictionaries.DictionaryRepository GetDictionaries()
    {
        return this.dictionaries;
    }

    public global::GalnoRas.Search.Common.CustomExtractorCollection GetExtractors()
    {
        return this.extractors;
    }

    public global::IndexSession GetProgress()
    {
        return this.session;
    }

    /// <summary>
    /// Runs indexing of the documents and commits the index.
    /// </summary>
    ///
    /// <param name="documents">
    /// Documents to index.
    /// </param>
    /// <param name="metrics">
    /// Processing metrics.
    /// </param>
    /// <param name="options">
    /// Indexing options.
    /// </param>
    /// <param name="session">
    /// Indexing session.
    /// </param>
    public void ApplyChanges(global::DocumentSet documents, global::ProcessingMetrics metrics, global::SearchIndexOptions options, global::IndexSession session)
    {
        global::IndexingEventHandlerBase handler;
        // The options parameter, not the options field, decides the handler: more than one thread
        // selects DocumentIndexer3, while one thread or fewer, zero and negative counts included,
        // selects IndexingJob, the only handler that receives the session.
        if (options.GetThreadCount() > 1) {
            handler = new global::DocumentIndexer3(this, options, metrics, documents);
        }
        else {
            handler = new global::IndexingJob(this, metrics, documents, options, session);
        }
        if (options.GetCancellation() == null || !options.GetCancellation().IsCancelled) {
            handler.Stop();
        }
        handler.Start();
        // The commit runs after Start returns, so it sees whatever the handler has put into the
        // working copies and cursor by then.
        FinishIndexing();
    }

    /// <summary>
    /// Finishes indexing.
    /// </summary>
    private void FinishIndexing()
    {
        // Paths are resolved before the write lock is taken, which keeps the locked section to the
        // file operations and the state copy.
        this.indexCopy.SetPathsFromResolver(this.fileAllocator);
        // The write lock covers queuing, stepping and the commit or error reporting, and the
        // finally block releases it even if a step throws.
        this.indexLock.AcquireWriteLock();
        try
        {
            // Each index file follows the same pattern: a path P is swapped with P.temp, P.temp is
            // recorded for deletion, and a second operation relates P to its target path.
            string indexInfoPath = this.indexCopy.GetIndexInfoFilePath();
            string indexInfoTempPath = indexInfoPath + ".temp";
            this.operations.Add(new global::IndexFileSwap(this.indexCopy, indexInfoPath, indexInfoTempPath));
            this.tempFiles.Add(indexInfoTempPath);
            string indexInfoTarget = this.indexCopy.GetIndexInfoPath();
            this.operations.Add(new global::PathRemover(this.indexCopy, indexInfoPath, indexInfoTarget));
            string index0Path = this.indexCopy.GetIndex0FilePath();
            string index0TempPath = index0Path + ".temp";
            this.operations.Add(new global::IndexFileSwap(this.indexCopy, index0Path, index0TempPath));
            this.tempFiles.Add(index0TempPath);
            string index0Target = this.indexCopy.GetIndex0InfoPath();
            this.operations.Add(new global::FileMoveOperation(this.indexCopy, index0Path, index0Target));
            // The cursor holds these operations plus any queued earlier by Reindex and
            // AddDocument; the bvar flag of its forward result decides between commit and failure.
            this.operations.Step();
            if (this.operations.GetForwardResult().bvar) {
                // Only on success are the live index and entry list overwritten from the copies,
                // and only then are the recorded .temp files deleted.
                this.index.CopyFrom(this.indexCopy);
                this.entries.CopyFrom(this.entriesCopy);
                for (global::System.Int32 i = 0; i < this.tempFiles.Count; i++) {
                    global::FileCleanup.DeleteFileSafely(this.tempFiles[i], this.eventHub);
                }
            }
            else {
                // The forward error always goes to cnzm; the backward error goes to cnzn only if
                // the backward result also failed, so a successful backward pass yields a single
                // report.
                this.eventHub.cnzm(this.operations.GetForwardResult().bvas);
                if (!this.operations.GetBackwardResult().bvar) {
                    this.eventHub.cnzn(this.operations.GetBackwardResult().bvas);
                }
            }
        }
        finally
        {
            this.indexLock.ReleaseWriteLock();
        }
    }

    /// <summary>
    /// Removes the matching documents and rebuilds the cache entries without them.
    /// </summary>
    public void Reindex(global::System.String[] names)
    {
        // Both id sets arrive as dictionary keys: Key holds the ids to remove and Value the ids
        // passed to the merge; the Boolean values are not read here.
        global::System.Collections.Generic.KeyValuePair<global::System.Collections.Generic.Dictionary<global::System.Int32, global::System.Boolean>, global::System.Collections.Generic.Dictionary<global::System.Int32, global::System.Boolean>> matches = this.indexCopy.FindMatchingDocuments(names);
        global::System.Collections.Generic.Dictionary<global::System.Int32, global::System.Boolean> removedIds = matches.Key;
        global::System.Collections.Generic.Dictionary<global::System.Int32, global::System.Boolean> affectedIds = matches.Value;
        // One merged entry is built for each existing working entry, in the same order, so
        // mergedEntries[i] belongs to entriesCopy item i.
        global::CacheEntryStore[] mergedEntries = new global::CacheEntryStore[this.entriesCopy.GetItems().Count];
        for (global::System.Int32 i = 0; i < this.entriesCopy.GetItems().Count; i++) {
            global::CacheEntryStore entry = this.entriesCopy.GetItems()[i];
            mergedEntries[i] = global::DocumentMerger.bemu(this.fileAllocator, this.indexCopy, entry, affectedIds);
        }
        // For each slot i the old entry's body and head files are queued with .temp siblings,
        // which are recorded for deletion, and the merged entry's files are queued for the paths
        // combined from the directory and i, so the merged entry takes over slot i.
        for (global::System.Int32 i = 0; i < this.entriesCopy.GetItems().Count; i++) {
            global::CacheEntryStore oldEntry = this.entriesCopy.GetItems()[i];
            global::System.String bodyPath = oldEntry.GetBodyFile();
            global::System.String bodyTempPath = bodyPath + ".temp";
            this.operations.Add(new global::PairedValueAction(oldEntry, bodyTempPath, bodyPath));
            this.tempFiles.Add(bodyTempPath);
            global::System.String headPath = oldEntry.GetHeadFile();
            global::System.String headTempPath = headPath + ".temp";
            this.operations.Add(new global::DeferredAction(oldEntry, headTempPath, headPath));
            this.tempFiles.Add(headTempPath);
            global::CacheEntryStore newEntry = mergedEntries[i];
            global::System.String newBodyPath = global::CacheEntryStore.CombineBodyPath(this.indexCopy.GetDirectory(), i);
            global::System.String newBodySource = newEntry.GetBodyFile();
            this.operations.Add(new global::PairedValueAction(newEntry, newBodyPath, newBodySource));
            global::System.String newHeadPath = global::CacheEntryStore.CombineHeadPath(this.indexCopy.GetDirectory(), i);
            global::System.String newHeadSource = newEntry.GetHeadFile();
            this.operations.Add(new global::DeferredAction(newEntry, newHeadPath, newHeadSource));
        }
        global::System.Collections.Generic.Dictionary<global::System.String, global::IndexedDocument> documents = this.indexCopy.GetDocuments();
        global::IndexedDocument[] documentArray = new global::IndexedDocument[documents.Count];
        documents.Values.CopyTo(documentArray, 0);
        global::System.Int32 removedCount = 0;
        // Stable in-place compaction: removedCount counts the removed ids seen so far, and each
        // kept document moves left by that many slots. For example, with [A,B,C,D] and B removed,
        // C moves to slot 1 and D to slot 2, leaving [A,C,D,null]. The order follows the
        // dictionary's Values enumeration.
        for (global::System.Int32 i = 0; i < documentArray.Length; i++) {
            global::IndexedDocument document = documentArray[i];
            global::System.Int32 documentId = this.indexCopy.GetDocumentIds()[document.aptl()];
            if (removedIds.ContainsKey(documentId)) {
                removedCount++;
                documentArray[i] = null;
            }
            else {
                if (removedCount > 0) {
                    documentArray[i - removedCount] = document;
                    documentArray[i] = null;
                }
            }
        }
        // After compaction the first Length - removedCount slots hold exactly the kept documents,
        // so copying that prefix drops the trailing nulls.
        global::IndexedDocument[] remaining = new global::IndexedDocument[documentArray.Length - removedCount];
        for (global::System.Int32 i = 0; i < remaining.Length; i++) {
            remaining[i] = documentArray[i];
        }
        this.indexCopy.SetDocuments(remaining);
        // The merged entries are appended to the working list, and the whole list is then passed
        // to AddDocuments.
        this.entriesCopy.AddRange(mergedEntries);
        this.indexCopy.AddDocuments(this.entriesCopy.GetItems());
        // Postings for all removed ids are dropped in one pass before any document record is
        // removed in a second pass.
        foreach (global::System.Int32 id in removedIds.Keys) {
            this.indexCopy.RemovePostings(id);
        }
        foreach (global::System.Int32 id in removedIds.Keys) {
            this.indexCopy.RemoveDocument(id);
        }
        // tempFiles is handed over here; whatever that list holds at commit time is deleted only
        // when the commit succeeds.
        global::SourceFileCollector.CollectSourcePaths(this.indexCopy, removedIds, this.tempFiles);
    }

    /// <summary>
    /// Appends the table of an indexed document to the index copy.
    /// </summary>
    public void AddDocument(global::IndexTable table, global::IndexBuilder builder)
    {
        lock (this.syncRoot) {
            global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int64> changes = table.bium;
            global::System.Int32[] relations;
            global::System.Int32 lastId;
            // With position changes, the position index is rebuilt and lastId becomes the agno
            // result minus one, so a result of 120 gives 119. With no changes, the shared
            // EmptyIndex and lastId 0 are used, and the position index is left untouched.
            if (changes.Count > 0) {
                global::IndexRebuilder rebuilder = new global::IndexRebuilder(this.indexCopy.GetPositionIndex(), changes, table.biut);
                relations = rebuilder.RebuildIndex();
                lastId = this.indexCopy.GetPositionIndex().agno() - 1;
                // The rebuilder is released only after agno has been read from the updated index.
                rebuilder.Release();
            }
            else {
                relations = global::CacheEntryStore.EmptyIndex;
                lastId = 0;
            }
            // entryIndex is the entry count before this entry is added: with 3 entries the new one
            // gets index 3, both at creation and in its body and head paths.
            global::System.Int32 entryIndex = this.indexCopy.GetEntryCount();
            global::CacheEntryStore entry = global::CacheEntryStore.CreateFromSource(this.fileAllocator, this.indexCopy.GetDirectory(), table, lastId, relations, entryIndex);
            global::ByteTrie termIndex = null;
            global::System.Collections.Generic.Dictionary<global::System.Int32, global::Margins3[]> termEntries = null;
            // The term index is fetched, extended and stored back only when biun has items;
            // otherwise termIndex stays null and SetTermIndex is skipped.
            if (table.biun.Count > 0) {
                termIndex = this.indexCopy.GetTermIndex();
                global::TableEntryBuilder entryBuilder = new global::TableEntryBuilder(termIndex, table.biun, table.Hashes, table.biup, table.Flags, table.biur, this.indexCopy.GetPostingLists());
                termEntries = entryBuilder.BuildEntries();
                entryBuilder.Release();
            }
            if (termIndex != null) {
                this.indexCopy.SetTermIndex(termIndex, termEntries);
            }
            builder.Flush(table);
            this.entriesCopy.Add(entry);
            // The full working list, not just the new entry, is passed to AddDocuments.
            this.indexCopy.AddDocuments(this.entriesCopy.GetItems());
            global::System.String bodySource = entry.GetBodyFile();
            global::System.String bodyPath = global::CacheEntryStore.CombineBodyPath(this.indexCopy.GetDirectory(), entryIndex);
            // Placement of the body and head files is only queued into the cursor that
            // FinishIndexing steps under the write lock.
            this.operations.Add(new global::PairedValueAction(entry, bodyPath, bodySource));
            global::System.String headSource = entry.GetHeadFile();
            global::System.String headPath = global::CacheEntryStore.CombineHeadPath(this.indexCopy.GetDirectory(), entryIndex);
            this.operations.Add(new global::DeferredAction(entry, headPath, headSource));
        }
    }
}
