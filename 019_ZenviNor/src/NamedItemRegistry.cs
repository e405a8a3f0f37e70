/*
 * Indexes text pairs by their first string and returns the second string for a key, or null when
 * the key is absent.
 */
using System.Collections.Generic;

internal sealed class NamedItemRegistry
{
	private Dictionary<string, TextPair> items = new Dictionary<string, TextPair>();

	public NamedItemRegistry()
	{
	}

	public int GetCount()
	{
		return items.Count;
	}

	public string ResolveName(string key)
	{
		if (items.ContainsKey(key))
		{
			return items[key].GetSecond();
		}
		return null;
	}

	public void Register(TextPair pair)
	{
		// Dictionary.Add throws on a duplicate or null first string, so each key can be registered
		// only once.
		items.Add(pair.GetFirst(), pair);
	}

	/// <summary>
	/// Same lookup as ResolveName.
	/// </summary>
	public string FindName(string key)
	{
		if (items.ContainsKey(key))
		{
			return items[key].GetSecond();
		}
		return null;
	}

	public bool ContainsKey(string key)
	{
		return items.ContainsKey(key);
	}
}
