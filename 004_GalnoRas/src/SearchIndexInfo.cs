/*
 * Holds a search index's metadata in memory and moves it to and from the index.info file inside
 * the index folder. Load opens that file, and the private constructor reads every field in one
 * fixed order. It then derives the reverse lookup maps and grouped entry lists, which are never
 * stored. Write emits the same fields in the same order, so the two must change together. Getters
 * hand out the live collections, so callers share this object's state. Clear drops the collections
 * and releases the CompactTrie.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Search;
using GalnoRas.Search.Options;

internal sealed class SearchIndexInfo
{
    /// <summary>
    /// This is the directory joined with index.info unless SaveTo or Rename sets another path.
    /// SetIndexDirectory leaves it unchanged.
    /// </summary>
    private string indexFilePath;
    private Dictionary<string, int> termToId;
    private Dictionary<int, string> idToTerm;
    private Dictionary<string, int> pathToId;
    private Dictionary<int, string> idToPath;
    /// <summary>
    /// Keyed by entry id. The Key of each value is what GroupByKey groups on to build
    /// groupedTermEntries; pairEntries feeds groupedPairEntries the same way.
    /// </summary>
    private Dictionary<int, KeyValuePair<int, string>> termEntries;
    private Dictionary<int, List<int>> groupedTermEntries;
    private Dictionary<int, KeyValuePair<int, int>> pairEntries;
    private Dictionary<int, List<int>> groupedPairEntries;
    private Dictionary<int, int> docLengths;
    private Dictionary<int, string> documentNames;
    private List<string> stopWords;
    private int entryCount;
    private int[] termOffsets;
    private int[] termSizes;
    private string versionString;
    private DateTime createdAt;
    private readonly Guid indexId;
    private string indexDirectory;
    private IndexSettings settings;
    private IndexedDocument[] documents;
    private int totalTerms;
    private int totalPostings;
    private int totalFiles;
    private CompactTrie resource;


    /// <summary>
    /// Reads in exactly the order Write writes. A field added to one must be added at the same spot
    /// in the other, or every later field is misread.
    /// </summary>
    private SearchIndexInfo(BinaryStreamCodec r, string path)
    {
        this.versionString = r.ReadFramedString();
        this.createdAt = r.ReadDateTime();
        this.indexId = r.ReadGuid();
        // The stored directory is read only to move past it. It is replaced by the folder the
        // index was actually loaded from.
        this.indexDirectory = r.ReadUtf16String();

        this.indexDirectory = path;
        this.indexFilePath = System.IO.Path.Combine(this.indexDirectory, "index.info");
        this.entryCount = r.ReadInt32();
        this.termOffsets = r.ReadInt32Array();
        this.termSizes = r.ReadInt32Array();
        this.termToId = r.ReadStringInt32Dictionary();
        this.pathToId = r.ReadStringInt32Dictionary();
        this.termEntries = r.ReadInt32StringPairDictionary();
        this.pairEntries = r.ReadInt32IntPairDictionary();
        this.docLengths = r.ReadInt32Dictionary();
        // The names dictionary exists only in files whose version is 18.9 or later. "18.8" gets an
        // empty dictionary, while "18.9.1" reads it. A malformed version string makes the Version
        // constructor throw.
        if (new Version(this.versionString) >= minNamesVersion)
        {
            this.documentNames = r.ReadInt32StringDictionary();
        }
        else
        {
            this.documentNames = new Dictionary<int, string>();
        }

        this.settings = ReadSettings(r);
        this.stopWords = r.ReadStringList();
        this.totalTerms = r.ReadInt32();
        this.totalPostings = r.ReadInt32();
        this.totalFiles = r.ReadInt32();
        this.documents = DocumentSourceSerializer2.ReadDocumentSources(r);
        this.resource = r.ReadBlob();

        // These four collections are rebuilt from the forward maps rather than read. They must
        // come after all the reads.
        this.idToTerm = InvertTermMap(this.termToId);
        this.idToPath = InvertPathMap(this.pathToId);
        this.groupedTermEntries = GroupByKey(this.termEntries);
        this.groupedPairEntries = GroupByKey(this.pairEntries);
    }
    private static Version minNamesVersion = new Version(18, 9);

    /// <summary>
    /// Stores every argument as given and derives nothing. The reverse maps and grouped lists
    /// passed in must therefore already agree with their forward maps. A null indexSettings makes
    /// SaveTo and Rename throw.
    /// </summary>
    public SearchIndexInfo(
        Dictionary<string, int> words,
        Dictionary<int, string> wordsReversed,
        Dictionary<string, int> fields,
        Dictionary<int, string> fieldsReversed,
        Dictionary<int, KeyValuePair<int, string>> positions,
        Dictionary<int, List<int>> positionsReversed,
        Dictionary<int, KeyValuePair<int, int>> pairMapping,
        Dictionary<int, List<int>> pairMappingReversed,
        Dictionary<int, int> lengths,
        Dictionary<int, string> categories,
        List<string> stopWords,
        int fileUsn,
        int[] wordUsns,
        int[] fieldUsns,
        string indexVersion,
        DateTime indexingTime,
        Guid indexId,
        string folderPath,
        IndexSettings indexSettings,
        IndexedDocument[] indexedDocuments,
        int lastIndexingCorrectionRevison,
        int lastIndexingDeletionRevison, int reorgUsn,
        CompactTrie resource)
    {
        this.termToId = words;
        this.idToTerm = wordsReversed;
        this.pathToId = fields;
        this.idToPath = fieldsReversed;
        this.termEntries = positions;
        this.groupedTermEntries = positionsReversed;
        this.pairEntries = pairMapping;
        this.groupedPairEntries = pairMappingReversed;
        this.docLengths = lengths;
        this.documentNames = categories;
        this.stopWords = stopWords;
        this.entryCount = fileUsn;
        this.termOffsets = wordUsns;
        this.termSizes = fieldUsns;
        this.versionString = indexVersion;
        this.createdAt = indexingTime;
        this.indexId = indexId;
        this.indexDirectory = folderPath;
        this.indexFilePath = System.IO.Path.Combine(folderPath, "index.info");
        this.settings = indexSettings;
        this.documents = indexedDocuments;
        this.totalTerms = lastIndexingCorrectionRevison;
        this.totalPostings = lastIndexingDeletionRevison;
        this.totalFiles = reorgUsn;
        this.resource = resource;
    }

    public string GetIndexFilePath()
    {
        return this.indexFilePath;
    }

    /// <summary>
    /// Returns the stored dictionary itself, not a copy, so changes made through it are what Write
    /// later saves.
    /// </summary>
    public Dictionary<string, int> GetTermToId()
    {
        return this.termToId;
    }

    public Dictionary<int, string> GetIdToTerm()
    {
        return this.idToTerm;
    }

    public Dictionary<string, int> GetPathToId()
    {
        return this.pathToId;
    }

    public Dictionary<int, string> GetIdToPath()
    {
        return this.idToPath;
    }

    public Dictionary<int, KeyValuePair<int, string>> GetTermEntries()
    {
        return this.termEntries;
    }

    public Dictionary<int, List<int>> GetGroupedTermEntries()
    {
        return this.groupedTermEntries;
    }

    public Dictionary<int, KeyValuePair<int, int>> GetPairEntries()
    {
        return this.pairEntries;
    }

    public Dictionary<int, List<int>> GetGroupedPairEntries()
    {
        return this.groupedPairEntries;
    }

    public Dictionary<int, int> GetDocLengths()
    {
        return this.docLengths;
    }

    public Dictionary<int, string> GetDocumentNames()
    {
        return this.documentNames;
    }

    public List<string> GetStopWords()
    {
        return this.stopWords;
    }

    public int GetEntryCount()
    {
        return this.entryCount;
    }

    public int[] GetTermOffsets()
    {
        return this.termOffsets;
    }

    public int[] GetTermSizes()
    {
        return this.termSizes;
    }

    public string GetVersionString()
    {
        return this.versionString;
    }

    public void SetVersionString(string value)
    {
        this.versionString = value;
    }

    public DateTime GetCreatedAt()
    {
        return this.createdAt;
    }

    public void SetCreatedAt(DateTime value)
    {
        this.createdAt = value;
    }

    public Guid GetIndexId()
    {
        return this.indexId;
    }

    public string GetIndexDirectory()
    {
        return this.indexDirectory;
    }

    public IndexSettings GetSettings()
    {
        return this.settings;
    }

    public IndexedDocument[] GetDocuments()
    {
        return this.documents;
    }

    /// <summary>
    /// Throws NullReferenceException once Clear has nulled the documents array.
    /// </summary>
    public int GetDocumentCount()
    {
        return this.documents.Length;
    }

    public int GetTotalTerms()
    {
        return this.totalTerms;
    }

    public int GetTotalPostings()
    {
        return this.totalPostings;
    }

    public int GetTotalFiles()
    {
        return this.totalFiles;
    }

    public CompactTrie GetResource()
    {
        return this.resource;
    }

    public static SearchIndexInfo Load(String indexFolderPath)
    {
        // FileMode.Open throws if index.info is missing. The using blocks dispose the codec and
        // then the stream once the constructor has finished reading.
        using (var archive = new FileStream(System.IO.Path.Combine(indexFolderPath, "index.info"),
            FileMode.Open, FileAccess.Read))
        {
            using (var br = new BinaryStreamCodec(archive))
            {
                return new SearchIndexInfo(br, indexFolderPath);
            }
        }
    }

    /// <summary>
    /// Keeps the counters, timestamp, id and file path but nulls everything else. Most getters then
    /// return null, and AppendDocuments, Write and SaveTo throw. The resource is released once and
    /// set to null, so a second Clear does not release it again.
    /// </summary>
    public void Clear()
    {
        this.termToId = null;
        this.idToTerm = null;
        this.pathToId = null;
        this.idToPath = null;
        this.termEntries = null;
        this.groupedTermEntries = null;
        this.pairEntries = null;
        this.groupedPairEntries = null;
        this.docLengths = null;
        this.documentNames = null;
        this.stopWords = null;
        this.termOffsets = null;
        this.termSizes = null;
        this.versionString = null;
        this.indexDirectory = null;
        this.settings = null;
        this.documents = null;
        if (this.resource != null)
        {
            this.resource.Release();
            this.resource = null;
        }
    }

    /// <summary>
    /// Changes only the directory. indexFilePath keeps its old value, so Save still targets the
    /// previous file.
    /// </summary>
    public void SetIndexDirectory(string indexFolderPath)
    {
        this.indexDirectory = indexFolderPath;
    }

    public void SetTotalFiles(int value)
    {
        this.totalFiles = value;
    }

    public void SetTotalPostings(int value)
    {
        this.totalPostings = value;
    }

    public void SetTotalTerms(int value)
    {
        this.totalTerms = value;
    }

    /// <summary>
    /// Releases the current resource before taking the new one, so a resource must be held. After
    /// Clear it is null, and this call throws NullReferenceException.
    /// </summary>
    public void SetResource(CompactTrie resource)
    {
        this.resource.Release();
        this.resource = resource;
    }

    public void SetDocuments(IndexedDocument[] indexedDocuments)
    {
        this.documents = indexedDocuments;
    }

    /// <summary>
    /// Builds a new array with the existing documents first, then the added ones in list order.
    /// With 3 existing and 2 added, the result has length 5 and the added documents sit at indexes
    /// 3 and 4.
    /// </summary>
    public void AppendDocuments(List<IndexedDocument> addedDocuments)
    {
        var mergedDocuments = new IndexedDocument[this.documents.Length + addedDocuments.Count];
        for (int i = 0; i < this.documents.Length; i++)
        {
            mergedDocuments[i] = this.documents[i];
        }

        int index = this.documents.Length;
        for (int i = 0; i < addedDocuments.Count; i++)
        {
            mergedDocuments[index + i] = addedDocuments[i];
        }

        this.documents = mergedDocuments;
    }

    /// <summary>
    /// Mirrors the private constructor field by field. The names dictionary is always written, so
    /// the version string must be at least 18.9 for the reader to expect it.
    /// </summary>
    public void Write(BinaryStreamCodec w)
    {
        w.WriteFramedString(this.versionString);
        w.WriteDateTime(this.createdAt);
        w.WriteGuid(this.indexId);
        w.WriteUtf16String(this.indexDirectory);
        w.WriteInt32(this.entryCount);
        w.WriteInt32Array(this.termOffsets);
        w.WriteInt32Array(this.termSizes);
        w.WriteStringInt32Dictionary(this.termToId);
        w.WriteStringInt32Dictionary(this.pathToId);
        w.WriteInt32StringPairDictionary(this.termEntries);
        w.WriteInt32IntPairDictionary(this.pairEntries);
        w.WriteInt32Dictionary(this.docLengths);
        w.WriteInt32StringDictionary(this.documentNames);
        WriteSettings(w, this.settings);
        w.WriteStringList(this.stopWords);
        w.WriteInt32(this.totalTerms);
        w.WriteInt32(this.totalPostings);
        w.WriteInt32(this.totalFiles);
        DocumentSourceSerializer2.WriteDocumentSources(w, this.documents);
        w.WriteBlob(this.resource);
    }

    public void Save()
    {
        this.SaveTo(this.indexFilePath);
    }

    /// <summary>
    /// Returns without writing or changing the path for in-memory indexes. FileMode.CreateNew
    /// throws IOException when the file already exists, so Save over a just-loaded index.info fails
    /// unless that file is removed first. The path is updated before the file is opened, so it
    /// changes even when opening fails.
    /// </summary>
    public void SaveTo(string filePath)
    {
        if (this.settings.InMemoryIndex)
            return;

        this.indexFilePath = filePath;
        using (var archive = new FileStream(filePath, FileMode.CreateNew))
        {
            using (var bw = new BinaryStreamCodec(archive))
            {
                this.Write(bw);
            }
        }
    }

    /// <summary>
    /// Records the destination before File.Move runs, so if the move throws, the object already
    /// names the destination.
    /// </summary>
    public void Rename(string destFileName)
    {
        if (this.settings.InMemoryIndex)
            return;

        var srcFilePath = this.indexFilePath;
        this.indexFilePath = destFileName;
        File.Move(srcFilePath, destFileName);
    }

    /// <summary>
    /// Swaps keys and values. Dictionary.Add throws ArgumentException if two terms share an id.
    /// Capacity starts 10 above the source count.
    /// </summary>
    private static Dictionary<int, string> InvertTermMap(Dictionary<string, int> reverseIndex)
    {
        var index = new Dictionary<int, string>(reverseIndex.Count + 10);
        foreach (var pair in reverseIndex)
            index.Add(pair.Value, pair.Key);
        return index;
    }

    private static Dictionary<int, string> InvertPathMap(Dictionary<string, int> srcIndex)
    {
        var index = new Dictionary<int, string>(srcIndex.Count + 10);
        foreach (var pair in srcIndex)
            index.Add(pair.Value, pair.Key);
        return index;
    }

    /// <summary>
    /// Groups entry ids under the Key of their value. For example, {5:(2,"a"), 7:(2,"b"),
    /// 9:(3,"c")} becomes {2:[5,7], 3:[9]}. Ids within a list follow the source dictionary's
    /// enumeration order.
    /// </summary>
    private static Dictionary<int, List<int>> GroupByKey(Dictionary<int, KeyValuePair<int, string>> source)
    {
        var index = new Dictionary<int, List<int>>(source.Count + 10);
        foreach (var pair in source)
        {
            int key = pair.Key;
            int field = pair.Value.Key;
            List<int> positions;
            if (!index.ContainsKey(field))
            {
                positions = new List<int>();
                index.Add(field, positions);
            }
            else
                positions = index[field];

            positions.Add(key);
        }
        return index;
    }

    private static Dictionary<int, List<int>> GroupByKey(Dictionary<int, KeyValuePair<int, int>> source)
    {
        var index = new Dictionary<int, List<int>>(source.Count + 10);
        foreach (var pair in source)
        {
            int key = pair.Key;
            int field = pair.Value.Key;
            List<int> positions;
            if (!index.ContainsKey(field))
            {
                positions = new List<int>();
                index.Add(field, positions);
            }
            else
                positions = index[field];

            positions.Add(key);
        }
        return index;
    }

    /// <summary>
    /// Forces InMemoryIndex to false, because settings read here always come from a file.
    /// MakeReadOnly is called only after every property has been assigned.
    /// </summary>
    internal static IndexSettings ReadSettings(BinaryStreamCodec r)
    {
        var indexSettings = new IndexSettings();
        indexSettings.SetInMemoryIndex(false);
        indexSettings.UseStopWords = r.ReadBoolean();
        // Discards a boolean slot that WriteSettings always fills with false.
        r.ReadBoolean();
        indexSettings.UseCharacterReplacements = r.ReadBoolean();
        indexSettings.MaxIndexingReportCount = r.ReadInt32();
        indexSettings.MaxSearchReportCount = r.ReadInt32();
        // Raw bytes are cast straight to the enums, matching the byte casts in WriteSettings.
        indexSettings.IndexType = (IndexType)r.ReadByte();
        indexSettings.SearchThreads = (NumberOfThreads)r.ReadByte();
        // Each optional section is preceded by a presence flag. When a flag is false, nothing else
        // is read for that section.
        var hasTextStorageSettings = r.ReadBoolean();
        if (hasTextStorageSettings)
        {
            var compression = (Compression)r.ReadInt32();
            indexSettings.TextStorageSettings = new TextStorageSettings(compression);
        }

        bool hasDocumentFilter = r.ReadBoolean();
        if (hasDocumentFilter)
        {
            var filter = new DocumentFilterReader(r);
            indexSettings.DocumentFilter = filter.xwd();
        }

        indexSettings.MakeReadOnly();
        return indexSettings;
    }

    /// <summary>
    /// Must mirror ReadSettings field for field. InMemoryIndex is not written, since ReadSettings
    /// always sets it to false.
    /// </summary>
    internal static void WriteSettings(BinaryStreamCodec w, IndexSettings indexSettings)
    {
        w.WriteBoolean(indexSettings.UseStopWords);
        w.WriteBoolean(false);
        w.WriteBoolean(indexSettings.UseCharacterReplacements);
        w.WriteInt32(indexSettings.MaxIndexingReportCount);
        w.WriteInt32(indexSettings.MaxSearchReportCount);
        w.WriteByte((byte)indexSettings.IndexType);
        w.WriteByte((byte)indexSettings.SearchThreads);
        bool hasTextStorageSettings = indexSettings.TextStorageSettings != null;
        w.WriteBoolean(hasTextStorageSettings);
        if (hasTextStorageSettings)
            w.WriteInt32((int)indexSettings.TextStorageSettings.Compression);
        bool hasDocumentFilter = indexSettings.HasDocumentFilter();
        w.WriteBoolean(hasDocumentFilter);
        if (hasDocumentFilter)
            indexSettings.DocumentFilter.__n0f085cc71067072417e8f66b(w);
    }
}
