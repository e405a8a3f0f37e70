/*
 * Keeps a set of words together with one spelling per English variant. AddWord adds the word to
 * the set if it is new, and records it for the variant only if that variant has no spelling yet,
 * so the first word added for a variant stays its spelling. Comparing with a string tests
 * membership: Equals and the == and != operators use ContainsWord for a string and reference
 * equality for anything else.
 */
using System;
using System.Collections;

namespace ZenviNor;

internal sealed class SpellingDictionary
{
	/// <summary>
	/// The values are the Windows locale identifiers for these English variants.
	/// </summary>
	public enum EnglishVariant
	{
		English_American = 1033,
		English_British = 2057,
		English_Australian = 3081,
		English_Canadian = 4105,
		English_NewZealand = 5129
	}

	private readonly Hashtable spellings = new Hashtable();

	private Hashtable words = new Hashtable();

	public SpellingDictionary()
	{
	}

	/// <summary>
	/// A dictionary built from a single word records that word as the American spelling.
	/// </summary>
	public SpellingDictionary(string word)
	{
		AddWord(word, EnglishVariant.English_American);
	}

	public void AddWord(string word, EnglishVariant variant)
	{
		if (!words.ContainsKey(word))
		{
			words.Add(word, word);
		}
		if (!spellings.ContainsKey(variant))
		{
			spellings.Add(variant, word);
		}
	}

	public bool ContainsWord(string word)
	{
		return words.ContainsKey(word);
	}

	public string[] GetWords()
	{
		string[] array = new string[words.Keys.Count];
		int num = 0;
		foreach (string key in words.Keys)
		{
			array[num++] = key;
		}
		return array;
	}

	public string GetPreferredSpelling()
	{
		string text = string.Empty;
		// Every defined variant reaches the return on the first pass. The result is therefore the
		// spelling of whichever variant the Hashtable enumerates first, in an order it does not
		// define, or the empty string when no spelling has been added.
		foreach (EnglishVariant key in spellings.Keys)
		{
			if (string.IsNullOrEmpty(text))
			{
				text = (string)spellings[key];
			}
			switch (key)
			{
			default:
				continue;
			case EnglishVariant.English_American:
			case EnglishVariant.English_Australian:
			case EnglishVariant.English_British:
			case EnglishVariant.English_Canadian:
			case EnglishVariant.English_NewZealand:
				break;
			}
			return (string)spellings[key];
		}
		return text;
	}

	public static bool operator ==(SpellingDictionary dictionary, string word)
	{
		// With a null dictionary, the result is true only when the word is also null.
		if ((object)dictionary != null)
		{
			return dictionary.Equals(word);
		}
		return word == null;
	}

	public static bool operator ==(string word, SpellingDictionary dictionary)
	{
		if ((object)dictionary != null)
		{
			return dictionary.Equals(word);
		}
		return word == null;
	}

	public static bool operator !=(SpellingDictionary dictionary, string word)
	{
		if ((object)dictionary != null)
		{
			return !dictionary.Equals(word);
		}
		return word != null;
	}

	public static bool operator !=(string word, SpellingDictionary dictionary)
	{
		if ((object)dictionary != null)
		{
			return !dictionary.Equals(word);
		}
		return word != null;
	}

	public override bool Equals(object obj)
	{
		string text = obj as string;
		if (text != null)
		{
			return ContainsWord(text);
		}
		return (object)this == obj;
	}

	public override int GetHashCode()
	{
		return spellings.GetHashCode();
	}
}
