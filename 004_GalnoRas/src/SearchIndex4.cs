/*
 * Keeps the in-memory state of a search index and moves it to and from two binary files:
 * index.info holds the metadata, document maps, settings, token tables and position index, and
 * index0.info holds the term index and posting lists. The loading constructor reads both files in
 * exactly the field order that SaveTo writes, then rebuilds the reverse lookups and
 * parent-to-child maps that are never stored. A document is either a top-level path in documentIds
 * or an inner node in documentNodes that points to a parent id, and several methods walk these
 * links. An index whose directory is empty or null is in-memory: its Save calls do nothing, and
 * CopyTo writes fresh files instead of copying.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Search;
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;
using GalnoRas.Search.Results;

internal sealed class SearchIndex4
{
    /// <summary>
    /// Written as the version string of every new index; the loading constructor reads the stored
    /// version back without comparing it to this value.
    /// </summary>
    private const string IndexFormat = "24.10";
    private const string IndexFileName = "index.info";
    private const string DocumentsIndexFileName = "index0.info";

    /// <summary>
    /// Current locations of the two index files; Save, SetIndexPaths and the rename methods can
    /// point these away from the directory defaults.
    /// </summary>
    private string indexInfoPath;
    private string index0InfoPath;
    /// <summary>
    /// Top-level document path to document id; pathsById is its inverse and is rebuilt from it on
    /// load.
    /// </summary>
    private Dictionary<string, int> documentIds;
    private Dictionary<int, string> pathsById;
    private Dictionary<string, int> folderIds;
    private Dictionary<int, string> folderPaths;
    /// <summary>
    /// Inner document id to (parent id, inner name); the parent may itself be an inner node, which
    /// forms the chains that GetDocumentInfo walks up.
    /// </summary>
    private Dictionary<int, KeyValuePair<int, string>> documentNodes;
    /// <summary>
    /// Parent id to the ids of its inner documents, derived from documentNodes by BuildChildMap and
    /// not saved.
    /// </summary>
    private Dictionary<int, List<int>> childIds;
    private Dictionary<int, KeyValuePair<int, int>> documentSlots;
    /// <summary>
    /// Parent id to child ids, derived from the Key of each documentSlots value and not saved.
    /// </summary>
    private Dictionary<int, List<int>> slotChildren;
    private Dictionary<int, int> documentLengths;
    private Dictionary<int, string> documentTitles;
    private List<string> words;
    private int entryCount;
    /// <summary>
    /// Parallel arrays of entryCount items filled by SetDocumentRanges, one pair per
    /// CacheEntryStore.
    /// </summary>
    private Int32[] startOffsets;
    private Int32[] lengths;
    private string version;
    private DateTime createdAt;
    private Guid indexId;
    private string directoryPath;
    private IndexSettings settings;
    private Dictionary<string, IndexedDocument> documents;
    /// <summary>
    /// Token to its position in wordList; wordDocuments maps a document id to the wordList
    /// positions of its tokens.
    /// </summary>
    private Dictionary<string, int> wordIds;
    private static readonly string[] EmptyStrings = new string[0];
    private string[] wordList;
    private Dictionary<int, int[]> wordDocuments;
    private int nextWordId;
    private int nextDocumentId;
    private int nextPartId;
    private int nextPageId;
    private CompactTrie positionIndex;
    private IStreamProvider2 textStorage;
    private ByteTrie termIndex;
    /// <summary>
    /// Arrays of Margins3 keyed by an int id; RemovePostings drops entries whose booj equals a file
    /// id.
    /// </summary>
    private Dictionary<int, Margins3[]> postingLists;

    #region Construct

    /// <summary>
    /// Builds an empty index, and an empty or null directory makes it in-memory. Path.Combine with
    /// an empty string gives just the file name, so the two paths are bare file names in that case.
    /// A null indexSettings is replaced by a default IndexSettings, and SetInMemoryIndex then
    /// overwrites its in-memory flag to match the directory.
    /// </summary>
    public SearchIndex4(IndexSettings indexSettings, string indexDirectory) {
        version = IndexFormat;
        createdAt = DateTime.Now;
        indexId = Guid.NewGuid();
        directoryPath = indexDirectory;
        indexInfoPath = Path.Combine(directoryPath ?? string.Empty, IndexFileName);
        index0InfoPath = Path.Combine(directoryPath ?? string.Empty, DocumentsIndexFileName);
        entryCount = 0;
        startOffsets = new Int32[0];
        lengths = new Int32[0];
        documentIds = new Dictionary<string, int>();
        folderIds = new Dictionary<string, int>();
        documentNodes = new Dictionary<int, KeyValuePair<int, string>>();
        documentSlots = new Dictionary<int, KeyValuePair<int, int>>();
        documentLengths = new Dictionary<int, int>();
        documentTitles = new Dictionary<int, string>();
        settings = indexSettings ?? new IndexSettings();
        settings.SetInMemoryIndex(string.IsNullOrEmpty(indexDirectory));
        words = new List<string>();
        nextWordId = 0;
        nextDocumentId = 0;
        nextPartId = 0;
        nextPageId = 0;
        documents = new Dictionary<string, IndexedDocument>();
        wordList = EmptyStrings;
        wordDocuments = new Dictionary<int, int[]>();
        positionIndex = new CompactTrie();
        termIndex = new ByteTrie();
        postingLists = new Dictionary<int, Margins3[]>();
        wordIds = new Dictionary<string, int>();
        textStorage = CreateTextStorage(directoryPath);
        pathsById = new Dictionary<int, string>();
        folderPaths = new Dictionary<int, string>();
        childIds = new Dictionary<int, List<int>>();
        slotChildren = new Dictionary<int, List<int>>();
    }
    
    /// <summary>
    /// Loads an index from the two files in directory and opens them read-only. FileMode.Open
    /// throws if either file is missing. Each read must stay in the same order and use the same
    /// type as the matching write in SaveTo, or later fields decode wrongly.
    /// </summary>
    public SearchIndex4(string directory) {
        string path = Path.Combine(directory, IndexFileName);
        string path2 = Path.Combine(directory, DocumentsIndexFileName);
        using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
        using (FileStream stream2 = new FileStream(path2, FileMode.Open, FileAccess.Read))
        using (BinaryStreamCodec stream3 = new BinaryStreamCodec(stream)) 
        using (BinaryStreamCodec reader = new BinaryStreamCodec(stream2)) {
            version = stream3.ReadFramedString();
            createdAt = stream3.ReadDateTime();
            indexId = stream3.ReadGuid();
            
            directoryPath = directory;
            indexInfoPath = Path.Combine(directoryPath, IndexFileName);
            index0InfoPath = Path.Combine(directoryPath, DocumentsIndexFileName);
            entryCount = stream3.ReadInt32();
            startOffsets = stream3.ReadInt32Array();
            lengths = stream3.ReadInt32Array();
            documentIds = stream3.ReadStringInt32Dictionary();
            folderIds = stream3.ReadStringInt32Dictionary();
            documentNodes = stream3.ReadInt32StringPairDictionary();
            documentSlots = stream3.ReadInt32IntPairDictionary();
            documentLengths = stream3.ReadInt32Dictionary();
            documentTitles = stream3.ReadInt32StringDictionary();
            settings = ReadSettings(stream3);
            words = stream3.ReadStringList();
            nextWordId = stream3.ReadInt32();
            nextDocumentId = stream3.ReadInt32();
            nextPartId = stream3.ReadInt32();
            nextPageId = stream3.ReadInt32();
            documents = DocumentInfoSerializer2.ReadDocumentInfos(stream3);
            wordList = stream3.ReadStringArray();
            wordDocuments = stream3.ReadInt32ArrayDictionary();
            positionIndex = stream3.ReadBlob();
            termIndex = reader.ReadRecord();
            postingLists = reader.ReadRangeRecordDictionary();
            // The derived maps are rebuilt only after all stored fields are read. wordIds gives
            // each token its index in wordList, and the child maps group ids by parent.
            wordIds = BuildWordIds(wordList);
            textStorage = CreateTextStorage(directoryPath);
            pathsById = InvertDocumentIds(documentIds);
            folderPaths = InvertFolderIds(folderIds);
            childIds = BuildChildMap(documentNodes);
            slotChildren = BuildChildMap(documentSlots);
        }
    }
    #endregion

    #region Properties

    public string GetIndexInfoPath() {
        return indexInfoPath;
    }

    public string GetIndex0InfoPath() {
        return index0InfoPath;
    }

    public Dictionary<string, int> GetDocumentIds() {
        return documentIds;
    }

    public Dictionary<int, string> GetPathsById() {
        return pathsById;
    }

    public Dictionary<string, int> GetFolderIds() {
        return folderIds;
    }

    public Dictionary<int, string> GetFolderPaths() {
        return folderPaths;
    }

    public Dictionary<int, KeyValuePair<int, string>> GetDocumentNodes() {
        return documentNodes;
    }

    public Dictionary<int, List<int>> GetChildIds() {
        return childIds;
    }

    public Dictionary<int, KeyValuePair<int, int>> GetDocumentSlots() {
        return documentSlots;
    }

    public Dictionary<int, List<int>> GetSlotChildren() {
        return slotChildren;
    }

    public Dictionary<int, int> GetDocumentLengths() {
        return documentLengths;
    }

    public Dictionary<int, string> GetDocumentTitles() {
        return documentTitles;
    }

    public List<string> GetWords() {
        return words;
    }

    public int GetEntryCount() {
        return entryCount;
    }

    public int[] GetStartOffsets() {
        return startOffsets;
    }

    public int[] GetLengths() {
        return lengths;
    }

    public string GetVersion() {
        return version;
    }

    public DateTime GetCreatedAt() {
        return createdAt;
    }

    public Guid GetIndexId() {
        return indexId;
    }

    public string GetDirectory() {
        return directoryPath;
    }

    public IndexSettings GetSettings() {
        return settings;
    }

    public Dictionary<string, IndexedDocument> GetDocuments() {
        return documents;
    }

    public int GetDocumentCount() {
        return documents.Count;
    }

    public Dictionary<string, int> GetWordIds() {
        return wordIds;
    }

    public string[] GetWordList() {
        return wordList;
    }

    public Dictionary<int, int[]> GetWordDocuments() {
        return wordDocuments;
    }

    public int GetNextWordId() {
        return nextWordId;
    }

    public int GetNextDocumentId() {
        return nextDocumentId;
    }

    public int GetNextPartId() {
        return nextPartId;
    }

    public int GetNextPageId() {
        return nextPageId;
    }

    public CompactTrie GetPositionIndex() {
        return positionIndex;
    }

    public IStreamProvider2 GetTextStorage() {
        return textStorage;
    }

    public ByteTrie GetTermIndex() {
        return termIndex;
    }

    public Dictionary<int, Margins3[]> GetPostingLists() {
        return postingLists;
    }
    #endregion

    /// <summary>
    /// Copies another index's state into this one. Dictionaries made with new Dictionary get their
    /// own entry tables, so adding to or removing from them does not touch the other index.
    /// settings and textStorage are assigned by reference, so both indexes share them.
    /// </summary>
    public void CopyFrom(SearchIndex4 other) {
        version = other.version;
        createdAt = other.createdAt;
        indexId = other.indexId;
        directoryPath = other.directoryPath;
        indexInfoPath = other.indexInfoPath;
        index0InfoPath = other.index0InfoPath;
        entryCount = other.entryCount;
        startOffsets = ArrayHelper.CopyArray(other.startOffsets);
        lengths = ArrayHelper.CopyArray(other.lengths);
        documentIds = new Dictionary<string, int>(other.documentIds);
        folderIds = new Dictionary<string, int>(other.folderIds);
        documentNodes = new Dictionary<int, KeyValuePair<int, string>>(other.documentNodes);
        documentSlots = new Dictionary<int, KeyValuePair<int, int>>(other.documentSlots);
        documentLengths = new Dictionary<int, int>(other.documentLengths);
        documentTitles = new Dictionary<int, string>(other.documentTitles);
        settings = other.settings;
        words = new List<string>(other.words);
        nextWordId = other.nextWordId;
        nextDocumentId = other.nextDocumentId;
        nextPartId = other.nextPartId;
        nextPageId = other.nextPageId;
        documents = new Dictionary<string, IndexedDocument>(other.documents);
        wordList = ArrayHelper.CopyArray(other.wordList);
        wordDocuments = ArrayHelper.CopyArray(other.wordDocuments);
        positionIndex = other.positionIndex.Copy();
        termIndex = other.termIndex.Clone();
        postingLists = ArrayHelper.CopyArray(other.postingLists);
        wordIds = new Dictionary<string, int>(other.wordIds);
        textStorage = other.textStorage;
        pathsById = new Dictionary<int, string>(other.pathsById);
        folderPaths = new Dictionary<int, string>(other.folderPaths);
        childIds = ArrayHelper.CopyArray(other.childIds);
        slotChildren = ArrayHelper.CopyArray(other.slotChildren);
    }

    #region Dispose

    /// <summary>
    /// Drops every reference so the index can no longer be used. positionIndex is the only member
    /// released explicitly, and the null check lets Release run a second time without throwing.
    /// After this call the getters return null.
    /// </summary>
    public void Release() {
        documentIds = null;
        pathsById = null;
        folderIds = null;
        folderPaths = null;
        documentNodes = null;
        childIds = null;
        documentSlots = null;
        slotChildren = null;
        documentLengths = null;
        documentTitles = null;
        words = null;
        startOffsets = null;
        lengths = null;
        version = null;
        directoryPath = null;
        settings = null;
        documents = null;
        wordIds = null;
        wordList = null;
        wordDocuments = null;
        if (positionIndex != null) {
            positionIndex.Release();
            positionIndex = null;
        }
        textStorage = null;
        termIndex = null;
        postingLists = null;
    }

    #endregion

    public void SetNextPageId(int i) {
        nextPageId = i;
    }
    
    public void SetNextPartId(int i) {
        nextPartId = i;
    }

    public void SetNextDocumentId(int i) {
        nextDocumentId = i;
    }

    public void SetNextWordId(int i) {
        nextWordId = i;
    }

    /// <summary>
    /// Rebuilds startOffsets and lengths from the given entries, one slot per entry. For entry i,
    /// startOffsets[i] takes GetMaxValue() and lengths[i] takes GetBlockSize(). The creation time
    /// is reset to now. An empty list leaves both arrays empty and entryCount zero.
    /// </summary>
    public void SetDocumentRanges(IList<CacheEntryStore> blockIDs) {
        entryCount = blockIDs.Count;
        int[] min = new Int32[entryCount];
        int[] max = new Int32[entryCount];
        for (int i = 0; i < blockIDs.Count; i++) {
            CacheEntryStore blockID = blockIDs[i];
            min[i] = blockID.GetMaxValue();
            max[i] = blockID.GetBlockSize();
        }

        startOffsets = min;
        lengths = max;
        createdAt = DateTime.Now;
    }
    
    /// <summary>
    /// Releases the current position index before taking the new one, so the old instance must not
    /// be used afterwards.
    /// </summary>
    public void SetPositionIndex(CompactTrie state) {
        positionIndex.Release();
        positionIndex = state;
    }

    /// <summary>
    /// Replaces the term index and posting lists together, because both are written to and read
    /// from the second file as a pair.
    /// </summary>
    public void SetTermIndex(ByteTrie hashFormat, Dictionary<int, Margins3[]> docIdToHashList) {
        termIndex = hashFormat;
        postingLists = docIdToHashList;
    }
    
    /// <summary>
    /// Replaces the document table with a new one keyed by each item's aptl(). Dictionary.Add
    /// throws on a duplicate key, so two items with equal keys abort the call, and the old table
    /// stays in place because the field is assigned only at the end.
    /// </summary>
    public void SetDocuments(IndexedDocument[] fileInfo) {
        Dictionary<string, IndexedDocument> dictionary = new Dictionary<string, IndexedDocument>(fileInfo.Length);
        for (int i = 0; i < fileInfo.Length; i++) {
            IndexedDocument info = fileInfo[i];
            dictionary.Add(info.aptl(), info);
        }

        documents = dictionary;
    }

    /// <summary>
    /// Adds to the current table rather than replacing it. A key already present throws, and items
    /// added before that point stay added.
    /// </summary>
    public void AddDocuments(List<IndexedDocument> fileInfo) {
        for (int i = 0; i < fileInfo.Count; i++) {
            IndexedDocument info = fileInfo[i];
            documents.Add(info.aptl(), info);
        }
    }
    
    /// <summary>
    /// Replaces the token tables from a TokenIndex. A token's position in wordList is the value
    /// that wordDocuments stores, so the arrays copied from Groups() index into this wordList.
    /// </summary>
    public void LoadWordLookup(TokenIndex facets) {
        wordIds = new Dictionary<string, int>(facets.TokenIds());
        wordList = facets.Tokens().ToArray();
        wordDocuments = new Dictionary<int, int[]>(facets.Groups().Count);
        foreach (KeyValuePair<int, List<int>> entry in facets.Groups()) {
            wordDocuments.Add(entry.Key, entry.Value.ToArray());
        }
    }

    #region Save
    /// <summary>
    /// Serializes the index, with the first writer for index.info and the second for index0.info.
    /// The order here defines the file layout that the loading constructor expects, so any change
    /// must be made in both places. Derived maps such as pathsById and childIds are not written.
    /// </summary>
    public void SaveTo(BinaryStreamCodec writer, BinaryStreamCodec writer2)
    {   
        writer.WriteFramedString(version);
        writer.WriteDateTime(createdAt);
        writer.WriteGuid(indexId);
        writer.WriteInt32(entryCount);
        writer.WriteInt32Array(startOffsets);
        writer.WriteInt32Array(lengths);
        writer.WriteStringInt32Dictionary(documentIds);
        writer.WriteStringInt32Dictionary(folderIds);
        writer.WriteInt32StringPairDictionary(documentNodes);
        writer.WriteInt32IntPairDictionary(documentSlots);
        writer.WriteInt32Dictionary(documentLengths);
        writer.WriteInt32StringDictionary(documentTitles);
        WriteSettings(writer, settings);
        writer.WriteStringList(words);
        writer.WriteInt32(nextWordId);
        writer.WriteInt32(nextDocumentId);
        writer.WriteInt32(nextPartId);
        writer.WriteInt32(nextPageId);
        DocumentInfoSerializer2.WriteDocumentInfos(writer, documents);
        writer.WriteStringArray(wordList);
        writer.WriteInt32ArrayDictionary(wordDocuments);
        writer.WriteBlob(positionIndex);
        writer2.WriteRecord(termIndex);
        writer2.WriteRangeRecordDictionary(postingLists);
    }

    public void Save() {
        // Writes the index to its current file paths. An in-memory index writes nothing.
        SetIndexPaths(indexInfoPath, index0InfoPath);
    }

    /// <summary>
    /// On a disk index, records the new paths and writes both files there. On an in-memory index
    /// the paths stay unchanged and nothing is written.
    /// </summary>
    public void SetIndexPaths(string indexFilePath, string documentsIndexFilePath) {
        if (!settings.InMemoryIndex) {
            indexInfoPath = indexFilePath;
            index0InfoPath = documentsIndexFilePath;
            SaveInternal(indexFilePath, documentsIndexFilePath);
        }
    }

    /// <summary>
    /// FileMode.CreateNew throws if either target file already exists, so the caller must pick
    /// fresh paths or remove old files first. If the second file fails to open, the first one has
    /// already been created.
    /// </summary>
    private void SaveInternal(string filename, string documentsIndexFilename) {
        using (FileStream file = new FileStream(filename, FileMode.CreateNew))
        using (FileStream file2 = new FileStream(documentsIndexFilename, FileMode.CreateNew))
        using (BinaryStreamCodec writer = new BinaryStreamCodec(file))
        using (BinaryStreamCodec writer2 = new BinaryStreamCodec(file2)) {
            SaveTo(writer, writer2);
        }
    }
    #endregion

    /// <summary>
    /// Places the two index files in another directory. An in-memory index has no files, so it is
    /// serialized there directly, and that throws if the files already exist. A disk index copies
    /// its current files and overwrites any existing ones. With text storage set, OpenNamedStream
    /// is called under DiskFileStore.GetSourcePath for every top-level id and then every inner id.
    /// </summary>
    public void CopyTo(string indexDirectory) {
        string indexFileToMove = Path.Combine(indexDirectory, IndexFileName);
        string documentsIndexFileToMove = Path.Combine(indexDirectory, DocumentsIndexFileName);

        if (settings.InMemoryIndex) {
            SaveInternal(indexFileToMove, documentsIndexFileToMove);
        } else {
            File.Copy(indexInfoPath, indexFileToMove, true);
            File.Copy(index0InfoPath, documentsIndexFileToMove, true);
        }
        if (settings.TextStorageSettings != null) {
            string compressedDocsDir = DiskFileStore.GetSourcePath(indexDirectory);
            foreach (int fileId in pathsById.Keys) {
                textStorage.OpenNamedStream(compressedDocsDir, fileId);
            }
            foreach (int fileId in documentNodes.Keys) {
                textStorage.OpenNamedStream(compressedDocsDir, fileId);
            }
        }
    }
    
    /// <summary>
    /// Asks the allocator for two temporary paths in the index directory and saves to them. A disk
    /// index then points at the temporary files, while an in-memory index writes nothing.
    /// </summary>
    public void SetPathsFromResolver(TempFileAllocator allocator) {
        string file = allocator.CreateTempPath(directoryPath);
        string docFile = allocator.CreateTempPath(directoryPath);
        SetIndexPaths(file, docFile);
    }

    /// <summary>
    /// Points the file paths at the standard names in the new directory without moving or writing
    /// any file. Later saves and GetIndexInfoFilePath use this directory.
    /// </summary>
    public void SetDirectory(string indexDirectory) {
        indexInfoPath = Path.Combine(indexDirectory, IndexFileName);
        index0InfoPath = Path.Combine(indexDirectory, DocumentsIndexFileName);
        directoryPath = indexDirectory;
    }

    /// <summary>
    /// Moves index.info to newPath and tracks the new location. The in-memory case skips both the
    /// move and the path update.
    /// </summary>
    public void RenameInfoFile(string newPath) {
        if (!settings.InMemoryIndex) {
            string oldPath = indexInfoPath;
            indexInfoPath = newPath;
            File.Move(oldPath, newPath);
        }
    }

    public void RenameIndex0File(string newPath) {
        if (!settings.InMemoryIndex) {
            string oldPath = index0InfoPath;
            index0InfoPath = newPath;
            File.Move(oldPath, newPath);
        }
    }

    #region Helpers

    #region IO
    /// <summary>
    /// Maps each string to its array index, for example ["a","b"] gives {a:0, b:1}. Dictionary.Add
    /// throws on duplicate strings.
    /// </summary>
    private Dictionary<string, int> BuildWordIds(string[] extensions) {
        Dictionary<string, int> result = new Dictionary<string, int>(extensions.Length);
        for (int i = 0; i < extensions.Length; i++) {
            result.Add(extensions[i], i);
        }

        return result;
    }

    /// <summary>
    /// Inverts id lookups, so ids must be unique or Add throws. The capacity is the count plus a
    /// small extra margin.
    /// </summary>
    private static Dictionary<int, string> InvertDocumentIds(Dictionary<string, int> files) {
        Dictionary<int, string> result = new Dictionary<int, string>(files.Count + 10);
        foreach (KeyValuePair<string, int> entry in files) {
            result.Add(entry.Value, entry.Key);
        }
        return result;
    }

    private static Dictionary<int, string> InvertFolderIds(Dictionary<string, int> containers) {
        Dictionary<int, string> result = new Dictionary<int, string>(containers.Count + 10);
        foreach (KeyValuePair<string, int> entry in containers) {
            result.Add(entry.Value, entry.Key);
        }
        
        return result;
    }

    /// <summary>
    /// Groups child ids by the parent id in each value's Key. For example {7:(5,x), 9:(7,y),
    /// 8:(5,z)} gives {5:[7,8], 7:[9]}, with list order following the dictionary's enumeration.
    /// Parents that have no entry of their own still get a list.
    /// </summary>
    private static Dictionary<int, List<int>> BuildChildMap(Dictionary<int, KeyValuePair<int, string>> extractedDocInfo) {
        Dictionary<int, List<int>> result = new Dictionary<int, List<int>>(extractedDocInfo.Count + 10);
        foreach (KeyValuePair<int, KeyValuePair<int, string>> entry in extractedDocInfo) {
            int docId = entry.Key;
            int parentDocId = entry.Value.Key;
            
            List<int> docIds;
            if (result.ContainsKey(parentDocId)) {
                docIds = result[parentDocId];
            } else {
                docIds = new List<int>();
                result.Add(parentDocId, docIds);
            }
            
            docIds.Add(docId);
        }
        
        return result;
    }

    private static Dictionary<int, List<int>> BuildChildMap(Dictionary<int, KeyValuePair<int, int>> extractionInfo) {
        Dictionary<int, List<int>> result = new Dictionary<int, List<int>>(extractionInfo.Count + 10);
        foreach (KeyValuePair<int, KeyValuePair<int, int>> entry in extractionInfo) {
            int docId = entry.Key;
            int parentDocId = entry.Value.Key;
           
            List<int> docIds;
            if (result.ContainsKey(parentDocId)) {
                docIds = result[parentDocId];
            } else {
                docIds = new List<int>();
                result.Add(parentDocId, docIds);
            }
            docIds.Add(docId);
        }
        return result;
    }

    /// <summary>
    /// Reads the settings block in the same order that WriteSettings writes it. The two unnamed
    /// booleans are read and discarded only to keep later fields aligned. The compression value and
    /// the document filter are present only when the boolean before each one is true. A loaded
    /// index is always marked as not in-memory.
    /// </summary>
    internal static IndexSettings ReadSettings(BinaryStreamCodec reader)
    {   IndexSettings indexSettings = new IndexSettings();
        indexSettings.SetInMemoryIndex(false);
        indexSettings.UseStopWords = reader.ReadBoolean();
        reader.ReadBoolean();
        indexSettings.UseCharacterReplacements = reader.ReadBoolean();
        indexSettings.MaxIndexingReportCount = reader.ReadInt32();
        indexSettings.MaxSearchReportCount = reader.ReadInt32();
        indexSettings.IndexType = (IndexType)reader.ReadByte();
        indexSettings.SearchThreads = (NumberOfThreads)reader.ReadByte();
        reader.ReadBoolean();
        if (reader.ReadBoolean()) {
            Compression compression = (Compression)reader.ReadInt32();
            indexSettings.TextStorageSettings = new TextStorageSettings(compression);
        }
        if (reader.ReadBoolean()) {
            DocumentFilterReader filt = new DocumentFilterReader(reader);
            indexSettings.DocumentFilter = filt.xwd();
        }
        return indexSettings;
    }

    /// <summary>
    /// Writes each setting in the order ReadSettings expects. A false goes in each slot that
    /// ReadSettings skips. Each optional block is preceded by a presence flag, so a reader can tell
    /// whether to read it.
    /// </summary>
    internal static void WriteSettings(BinaryStreamCodec writer, IndexSettings indexSettings)
    {   writer.WriteBoolean(indexSettings.UseStopWords);
        writer.WriteBoolean(false);
        writer.WriteBoolean(indexSettings.UseCharacterReplacements);
        writer.WriteInt32(indexSettings.MaxIndexingReportCount);
        writer.WriteInt32(indexSettings.MaxSearchReportCount);
        writer.WriteByte((byte)indexSettings.IndexType);
        writer.WriteByte((byte)indexSettings.SearchThreads);
        writer.WriteBoolean(false);
        bool isCompressionNeeded = indexSettings.TextStorageSettings != null;
        writer.WriteBoolean(isCompressionNeeded);
        if (isCompressionNeeded) {
            writer.WriteInt32((int)indexSettings.TextStorageSettings.Compression);
        }
        bool hdf = indexSettings.HasDocumentFilter();
        writer.WriteBoolean(hdf);
        if (hdf) {
            indexSettings.DocumentFilter.__n0f085cc71067072417e8f66b(writer);
        }
    }
    #endregion

    /// <summary>
    /// Returns -1 for a null, empty or unknown path, so callers can test for that value instead of
    /// catching an exception.
    /// </summary>
    private int GetDocumentId(string filepath) {
        if (string.IsNullOrEmpty(filepath)) {
            return -1;
        }
        if (documentIds.ContainsKey(filepath)) {
            return documentIds[filepath];
        }
        
        return -1;
    }

    /// <summary>
    /// Resolves paths to ids and collects them with everything below them. The first dictionary
    /// gets each resolved id plus all descendants found through childIds. The second gets the
    /// slotChildren of every collected id. Unknown paths are skipped. The bool values are always
    /// false, so only the keys carry meaning.
    /// </summary>
    public KeyValuePair<Dictionary<int, bool>, Dictionary<int, bool>> FindMatchingDocuments(string[] filePaths) {
        Dictionary<int, bool> res1 = new Dictionary<int, bool>(filePaths.Length);
        Dictionary<int, bool> res2 = new Dictionary<int, bool>(filePaths.Length * 6);
        
        for (int i = 0; i < filePaths.Length; i++) {
            string path = filePaths[i];
            int filterFileID = GetDocumentId(path);
            if (filterFileID != -1) {
                CollectDocument(res1, res2, filterFileID);
            }
        }
        return new KeyValuePair<Dictionary<int, bool>, Dictionary<int, bool>>(res1, res2);
    }

    /// <summary>
    /// Walks down childIds by recursion, adding each id. Dictionary.Add throws if an id is reached
    /// twice, for example when two given paths resolve to nested documents, so the paths must not
    /// overlap.
    /// </summary>
    private void CollectDocument(Dictionary<int, bool> docs, Dictionary<int, bool> extractedDocs, int docId) {
        docs.Add(docId, false);
        if (slotChildren.ContainsKey(docId)) {
            foreach (int extractedDocID in slotChildren[docId]) {
                extractedDocs.Add(extractedDocID, false);
            }
        }

        if (childIds.ContainsKey(docId)) {
            foreach (int childID in childIds[docId]) {
                CollectDocument(docs, extractedDocs, childID);
            }
        }
    }

    /// <summary>
    /// Removes a document from the id maps. A document with inner children loses its childIds
    /// entry, its path entries if it has any, and each direct child's documentNodes entry. Deeper
    /// descendants are not touched. A plain document loses only its path entries, and
    /// documentLengths is cleared in both cases. The exceptions fire after entries have already
    /// been removed, so the maps stay partly updated.
    /// </summary>
    public void RemoveDocument(int docID) {
        if (childIds.ContainsKey(docID)) {
            List<int> children = childIds[docID];
            childIds.Remove(docID);
            if (pathsById.ContainsKey(docID)) {
                string containerDocPath = pathsById[docID];
                pathsById.Remove(docID);
                if (!documentIds.Remove(containerDocPath)) {
                    throw new InvalidDataException("Container document path is invalid.");
                }
            }
            // A child listed under docID must name docID as its parent. The check runs after the
            // node is removed, so a mismatch throws with the removal already done.
            foreach (int childID in children) {
                KeyValuePair<int, string> pair = documentNodes[childID];
                documentNodes.Remove(childID);
                if (docID != pair.Key) {
                    throw new InvalidDataException("Document ID is invalid.");
                }
            }
        } else if (pathsById.ContainsKey(docID)) {
            string filePath = pathsById[docID];
            pathsById.Remove(docID);
            if (!documentIds.Remove(filePath)) {
                throw new InvalidDataException("Document path is invalid.");
            }
        }
        documentLengths.Remove(docID);
    }

    /// <summary>
    /// Copies the keys first because assigning postingLists[docID] while enumerating the key
    /// collection would break the enumeration. Scanning each array backward keeps the indexes still
    /// to be checked valid after each removal.
    /// </summary>
    public void RemovePostings(int fileID) {
        Margins3[] hbPayload;
        int w;
        int[] cks = new int[postingLists.Count];
        postingLists.Keys.CopyTo(cks, 0);
        foreach (int docID in cks) {
            hbPayload = postingLists[docID];
            for (w = hbPayload.Length - 1; w >= 0; w--) {
                if (hbPayload[w].booj == fileID) {
                    hbPayload = RemoveAt(hbPayload, w);
                    postingLists[docID] = hbPayload;
                }
            }
        }
    }

    /// <summary>
    /// Returns a new array without the element at index, for example [a,b,c] at index 1 gives
    /// [a,c]. The index must be within the array, and the input array is not changed.
    /// </summary>
    private static Margins3[] RemoveAt(Margins3[] a, int index) {
        Margins3[] res = new Margins3[a.Length - 1];
        for (int i = 0; i < index; i++) {
            res[i] = a[i];
        }

        for (int i = index + 1; i < a.Length; i++) {
            res[i - 1] = a[i];
        }
        return res;
    }

    /// <summary>
    /// Computed from the directory, so after Save to temporary paths or a rename this can differ
    /// from GetIndexInfoPath.
    /// </summary>
    public string GetIndexInfoFilePath() {
        return Path.Combine(directoryPath, IndexFileName);
    }

    public string GetIndex0FilePath() {
        return Path.Combine(directoryPath, DocumentsIndexFileName);
    }

    /// <summary>
    /// Top-level ids come straight from pathsById with no inner parts. For an inner id the loop
    /// climbs parent links, prepending each name and id. For example, with nodes {7:(5,"a.zip"),
    /// 9:(7,"b.txt")} and path 5, id 9 gives parts ["a.zip","b.txt"] and ids [7,9] under path 5's
    /// file. The chain must end at an id present in pathsById, whose path must also be in
    /// documents.
    /// </summary>
    public DocumentInfo GetDocumentInfo(int id) {
        if (pathsById.ContainsKey(id)) {
            string pathName = pathsById[id];
            FileType type = FileTypeResolver2.FindFileType(pathName);
            IndexedDocument info = documents[pathName];
            var sourceKind = info.aptk();
            var modifiedTime = info.aptm();
            var flag = info.aptn();
            return new DocumentInfo(pathName, type, null, null, sourceKind, modifiedTime, flag);
        } else if (documentNodes.ContainsKey(id)) {
            int extractedTopDocID = documentNodes[id].Key;
            string[] innerPathParts;
            int[] innerIds;
            innerPathParts = new[] { documentNodes[id].Value };
            innerIds = new[] { id };
            while (documentNodes.ContainsKey(extractedTopDocID)) {
                KeyValuePair<int, string> pair = documentNodes[extractedTopDocID];
                string[] t = new string[innerPathParts.Length + 1];
                int[] j = new int[t.Length];
                for (int i = 0; i < innerPathParts.Length; i++) {
                    t[i + 1] = innerPathParts[i];
                    j[i + 1] = innerIds[i];
                }
                t[0] = pair.Value;
                j[0] = extractedTopDocID;
                extractedTopDocID = pair.Key;
                innerPathParts = t;
                innerIds = j;
            }
            string topPath = pathsById[extractedTopDocID];
            FileType internalPathType = FileTypeResolver2.FindFileType(topPath);
            IndexedDocument info = documents[topPath];
            var sourceKind = info.aptk();
            var modifiedTime = info.aptm();
            var flag = info.aptn();
            return new DocumentInfo(topPath, internalPathType, innerPathParts, innerIds, sourceKind, modifiedTime, flag);
        } else {
            throw new Exception("Document is not found. Document ID: " + id.ToString());
        }
    }

    public int GetDocumentLength(int docId) {
        return documentLengths[docId];
    }

    /// <summary>
    /// Looks the id up in folderPaths, the inverse of folderIds, and not in documentTitles. An
    /// unknown id throws KeyNotFoundException.
    /// </summary>
    public string GetDocumentTitle(int rf) {
        return folderPaths[rf];
    }

    /// <summary>
    /// Checks whether a token appears in a document's token list. An unknown token, or a document
    /// with no list, returns false, while a filePath missing from documentIds throws
    /// KeyNotFoundException. The check is a linear scan of that document's token indexes.
    /// </summary>
    public bool IsWordInDocument(string filePath, string parentType) {
        if (!wordIds.ContainsKey(parentType)) {
            return false;
        }
        int filterId = documentIds[filePath];
        if (!wordDocuments.ContainsKey(filterId)) {
            return false;
        }
        int parentKindIndex = wordIds[parentType];
        int[] parentTypeIndexes = wordDocuments[filterId];
        foreach (int index in parentTypeIndexes) {
            if (index == parentKindIndex) {
                return true;
            }
        }
        return false;
    }

    public long GetFileSize() {
        return FileSizes.bieq(directoryPath);
    }

    public int GetPositionCount() {
        return positionIndex.GetWordCount();
    }

    public IndexedDocument GetDocument(string fileName) {
        Dictionary<string, IndexedDocument> dictionary = documents;
        
        if (dictionary.ContainsKey(fileName)) {
            return dictionary[fileName];
        }
        return null;
    }

    /// <summary>
    /// The flag does not sort. When it is true, a counting pass sizes the result and a second pass
    /// keeps only documents whose aptk() is DocumentSourceKind.File. Either way the order follows
    /// dictionary enumeration.
    /// </summary>
    public IndexedDocument[] GetActiveDocuments(bool sortedByFileName) {
        Dictionary<string, IndexedDocument> dictionary = documents;
        IndexedDocument[] array = new IndexedDocument[dictionary.Count]; 
        dictionary.Values.CopyTo(array, 0);
        if (sortedByFileName) {
            int i, count = 0;
            for (i = 0; i < array.Length; i++) {
                if (array[i].aptk() == DocumentSourceKind.File) {
                    count++;
                }
            }

            IndexedDocument[] result2 = new IndexedDocument[count];
            int index = 0;
            for (i = 0; i < array.Length; i++) {
                IndexedDocument item = array[i];
                if (item.aptk() == DocumentSourceKind.File) {
                    result2[index] = item;
                    index++;
                }
            }

            return result2;
        }
        return array;
    }

    /// <summary>
    /// Lists the direct inner children of a top-level document or one of its inner nodes. An empty
    /// id chain from cokt() means the top-level document itself. Otherwise the last id in the chain
    /// is the parent, and each child's chain is the parent's chain plus the child's name and id.
    /// For example, chain [7] with parts ["a.zip"] and child 9 gives [7,9]. The parts and the chain
    /// must have the same length.
    /// </summary>
    public DocumentInfo[] GetChildDocuments(DocumentInfo folderInfo) {
        string folderPath = folderInfo.FilePath;
        if (!documentIds.ContainsKey(folderPath)) {
            throw new ArgumentException("Index does not contain such a document: " + folderPath);
        }
        IndexedDocument info = documents[folderPath];
        var sourceKind = info.aptk();
        int[] structure = folderInfo.cokt();
        var f3 = folderInfo.InnerPathParts;
        int parentDocID;
        if (structure.Length == 0) {
            parentDocID = documentIds[folderPath];
        } else {
            parentDocID = structure[structure.Length - 1];
        }
        if (!childIds.ContainsKey(parentDocID)) {
            return new DocumentInfo[0];
        }
        List<int> docIDs = childIds[parentDocID];
        DocumentInfo[] rv = new DocumentInfo[docIDs.Count];
        for (int i = 0; i < docIDs.Count; i++) {
            int docID = docIDs[i];
            KeyValuePair<int, string> pair = documentNodes[docID];
            if (structure.Length == 0) {
                var fileType = FileTypeResolver2.FindFileType(folderPath);
                rv[i] = new DocumentInfo(folderPath, fileType, new[] { pair.Value }, new[] { docID}, sourceKind, info.aptm(), info.aptn());
            } else {
                string[] innerPathParts = new string[f3.Length + 1];
                int[] innerIDs = new int[innerPathParts.Length];
                for (int j = 0; j < structure.Length; j++) {
                    innerPathParts[j] = f3[j];
                    innerIDs[j] = structure[j];
                }
                innerPathParts[f3.Length] = pair.Value;
                innerIDs[structure.Length] = docID;
                FileType IPtype = FileTypeResolver2.FindFileType(folderPath);
                rv[i] = new DocumentInfo(folderPath, IPtype, innerPathParts, innerIDs, sourceKind, info.aptm(), info.aptn());
            }
        }
        return rv;
    }

    /// <summary>
    /// Resolves a document's tokens under the caller's read lock, which the finally block releases
    /// even when a lookup throws. An unknown path or a document with no token list gets the shared
    /// empty array, so callers must not write into the result.
    /// </summary>
    public string[] GetWordsForDocument(ReaderWriterLockWrapper searchState, string filePath) {
        string[] result;
        try {
            searchState.AcquireReadLock();
            if (!documentIds.ContainsKey(filePath)) {
                result = EmptyStrings;
            } else {
                int filterId = documentIds[filePath];
                int docInfoId = filterId;
                if (!wordDocuments.ContainsKey(docInfoId)) {
                    result = EmptyStrings;
                } else {
                    int[] streamIndexes = wordDocuments[docInfoId];
                    string[] res = new string[streamIndexes.Length];
                    for (int i = 0; i < streamIndexes.Length; i++) {
                        int index = streamIndexes[i];
                        res[i] = wordList[index];
                    }
                    result = res;
                }
            }
        } finally {
            searchState.ReleaseReadLock();
        }
        return result;
    }

    #region File Paths

    /// <summary>
    /// A non-empty directory gets disk-backed text storage. The in-memory case gets a page store
    /// held in memory.
    /// </summary>
    private IStreamProvider2 CreateTextStorage(string libraryPath) {
        if (!string.IsNullOrEmpty(libraryPath)) {
            return new DiskFileStore(libraryPath);
        }
        return new MemoryPageStore();
    }
    #endregion
    #endregion
}
