/*
 * Describes one fixed entry: its name, display name and path, six index-keyed text maps, and a
 * file-extension test. All text comes from StringTable lookups. GetKey returns null, and ToString
 * shows the display name.
 */
using System.Collections.Generic;

internal sealed class SupportedOptionSet : IEntry
{
	public SupportedOptionSet()
		: base()
	{
	}

	public string GetName()
	{
		return StringTable.Lookup(678455302);
	}

	public string GetDisplayName()
	{
		return StringTable.Lookup(678455324);
	}

	public string GetPath()
	{
		return StringTable.Lookup(678455402);
	}

	public IList<IndexedTextMap> GetTextMaps()
	{
		// A new list is built on each call. It holds six maps with one entry each: the first three
		// use key 0, the last three use key 1, and several share the same looked-up text.
		List<IndexedTextMap> obj = new List<IndexedTextMap>();
		obj.Add(new IndexedTextMap(StringTable.Lookup(678455416), new Dictionary<int, string>
		{
			{
				0,
				StringTable.Lookup(678444611)
			}
		}));
		obj.Add(new IndexedTextMap(StringTable.Lookup(678444686), new Dictionary<int, string>
		{
			{
				0,
				StringTable.Lookup(678444798)
			}
		}));
		obj.Add(new IndexedTextMap(StringTable.Lookup(678444666), new Dictionary<int, string>
		{
			{
				0,
				StringTable.Lookup(678444611)
			}
		}));
		obj.Add(new IndexedTextMap(StringTable.Lookup(678455361), new Dictionary<int, string>
		{
			{
				1,
				StringTable.Lookup(678444798)
			}
		}));
		obj.Add(new IndexedTextMap(StringTable.Lookup(678455376), new Dictionary<int, string>
		{
			{
				1,
				StringTable.Lookup(678444316)
			}
		}));
		obj.Add(new IndexedTextMap(StringTable.Lookup(678444564), new Dictionary<int, string>
		{
			{
				1,
				StringTable.Lookup(678444798)
			}
		}));
		return obj;
	}

	public string GetKey()
	{
		return null;
	}

	public bool IsMatch(string extension)
	{
		// Lowercasing makes the test case-insensitive under the current culture. A null extension
		// throws before any comparison.
		string text = extension.ToLower();
		// The extension must equal one of three looked-up strings, and anything else returns
		// false.
		if (text != StringTable.Lookup(678456811) && text != StringTable.Lookup(678456800) && text != StringTable.Lookup(678456829))
		{
			return false;
		}
		return true;
	}

	public override string ToString()
	{
		return GetDisplayName();
	}
}
