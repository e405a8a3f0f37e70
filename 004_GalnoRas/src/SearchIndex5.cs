/*
 * Holds one search index's metadata in memory and reads or writes it as a single binary
 * "index.info" record. The contents are id maps, entry tables, settings, documents, word postings
 * and a CompactTrie. Load opens the file, and the private constructor reads the fields in exactly
 * the order Save writes them. It then rebuilds the reverse maps (terms, documentNames,
 * entriesByKey, entryGroups) and filterIds, none of which are stored. The public constructor
 * starts an empty index; a null or empty directory marks the settings as in-memory, so SaveTo and
 * MoveTo then do nothing. Release drops every reference and releases the trie.
 */
using GalnoRas.Search;
using GalnoRas.Search.Options;
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class SearchIndex5
{
	public string GetInfoPath()
	{
		return this.infoPath;
	}

	/// <summary>
	/// The getters hand out the live collections rather than copies, so a caller that changes a
	/// returned dictionary changes this index's state.
	/// </summary>
	public Dictionary<string, int> GetTermIds()
	{
		return this.termIds;
	}

	public Dictionary<int, string> GetTerms()
	{
		return this.terms;
	}

	public Dictionary<string, int> GetDocumentIds()
	{
		return this.documentIds;
	}

	public Dictionary<int, string> GetDocumentNames()
	{
		return this.documentNames;
	}

	public Dictionary<int, KeyValuePair<int, string>> GetEntryLocations()
	{
		return this.entryLocations;
	}

	public Dictionary<int, List<int>> GetEntriesByKey()
	{
		return this.entriesByKey;
	}

	public Dictionary<int, KeyValuePair<int, int>> GetEntryOffsets()
	{
		return this.entryOffsets;
	}

	public Dictionary<int, List<int>> GetEntryGroups()
	{
		return this.entryGroups;
	}

	public Dictionary<int, int> GetEntryCounts()
	{
		return this.entryCounts;
	}

	public Dictionary<int, string> GetFileNamesById()
	{
		return this.fileNamesById;
	}

	public List<string> GetDocumentPaths()
	{
		return this.documentPaths;
	}

	public int GetRecordCount()
	{
		return this.recordCount;
	}

	public int[] GetEntrySizes()
	{
		return this.entrySizes;
	}

	public int[] GetEntryOffsetList()
	{
		return this.entryOffsetList;
	}

	public string GetFormatVersion()
	{
		return this.formatVersion;
	}

	public DateTime GetCreatedOn()
	{
		return this.createdOn;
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

	public Dictionary<string, IndexedDocument> GetDocuments()
	{
		return this.documents;
	}

	public int GetDocumentCount()
	{
		return this.documents.Count;
	}

	public Dictionary<string, int> GetFilterIds()
	{
		return this.filterIds;
	}

	public string[] GetWords()
	{
		return this.words;
	}

	public Dictionary<int, int[]> GetPostings()
	{
		return this.postings;
	}

	public int GetFilterCount()
	{
		return this.filterCount;
	}

	public int GetChunkCount()
	{
		return this.chunkCount;
	}

	public int GetTokenCount()
	{
		return this.tokenCount;
	}

	public CompactTrie GetIndexHandle()
	{
		return this.indexHandle;
	}

	public static SearchIndex5 Load(string directoryName)
	{
		// The directory and file name are joined here, so the caller passes only the index folder.
		string indexInfoFileName = Path.Combine(directoryName, "index.info");
		SearchIndex5 result;
		// Both using blocks dispose the codec and the stream once the reading constructor has
		// consumed the whole record.
		using (FileStream fileStream = new FileStream(indexInfoFileName, FileMode.Open, FileAccess.Read))
		{
			using (BinaryStreamCodec binaryReader = new BinaryStreamCodec(fileStream))
			{
				SearchIndex5 index = new SearchIndex5(binaryReader, directoryName);
				result = index;
			}
		}
		return result;
	}

	public void Release()
	{
		// Every collection is set to null, so any getter-based or Save call after this sees nulls
		// rather than empty data.
		this.termIds = null;
		this.terms = null;
		this.documentIds = null;
		this.documentNames = null;
		this.entryLocations = null;
		this.entriesByKey = null;
		this.entryOffsets = null;
		this.entryGroups = null;
		this.entryCounts = null;
		this.fileNamesById = null;
		this.documentPaths = null;
		this.entrySizes = null;
		this.entryOffsetList = null;
		this.formatVersion = null;
		this.indexDirectory = null;
		this.settings = null;
		this.documents = null;
		this.filterIds = null;
		this.words = null;
		this.postings = null;
		// The trie is the only member that gets its own Release call, and the null check lets
		// Release run twice without failing.
		if (this.indexHandle != null)
		{
			this.indexHandle.Release();
			this.indexHandle = null;
		}
	}

	public void SetIndexDirectory(string fileName)
	{
		this.indexDirectory = fileName;
	}

	public void SetTokenCount(int buffSize)
	{
		this.tokenCount = buffSize;
	}

	public void SetChunkCount(int bufferSize)
	{
		this.chunkCount = bufferSize;
	}

	public void SetFilterCount(int readerMaxDocumentsCount)
	{
		this.filterCount = readerMaxDocumentsCount;
	}

	public void SetIndexHandle(CompactTrie columnsKeysProvider)
	{
		// The current trie is released before it is replaced, so the old handle must not be used
		// by callers afterwards.
		this.indexHandle.Release();
		this.indexHandle = columnsKeysProvider;
	}

	public void SetDocuments(IndexedDocument[] dataFields)
	{
		// The documents are keyed by the value of aptl(); Dictionary.Add throws ArgumentException
		// if two documents share a key, and the previous map is replaced only when every add
		// succeeds.
		Dictionary<string, IndexedDocument> dictionary = new Dictionary<string, IndexedDocument>(dataFields.Length);
		for (int i = 0; i < dataFields.Length; i++)
		{
			IndexedDocument dataField = dataFields[i];
			dictionary.Add(dataField.aptl(), dataField);
		}
		this.documents = dictionary;
	}

	public void AddDocuments(List<IndexedDocument> dataFields)
	{
		for (int i = 0; i < dataFields.Count; i++)
		{
			IndexedDocument dataField = dataFields[i];
			// This adds into the existing map, so a key already present (including one set by
			// SetDocuments) makes Add throw part-way, leaving the earlier items of this list
			// added.
			this.documents.Add(dataField.aptl(), dataField);
		}
	}

	public void SetIndexData(TokenIndex docSubset)
	{
		// The token ids are copied into a new dictionary, and each posting list is turned into an
		// array, so later changes to those parts of docSubset do not reach this index.
		this.filterIds = new Dictionary<string, int>(docSubset.TokenIds());
		this.words = docSubset.Tokens().ToArray();
		this.postings = new Dictionary<int, int[]>(docSubset.Groups().Count);
		foreach (KeyValuePair<int, List<int>> item in docSubset.Groups())
		{
			this.postings.Add(item.Key, item.Value.ToArray());
		}
	}

	public void Save(BinaryStreamCodec binaryWriter)
	{
		// This write order is the file format, so the private reading constructor must read the
		// same fields in the same order, and changing one side without the other corrupts every
		// later field.
		binaryWriter.WriteFramedString(this.formatVersion);
		binaryWriter.WriteDateTime(this.createdOn);
		binaryWriter.WriteGuid(this.indexId);
		binaryWriter.WriteUtf16String(this.indexDirectory);
		binaryWriter.WriteInt32(this.recordCount);
		binaryWriter.WriteInt32Array(this.entrySizes);
		binaryWriter.WriteInt32Array(this.entryOffsetList);
		binaryWriter.WriteStringInt32Dictionary(this.termIds);
		binaryWriter.WriteStringInt32Dictionary(this.documentIds);
		binaryWriter.WriteInt32StringPairDictionary(this.entryLocations);
		binaryWriter.WriteInt32IntPairDictionary(this.entryOffsets);
		binaryWriter.WriteInt32Dictionary(this.entryCounts);
		binaryWriter.WriteInt32StringDictionary(this.fileNamesById);
		// The settings are written inline through WriteSettings, which ReadSettings mirrors byte
		// for byte.
		SearchIndex5.WriteSettings(binaryWriter, this.settings);
		binaryWriter.WriteStringList(this.documentPaths);
		binaryWriter.WriteInt32(this.filterCount);
		binaryWriter.WriteInt32(this.chunkCount);
		binaryWriter.WriteInt32(this.tokenCount);
		SourceInfoSerializer.WriteSourceInfos(binaryWriter, this.documents);
		// The words are stored, but filterIds is not, because the reader rebuilds it from the
		// words' positions.
		binaryWriter.WriteStringArray(this.words);
		binaryWriter.WriteInt32ArrayDictionary(this.postings);
		binaryWriter.WriteBlob(this.indexHandle);
	}

	public void Persist()
	{
		this.SaveTo(this.infoPath);
	}

	public void SaveTo(string path)
	{
		// An in-memory index has no file, so nothing is written and infoPath keeps its old value.
		if (!this.settings.InMemoryIndex)
		{
			// infoPath is updated before the file is opened, so a later Persist targets this path;
			// FileMode.CreateNew throws IOException if the file already exists rather than
			// overwriting it.
			this.infoPath = path;
			using (FileStream fileStream = new FileStream(path, FileMode.CreateNew))
			{
				using (BinaryStreamCodec binaryWriter = new BinaryStreamCodec(fileStream))
				{
					this.Save(binaryWriter);
				}
			}
		}
	}

	public void MoveTo(string newPath)
	{
		if (!this.settings.InMemoryIndex)
		{
			// The stored path is switched before File.Move runs, so infoPath already names the new
			// location when the move throws.
			string oldPath = this.infoPath;
			this.infoPath = newPath;
			File.Move(oldPath, newPath);
		}
	}

	/// <summary>
	/// Each word maps to its array position, for example ["a","b"] gives a→0 and b→1; a repeated
	/// word makes Add throw.
	/// </summary>
	private Dictionary<string, int> BuildWordIds(string[] words)
	{
		Dictionary<string, int> dictionary = new Dictionary<string, int>(words.Length);
		for (int i = 0; i < words.Length; i++)
		{
			dictionary.Add(words[i], i);
		}
		return dictionary;
	}

	private static Dictionary<int, string> InvertTermIds(Dictionary<string, int> wordsDictionary)
	{
		// The map is inverted by swapping key and value; two terms sharing one id would make Add
		// throw, and the +10 only adds spare capacity.
		Dictionary<int, string> dictionary = new Dictionary<int, string>(wordsDictionary.Count + 10);
		foreach (KeyValuePair<string, int> keyValuePair in wordsDictionary)
		{
			dictionary.Add(keyValuePair.Value, keyValuePair.Key);
		}
		return dictionary;
	}

	private static Dictionary<int, string> InvertDocumentIds(Dictionary<string, int> stemmedWordsDictionary)
	{
		Dictionary<int, string> dictionary = new Dictionary<int, string>(stemmedWordsDictionary.Count + 10);
		foreach (KeyValuePair<string, int> keyValuePair in stemmedWordsDictionary)
		{
			dictionary.Add(keyValuePair.Value, keyValuePair.Key);
		}
		return dictionary;
	}

	/// <summary>
	/// Entry ids are grouped by the int half of their value, for example {5:(2,"x"), 7:(2,"y"),
	/// 9:(3,"z")} becomes {2:[5,7], 3:[9]}, with list order following dictionary enumeration.
	/// </summary>
	private static Dictionary<int, List<int>> GroupLocationsByKey(Dictionary<int, KeyValuePair<int, string>> attributeNames)
	{
		Dictionary<int, List<int>> dictionary = new Dictionary<int, List<int>>(attributeNames.Count + 10);
		foreach (KeyValuePair<int, KeyValuePair<int, string>> keyValuePair in attributeNames)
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
	/// This works like GroupLocationsByKey but for the offset pairs, for example {4:(1,10),
	/// 6:(1,20)} becomes {1:[4,6]}; the second int of each pair is not used.
	/// </summary>
	private static Dictionary<int, List<int>> GroupOffsetsByKey(Dictionary<int, KeyValuePair<int, int>> attributeRecords)
	{
		Dictionary<int, List<int>> dictionary = new Dictionary<int, List<int>>(attributeRecords.Count + 10);
		foreach (KeyValuePair<int, KeyValuePair<int, int>> keyValuePair in attributeRecords)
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

	internal static IndexSettings ReadSettings(BinaryStreamCodec binaryReader)
	{
		IndexSettings indexSettings = new IndexSettings();
		// A loaded index always comes from a directory, so it is never treated as in-memory.
		indexSettings.SetInMemoryIndex(false);
		indexSettings.UseStopWords = binaryReader.ReadBoolean();
		// This boolean and the one read after SearchThreads are always written as false by
		// WriteSettings and are read here only to keep the stream aligned.
		binaryReader.ReadBoolean();
		indexSettings.UseCharacterReplacements = binaryReader.ReadBoolean();
		indexSettings.MaxIndexingReportCount = binaryReader.ReadInt32();
		indexSettings.MaxSearchReportCount = binaryReader.ReadInt32();
		// The index type and thread count are stored as single bytes, so their enum values must
		// fit in 0–255 to round-trip.
		indexSettings.IndexType = (IndexType)binaryReader.ReadByte();
		indexSettings.SearchThreads = (NumberOfThreads)binaryReader.ReadByte();
		binaryReader.ReadBoolean();
		bool flag = binaryReader.ReadBoolean();
		// A true flag means a compression code follows; when it is false, TextStorageSettings
		// keeps the default from the IndexSettings constructor.
		if (flag)
		{
			Compression compression = (Compression)binaryReader.ReadInt32();
			indexSettings.TextStorageSettings = new TextStorageSettings(compression);
		}
		// A document filter is present only when this flag is true, and its bytes are consumed by
		// DocumentFilterReader.
		if (binaryReader.ReadBoolean())
		{
			DocumentFilterReader filterReader = new DocumentFilterReader(binaryReader);
			indexSettings.DocumentFilter = filterReader.xwd();
		}
		// The settings are frozen after loading, so code that gets them through GetSettings cannot
		// change a loaded index's configuration.
		indexSettings.MakeReadOnly();
		return indexSettings;
	}

	internal static void WriteSettings(BinaryStreamCodec binaryWriter, IndexSettings settings)
	{
		binaryWriter.WriteBoolean(settings.UseStopWords);
		// This value and the one after the thread count are fixed false values that ReadSettings
		// reads and discards; removing either shifts every following field.
		binaryWriter.WriteBoolean(false);
		binaryWriter.WriteBoolean(settings.UseCharacterReplacements);
		binaryWriter.WriteInt32(settings.MaxIndexingReportCount);
		binaryWriter.WriteInt32(settings.MaxSearchReportCount);
		binaryWriter.WriteByte((byte)settings.IndexType);
		binaryWriter.WriteByte((byte)settings.SearchThreads);
		binaryWriter.WriteBoolean(false);
		// Each optional part is preceded by a presence flag, so the reader knows whether to expect
		// its bytes.
		bool flag = settings.TextStorageSettings != null;
		binaryWriter.WriteBoolean(flag);
		if (flag)
		{
			binaryWriter.WriteInt32((int)settings.TextStorageSettings.Compression);
		}
		bool flag2 = settings.HasDocumentFilter();
		binaryWriter.WriteBoolean(flag2);
		if (flag2)
		{
			settings.DocumentFilter.__n0f085cc71067072417e8f66b(binaryWriter);
		}
	}

	public SearchIndex5(IndexSettings settings, string directoryName)
	{
		this.indexId = Guid.NewGuid();
		this.indexDirectory = directoryName;
		// A null directory is joined as an empty string, giving just "index.info", which is only
		// used if the index is saved.
		this.infoPath = Path.Combine(this.indexDirectory ?? string.Empty, "index.info");
		// When settings are passed in, that same object is marked as in-memory or on-disk by the
		// next line, so the caller's settings instance changes too.
		this.settings = ((settings == null) ? new IndexSettings() : settings);
		this.settings.SetInMemoryIndex(string.IsNullOrEmpty(directoryName));
		// Every new index gets this format version string and the current local time, and both are
		// written into the header by Save.
		this.formatVersion = "21.8.1";
		this.createdOn = DateTime.Now;
		// Every collection starts empty, not null, so the getters, Save and AddDocuments work on a
		// fresh index.
		this.termIds = new Dictionary<string, int>();
		this.terms = new Dictionary<int, string>();
		this.documentIds = new Dictionary<string, int>();
		this.documentNames = new Dictionary<int, string>();
		this.entryLocations = new Dictionary<int, KeyValuePair<int, string>>();
		this.entriesByKey = new Dictionary<int, List<int>>();
		this.entryOffsets = new Dictionary<int, KeyValuePair<int, int>>();
		this.entryGroups = new Dictionary<int, List<int>>();
		this.entryCounts = new Dictionary<int, int>();
		this.fileNamesById = new Dictionary<int, string>();
		this.documentPaths = new List<string>();
		this.entrySizes = new int[0];
		this.entryOffsetList = new int[0];
		this.documents = new Dictionary<string, IndexedDocument>();
		this.filterIds = new Dictionary<string, int>();
		this.words = new string[0];
		this.postings = new Dictionary<int, int[]>();
		this.indexHandle = new CompactTrie();
	}

	private SearchIndex5(BinaryStreamCodec binaryReader, string directoryName)
	{
		// The fields are read in exactly the order Save writes them, and any mismatch misreads
		// everything after it.
		this.formatVersion = binaryReader.ReadFramedString();
		this.createdOn = binaryReader.ReadDateTime();
		this.indexId = binaryReader.ReadGuid();
		this.indexDirectory = binaryReader.ReadUtf16String();
		// The stored directory is read only to advance the stream; the folder passed to Load
		// replaces it, so an index folder that has been moved still resolves its own info file.
		this.indexDirectory = directoryName;
		this.infoPath = Path.Combine(this.indexDirectory, "index.info");
		this.recordCount = binaryReader.ReadInt32();
		this.entrySizes = binaryReader.ReadInt32Array();
		this.entryOffsetList = binaryReader.ReadInt32Array();
		this.termIds = binaryReader.ReadStringInt32Dictionary();
		this.documentIds = binaryReader.ReadStringInt32Dictionary();
		this.entryLocations = binaryReader.ReadInt32StringPairDictionary();
		this.entryOffsets = binaryReader.ReadInt32IntPairDictionary();
		this.entryCounts = binaryReader.ReadInt32Dictionary();
		this.fileNamesById = binaryReader.ReadInt32StringDictionary();
		this.settings = SearchIndex5.ReadSettings(binaryReader);
		this.documentPaths = binaryReader.ReadStringList();
		this.filterCount = binaryReader.ReadInt32();
		this.chunkCount = binaryReader.ReadInt32();
		this.tokenCount = binaryReader.ReadInt32();
		this.documents = SourceInfoSerializer.ReadSourceInfos(binaryReader);
		this.words = binaryReader.ReadStringArray();
		this.postings = binaryReader.ReadInt32ArrayDictionary();
		this.indexHandle = binaryReader.ReadBlob();
		// These maps are not stored in the file; they are rebuilt from the loaded data, so they
		// are always consistent with it.
		this.filterIds = this.BuildWordIds(this.words);
		this.terms = SearchIndex5.InvertTermIds(this.termIds);
		this.documentNames = SearchIndex5.InvertDocumentIds(this.documentIds);
		this.entriesByKey = SearchIndex5.GroupLocationsByKey(this.entryLocations);
		this.entryGroups = SearchIndex5.GroupOffsetsByKey(this.entryOffsets);
	}

	private string infoPath;

	/// <summary>
	/// Term to id; terms holds the same pairs the other way round.
	/// </summary>
	private Dictionary<string, int> termIds;

	private Dictionary<int, string> terms;

	/// <summary>
	/// Document key to id; documentNames holds the inverse.
	/// </summary>
	private Dictionary<string, int> documentIds;

	private Dictionary<int, string> documentNames;

	/// <summary>
	/// Entry id to a pair of a grouping int and a string; entriesByKey lists the entry ids for each
	/// grouping int.
	/// </summary>
	private Dictionary<int, KeyValuePair<int, string>> entryLocations;

	private Dictionary<int, List<int>> entriesByKey;

	/// <summary>
	/// Entry id to an int pair; entryGroups lists the entry ids by the pair's first int.
	/// </summary>
	private Dictionary<int, KeyValuePair<int, int>> entryOffsets;

	private Dictionary<int, List<int>> entryGroups;

	private Dictionary<int, int> entryCounts;

	private Dictionary<int, string> fileNamesById;

	private List<string> documentPaths;

	private int recordCount;

	private int[] entrySizes;

	private int[] entryOffsetList;

	private string formatVersion;

	private DateTime createdOn;

	/// <summary>
	/// This is set once, either freshly generated or read from the file, and never changes
	/// afterwards.
	/// </summary>
	private readonly Guid indexId;

	private string indexDirectory;

	private IndexSettings settings;

	private Dictionary<string, IndexedDocument> documents;

	/// <summary>
	/// Word to its position in words; a loaded index rebuilds it, while SetIndexData copies it from
	/// the token index.
	/// </summary>
	private Dictionary<string, int> filterIds;

	private string[] words;

	private Dictionary<int, int[]> postings;

	private int filterCount;

	private int chunkCount;

	private int tokenCount;

	private CompactTrie indexHandle;
}
