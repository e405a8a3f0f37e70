/*
 * Maps a font name to an ordered list of substitute font names. The table is loaded from XML,
 * either from a stream or from one of three embedded resources, and can be written back with the
 * same element and attribute names. AddSubstitutes replaces a font's list and MergeSubstitutes
 * appends names not yet present. FindFont walks a list through a FontLookup and returns the first
 * font it resolves, then tries a fallback name's list.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

internal sealed class FontSubstitutionTable
{
	private StringKeyDictionary<List<string>> substitutes = new StringKeyDictionary<List<string>>(false);

	internal FontSubstitutionTable()
	{
	}

	public static FontSubstitutionTable LoadFromStream(Stream stream)
	{
		XmlDocumentReader reader = new XmlDocumentReader(stream);
		StringKeyDictionary<List<string>> table = new StringKeyDictionary<List<string>>(false);
		while (reader.IsElement("TableSubstitutionSettings"))
		{
			if (reader.GetLocalName() == "SubstitutesTable")
			{
				ReadSubstitutesTable(reader, table);
			}
		}
		return new FontSubstitutionTable
		{
			substitutes = table
		};
	}

	private static void ReadSubstitutesTable(XmlDocumentReader reader, StringKeyDictionary<List<string>> table)
	{
		while (reader.IsElement("SubstitutesTable"))
		{
			// Only Item elements are read; a pair is added only when OriginalFont has text and the
			// split SubstituteFonts list is non-empty.
			if (!(reader.GetLocalName() != "Item"))
			{
				string text = reader.GetAttribute("OriginalFont", "");
				List<string> list = SplitFontNames(reader.GetAttribute("SubstituteFonts", ""));
				if (TextUtilities.HasText(text) && list.Count > 0)
				{
					table.Add(text, list);
				}
			}
		}
	}

	private static List<string> SplitFontNames(string value)
	{
		List<string> list = new List<string>();
		// Each comma-separated part is trimmed, so "Arial, Tahoma" written by WriteToStream reads
		// back as "Arial" and "Tahoma".
		string[] array = value.Split(new char[1] { ',' });
		foreach (string item in array)
		{
			list.Add(item.Trim());
		}
		return list;
	}

	public static FontSubstitutionTable LoadWindowsTable()
	{
		using (Stream stream = EmbeddedResources.GetResourceStream("Aspose.Resources.TableSubstitutionWin.xml"))
		{
			return LoadFromStream(stream);
		}
	}

	public static FontSubstitutionTable LoadLinuxTable()
	{
		using (Stream stream = EmbeddedResources.GetResourceStream("Aspose.Resources.TableSubstitutionLinux.xml"))
		{
			return LoadFromStream(stream);
		}
	}

	public static FontSubstitutionTable LoadAndroidTable()
	{
		using (Stream stream = EmbeddedResources.GetResourceStream("Aspose.Resources.TableSubstitutionAndroid.xml"))
		{
			return LoadFromStream(stream);
		}
	}

	public void WriteToStream(Stream stream)
	{
		MarkupWriter writer = new MarkupWriter(stream, true);
		writer.Log("TableSubstitutionSettings");
		writer.WriteAttribute("xmlns", "ZenbeMex");
		writer.Warn("SubstitutesTable");
		IEnumerable<string> enumerable = substitutes.GetKeys();
		foreach (string item in enumerable)
		{
			List<string> list = substitutes[item];
			// Null or empty lists are skipped, which also keeps an empty list away from
			// JoinFontNames.
			if (list != null && list.Count != 0)
			{
				writer.Warn("Item");
				writer.WriteAttribute("OriginalFont", item);
				writer.WriteAttribute("SubstituteFonts", JoinFontNames(list));
				writer.WarnEmpty();
			}
		}
		writer.WarnEmpty();
		writer.LogEmpty();
	}

	private static string JoinFontNames(List<string> fontNames)
	{
		StringBuilder stringBuilder = new StringBuilder();
		foreach (string item in fontNames)
		{
			stringBuilder.Append(item);
			stringBuilder.Append(", ");
		}
		// Drops the trailing ", " after the last name, so "Arial, Tahoma, " becomes "Arial,
		// Tahoma"; an empty list would make the length negative, so callers pass only non-empty
		// lists.
		stringBuilder.Length -= 2;
		return stringBuilder.ToString();
	}

	public IEnumerable<string> GetSubstitutes(string fontName)
	{
		// A blank name returns null without touching the dictionary.
		if (!TextUtilities.HasText(fontName))
		{
			return null;
		}
		return substitutes[fontName];
	}

	public void AddSubstitutes(string fontName, string[] substituteNames)
	{
		if (!TextUtilities.HasText(fontName))
		{
			return;
		}
		// The old entry is removed first, so a null or empty array leaves the font with no entry
		// rather than an empty list.
		substitutes.Remove(fontName);
		if (substituteNames != null)
		{
			List<string> list = new List<string>();
			string[] array = substituteNames;
			foreach (string item in array)
			{
				list.Add(item);
			}
			if (list.Count > 0)
			{
				substitutes.Add(fontName, list);
			}
		}
	}

	public void MergeSubstitutes(string fontName, string[] substituteNames)
	{
		if (!TextUtilities.HasText(fontName) || substituteNames == null)
		{
			return;
		}
		// MergeLists adds to the existing list object in place and skips names already present;
		// the key is removed only when the merged result is empty.
		List<string> list = MergeLists(substitutes[fontName], substituteNames);
		if (list.Count > 0)
		{
			substitutes[fontName] = list;
		}
		else
		{
			substitutes.Remove(fontName);
		}
	}

	private static List<string> MergeLists(List<string> existing, string[] additions)
	{
		List<string> list = ((existing != null) ? existing : new List<string>());
		string[] array = additions;
		foreach (string text in array)
		{
			if (!list.Contains(text))
			{
				list.Add(text);
			}
		}
		return list;
	}

	public FontDescriptor2 FindFont(string fontName, FontStyle style, string fallbackName, FontLookup lookup)
	{
		// The fallback name is not looked up itself; only its own substitute list is tried, and
		// only after the primary name's list yields nothing.
		FontDescriptor2 font = this.FindSubstituteFont(fontName, style, lookup);
		if (font == null && TextUtilities.HasText(fallbackName))
		{
			font = this.FindSubstituteFont(fallbackName, style, lookup);
		}
		return font;
	}

	private FontDescriptor2 FindSubstituteFont(string fontName, FontStyle style, FontLookup lookup)
	{
		if (!TextUtilities.HasText(fontName))
		{
			return null;
		}
		List<string> list = substitutes[fontName];
		if (list != null)
		{
			foreach (string item in list)
			{
				// Names are tried in stored order, so earlier substitutes take priority.
				FontDescriptor2 font = lookup.GetFont(item, style);
				if (font != null)
				{
					return font;
				}
			}
		}
		return null;
	}
}
