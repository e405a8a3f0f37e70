/*
 * Describes one entry with fixed name, display name and path strings from StringTable, no key, and
 * seven rules, each pairing a looked-up label with a map from integer positions to looked-up
 * texts. IsMatch accepts a value when its lowercase form equals either of two looked-up strings,
 * and ToString shows the display name.
 */
using System;
using System.Collections.Generic;

internal sealed class FormatDescriptorBase : IEntry
{
	public FormatDescriptorBase()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetName()
	{
		return StringTable.Lookup(678459239);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetDisplayName()
	{
		return StringTable.Lookup(678459261);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetPath()
	{
		return StringTable.Lookup(678459211);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetKey()
	{
		// Always null, so callers reading the key must handle its absence.
		return null;
	}

	/// <summary>
	/// Builds a new list and new dictionaries on every call, so a caller changing the result does
	/// not affect later calls. Two rules hold a single text at position 0; the other five number
	/// their positions from 1 upward without gaps, for example 1 to 7 in the second rule and 1 to
	/// 16 in the fifth, and several positions reuse the same lookup id.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public IList<IndexedTextMap> GetRules()
	{
		return new List<IndexedTextMap>
		{
			new IndexedTextMap(StringTable.Lookup(678436256), new Dictionary<int, string>
			{
				{
					0,
					StringTable.Lookup(678437367)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678459229), new Dictionary<int, string>
			{
				{
					1,
					StringTable.Lookup(678459024)
				},
				{
					2,
					StringTable.Lookup(678459108)
				},
				{
					3,
					StringTable.Lookup(678459125)
				},
				{
					4,
					StringTable.Lookup(678459097)
				},
				{
					5,
					StringTable.Lookup(678458918)
				},
				{
					6,
					StringTable.Lookup(678459097)
				},
				{
					7,
					StringTable.Lookup(678459024)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678458892), new Dictionary<int, string>
			{
				{
					1,
					StringTable.Lookup(678459024)
				},
				{
					2,
					StringTable.Lookup(678459108)
				},
				{
					3,
					StringTable.Lookup(678444604)
				},
				{
					4,
					StringTable.Lookup(678459024)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678458784), new Dictionary<int, string>
			{
				{
					1,
					StringTable.Lookup(678459024)
				},
				{
					2,
					StringTable.Lookup(678459108)
				},
				{
					3,
					StringTable.Lookup(678459125)
				},
				{
					4,
					StringTable.Lookup(678459024)
				},
				{
					5,
					StringTable.Lookup(678459097)
				},
				{
					6,
					StringTable.Lookup(678458918)
				},
				{
					7,
					StringTable.Lookup(678459097)
				},
				{
					8,
					StringTable.Lookup(678459125)
				},
				{
					9,
					StringTable.Lookup(678459024)
				},
				{
					10,
					StringTable.Lookup(678459097)
				},
				{
					11,
					StringTable.Lookup(678458918)
				},
				{
					12,
					StringTable.Lookup(678459097)
				},
				{
					13,
					StringTable.Lookup(678459024)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678458666), new Dictionary<int, string>
			{
				{
					1,
					StringTable.Lookup(678459024)
				},
				{
					2,
					StringTable.Lookup(678459108)
				},
				{
					3,
					StringTable.Lookup(678459024)
				},
				{
					4,
					StringTable.Lookup(678459108)
				},
				{
					5,
					StringTable.Lookup(678459125)
				},
				{
					6,
					StringTable.Lookup(678459024)
				},
				{
					7,
					StringTable.Lookup(678459097)
				},
				{
					8,
					StringTable.Lookup(678458918)
				},
				{
					9,
					StringTable.Lookup(678459097)
				},
				{
					10,
					StringTable.Lookup(678459125)
				},
				{
					11,
					StringTable.Lookup(678459024)
				},
				{
					12,
					StringTable.Lookup(678459097)
				},
				{
					13,
					StringTable.Lookup(678458918)
				},
				{
					14,
					StringTable.Lookup(678459097)
				},
				{
					15,
					StringTable.Lookup(678459125)
				},
				{
					16,
					StringTable.Lookup(678459024)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678443790), new Dictionary<int, string>
			{
				{
					0,
					StringTable.Lookup(678459125)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678458604), new Dictionary<int, string>
			{
				{
					1,
					StringTable.Lookup(678459024)
				},
				{
					2,
					StringTable.Lookup(678458560)
				},
				{
					3,
					StringTable.Lookup(678459024)
				}
			})
		};
	}

	/// <summary>
	/// Lowercases the value with the current culture and compares it ordinally to the two looked-up
	/// strings, so those strings only match if they are already lowercase; a null value throws
	/// NullReferenceException before any comparison.
	/// </summary>
	public bool IsMatch(string value)
	{
		string text = value.ToLower();
		if (text == StringTable.Lookup(678458408) || text == StringTable.Lookup(678458405))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// String conversion yields the display name rather than the type name.
	/// </summary>
	public override string ToString()
	{
		return GetDisplayName();
	}
}
