/*
 * Keys resource entries by font style and answers lookups either by style or by any name stored in
 * an entry.
 */
using System.Collections.Generic;

internal sealed class NameIndex
{
	private Dictionary<FontStyle2, ResourceEntry2> entries;

	public NameIndex()
	{
		entries = new Dictionary<FontStyle2, ResourceEntry2>();
	}

	public void Put(FontStyle2 key, ResourceEntry2 entry)
	{
		// An existing key is overwritten instead of throwing, so the last entry stored for a style
		// wins.
		if (entries.ContainsKey(key))
		{
			entries[key] = entry;
			return;
		}
		entries.Add(key, entry);
	}

	public ResourceEntry2 Fetch(FontStyle2 key)
	{
		ResourceEntry2 value = null;
		// A missing style leaves value as null, so callers get null instead of an exception.
		entries.TryGetValue(key, out value);
		return value;
	}

	public bool ContainsName(string name)
	{
		foreach (ResourceEntry2 value in entries.Values)
		{
			foreach (string entryName in value.GetEntries())
			{
				// Names match case-insensitively, checked across every name of every stored entry.
				if (string.Compare(name, entryName, ignoreCase: true) == 0)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the title of whichever pair the dictionary enumerates first, or null when empty.
	/// Dictionary does not guarantee that order.
	/// </summary>
	public string FirstValueName()
	{
		foreach (KeyValuePair<FontStyle2, ResourceEntry2> item in entries)
		{
			return item.Value.GetTitle();
		}
		return null;
	}
}
