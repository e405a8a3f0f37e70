/*
 * Merges other search indexes into a working copy of an index and its store list, compacts the
 * stores, then swaps the result into place on disk and into the live objects. The constructor
 * clones the source index and stores, so Update, MergeIndex and CompactStores change only the
 * working copies and mergedDictionaries. Commit is the only step that touches the source objects,
 * and it does so under the write lock after running a queued sequence of file operations through
 * the ItemCursor. Files written along the way are collected in tempFiles and deleted only when
 * that sequence succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;

 internal sealed class IndexUpdater3 {
 private readonly SearchIndex4 sourceIndex;
 private readonly SearchIndex4 workingIndex;
 
 private readonly DisposableItemList sourceStores;
 private readonly DisposableItemList workingStores;
 
 private readonly GalnoRas.Search.Dictionaries.DictionaryRepository dictionaries;
 private GalnoRas.Search.Dictionaries.DictionaryRepository mergedDictionaries;
 
 private readonly TempFileAllocator tempFileAllocator;
 private readonly GalnoRas.Search.Events.EventHub eventHub;
 private readonly ReaderWriterLockWrapper indexLock;
 private readonly ItemCursor operations;
 
 private readonly System.Collections.Generic.List<string> tempFiles;
 
 /// <summary>
 /// Working copies are made here so a cancelled or failed update leaves the passed index, stores
 /// and dictionaries as they were.
 /// </summary>
 public IndexUpdater3(SearchIndex4 index, DisposableItemList stores, GalnoRas.Search.Dictionaries.DictionaryRepository dictionaries, TempFileAllocator tempFileAllocator, GalnoRas.Search.Events.EventHub eventHub, ReaderWriterLockWrapper indexLock) {
 sourceIndex = index;
 workingIndex = new SearchIndex4(new GalnoRas.Search.IndexSettings(), string.Empty);
 workingIndex.CopyFrom(sourceIndex);
 sourceStores = stores;
 workingStores = new DisposableItemList();
 workingStores.CopyFrom(sourceStores);
 this.dictionaries = dictionaries;
 this.tempFileAllocator = tempFileAllocator;
 this.eventHub = eventHub;
 this.indexLock = indexLock;
 operations = new ItemCursor();
 tempFiles = new System.Collections.Generic.List<string>();
 }
 
 /// <summary>
 /// Dictionaries from every index are merged before any index data, so mergedDictionaries is
 /// complete before MergeIndex runs. Cancellation stops further merges but not CompactStores or
 /// Commit. With a null or empty repository mergedDictionaries stays null and Commit skips every
 /// dictionary operation.
 /// </summary>
 public void Update(GalnoRas.Search.IndexRepository repository, GalnoRas.Search.Common.Cancellation cancellation) {
 if (repository != null && repository.Indexes != null && repository.Indexes.Length > 0) {
 mergedDictionaries = new GalnoRas.Search.Dictionaries.DictionaryRepository(workingIndex.GetDirectory(), false);
 mergedDictionaries.CopyFrom(dictionaries, true);
 mergedDictionaries.ConfigureWithFormatter(workingIndex.GetDirectory(), tempFileAllocator, false);
 foreach (GalnoRas.Search.Index index in repository.Indexes) {
 if (!cancellation.IsCancelled) {
 mergedDictionaries.MergeFrom(index.Dictionaries);
 }
 }
 foreach (GalnoRas.Search.Index index in repository.Indexes) {
 IndexHandle handle = index.GetEngine();
 if (handle != null && !cancellation.IsCancelled) {
 MergeIndex(handle);
 }
 }
 }
 
 CompactStores(cancellation);
 Commit(cancellation);
 }
 
 /// <summary>
 /// Returns early on cancellation or when HasChanges finds the store list unchanged. Merged
 /// dictionaries are saved before the write lock is taken, unless the index is in memory.
 /// </summary>
 private void Commit(GalnoRas.Search.Common.Cancellation cancellation) {
 if (cancellation.IsCancelled)
 return;
 
 if (!HasChanges())
 return;
 
 workingIndex.SetPathsFromResolver(tempFileAllocator);
 bool inMemory = workingIndex.GetSettings().InMemoryIndex;
 
 if (mergedDictionaries != null && !inMemory) {
 mergedDictionaries.SaveAll();
 }
 
 // The finally block releases the lock even if an operation throws.
 indexLock.AcquireWriteLock();
 try {
 
 if (mergedDictionaries != null) {
 // Current dictionaries are paired with tempFiles first, then the merged ones with the working
 // directory.
 operations.Add(TempFileSwap.Create(dictionaries.AliasDictionary, inMemory, tempFiles));
 operations.Add(TempFileSwap.Create(dictionaries.StopWordDictionary, inMemory, tempFiles));
 operations.Add(TempFileSwap.Create(dictionaries.SynonymDictionary, inMemory, tempFiles));
 operations.Add(TempFileSwap.Create(dictionaries.DocumentPasswords, inMemory, tempFiles));
 operations.Add(TempFileSwap.Create(dictionaries.SpellingCorrector, inMemory, tempFiles));
 operations.Add(TempFileSwap.Create(dictionaries.HomophoneDictionary, inMemory, tempFiles));
 operations.Add(TempFileSwap.Create(dictionaries.Alphabet, inMemory, tempFiles));
 operations.Add(TempFileSwap.Create(dictionaries.CharacterReplacements, inMemory, tempFiles));
 
 string directory = workingIndex.GetDirectory();
 operations.Add(TempFileSwap.Create(mergedDictionaries.AliasDictionary, inMemory, directory));
 operations.Add(TempFileSwap.Create(mergedDictionaries.StopWordDictionary, inMemory, directory));
 operations.Add(TempFileSwap.Create(mergedDictionaries.SynonymDictionary, inMemory, directory));
 operations.Add(TempFileSwap.Create(mergedDictionaries.DocumentPasswords, inMemory, directory));
 operations.Add(TempFileSwap.Create(mergedDictionaries.SpellingCorrector, inMemory, directory));
 operations.Add(TempFileSwap.Create(mergedDictionaries.HomophoneDictionary, inMemory, directory));
 operations.Add(TempFileSwap.Create(mergedDictionaries.Alphabet, inMemory, directory));
 operations.Add(TempFileSwap.Create(mergedDictionaries.CharacterReplacements, inMemory, directory));
 }
 
 // Each index file gets a ".temp" path, also recorded in tempFiles; an info path "X" uses
 // "X.temp".
 string infoPath = workingIndex.GetIndexInfoFilePath();
 string infoTempPath = infoPath + ".temp";
 operations.Add(new IndexFileSwap(workingIndex, infoPath, infoTempPath));
 tempFiles.Add(infoTempPath);
 string infoTargetPath = workingIndex.GetIndexInfoPath();
 operations.Add(new PathRemover(workingIndex, infoPath, infoTargetPath));
 
 string index0Path = workingIndex.GetIndex0FilePath();
 string index0TempPath = index0Path + ".temp";
 operations.Add(new IndexFileSwap(workingIndex, index0Path, index0TempPath));
 tempFiles.Add(index0TempPath);
 string index0TargetPath = workingIndex.GetIndex0InfoPath();
 operations.Add(new FileMoveOperation(workingIndex, index0Path, index0TargetPath));
 
 // Source store files are paired with ".temp" names, while each working store is paired with the
 // path built from its position i.
 for (int i = 0, count = sourceStores.GetItems().Count; i < count; i++) {
 CacheEntryStore store = sourceStores.GetItems()[i];
 string bodyFile = store.GetBodyFile();
 string bodyTempFile = bodyFile + ".temp";
 operations.Add(new PairedValueAction(store, bodyTempFile, bodyFile));
 tempFiles.Add(bodyTempFile);
 string headFile = store.GetHeadFile();
 string headTempFile = headFile + ".temp";
 operations.Add(new DeferredAction(store, headTempFile, headFile));
 tempFiles.Add(headTempFile);
 }
 
 for (int i = 0, count = workingStores.GetItems().Count; i < count; i++) {
 CacheEntryStore store = workingStores.GetItems()[i];
 string bodyTarget = CacheEntryStore.CombineBodyPath(workingIndex.GetDirectory(), i);
 string bodyFile = store.GetBodyFile();
 operations.Add(new PairedValueAction(store, bodyTarget, bodyFile));
 string headTarget = CacheEntryStore.CombineHeadPath(workingIndex.GetDirectory(), i);
 string headFile = store.GetHeadFile();
 operations.Add(new DeferredAction(store, headTarget, headFile));
 }
 
 // Only a successful forward result copies working state into the source objects and deletes
 // tempFiles. On failure the forward bvas goes to eventHub.cnzm, and a failed backward result also
 // goes to eventHub.cnzn.
 operations.Step();
 
 if (operations.GetForwardResult().bvar) {
 sourceIndex.CopyFrom(workingIndex);
 sourceStores.CopyFrom(workingStores);
 if (mergedDictionaries != null) {
 dictionaries.CopyFrom(mergedDictionaries, true);
 dictionaries.SetFolderPaths(workingIndex.GetDirectory(), !workingIndex.GetSettings().InMemoryIndex);
 }
 
 foreach (string path in tempFiles) {
 FileCleanup.DeleteFileSafely(path, eventHub);
 }
 } else {
 eventHub.cnzm(operations.GetForwardResult().bvas);
 
 if (!operations.GetBackwardResult().bvar) {
 eventHub.cnzn(operations.GetBackwardResult().bvas);
 }
 }
 
 } finally {
 indexLock.ReleaseWriteLock();
 }
 }
 
 /// <summary>
 /// Compares store instances by reference: a different count or a different object at any position
 /// counts as a change, as after MergeIndex or CompactStores builds new stores.
 /// </summary>
 private bool HasChanges() {
 if (sourceStores.GetItems().Count != workingStores.GetItems().Count)
 return true;
 
 for (int i = 0; i < workingStores.GetItems().Count; i++) {
 CacheEntryStore source = sourceStores.GetItems()[i];
 CacheEntryStore working = workingStores.GetItems()[i];
 if (source != working)
 return true;
 }
 
 return false;
 }
 
 /// <summary>
 /// Folds each next store into current through PatchBuilder while current is empty or the combined
 /// length stays within the fixed limit; otherwise current is added to merged and next starts a new
 /// run. Example: lengths 0, 5, 7 under the limit end as one store. Cancellation returns without
 /// touching workingStores.
 /// </summary>
 private void CompactStores(GalnoRas.Search.Common.Cancellation cancellation) {
 if (workingStores.GetItems().Count == 0) {
 return;
 }
 
 System.Collections.Generic.List<CacheEntryStore> merged = new System.Collections.Generic.List<CacheEntryStore>();
 
 CacheEntryStore current = workingStores.GetItems()[0];
 int total = workingStores.GetItems().Count;
 int progress = 1;
 for (int i = 1; i < workingStores.GetItems().Count; i++) {
 if (cancellation.IsCancelled)
 return;
 
 CacheEntryStore next = workingStores.GetItems()[i];
 long currentLength = current.GetLength();
 long nextLength = next.GetLength();
 
 if (currentLength == 0L || currentLength + nextLength <= 1610612733L) {
 PatchBuilder builder = new PatchBuilder(workingIndex, current, next);
 CacheEntryStore combined = builder.Build(tempFileAllocator);
 // An intermediate combined store whose body ends in ".temp" is deleted once folded into the next
 // one.
 if (!string.IsNullOrEmpty(current.GetBodyFile()) && current.GetBodyFile().EndsWith(".temp")) {
 FileCleanup.DeleteFileSafely(current.GetBodyFile(), eventHub);
 FileCleanup.DeleteFileSafely(current.GetHeadFile(), eventHub);
 }
 current = combined;
 builder.Release();
 } else {
 merged.Add(current);
 current = next;
 }
 progress++;
 eventHub.cnzm(total, progress);
 }
 
 // A final run of zero length is dropped.
 if (current.GetLength() > 0L)
 merged.Add(current);
 
 CacheEntryStore[] stores = merged.ToArray();
 workingStores.AddRange(stores);
 workingIndex.SetDocumentRanges(workingStores.GetItems());
 }
 
 /// <summary>
 /// The model merge supplies the id mapping and the position merge supplies indexMap; the term
 /// index is merged only when the other index has keys, otherwise the working one is kept.
 /// </summary>
 private void MergeIndex(IndexHandle handle) {
 ModelMerger modelMerger = new ModelMerger(workingIndex, handle.GetIndexData());
 modelMerger.WriteTo(workingIndex);
 
 SequenceMerger sequenceMerger = new SequenceMerger(workingIndex.GetPositionIndex(), handle.GetIndexData().GetPositionIndex());
 CompactTrie positionIndex = sequenceMerger.Merge();
 int[] indexMap = sequenceMerger.IndexMap();
 sequenceMerger.Release();
 
 ByteTrie termIndex = null;
 System.Collections.Generic.Dictionary<int, Margins3[]> postingLists = null;
 if (handle.GetIndexData().GetTermIndex().GetKeyCount() > 0) {
 DictionaryMerger dictionaryMerger = new DictionaryMerger(workingIndex.GetTermIndex(), handle.GetIndexData().GetTermIndex(), modelMerger, workingIndex.GetPostingLists(), handle.GetIndexData().GetPostingLists());
 dictionaryMerger.ynm();
 termIndex = dictionaryMerger.ynk();
 postingLists = dictionaryMerger.ynl();
 }
 
 // Incoming stores get ids after the working entry count: with 3 entries, 2 incoming stores become
 // ids 3 and 4.
 CacheEntryStore[] stores = new CacheEntryStore[workingIndex.GetEntryCount() + handle.GetFileStorage().GetItems().Count];
 for (int i = 0, count = workingStores.GetItems().Count; i < count; i++) {
 stores[i] = workingStores.GetItems()[i];
 }
 
 for (int i = 0, count = handle.GetFileStorage().GetItems().Count; i < count; i++) {
 CacheEntryStore store = handle.GetFileStorage().GetItems()[i];
 int storeId = workingIndex.GetEntryCount() + i;
 GlyphTableWriter2 writer = new GlyphTableWriter2(workingIndex.GetSettings().IsNotCompactIndex(), positionIndex.GetWordCount(), workingIndex.GetDirectory(), store, storeId, modelMerger, indexMap);
 CacheEntryStore written = writer.cfwd(tempFileAllocator);
 // Recorded in tempFiles, so Commit deletes these paths after a successful run.
 tempFiles.Add(written.GetBodyFile());
 tempFiles.Add(written.GetHeadFile());
 writer.cfwd();
 stores[workingIndex.GetEntryCount() + i] = written;
 }
 
 // Text storage is merged only when both indexes have text storage settings.
 if (workingIndex.GetSettings().TextStorageSettings != null && handle.GetIndexData().GetSettings().TextStorageSettings != null) {
 TextStorageMerger textMerger = new TextStorageMerger(modelMerger, workingIndex, handle.GetIndexData());
 textMerger.MergeTextStorage(tempFileAllocator);
 }
 
 TokenIndex wordLookup = new TokenIndex(workingIndex);
 TokenIndex otherLookup = new TokenIndex(handle.GetIndexData());
 wordLookup.Merge(modelMerger.GetSourceToMatchMap(), otherLookup);
 modelMerger.Release();
 
 workingStores.AddRange(stores);
 
 workingIndex.SetDocumentRanges(workingStores.GetItems());
 workingIndex.SetPositionIndex(positionIndex);
 if (termIndex != null) {
 workingIndex.SetTermIndex(termIndex, postingLists);
 }
 workingIndex.LoadWordLookup(wordLookup);
 }
 }
