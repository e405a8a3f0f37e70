/*
 * Stores strings for each NameKey variant in four Hashtables keyed by an int keyId, with lookups
 * that fall back when a key is missing. SetValue routes to the variant's table, and the getters
 * read from it, falling back to key 1033 and then to whichever value the table enumerates first.
 * GetRecords pairs each OtherLanguageTag entry with a DefaultLanguageTag title for the same key.
 * Variants other than the four listed map to no table.
 */
using System.Collections;

internal sealed class StringTable
{
	private readonly Hashtable DefaultLanguageTagHashtable = new Hashtable();

	private readonly Hashtable XDefaultLanguageHashtable = new Hashtable();

	private readonly Hashtable OtherLanguageTagHashtable = new Hashtable();

	private readonly Hashtable OtherLanguageTagWithPatchHashtable = new Hashtable();

	public StringTable()
	{
		
	}

	public void SetValue(NameKey optionVariant, int keyId, string languageValue)
	{
		// Values rejected by DataHelper.IsNotNullOrEmpty are dropped, so an entry cannot be
		// cleared this way. A repeated keyId overwrites the earlier value.
		if (!DataHelper.IsNotNullOrEmpty(languageValue))
		{
			return;
		}

		Hashtable hashtableToSet = GetLanguageHashtable(optionVariant);
		// An unknown variant yields no table, and the call does nothing.
		if (hashtableToSet != null)
		{
			hashtableToSet[keyId] = languageValue;
		}
	}

	public string GetValue(NameKey optionVariant)
	{
		string value = GetDefaultValue(optionVariant);
		if (null == value)
		{
			// Unlike GetDefaultValue, a missing value is an error here.
			throw new System.InvalidOperationException("LanguageString is null");
		}

		return value;
	}

	public string GetDefaultValue(NameKey optionVariant)
	{
		Hashtable hashtableToGet = GetLanguageHashtable(optionVariant);
		if (hashtableToGet != null)
		{
			if (hashtableToGet.Count > 0) 
			{
				// Key 1033 wins when present. Otherwise the result is the first value in Hashtable
				// enumeration order, which is not defined.
				string s = (string)hashtableToGet[1033];
				if (s == null)
				{
					s = (string)GetFirstValue(hashtableToGet);
				}
				return s;
			}
		}

		return null;
	}

	public string GetValueAt(NameKey optionVariant, int keyId)
	{
		Hashtable hashtableToGet = GetLanguageHashtable(optionVariant);
		if (hashtableToGet != null)
		{
			if (hashtableToGet.Count > 0)
			{
				// Returns null for a missing key or a non-string value.
				return hashtableToGet[keyId] as string;
			}
		}

		return null;
	}

	public string[] GetAllValues(NameKey optionVariant)
	{
		Hashtable hashtableToGet = GetLanguageHashtable(optionVariant);
		if (hashtableToGet != null)
		{
			string[] stringArray = new string[hashtableToGet.Count];
			int i = 0;

			// The order follows Hashtable enumeration, not insertion or key order.
			foreach (string values in hashtableToGet.Values)
			{
				stringArray[i] = values;
				i++;
			}

			return stringArray;
		}

		return null;
	}

	internal ResourceEntry2[] GetRecords()
	{
		ResourceEntry2[] titleRes;
		string title;

		Hashtable titleHashtable = GetLanguageHashtable(NameKey.OtherLanguageTag);
		Hashtable languageHashtable = GetLanguageHashtable(NameKey.DefaultLanguageTag);
		// Both tables must be non-empty; otherwise the result is null rather than an empty array.
		if (titleHashtable.Count == 0 || languageHashtable.Count == 0)
		{
			return null;
		}

		titleRes = new ResourceEntry2[titleHashtable.Count];

		int resultCounter = 0;

		foreach (DictionaryEntry de in titleHashtable)
		{
			// The title falls back the same way as GetDefaultValue: the same key, then 1033, then
			// any value.
			title = (string) languageHashtable[de.Key];
			if (title == null)
			{
				title = (string) languageHashtable[1033];
			}

			if (title == null)
			{
				title = (string) GetFirstValue(languageHashtable);
			}

			titleRes[resultCounter++] = new ResourceEntry2(title, (string) de.Value);
		}

		return titleRes;
	}
	
	private Hashtable GetLanguageHashtable(NameKey optionVariant)
	{
		switch (optionVariant)
		{
			case NameKey.DefaultLanguageTag:
				return DefaultLanguageTagHashtable;
			case NameKey.XDefaultLanguage:
				return XDefaultLanguageHashtable;
			case NameKey.OtherLanguageTag:
				return OtherLanguageTagHashtable;
			case NameKey.OtherLanguageTagWithPatch:
				return OtherLanguageTagWithPatchHashtable;
		}

		return null;
	}

	private static object GetFirstValue(Hashtable source)
	{
		foreach (object value in source.Values)
		{
			return value;
		}

		return null;
	}
}
