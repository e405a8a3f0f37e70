/*
 * Describes one image format entry for the IEntry interface. It has a fixed display name,
 * description and path from the string table, no key, and a set of indexed text maps. IsMatch
 * decides whether a piece of text names this format, and ToString returns the description.
 */
using System;
using System.Collections.Generic;

internal sealed class ImageFormatInfo : IEntry
{
	public string DisplayName()
	{
		return StringTable.Lookup(678442376);
	}

	public string GetDescription()
	{
		return StringTable.Lookup(678442375);
	}

	public string GetPath()
	{
		return StringTable.Lookup(678442398);
	}

	public string GetKey()
	{
		return null;
	}

	/// <summary>
	/// A new list is built on every call, so a caller can change it without affecting later calls.
	/// It holds eleven maps, each a name with a dictionary from an index to a string. Several maps
	/// reuse the same strings, and the second map gives indexes 1 and 2 the same text.
	/// </summary>
	public IList<IndexedTextMap> GetTextMaps()
	{
		return new List<IndexedTextMap>
		{
			new IndexedTextMap(StringTable.Lookup(678442465), new Dictionary<int, string>
			{
				{
					0,
					StringTable.Lookup(678444798)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678444744), new Dictionary<int, string>
			{
				{
					1,
					StringTable.Lookup(678444604)
				},
				{
					2,
					StringTable.Lookup(678444604)
				},
				{
					3,
					StringTable.Lookup(678444546)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678444564), new Dictionary<int, string>
			{
				{
					1,
					StringTable.Lookup(678444798)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678444666), new Dictionary<int, string>
			{
				{
					0,
					StringTable.Lookup(678444611)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678444638), new Dictionary<int, string>
			{
				{
					0,
					StringTable.Lookup(678444473)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678442455), new Dictionary<int, string>
			{
				{
					0,
					StringTable.Lookup(678444473)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678444420), new Dictionary<int, string>
			{
				{
					0,
					StringTable.Lookup(678444611)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678442295), new Dictionary<int, string>
			{
				{
					1,
					StringTable.Lookup(678444179)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678442347), new Dictionary<int, string>
			{
				{
					1,
					StringTable.Lookup(678444316)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678442306), new Dictionary<int, string>
			{
				{
					1,
					StringTable.Lookup(678444316)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678431474), new Dictionary<int, string>
			{
				{
					2,
					StringTable.Lookup(678444316)
				}
			})
		};
	}

	public bool IsMatch(string text)
	{
		// ToLower uses the current culture, and a null text throws a NullReferenceException here.
		string text2 = text.ToLower();
		// One of the three accepted strings is the same table entry that DisplayName returns, so
		// the display name matches whenever lowercasing leaves it unchanged.
		return text2 == StringTable.Lookup(678431449) || text2 == StringTable.Lookup(678442376) || text2 == StringTable.Lookup(678431440);
	}

	public override string ToString()
	{
		return this.GetDescription();
	}
}
