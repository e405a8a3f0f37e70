/*
 * Stores font name strings by locale ID in four hashtables, one for each FontNameType. GetTable
 * maps a type to its table and returns null for any other type. Lookups without a locale prefer
 * locale 1033 and otherwise fall back to the first entry the hashtable enumerates, which has no
 * fixed order. GetFontRecords pairs each full name with a family name chosen by the same locale
 * rule.
 */
using System;
using System.Collections;

internal sealed class FontNameTable
{
	private readonly Hashtable familyNames = new Hashtable();

	private readonly Hashtable subfamilyNames = new Hashtable();

	private readonly Hashtable fullNames = new Hashtable();

	private readonly Hashtable postScriptNames = new Hashtable();

	public FontNameTable()
	{
	}

	public void AddName(FontNameType namestype, int localeID, string name)
	{
		// Names that GeneralUtils.HasText rejects are dropped. A repeated locale for the same type
		// overwrites the earlier name.
		if (!GeneralUtils.HasText(name))
		{
			return;
		}
		Hashtable hashtable = this.GetTable(namestype);
		if (hashtable != null)
		{
			hashtable[localeID] = name;
		}
	}

	public string GetRequiredName(FontNameType namestype)
	{
		string text = this.GetName(namestype);
		if (text == null)
		{
			throw new InvalidOperationException(StringTable.GetString(1523532428));
		}
		return text;
	}

	public string GetName(FontNameType namestype)
	{
		Hashtable hashtable = this.GetTable(namestype);
		if (hashtable == null)
		{
			return null;
		}
		if (hashtable.Count <= 0)
		{
			return null;
		}
		string text = hashtable[1033] as string;
		if (text == null)
		{
			text = (string)FontNameTable.GetFirstValue(hashtable);
		}
		return text;
	}

	public string GetName(FontNameType namestype, int locale)
	{
		Hashtable hashtable = this.GetTable(namestype);
		if (hashtable == null)
		{
			return null;
		}
		if (hashtable.Count <= 0)
		{
			return null;
		}
		return hashtable[locale] as string;
	}

	public string[] GetNames(FontNameType namestype)
	{
		Hashtable hashtable = this.GetTable(namestype);
		if (hashtable == null)
		{
			return null;
		}
		string[] array = new string[hashtable.Count];
		int num = 0;
		foreach (string value in hashtable.Values)
		{
			array[num] = value;
			num++;
		}
		return array;
	}

	internal FontRecord[] GetFontRecords()
	{
		Hashtable hashtable = this.GetTable(FontNameType.FullName);
		Hashtable hashtable2 = this.GetTable(FontNameType.FamilyName);
		// Both tables come from fields, so neither is null here. If either table is empty, no
		// records are produced at all.
		if (hashtable.Count == 0 || hashtable2.Count == 0)
		{
			return null;
		}
		// One record is made for each full-name locale. For example, full names for locales 1033
		// and 1031 with only a 1033 family name give two records, both using the 1033 family name.
		FontRecord[] array = new FontRecord[hashtable.Count];
		int num = 0;
		foreach (DictionaryEntry item in hashtable)
		{
			string text = hashtable2[item.Key] as string;
			if (text == null)
			{
				text = (hashtable2[1033] as string);
			}
			if (text == null)
			{
				text = (string)FontNameTable.GetFirstValue(hashtable2);
			}
			array[num++] = new FontRecord(text, item.Value as string);
		}
		return array;
	}

	private Hashtable GetTable(FontNameType namestype)
	{
		switch (namestype)
		{
		case FontNameType.FamilyName:
			return this.familyNames;
		case FontNameType.SubfamilyName:
			return this.subfamilyNames;
		case FontNameType.FullName:
			return this.fullNames;
		case FontNameType.PostScriptName:
			return this.postScriptNames;
		default:
			return null;
		}
	}

	private static object GetFirstValue(Hashtable values)
	{
		foreach (object value in values.Values)
		{
			return value;
		}
		return null;
	}
}
