/*
 * Holds the whole state of a search index in memory: term, field, posting, document and keyword
 * tables, settings and a lock trie. It stores that state as one binary file named index.info in
 * the index folder. A new index starts empty through the public constructor. Open rebuilds one
 * from the file through the private constructor, which reads fields in exactly the order WriteTo
 * writes them and then derives the reverse lookup tables the file does not hold. Saving and moving
 * touch the disk only when the settings do not mark the index as in-memory, and Release drops
 * every table so the object is unusable afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Search;
using GalnoRas.Search.Options;

internal sealed class SearchIndex
{
    private string indexFilePath;
    /// <summary>
    /// Maps each term to its id; termWords is its reverse and is rebuilt from this map on load
    /// rather than stored.
    /// </summary>
    private Dictionary<string, int> termIds;
    private Dictionary<int, string> termWords;
    private Dictionary<string, int> fieldNameIds;
    private Dictionary<int, string> fieldNames;
    /// <summary>
    /// Keyed by an id whose value pairs a base id with a string; postingsByTerm groups the keys by
    /// that base id, e.g. {5:(2,"a"), 7:(2,"b")} gives {2:[5,7]}.
    /// </summary>
    private Dictionary<int, KeyValuePair<int, string>> postingEntries;
    private Dictionary<int, List<int>> postingsByTerm;
    /// <summary>
    /// Same layout with an int in place of the string; documentsByTerm is its grouping by the
    /// pair's first value.
    /// </summary>
    private Dictionary<int, KeyValuePair<int, int>> documentPositions;
    private Dictionary<int, List<int>> documentsByTerm;
    private Dictionary<int, int> documentLengths;
    private Dictionary<int, string> documentNames;
    private List<string> indexedPaths;

    /// <summary>
    /// Only set when loading from a file; a new index keeps 0 until a saved value is read back.
    /// </summary>
    private int totalDocuments;
    private int[] sortedDocumentIds;
    private int[] removedDocumentIds;

    private string formatVersion;

    private DateTime createdAt;
    private readonly Guid indexId;
    private string indexFolder;
    private IndexSettings settings;
    private IndexedDocument[] documents;

    /// <summary>
    /// Derived from keywords: each keyword maps to its position in that array, and only the array
    /// is saved.
    /// </summary>
    private Dictionary<string, int> keywordIds;
    private string[] keywords;
    private Dictionary<int, int[]> keywordPostings;

    private int indexingReportLimit;
    private int searchReportLimit;
    private int batchSize;

    private CompactTrie indexLock;

    /// <summary>
    /// Creates an empty index; a null or empty dir marks the settings as in-memory, so Save and
    /// MoveIndexFile later do nothing. With a null dir the file path stays null. Null settings are
    /// replaced by defaults, and a given settings object is changed in place by SetInMemoryIndex.
    /// </summary>
    public SearchIndex(IndexSettings settings, string dir)
    {
        indexId = Guid.NewGuid();
        indexFolder = dir;
        indexFilePath = indexFolder == null ? null : Path.Combine(indexFolder, "index.info");
        this.settings = settings == null ? new IndexSettings() : settings;
        this.settings.SetInMemoryIndex(string.IsNullOrEmpty(dir));

        // The version stamp written into each saved file; loading compares it with ExpectedVersion
        // to decide which tables are present.
        formatVersion = "20.6";
        createdAt = DateTime.Now;

        termIds = new Dictionary<string, int>();
        termWords = new Dictionary<int, string>();
        fieldNameIds = new Dictionary<string, int>();
        fieldNames = new Dictionary<int, string>();
        postingEntries = new Dictionary<int, KeyValuePair<int, string>>();
        postingsByTerm = new Dictionary<int, List<int>>();
        documentPositions = new Dictionary<int, KeyValuePair<int, int>>();
        documentsByTerm = new Dictionary<int, List<int>>();
        documentLengths = new Dictionary<int, int>();
        documentNames = new Dictionary<int, string>();
        indexedPaths = new List<string>();
        sortedDocumentIds = new int[0];
        removedDocumentIds = new int[0];
        documents = new IndexedDocument[0];
        keywordIds = new Dictionary<string, int>();
        keywords = new string[0];
        keywordPostings = new Dictionary<int, int[]>();

        indexLock = new CompactTrie();
    }

    /// <summary>
    /// Reads fields in the exact order WriteTo writes them; changing either side without the other
    /// misaligns every later value in the stream.
    /// </summary>
    private SearchIndex(BinaryStreamCodec reader, string dir)
    {
        formatVersion = reader.ReadFramedString();
        createdAt = reader.ReadDateTime();
        indexId = reader.ReadGuid();
        // The stored folder must still be read to advance the stream, but it is then replaced by
        // dir so the index follows the folder it was opened from.
        indexFolder = reader.ReadUtf16String();
        indexFolder = dir;
        indexFilePath = Path.Combine(indexFolder, "index.info");
         
        totalDocuments = reader.ReadInt32();
        sortedDocumentIds = reader.ReadInt32Array();
        removedDocumentIds = reader.ReadInt32Array();
        termIds = reader.ReadStringInt32Dictionary();
        fieldNameIds = reader.ReadStringInt32Dictionary();
        postingEntries = reader.ReadInt32StringPairDictionary();
        documentPositions = reader.ReadInt32IntPairDictionary();
        documentLengths = reader.ReadInt32Dictionary();

        // Only files stamped with a version of at least ExpectedVersion carry the document-name
        // table; e.g. "20.6" >= "18.9" reads it, while an older stamp starts with an empty map.
        // WriteTo writes this table every time.
        if (new Version(formatVersion) >= ExpectedVersion)
            documentNames = reader.ReadInt32StringDictionary();
        else
            documentNames = new Dictionary<int, string>();
        
        settings = ReadSettings(reader);

        indexedPaths = reader.ReadStringList();

        indexingReportLimit = reader.ReadInt32();
        searchReportLimit = reader.ReadInt32();
        batchSize = reader.ReadInt32();

        documents = DocumentInfoSerializer.ReadInfos(reader);

        keywords = reader.ReadStringArray();
        keywordPostings = reader.ReadInt32ArrayDictionary();
        indexLock = reader.ReadBlob();

        // Converting structures
        keywordIds = Invert(keywords);
        termWords = Invert(termIds);
        fieldNames = InvertFieldIds(fieldNameIds);
        postingsByTerm = Invert(postingEntries);
        documentsByTerm = Invert(documentPositions);
    }

    /// <summary>
    /// Lowest format version whose files include the document-name table.
    /// </summary>
    private static readonly Version ExpectedVersion = new Version("18.9");

    public string GetIndexFilePath()
    {
        return indexFilePath;
    }

    /// <summary>
    /// Getters return the live objects, not copies, so a caller's changes alter this index and what
    /// is later saved.
    /// </summary>
    public Dictionary<string, int> GetTermIds()
    {
        return termIds;
    }

    public Dictionary<int, string> GetTermWords()
    {
        return termWords;
    }

    public Dictionary<string, int> GetFieldNameIds()
    {
        return fieldNameIds;
    }

    public Dictionary<int, string> GetFieldNames()
    {
        return fieldNames;
    }

    public Dictionary<int, KeyValuePair<int, string>> GetPostingEntries()
    {
        return postingEntries;
    }

    public Dictionary<int, List<int>> GetPostingsByTerm()
    {
        return postingsByTerm;
    }

    public Dictionary<int, KeyValuePair<int, int>> GetDocumentPositions()
    {
        return documentPositions;
    }

    public Dictionary<int, List<int>> GetDocumentsByTerm()
    {
        return documentsByTerm;
    }

    public Dictionary<int, int> GetDocumentLengths()
    {
        return documentLengths;
    }

    public Dictionary<int, string> GetDocumentNames()
    {
        return documentNames;
    }

    public List<string> GetIndexedPaths()
    {
        return indexedPaths;
    }

    public int GetTotalDocuments()
    {
        return totalDocuments;
    }

    public int[] GetSortedDocumentIds()
    {
        return sortedDocumentIds;
    }

    public int[] GetRemovedDocumentIds()
    {
        return removedDocumentIds;
    }

    public string GetFormatVersion()
    {
        return formatVersion;
    }

    public DateTime GetCreatedAt()
    {
        return createdAt;
    }

    public Guid GetIndexId()
    {
        return indexId;
    }

    public string GetIndexFolder()
    {
        return indexFolder;
    }

    public IndexSettings GetSettings()
    {
        return settings;
    }

    public IndexedDocument[] GetDocuments()
    {
        return documents;
    }

    /// <summary>
    /// Counts the IndexedDocument array, which is kept apart from totalDocuments.
    /// </summary>
    public int GetDocumentCount()
    {
        return documents.Length;
    }

    public Dictionary<string, int> GetKeywordIds()
    {
        return keywordIds;
    }

    public string[] GetKeywords()
    {
        return keywords;
    }

    public Dictionary<int, int[]> GetKeywordPostings()
    {
        return keywordPostings;
    }

    public int GetIndexingReportLimit()
    {
        return indexingReportLimit;
    }

    public int GetSearchReportLimit()
    {
        return searchReportLimit;
    }

    public int GetBatchSize()
    {
        return batchSize;
    }

    public CompactTrie GetIndexLock()
    {
        return indexLock;
    }

    /// <summary>
    /// Opens dir/index.info read-only; the stream and codec are disposed as soon as the constructor
    /// has read everything it needs.
    /// </summary>
    public static SearchIndex Open(string dir)
    {
        using (var fileStream = new FileStream(Path.Combine(dir, "index.info"), FileMode.Open, FileAccess.Read))
        {
            using (var reader = new BinaryStreamCodec(fileStream))
            {
                return new SearchIndex(reader, dir);
            }
        }
    }

    /// <summary>
    /// Drops references to every table so they can be collected and releases the lock trie once;
    /// after this the getters return null.
    /// </summary>
    public void Release()
    {
        termIds = null;
        termWords = null;
        fieldNameIds = null;
        fieldNames = null;
        postingEntries = null;
        postingsByTerm = null;
        documentPositions = null;
        documentsByTerm = null;
        documentLengths = null;
        documentNames = null;
        indexedPaths = null;

        sortedDocumentIds = null;
        removedDocumentIds = null;
        formatVersion = null;

        indexFolder = null;
        settings = null;
        documents = null;

        keywordIds = null;
        keywords = null;
        keywordPostings = null;

        if (indexLock != null)
        {
            indexLock.Release();
            indexLock = null;
        }
    }

    public void SetIndexFolder(string value)
    {
        indexFolder = value;
    }

    public void SetBatchSize(int value)
    {
        batchSize = value;
    }

    public void SetSearchReportLimit(int value)
    {
        searchReportLimit = value;
    }

    public void SetIndexingReportLimit(int value)
    {
        indexingReportLimit = value;
    }

    /// <summary>
    /// Releases the current trie before taking the new one, so the index owns value and releases it
    /// later itself.
    /// </summary>
    public void SetIndexLock(CompactTrie value)
    {
        indexLock.Release();
        indexLock = value;
    }

    public void SetDocuments(IndexedDocument[] value)
    {
        documents = value;
    }

    /// <summary>
    /// Builds a new array of the combined length, old entries first; e.g. 3 held and 2 given yields
    /// 5, with the new ones at 3 and 4. The parameter shadows the field, hence this.documents.
    /// </summary>
    public void AddDocuments(List<IndexedDocument> documents)
    {
        var docs = documents.Count;
        var res = new IndexedDocument[this.documents.Length + docs];
        for (var i = 0; i < this.documents.Length; i++)
            res[i] = this.documents[i];
        var len = this.documents.Length;
        for (var i = 0; i < docs; i++)
            res[len + i] = documents[i];
        this.documents = res;
    }

    /// <summary>
    /// Replaces the keyword tables with copies of the snapshot's token ids, tokens and groups, each
    /// group turned into an array.
    /// </summary>
    public void LoadFromSnapshot(TokenIndex dictionary)
    {
        keywordIds = new Dictionary<string, int>(dictionary.TokenIds());
        keywords = dictionary.Tokens().ToArray();
        keywordPostings = new Dictionary<int, int[]>(dictionary.Groups().Count);
        foreach (var pair in dictionary.Groups())
            keywordPostings.Add(pair.Key, pair.Value.ToArray());
    }

    /// <summary>
    /// Field order here is the file format and must match the private constructor. Derived tables
    /// (termWords, fieldNames, postingsByTerm, documentsByTerm, keywordIds) are left out because
    /// loading rebuilds them.
    /// </summary>
    public void WriteTo(BinaryStreamCodec writer)
    {
        writer.WriteFramedString(formatVersion);
        writer.WriteDateTime(createdAt);
        writer.WriteGuid(indexId);
        writer.WriteUtf16String(indexFolder);
        writer.WriteInt32(totalDocuments);
        writer.WriteInt32Array(sortedDocumentIds);
        writer.WriteInt32Array(removedDocumentIds);
        writer.WriteStringInt32Dictionary(termIds);
        writer.WriteStringInt32Dictionary(fieldNameIds);
        writer.WriteInt32StringPairDictionary(postingEntries);
        writer.WriteInt32IntPairDictionary(documentPositions);
        writer.WriteInt32Dictionary(documentLengths);
        writer.WriteInt32StringDictionary(documentNames);
        WriteSettings(writer, settings);
        writer.WriteStringList(indexedPaths);
        writer.WriteInt32(indexingReportLimit);
        writer.WriteInt32(searchReportLimit);
        writer.WriteInt32(batchSize);
        DocumentInfoSerializer
            .WriteInfos(writer, documents);
        writer.WriteStringArray(keywords);
        writer.WriteInt32ArrayDictionary(keywordPostings);
        writer.WriteBlob(indexLock);
    }

    public void Save()
    {
        SaveToFile(indexFilePath);
    }

    /// <summary>
    /// Writes nothing for an in-memory index. Otherwise it adopts fileName as the index path and,
    /// because FileMode.CreateNew is used, throws an IOException if that file already exists.
    /// </summary>
    public void SaveToFile(string fileName)
    {
        if (!settings.InMemoryIndex)
        {
            indexFilePath = fileName;
            using (var fileStream = new FileStream(fileName, FileMode.CreateNew))
            {
                using (var writer = new BinaryStreamCodec(fileStream))
                {
                    WriteTo(writer);
                }
            }
        }
    }

    /// <summary>
    /// Only file-backed indexes move a file; the stored path is switched to the new name before
    /// File.Move runs.
    /// </summary>
    public void MoveIndexFile(string newFileName)
    {
        if (!settings.InMemoryIndex)
        {
            string oldFileName = indexFilePath;
            indexFilePath = newFileName;
            File.Move(oldFileName, newFileName);
        }
    }

    /// <summary>
    /// Each string's position becomes its id; a repeated string makes Add throw.
    /// </summary>
    private Dictionary<string, int> Invert(string[] list)
    {
        Dictionary<string, int> res = new Dictionary<string, int>(list.Length);
        int count = list.Length;
        for (int i = 0; i < count; i++)
            res.Add(list[i], i);
        return res;
    }

    /// <summary>
    /// Swaps keys and values; two keys sharing one id make Add throw. The extra capacity of 10 is
    /// slack beyond the entries copied.
    /// </summary>
    private static Dictionary<int, string> Invert(Dictionary<string, int> map)
    {
        Dictionary<int, string> res = new Dictionary<int, string>(map.Count + 10);
        foreach (KeyValuePair<string, int> pair in map)
            res.Add(pair.Value, pair.Key);
        return res;
    }

    /// <summary>
    /// Does the same swap as Invert for the field-name map.
    /// </summary>
    private static Dictionary<int, string> InvertFieldIds(Dictionary<string, int> map)
    {
        Dictionary<int, string> res = new Dictionary<int, string>(map.Count + 10);
        foreach (KeyValuePair<string, int> pair in map)
            res.Add(pair.Value, pair.Key);
        return res;
    }


    /// <summary>
    /// Groups posting keys by the first value of their pair, ignoring the string; each list follows
    /// the map's enumeration order.
    /// </summary>
    private static Dictionary<int, List<int>> Invert(Dictionary<int, KeyValuePair<int, string>> map)
    {
        Dictionary<int, List<int>> res = new Dictionary<int, List<int>>(map.Count + 10);
        foreach (KeyValuePair<int, KeyValuePair<int, string>> pair in map)
        {
            int extendedTextWordId = pair.Key;
            int baseWordId = pair.Value.Key;
            List<int> valueList;

            if (res.ContainsKey(baseWordId))
                valueList = res[baseWordId];
            else
            {
                valueList = new List<int>();
                res.Add(baseWordId, valueList);
            }
            valueList.Add(extendedTextWordId);
        }
        return res;
    }

    /// <summary>
    /// Same grouping for pairs of ints; e.g. {4:(1,8), 6:(1,9)} gives {1:[4,6]}.
    /// </summary>
    private static Dictionary<int, List<int>> Invert(Dictionary<int, KeyValuePair<int, int>> map)
    {
        Dictionary<int, List<int>> res = new Dictionary<int, List<int>>(map.Count + 10);
        foreach (KeyValuePair<int, KeyValuePair<int, int>> pair in map)
        {
            int extendedTextWordId = pair.Key;
            int baseWordId = pair.Value.Key;
            List<int> valueList;

            if (res.ContainsKey(baseWordId))
                valueList = res[baseWordId];
            else
            {
                valueList = new List<int>();
                res.Add(baseWordId, valueList);
            }
            valueList.Add(extendedTextWordId);
        }
        return res;
    }

    /// <summary>
    /// Reads settings in the order WriteSettings writes them; the three booleans read and dropped
    /// match the false placeholders written there and keep later fields aligned.
    /// </summary>
    internal static IndexSettings ReadSettings(BinaryStreamCodec reader)
    {
        IndexSettings s = new IndexSettings();

        // A settings object loaded from a file is marked file-backed whatever the saving index
        // used.
        s.SetInMemoryIndex(false);
        s.UseStopWords = reader.ReadBoolean();
        reader.ReadBoolean();
        s.UseCharacterReplacements = reader.ReadBoolean();
        s.MaxIndexingReportCount = reader.ReadInt32();
        s.MaxSearchReportCount = reader.ReadInt32();
        s.IndexType = (IndexType)reader.ReadByte();
        s.SearchThreads = (NumberOfThreads)reader.ReadByte();
        reader.ReadBoolean();

        // Text-storage settings and the document filter are each preceded by a presence flag; when
        // it is false nothing more follows for that part.
        bool hasTextStorageSettings = reader.ReadBoolean();
        if (hasTextStorageSettings)
        {
            Compression compression = (Compression)reader.ReadInt32();
            s.TextStorageSettings = new TextStorageSettings(compression);
        }

        bool hasDocumentFilter = reader.ReadBoolean();
        if (hasDocumentFilter)
        {
            DocumentFilterReader filter = new DocumentFilterReader(reader);
            s.DocumentFilter = filter.ReadFilter();
        }

        s.MakeReadOnly();

        return s;
    }

    /// <summary>
    /// Any field added here needs a matching read at the same place in ReadSettings, or every later
    /// value is read from the wrong bytes.
    /// </summary>
    internal static void WriteSettings(BinaryStreamCodec writer, IndexSettings settings)
    {
        writer.WriteBoolean(settings.UseStopWords);
        writer.WriteBoolean(false);
        writer.WriteBoolean(settings.UseCharacterReplacements);
        writer.WriteInt32(settings.MaxIndexingReportCount);
        writer.WriteInt32(settings.MaxSearchReportCount);
        writer.WriteByte((byte)settings.IndexType);
        writer.WriteByte((byte)settings.SearchThreads);
        writer.WriteBoolean(false);
        bool hasTextStorageSettings = settings.TextStorageSettings != null;
        writer.WriteBoolean(hasTextStorageSettings);
        if (hasTextStorageSettings)
            writer.WriteInt32((int)settings.TextStorageSettings.Compression);
        bool hasDocumentFilter = settings.HasDocumentFilter();
        writer.WriteBoolean(hasDocumentFilter);
        if (hasDocumentFilter)
            settings.DocumentFilter.Write(writer);
    }
}
