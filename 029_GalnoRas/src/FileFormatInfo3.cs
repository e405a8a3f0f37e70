/*
 * Another option entry built like the conversion one: fixed texts, no key, and one named map
 * created fresh on each call; IsMatch never matches any value.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class FileFormatInfo3 : IEntry
{
	public FileFormatInfo3()
	{
	}

	[SpecialName]
	public string Caption()
	{
		return StringTable.Lookup(678442681);
	}

	[SpecialName]
	public string GetDisplayName()
	{
		return StringTable.Lookup(678442679);
	}

	[SpecialName]
	public string GetPath()
	{
		return StringTable.Lookup(678442637);
	}

	[SpecialName]
	public string GetKey()
	{
		return null;
	}

	[SpecialName]
	public IList<IndexedTextMap> GetMappings()
	{
		// Keys are listed as 3, 5, 6, 4, 1 and index 2 is absent; indices 4 and 1 share the same
		// text.
		return new List<IndexedTextMap>
		{
			new IndexedTextMap(StringTable.Lookup(678442643), new Dictionary<int, string>
			{
				{
					3,
					StringTable.Lookup(678442612)
				},
				{
					5,
					StringTable.Lookup(678442585)
				},
				{
					6,
					StringTable.Lookup(678442401)
				},
				{
					4,
					StringTable.Lookup(678444798)
				},
				{
					1,
					StringTable.Lookup(678444798)
				}
			})
		};
	}

	public bool IsMatch(string value)
	{
		return false;
	}

	public override string ToString()
	{
		return GetDisplayName();
	}
}
