/*
 * Describes one option entry: fixed caption, display name and path texts from the string table, no
 * key, and a set of named maps from small integer indices to texts. GetMappings builds a new list
 * with new dictionaries on every call, so callers can change the result without affecting later
 * calls. IsMatch accepts a value when its lowercase form equals either of two looked-up texts, and
 * ToString shows the display name.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class ConversionOptionInfo : IEntry
{
	public ConversionOptionInfo()
	{
	}

	[SpecialName]
	public string Caption()
	{
		return StringTable.Lookup(678433081);
	}

	[SpecialName]
	public string GetDisplayName()
	{
		return StringTable.Lookup(678433078);
	}

	[SpecialName]
	public string GetPath()
	{
		return StringTable.Lookup(678433027);
	}

	/// <summary>
	/// Returns null instead of a key, so callers reading the key must cope with null.
	/// </summary>
	[SpecialName]
	public string GetKey()
	{
		return null;
	}

	[SpecialName]
	public IList<IndexedTextMap> GetMappings()
	{
		// Each map pairs a looked-up name with its own index-to-text dictionary. Indices are not
		// dense and do not all start at the same place: some maps use only index 0, others only
		// index 1, and the longest runs from 0 to 11. Many entries reuse the same looked-up text
		// under several indices, so changing one shared text changes every index that refers to
		// it.
		return new List<IndexedTextMap>
		{
			new IndexedTextMap(StringTable.Lookup(678433040), new Dictionary<int, string>
			{
				{
					0,
					StringTable.Lookup(678444798)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678444564), new Dictionary<int, string>
			{
				{
					1,
					StringTable.Lookup(678444798)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678432912), new Dictionary<int, string>
			{
				{
					1,
					StringTable.Lookup(678444316)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678432829), new Dictionary<int, string>
			{
				{
					0,
					StringTable.Lookup(678430258)
				},
				{
					1,
					StringTable.Lookup(678444316)
				},
				{
					2,
					StringTable.Lookup(678444316)
				},
				{
					3,
					StringTable.Lookup(678444316)
				},
				{
					4,
					StringTable.Lookup(678444316)
				},
				{
					5,
					StringTable.Lookup(678430238)
				},
				{
					6,
					StringTable.Lookup(678434680)
				},
				{
					7,
					StringTable.Lookup(678444316)
				},
				{
					8,
					StringTable.Lookup(678430238)
				},
				{
					9,
					StringTable.Lookup(678434680)
				},
				{
					10,
					StringTable.Lookup(678444316)
				},
				{
					11,
					StringTable.Lookup(678430238)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678434639), new Dictionary<int, string>
			{
				{
					1,
					StringTable.Lookup(678444316)
				},
				{
					2,
					StringTable.Lookup(678444316)
				},
				{
					3,
					StringTable.Lookup(678430223)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678434484), new Dictionary<int, string>
			{
				{
					1,
					StringTable.Lookup(678444316)
				},
				{
					2,
					StringTable.Lookup(678430223)
				},
				{
					3,
					StringTable.Lookup(678444316)
				},
				{
					4,
					StringTable.Lookup(678444316)
				},
				{
					5,
					StringTable.Lookup(678430223)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678434347), new Dictionary<int, string>
			{
				{
					1,
					StringTable.Lookup(678444316)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678434198), new Dictionary<int, string>
			{
				{
					1,
					StringTable.Lookup(678434243)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678434261), new Dictionary<int, string>
			{
				{
					1,
					StringTable.Lookup(678434063)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678434066), new Dictionary<int, string>
			{
				{
					1,
					StringTable.Lookup(678430223)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678434134), new Dictionary<int, string>
			{
				{
					1,
					StringTable.Lookup(678430223)
				},
				{
					2,
					StringTable.Lookup(678430306)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678433969), new Dictionary<int, string>
			{
				{
					0,
					StringTable.Lookup(678436698)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678436554), new Dictionary<int, string>
			{
				{
					0,
					StringTable.Lookup(678436573)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678436397), new Dictionary<int, string>
			{
				{
					0,
					StringTable.Lookup(678441566)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678434024), new Dictionary<int, string>
			{
				{
					0,
					StringTable.Lookup(678444611)
				},
				{
					1,
					StringTable.Lookup(678433801)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678433821), new Dictionary<int, string>
			{
				{
					0,
					StringTable.Lookup(678444473)
				},
				{
					1,
					StringTable.Lookup(678433801)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678433907), new Dictionary<int, string>
			{
				{
					0,
					StringTable.Lookup(678444611)
				},
				{
					1,
					StringTable.Lookup(678433801)
				}
			}),
			new IndexedTextMap(StringTable.Lookup(678456220), new Dictionary<int, string>
			{
				{
					1,
					StringTable.Lookup(678444179)
				}
			})
		};
	}

	public bool IsMatch(string value)
	{
		// ToLower is called on the value, so it must not be null; lowering uses the current
		// culture before the value is compared with the two texts.
		string text = value.ToLower();
		if (!(text == StringTable.Lookup(678456104)))
		{
			return text == StringTable.Lookup(678456103);
		}
		// Reached when the lowercase value equals the first text; otherwise the second text alone
		// decides.
		return true;
	}

	public override string ToString()
	{
		return GetDisplayName();
	}
}
