/*
 * Passes index operations straight to an IIndexer, except field text, which it tokenizes itself.
 * ReadFieldText runs a TextTokenizer that calls back EmitToken and EmitPositions on this object.
 * Those methods forward each normalized token or batch of positions to the indexer. The
 * replacement map and character types given at construction apply to every tokenization.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Search;
using GalnoRas.Search.Common;
using GalnoRas.Search.Dictionaries;

internal sealed class SearchIndexWriter : IIndexStorage, ISearchIndex2, ITokenObserver
{
	private readonly IIndexer indexer;

	private readonly Cancellation cancellation;

	private readonly IndexSettings settings;

	private readonly DictionaryRepository dictionaries;

	private readonly Dictionary<int, int> characterReplacements;

	private readonly Dictionary<int, CharacterType> characterTypes;

	private readonly WordTokenizer wordTokenizer;

	/// <summary>
	/// A single instance is refilled on each EmitToken call, so what the indexer received last is
	/// overwritten by the next token.
	/// </summary>
	private readonly ZipEntryInfo term = new ZipEntryInfo();

	public SearchIndexWriter(IIndexer indexer, Cancellation cancellation, IndexSettings settings, DictionaryRepository dictionaries, Dictionary<int, CharacterType> characterTypes, char[] separators)
	{
		this.indexer = indexer;
		this.cancellation = cancellation;
		this.settings = settings;
		this.dictionaries = dictionaries;
		if (settings.UseCharacterReplacements)
		{
			// Left null when replacements are off, and that null map is still handed to each
			// TextTokenizer.
			characterReplacements = dictionaries.CharacterReplacements.GetReplacementMap();
		}
		this.characterTypes = characterTypes;
		wordTokenizer = new WordTokenizer(separators);
	}

	public string[] GetFields()
	{
		return indexer.GetFields();
	}

	public bool GetIsOpen()
	{
		return indexer.GetIsOpen();
	}

	public int GetCount()
	{
		return indexer.GetCount();
	}

	public int GetCapacity()
	{
		return indexer.GetCapacity();
	}

	public void AddFrames(int id, ImageFrame[] frames)
	{
		indexer.AddFrames(id, frames);
	}

	public void Optimize()
	{
		indexer.Optimize();
	}

	public void AddDocumentFlag(Document document, bool flag)
	{
		indexer.AddDocumentFlag(document, flag);
	}

	public void Close()
	{
		indexer.Close();
	}

	public void ReadFieldText(CharSource source)
	{
		CodePointReader reader = new CodePointReader(source);
		TextTokenizer tokenizer = new TextTokenizer(reader, characterReplacements, characterTypes, this);
		tokenizer.Tokenize(cancellation);
	}

	public void AddTerm(string value)
	{
		indexer.AddTerm(value);
	}

	public void Clear()
	{
		indexer.Clear();
	}

	public void AddDocument(Document document, string[] fields, string value)
	{
		indexer.AddDocument(document, fields, value);
	}

	public void Open(string path)
	{
		indexer.Open(path);
	}

	public void AddPairs(List<string> first, List<string> second)
	{
		indexer.AddPairs(first, second);
	}

	public void EmitToken(int position, int[] codePoints, int length, bool isLast)
	{
		// Only the first length code points are converted, even if the array is longer.
		term.Comment = CodePointConverter.ToUtf16String(codePoints, 0, length);
		term.Position = position;
		term.IsDirectory = isLast;
		wordTokenizer.Normalize(term);
		// Stop words are matched on the normalized EntryName, not the raw text, and go to WriteHit
		// instead of WriteTerm. With UseStopWords off, every token goes to WriteTerm.
		if (settings.UseStopWords && dictionaries.StopWordDictionary.Contains(term.EntryName))
		{
			indexer.WriteHit(term);
		}
		else
		{
			indexer.WriteTerm(term);
		}
	}

	public void EmitPositions(int[] positions, int count)
	{
		indexer.WriteCodePoints(positions, count);
	}
}
