/*
 * Keeps words and integer ids in two dictionaries, one keyed each way, which Add fills together so
 * lookups work in both directions. int.MinValue is the missing marker: FindCode returns it for a
 * null or unknown word, and FindName returns null when given it.
 */
using System;
using System.Linq;

internal sealed class TwoWayIdMap
{
	private readonly StringIntDictionary idsByWord;

	private readonly IntKeyDictionary<string> wordsById;

	public TwoWayIdMap(bool useWildcards)
	{
		idsByWord = new StringIntDictionary(useWildcards);
		wordsById = new IntKeyDictionary<string>();
	}

	public void Add(string word, int id)
	{
		idsByWord.Add(word, id);
		wordsById.Add(id, word);
	}

	public void Add(int id, string word)
	{
		Add(word, id);
	}

	public int GetCode(string word)
	{
		return GetCodeOrDefault(word, int.MinValue);
	}

	public int GetCodeOrDefault(string word, int defaultId)
	{
		int num = FindCode(word);
		return DefaultValueHelper.CoalesceOrDefault(num, defaultId);
	}

	public int FindCode(string word)
	{
		if (word == null)
		{
			return int.MinValue;
		}
		int num = idsByWord[word];
		if (StringIntDictionary.IsNotFoundValue(num))
		{
			return int.MinValue;
		}
		return num;
	}

	public string GetName(int id)
	{
		return GetNameOrDefault(id, null);
	}

	public string GetNameOrDefault(int id, string defaultWord)
	{
		string text = FindName(id);
		return DefaultValueHelper.CoalesceOrDefault(text, defaultWord);
	}

	public string FindName(int id)
	{
		int num = id;
		// The marker is rejected before any lookup, so a word added under int.MinValue cannot be
		// found by id.
		if (IsMissing(num))
		{
			return null;
		}
		if (!wordsById.ContainsKey(id))
		{
			return null;
		}
		return wordsById[id];
	}

	public static bool IsMissing(int id)
	{
		int num = id;
		return num == int.MinValue;
	}

	public int Count()
	{
		return idsByWord.Count();
	}

	public bool Contains(int id)
	{
		// Checks ids among the values of the word-keyed dictionary, not among the keys of the
		// id-keyed one.
		return idsByWord.ContainsValue(id);
	}
}
