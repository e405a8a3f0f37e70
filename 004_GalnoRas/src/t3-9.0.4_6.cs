/*
 * Holds the metadata of a search index and persists it to one "index.info" file in the index
 * directory. A new index starts with empty collections, while Load reads every field in the exact
 * order WriteTo emits them. It then rebuilds the reverse lookups (id to term, id to path, keyword
 * to position, and the two grouped postings maps) rather than reading them from the file. Getters
 * hand out the live collections, so changing them changes the index. Release drops all references
 * and frees the document store. Saving and moving the file do nothing for an index kept only in
 * memory.
 */
using System;
using System.Collections.Generic;
using System.IO;

using GalnoRas.Search;
using GalnoRas.Search.Options;

internal sealed class SearchIndex3
{
    /// <summary>
    /// Full path of the info file; it starts as the directory plus "index.info" and changes when
    /// the file is saved elsewhere or moved.
    /// </summary>
    private string infoPath;

    /// <summary>
    /// Term text to id; idTerms is its exact inverse and is rebuilt from it on load, so ids must be
    /// unique.
    /// </summary>
    private Dictionary<string, int> termIds;

    private Dictionary<int, string> idTerms;

    /// <summary>
    /// Path text to id; on load it is inverted into idPaths, which likewise needs unique ids.
    /// </summary>
    private Dictionary<string, int> pathIds;

    private Dictionary<int, string> idPaths;

    /// <summary>
    /// Keyed by entry id, each value pairs a group id with a string; wordPostings is derived by
    /// grouping entry ids under that group id.
    /// </summary>
    private Dictionary<int, KeyValuePair<int, string>> entryWordMap;

    private Dictionary<int, List<int>> wordPostings;

    /// <summary>
    /// Same shape as entryWordMap but with an int second value; fieldPostings is derived from it
    /// the same way.
    /// </summary>
    private Dictionary<int, KeyValuePair<int, int>> entryPositions;

    private Dictionary<int, List<int>> fieldPostings;

    private Dictionary<int, int> documentLengths;

    private Dictionary<int, string> documentNames;

    private List<string> stopWords;

    private int nextId;

    private int[] wordCounts;

    private int[] fieldCounts;

    private string version;

    private DateTime createdAt;

    private readonly Guid indexId;

    private string directory;

    private IndexSettings settings;

    private IndexedDocument[] documents;

    /// <summary>
    /// Built from keywords, not from stopWords: each keyword maps to its index in that array.
    /// </summary>
    private Dictionary<string, int> stopWordIds;

    private string[] keywords;

    private Dictionary<int, int[]> documentTerms;

    private int indexedCount;

    private int pendingCount;

    private int deletedCount;

    /// <summary>
    /// Owned by this index: Release and SetDocumentStore call its Release.
    /// </summary>
    private CompactTrie documentStore;

    /// <summary>
    /// Null settings are replaced by defaults, and a null or empty directory makes the index
    /// memory-only. In that case Path.Combine with an empty directory yields just "index.info". The
    /// version string set here decides, on a later load, whether document names are read back.
    /// </summary>
    public SearchIndex3(IndexSettings indexSettings, string indexDirectory)
    {
        indexId = Guid.NewGuid();
        directory = indexDirectory;
        infoPath = Path.Combine(directory ?? string.Empty, "index.info");
        settings = indexSettings ?? new IndexSettings();
        settings.SetInMemoryIndex(string.IsNullOrEmpty(indexDirectory));
        version = "20.4";
        createdAt = DateTime.Now;
        termIds = new Dictionary<string, int>();
        idTerms = new Dictionary<int, string>();
        pathIds = new Dictionary<string, int>();
        idPaths = new Dictionary<int, string>();
        entryWordMap = new Dictionary<int, KeyValuePair<int, string>>();
        wordPostings = new Dictionary<int, List<int>>();
        entryPositions = new Dictionary<int, KeyValuePair<int, int>>();
        fieldPostings = new Dictionary<int, List<int>>();
        documentLengths = new Dictionary<int, int>();
        documentNames = new Dictionary<int, string>();
        stopWords = new List<string>();
        wordCounts = new int[0];
        fieldCounts = new int[0];
        documents = new IndexedDocument[0];
        stopWordIds = new Dictionary<string, int>();
        keywords = new string[0];
        documentTerms = new Dictionary<int, int[]>();
        documentStore = new CompactTrie();
    }

    /// <summary>
    /// Reads fields in exactly the order WriteTo writes them; a change to one method must be
    /// mirrored in the other, or every later field is read from the wrong offset.
    /// </summary>
    private SearchIndex3(BinaryStreamCodec reader, string indexDirectory)
    {
        version = reader.ReadFramedString();
        createdAt = reader.ReadDateTime();
        indexId = reader.ReadGuid();
        // The stored directory is read only to move past it; the directory given by the caller
        // replaces it, so infoPath points where the file was actually loaded from.
        directory = reader.ReadUtf16String();
        directory = indexDirectory;
        infoPath = Path.Combine(directory, "index.info");
        nextId = reader.ReadInt32();
        wordCounts = reader.ReadInt32Array();
        fieldCounts = reader.ReadInt32Array();
        termIds = reader.ReadStringInt32Dictionary();
        pathIds = reader.ReadStringInt32Dictionary();
        entryWordMap = reader.ReadInt32StringPairDictionary();
        entryPositions = reader.ReadInt32IntPairDictionary();
        documentLengths = reader.ReadInt32Dictionary();
        // new Version throws on a version string it cannot parse. Files below 18.9 have no
        // document-names block, e.g. "18.5" gets an empty map while "20.4" reads it.
        if (new Version(version) >= DocumentNamesVersion)
        {
            documentNames = reader.ReadInt32StringDictionary();
        }
        else
        {
            documentNames = new Dictionary<int, string>();
        }
        settings = ReadSettings(reader);
        stopWords = reader.ReadStringList();
        indexedCount = reader.ReadInt32();
        pendingCount = reader.ReadInt32();
        deletedCount = reader.ReadInt32();
        documents = DocumentSourceSerializer.ReadAll(reader);
        keywords = reader.ReadStringArray();
        documentTerms = reader.ReadInt32ArrayDictionary();
        documentStore = reader.ReadBlob();
        // The reverse maps are not in the file; they are rebuilt from the forward maps, so a
        // duplicate id or keyword makes loading throw.
        stopWordIds = GetWordNumbers(keywords);
        idTerms = GetNumberWordDictionary(termIds);
        idPaths = GetNumberWordDictionary2(pathIds);
        wordPostings = GetDocumentIdFromWordDictionary(entryWordMap);
        fieldPostings = GetDocumentIdFromWordDictionary(entryPositions);
    }

    public string GetInfoPath()
    {
        return infoPath;
    }

    /// <summary>
    /// Returns the live dictionary, not a copy; the same holds for every collection getter below.
    /// </summary>
    public Dictionary<string, int> GetTermIds()
    {
        return termIds;
    }

    public Dictionary<int, string> GetIdTerms()
    {
        return idTerms;
    }

    public Dictionary<string, int> GetPathIds()
    {
        return pathIds;
    }

    public Dictionary<int, string> GetIdPaths()
    {
        return idPaths;
    }

    public Dictionary<int, KeyValuePair<int, string>> GetEntryWordMap()
    {
        return entryWordMap;
    }

    public Dictionary<int, List<int>> GetWordPostings()
    {
        return wordPostings;
    }

    public Dictionary<int, KeyValuePair<int, int>> GetEntryPositions()
    {
        return entryPositions;
    }

    public Dictionary<int, List<int>> GetFieldPostings()
    {
        return fieldPostings;
    }

    public Dictionary<int, int> GetDocumentLengths()
    {
        return documentLengths;
    }

    public Dictionary<int, string> GetDocumentNames()
    {
        return documentNames;
    }

    public List<string> GetStopWords()
    {
        return stopWords;
    }

    public int GetNextId()
    {
        return nextId;
    }

    public int[] GetWordCounts()
    {
        return wordCounts;
    }

    public int[] GetFieldCounts()
    {
        return fieldCounts;
    }

    public string GetVersion()
    {
        return version;
    }

    public DateTime GetCreatedAt()
    {
        return createdAt;
    }

    public Guid GetIndexId()
    {
        return indexId;
    }

    public string GetDirectory()
    {
        return directory;
    }

    public IndexSettings GetSettings()
    {
        return settings;
    }

    public IndexedDocument[] GetDocuments()
    {
        return documents;
    }

    public int GetDocumentCount()
    {
        return documents.Length;
    }

    public Dictionary<string, int> GetStopWordIds()
    {
        return stopWordIds;
    }

    public string[] GetKeywords()
    {
        return keywords;
    }

    public Dictionary<int, int[]> GetDocumentTerms()
    {
        return documentTerms;
    }

    public int GetIndexedCount()
    {
        return indexedCount;
    }

    public int GetPendingCount()
    {
        return pendingCount;
    }

    public int GetDeletedCount()
    {
        return deletedCount;
    }

    public CompactTrie GetDocumentStore()
    {
        return documentStore;
    }

    /// <summary>
    /// Opens "index.info" in the given directory read-only, so a missing file makes FileStream
    /// throw; the reader and the stream are disposed once the constructor has read the data.
    /// </summary>
    public static SearchIndex3 Load(string indexDirectory)
    {
        using (FileStream stream = new FileStream(Path.Combine(indexDirectory, "index.info"), FileMode.Open, FileAccess.Read))
        {
            using (BinaryStreamCodec reader = new BinaryStreamCodec(stream))
            {
                return new SearchIndex3(reader, indexDirectory);
            }
        }
    }

    /// <summary>
    /// Drops every reference so the collections can be collected. The document store is released
    /// only while still present, so a second call does not release it again. Afterwards, members
    /// that dereference these fields meet null.
    /// </summary>
    public void Release()
    {
        termIds = null;
        idTerms = null;
        pathIds = null;
        idPaths = null;
        entryWordMap = null;
        wordPostings = null;
        entryPositions = null;
        fieldPostings = null;
        documentLengths = null;
        documentNames = null;
        stopWords = null;
        wordCounts = null;
        fieldCounts = null;
        version = null;
        directory = null;
        settings = null;
        documents = null;
        stopWordIds = null;
        keywords = null;
        documentTerms = null;
        if (documentStore != null)
        {
            documentStore.Release();
            documentStore = null;
        }
    }

    /// <summary>
    /// Changes only the directory field; infoPath keeps its old value.
    /// </summary>
    public void SetDirectory(string indexDirectory)
    {
        directory = indexDirectory;
    }

    public void SetDeletedCount(int count)
    {
        deletedCount = count;
    }

    public void SetPendingCount(int count)
    {
        pendingCount = count;
    }

    public void SetIndexedCount(int count)
    {
        indexedCount = count;
    }

    /// <summary>
    /// The current store is released before the new one is taken, so the old store must not be used
    /// after this call.
    /// </summary>
    public void SetDocumentStore(CompactTrie store)
    {
        documentStore.Release();
        documentStore = store;
    }

    public void SetDocuments(IndexedDocument[] newDocuments)
    {
        documents = newDocuments;
    }

    /// <summary>
    /// Copies the existing documents first and appends the new ones in list order, e.g. 3 existing
    /// and 2 new give 5 entries with the new ones at indexes 3 and 4. Arrays returned earlier by
    /// GetDocuments keep their old contents.
    /// </summary>
    public void AddDocuments(List<IndexedDocument> newDocuments)
    {
        int num = newDocuments.Count;
        IndexedDocument[] array = new IndexedDocument[documents.Length + num];
        for (int i = 0; i < documents.Length; i++)
        {
            array[i] = documents[i];
        }
        int num2 = documents.Length;
        for (int i = 0; i < num; i++)
        {
            array[num2 + i] = newDocuments[i];
        }
        documents = array;
    }

    /// <summary>
    /// The directory written here is skipped by the loader, which uses the directory it is given
    /// instead.
    /// </summary>
    public void WriteTo(BinaryStreamCodec writer)
    {
        writer.WriteFramedString(version);
        writer.WriteDateTime(createdAt);
        writer.WriteGuid(indexId);
        writer.WriteUtf16String(directory);
        writer.WriteInt32(nextId);
        writer.WriteInt32Array(wordCounts);
        writer.WriteInt32Array(fieldCounts);
        writer.WriteStringInt32Dictionary(termIds);
        writer.WriteStringInt32Dictionary(pathIds);
        writer.WriteInt32StringPairDictionary(entryWordMap);
        writer.WriteInt32IntPairDictionary(entryPositions);
        writer.WriteInt32Dictionary(documentLengths);
        writer.WriteInt32StringDictionary(documentNames);
        WriteSettings(writer, settings);
        writer.WriteStringList(stopWords);
        writer.WriteInt32(indexedCount);
        writer.WriteInt32(pendingCount);
        writer.WriteInt32(deletedCount);
        DocumentSourceSerializer.WriteAll(writer, documents);
        writer.WriteStringArray(keywords);
        writer.WriteInt32ArrayDictionary(documentTerms);
        writer.WriteBlob(documentStore);
    }

    public void Save()
    {
        SaveToFile(infoPath);
    }

    /// <summary>
    /// Does nothing for an in-memory index. infoPath is switched to path before writing, and
    /// FileMode.CreateNew makes the write throw if a file already exists there.
    /// </summary>
    public void SaveToFile(string path)
    {
        if (!settings.InMemoryIndex)
        {
            infoPath = path;
            using (FileStream stream = new FileStream(path, FileMode.CreateNew))
            {
                using (BinaryStreamCodec writer = new BinaryStreamCodec(stream))
                {
                    WriteTo(writer);
                }
            }
        }
    }

    /// <summary>
    /// For a disk-backed index, this moves the existing info file; infoPath is updated before
    /// File.Move, so if the move throws, the field already holds the new path.
    /// </summary>
    public void SetIndexInfoFileLocation(string path)
    {
        if (!settings.InMemoryIndex)
        {
            string oldPath = infoPath;
            infoPath = path;
            File.Move(oldPath, path);
        }
    }

    /// <summary>
    /// Maps each word to its array position, e.g. ["a", "b"] gives a to 0 and b to 1; a repeated
    /// word makes Add throw.
    /// </summary>
    private Dictionary<string, int> GetWordNumbers(string[] words)
    {
        Dictionary<string, int> numbers = new Dictionary<string, int>(words.Length);
        for (int index = 0; index < words.Length; index++)
        {
            numbers.Add(words[index], index);
        }
        return numbers;
    }

    /// <summary>
    /// Swaps keys and values; a value shared by two keys makes Add throw.
    /// </summary>
    private static Dictionary<int, string> GetNumberWordDictionary(Dictionary<string, int> source)
    {
        Dictionary<int, string> dictionary = new Dictionary<int, string>(source.Count + 10);
        foreach (KeyValuePair<string, int> keyValuePair in source)
        {
            dictionary.Add(keyValuePair.Value, keyValuePair.Key);
        }
        return dictionary;
    }

    /// <summary>
    /// Same inversion as GetNumberWordDictionary, applied to the path map.
    /// </summary>
    private static Dictionary<int, string> GetNumberWordDictionary2(Dictionary<string, int> source)
    {
        Dictionary<int, string> dictionary = new Dictionary<int, string>(source.Count + 10);
        foreach (KeyValuePair<string, int> keyValuePair in source)
        {
            dictionary.Add(keyValuePair.Value, keyValuePair.Key);
        }
        return dictionary;
    }

    /// <summary>
    /// Groups entry ids by the first value of each pair and drops the string, e.g. {5:(2,"x"),
    /// 7:(2,"y"), 9:(3,"z")} gives {2:[5,7], 3:[9]}; list order follows the source's enumeration
    /// order.
    /// </summary>
    private static Dictionary<int, List<int>> GetDocumentIdFromWordDictionary(Dictionary<int, KeyValuePair<int, string>> source)
    {
        Dictionary<int, List<int>> dictionary = new Dictionary<int, List<int>>(source.Count + 10);
        foreach (KeyValuePair<int, KeyValuePair<int, string>> keyValuePair in source)
        {
            int key = keyValuePair.Key;
            int key2 = keyValuePair.Value.Key;
            List<int> list;
            if (dictionary.ContainsKey(key2))
            {
                list = dictionary[key2];
            }
            else
            {
                list = new List<int>();
                dictionary.Add(key2, list);
            }
            list.Add(key);
        }
        return dictionary;
    }

    /// <summary>
    /// Same grouping for pairs whose second value is an int, which is likewise dropped.
    /// </summary>
    private static Dictionary<int, List<int>> GetDocumentIdFromWordDictionary(Dictionary<int, KeyValuePair<int, int>> source)
    {
        Dictionary<int, List<int>> dictionary = new Dictionary<int, List<int>>(source.Count + 10);
        foreach (KeyValuePair<int, KeyValuePair<int, int>> keyValuePair in source)
        {
            int key = keyValuePair.Key;
            int key2 = keyValuePair.Value.Key;
            List<int> list;
            if (dictionary.ContainsKey(key2))
            {
                list = dictionary[key2];
            }
            else
            {
                list = new List<int>();
                dictionary.Add(key2, list);
            }
            list.Add(key);
        }
        return dictionary;
    }

    /// <summary>
    /// Reads settings in the order WriteSettings writes them. Each of the two optional blocks is
    /// preceded by a presence flag. Settings loaded from a file are never memory-only and are made
    /// read-only before they are returned.
    /// </summary>
    internal static IndexSettings ReadSettings(BinaryStreamCodec reader)
    {
        IndexSettings indexSettings = new IndexSettings();
        indexSettings.SetInMemoryIndex(false);
        indexSettings.UseStopWords = reader.ReadBoolean();
        // Read and discarded to stay aligned with the constant false that WriteSettings writes in
        // this slot.
        reader.ReadBoolean();
        indexSettings.UseCharacterReplacements = reader.ReadBoolean();
        indexSettings.MaxIndexingReportCount = reader.ReadInt32();
        indexSettings.MaxSearchReportCount = reader.ReadInt32();
        // Index type and thread count are stored as single bytes and cast back to their enums.
        indexSettings.IndexType = (IndexType)((byte)reader.ReadByte());
        indexSettings.SearchThreads = (NumberOfThreads)reader.ReadByte();
        if (reader.ReadBoolean())
        {
            Compression compression = (Compression)reader.ReadInt32();
            indexSettings.TextStorageSettings = new TextStorageSettings(compression);
        }
        if (reader.ReadBoolean())
        {
            DocumentFilterReader filterReader = new DocumentFilterReader(reader);
            indexSettings.DocumentFilter = filterReader.Read();
        }
        indexSettings.MakeReadOnly();
        return indexSettings;
    }

    internal static void WriteSettings(BinaryStreamCodec writer, IndexSettings indexSettings)
    {
        writer.WriteBoolean(indexSettings.UseStopWords);
        writer.WriteBoolean(false);
        writer.WriteBoolean(indexSettings.UseCharacterReplacements);
        writer.WriteInt32(indexSettings.MaxIndexingReportCount);
        writer.WriteInt32(indexSettings.MaxSearchReportCount);
        writer.WriteByte((byte)indexSettings.IndexType);
        writer.WriteByte((byte)indexSettings.SearchThreads);
        bool flag = indexSettings.TextStorageSettings != null;
        writer.WriteBoolean(flag);
        if (flag)
        {
            writer.WriteInt32((int)indexSettings.TextStorageSettings.Compression);
        }
        bool flag2 = indexSettings.HasDocumentFilter();
        writer.WriteBoolean(flag2);
        if (flag2)
        {
            indexSettings.DocumentFilter.Write(writer);
        }
    }

    /// <summary>
    /// Oldest file version that contains the document-names block; the stored version string is
    /// compared with it on load.
    /// </summary>
    private static Version DocumentNamesVersion = new Version(18, 9);
}
