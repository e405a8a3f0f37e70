/*
 * Stores four name kinds, each in a dictionary keyed by language id. Setters overwrite earlier
 * values for the same language, and getters prefer language 1033. When 1033 is absent they fall
 * back to the first value the dictionary enumerates, an order Dictionary does not specify.
 */
using System.Collections.Generic;

sealed class LocalizedStringTable
{
	 /// <summary>
	 /// Only these four name ids map to storage. Any other fg value gets null from GetNamesFor.
	 /// </summary>
	 private readonly Dictionary<int, string> familyNames = new Dictionary<int, string>();
	 private readonly Dictionary<int, string> subfamilyNames = new Dictionary<int, string>();
	 private readonly Dictionary<int, string> fullNames = new Dictionary<int, string>();
	 private readonly Dictionary<int, string> postScriptNames = new Dictionary<int, string>();

	// Constructor
	public LocalizedStringTable()
	{ }

	public void SetName(fg nameId, int languageId, string value)
	{
		// Values that fail HasText, and unsupported name ids, are dropped without error.
		if (DataUtils.HasText(value))
		{
			Dictionary<int, string> names = GetNamesFor(nameId);
			if (names != null)
			{
				names[languageId] = value;
			}
		}
	}

	public string GetRequiredName(fg nameId)
	{
		// Throws InvalidOperationException instead of returning null.
		string name = this.GetName(nameId);

		if (name == null)
		{
			throw new System.InvalidOperationException(ResourceStrings.GetString(-1405718999));
		}
		return name;
	}

	public string GetName(fg nameId)
	{
		Dictionary<int, string> names = GetNamesFor(nameId);

		if (names == null)
		{
			return null;
		}

		if (names.Count <= 0)
		{
			return null;
		}

		string i;
		if (!names.TryGetValue(1033, out i))
		{
			i = LocalizedStringTable.GetFirstValue(names);
		}
		return i;
	}

	public string GetNameForLanguage(fg nameId, int languageId)
	{
		Dictionary<int, string> names = GetNamesFor(nameId);

		if (names == null)
		{
			return null;
		}

		if (names.Count <= 0)
		{
			return null;
		}

		string i;
		// A missing language leaves i null.
		names.TryGetValue(languageId, out i);
		return i;
	}

	public string[] GetAllNames(fg nameId)
	{
		Dictionary<int, string> names = GetNamesFor(nameId);

		if (names == null)
		{
			return null;
		}

		// An empty dictionary yields an empty array. Only an unsupported id returns null.
		string[] result = new string[names.Count];
		int i = 0;
		foreach (string j in names.Values)
		{
			result[i] = j;
			i++;
		}
		return result;
	}

	internal Ug[] GetNameRecords()
	{
		Dictionary<int, string> full = GetNamesFor(fg.FullName);
		Dictionary<int, string> family = GetNamesFor(fg.FamilyName);

		// Returns null unless both full and family names exist.
		if (full.Count == 0 || family.Count == 0)
		{
			return null;
		}

		Ug[] result = new Ug[full.Count];
		int i = 0;
		foreach (KeyValuePair<int, string> kvp in full)
		{
			string languageTag;
			// Each full name is paired with the family name of the same language, else the 1033
			// family name, else the first family name enumerated.
			if (!family.TryGetValue(kvp.Key, out languageTag))
			{
				if (!family.TryGetValue(1033, out languageTag))
				{
					languageTag = GetFirstValue(family);
				}
			}
			result[i++] = new Ug(languageTag, kvp.Value);
		}
		return result;
	}

	Dictionary<int, string> GetNamesFor(fg nameId)
	{
		switch (nameId)
		{
			case fg.FamilyName: return familyNames;
			case fg.SubfamilyName: return subfamilyNames;
			case fg.FullName: return fullNames;
			case fg.PostScriptName: return postScriptNames;

			default: return null;
		}
	}

	static string GetFirstValue(Dictionary<int, string> names)
	{
		foreach (string i in names.Values)
		{
			return i;
		}
		return null;
	}
}
