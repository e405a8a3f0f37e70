/*
 * Describes one file format as a registry entry: a null key, a format name, display name and path
 * from the string table, a new list of five indexed text maps on each call, and a name test.
 */
using System.Collections.Generic;

internal sealed class FileFormatInfo2 : IEntry
{
	public FileFormatInfo2()
	{
	}

	public string GetKey()
	{
		return null;
	}

	public string GetFormatName()
	{
		return StringTable.Lookup(678438478);
	}

	public string GetDisplayName()
	{
		return StringTable.Lookup(678460737);
	}

	public string GetPath()
	{
		return StringTable.Lookup(678460764);
	}

	public IList<IndexedTextMap> GetTextMaps()
	{
		// The first four maps hold their text under index 1 and the last under index 0; the first
		// two use the same text.
		return new List<IndexedTextMap>
		{
			new IndexedTextMap(StringTable.Lookup(678460583), new Dictionary<int, string> { { 1, StringTable.Lookup(678444798) } }),
			new IndexedTextMap(StringTable.Lookup(678460547), new Dictionary<int, string> { { 1, StringTable.Lookup(678444798) } }),
			new IndexedTextMap(StringTable.Lookup(678460564), new Dictionary<int, string> { { 1, StringTable.Lookup(678444179) } }),
			new IndexedTextMap(StringTable.Lookup(678460434), new Dictionary<int, string> { { 1, StringTable.Lookup(678444316) } }),
			new IndexedTextMap(StringTable.Lookup(678459344), new Dictionary<int, string> { { 0, StringTable.Lookup(678444611) } })
		};
	}

	public override string ToString()
	{
		return this.GetDisplayName();
	}

	public bool IsMatch(string name)
	{
		// ToLower uses the current culture, and the lowered name is compared ordinally with five
		// table strings, the first being the one GetFormatName returns. A null name throws
		// NullReferenceException.
		string text = name.ToLower();
		bool flag = text == StringTable.Lookup(678438478) || text == StringTable.Lookup(678459193) || text == StringTable.Lookup(678459189) || text == StringTable.Lookup(678459148) || text == StringTable.Lookup(678459154);
		return flag;
	}
}
