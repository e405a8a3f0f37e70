/*
 * Keeps an ordered list of fallback rules, each holding code point ranges, fallback font names and
 * base font names, and uses them to pick a substitute font for a code point. Rules come from XML,
 * either embedded defaults or any stream, or from a set of fonts via CreateFromFonts. Save writes
 * them back in the attribute format ParseSettings reads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

internal sealed class FontFallbackSettings
{
	private List<SearchFilterSet> fallbackTables = new List<SearchFilterSet>();

	internal FontFallbackSettings()
	{
	}

	/// <summary>
	/// Returns null for symbol fonts. Otherwise rules are tried in list order, and within each
	/// matching rule its fallback fonts in listed order. The first font the provider returns whose
	/// glyph map passes azgw(codePoint, flag) wins, and null means none did.
	/// </summary>
	public FontDescriptor2 FindFallbackFont(FontDescriptor2 font, int codePoint, bool flag, IFontProvider fontProvider)
	{
		if (FontHelper3.IsSymbolFont(font.GetFamilyName()))
		{
			return null;
		}
		foreach (SearchFilterSet table in GetTables())
		{
			if (!table.Matches(font.GetFamilyName(), codePoint))
			{
				continue;
			}
			foreach (string fontName in table.GetIncludedTerms())
			{
				FontDescriptor2 candidate = fontProvider.GetFont(fontName, FontStyle.Regular);
				if (candidate != null && candidate.GetGlyphMap().azgw(codePoint, flag))
				{
					return candidate;
				}
			}
		}
		return null;
	}

	[MarkerAttribute3]
	public static FontFallbackSettings LoadMsOfficeDefaults()
	{
		// The resource stream is disposed once parsing returns.
		using (Stream input = EmbeddedResources.btvc("Aspose.Resources.MsOfficeFallbackSetting.xml"))
		{
			return ParseSettings(input);
		}
	}

	public static FontFallbackSettings LoadNotoDefaults()
	{
		using (Stream input = EmbeddedResources.btvc("Aspose.Resources.NotoFallbackSetting.xml"))
		{
			return ParseSettings(input);
		}
	}

	public static FontFallbackSettings ParseSettings(Stream input)
	{
		XmlDocumentReader reader = new XmlDocumentReader(input);
		FontFallbackSettings settings = new FontFallbackSettings();
		while (reader.IsElement("FontFallbackSettings"))
		{
			if (reader.GetLocalName() == "FallbackTable")
			{
				// Each FallbackTable element replaces the rule list, so only the last one in the
				// document is kept.
				settings.fallbackTables = ReadFallbackTable(reader);
			}
		}
		return settings;
	}

	private static List<SearchFilterSet> ReadFallbackTable(XmlDocumentReader reader)
	{
		List<SearchFilterSet> list = new List<SearchFilterSet>();
		while (reader.IsElement("FallbackTable"))
		{
			// Elements other than Rule inside the table are passed over.
			if (!(reader.GetLocalName() != "Rule"))
			{
				SearchFilterSet rule = new SearchFilterSet();
				ParseRanges(reader.GetAttribute("Ranges", ""), rule);
				ParseFontNames(reader.GetAttribute("FallbackFonts", ""), rule.GetIncludedTerms());
				ParseFontNames(reader.GetAttribute("BaseFonts", ""), rule.GetExcludedTerms());
				list.Add(rule);
			}
		}
		return list;
	}

	/// <summary>
	/// Parses comma-separated items that are a single number or a start-end pair: "0-127, 256" adds
	/// the ranges 0–127 and 256–256. Items without text per HasText are skipped, and an item with
	/// two or more hyphens throws InvalidOperationException.
	/// </summary>
	private static void ParseRanges(string value, SearchFilterSet rule)
	{
		if (!TextUtilities.HasText(value.Trim()))
		{
			return;
		}
		string[] parts = value.Split(new char[1] { ',' });
		foreach (string part in parts)
		{
			if (!TextUtilities.HasText(part.Trim()))
			{
				continue;
			}
			string[] bounds = part.Split(new char[1] { '-' });
			switch (bounds.Length)
			{
			case 1:
			{
				int start = NumberFormatter.aakc(bounds[0]);
				rule.GetRangeFilters().Add(new RangeFilter(start, start));
				break;
			}
			case 2:
			{
				int start = NumberFormatter.aakc(bounds[0]);
				int end = NumberFormatter.aakc(bounds[1]);
				rule.GetRangeFilters().Add(new RangeFilter(start, end));
				break;
			}
			default:
				throw new InvalidOperationException("Invalid fallback ranges format.");
			}
		}
	}

	/// <summary>
	/// Adds each trimmed comma-separated name that has text, keeping their order.
	/// </summary>
	private static void ParseFontNames(string value, List<string> names)
	{
		if (!TextUtilities.HasText(value.Trim()))
		{
			return;
		}
		string[] parts = value.Split(new char[1] { ',' });
		foreach (string part in parts)
		{
			if (TextUtilities.HasText(part.Trim()))
			{
				names.Add(part.Trim());
			}
		}
	}

	/// <summary>
	/// Writes every rule into a single FallbackTable under the FontFallbackSettings root, with the
	/// Rule attribute names ParseSettings reads, so a saved list loads back as one table.
	/// </summary>
	public void Save(Stream output)
	{
		MarkupWriter writer = new MarkupWriter(output, true);
		writer.Log("FontFallbackSettings");
		writer.__ncca884b5e7a30f92ade06c2f("xmlns", "ZenbeMex");
		writer.Warn("FallbackTable");
		foreach (SearchFilterSet table in fallbackTables)
		{
			writer.Warn("Rule");
			WriteRanges(writer, table);
			WriteFontNames(writer, "FallbackFonts", table.GetIncludedTerms());
			WriteFontNames(writer, "BaseFonts", table.GetExcludedTerms());
			writer.WarnEmpty();
		}
		writer.WarnEmpty();
		writer.LogEmpty();
	}

	private static void WriteRanges(MarkupWriter writer, SearchFilterSet rule)
	{
		if (rule.GetRangeFilters().Count == 0)
		{
			return;
		}
		StringBuilder stringBuilder = new StringBuilder();
		foreach (RangeFilter range in rule.GetRangeFilters())
		{
			stringBuilder.Append(NumberFormatter.aakc(range.ajiu()));
			if (range.ajiv() != range.ajiu())
			{
				stringBuilder.Append('-');
				stringBuilder.Append(NumberFormatter.aakc(range.ajiv()));
			}
			stringBuilder.Append(", ");
		}
		// Drops the trailing separator, so ranges 0–127 and 256–256 become "0-127, 256".
		stringBuilder.Length -= 2;
		if (stringBuilder.Length > 0)
		{
			writer.__ncca884b5e7a30f92ade06c2f("Ranges", stringBuilder.ToString());
		}
	}

	private static void WriteFontNames(MarkupWriter writer, string attributeName, List<string> names)
	{
		if (names.Count == 0)
		{
			return;
		}
		StringBuilder stringBuilder = new StringBuilder();
		foreach (string name in names)
		{
			stringBuilder.Append(name);
			stringBuilder.Append(", ");
		}
		stringBuilder.Length -= 2;
		if (stringBuilder.Length > 0)
		{
			writer.__ncca884b5e7a30f92ade06c2f(attributeName, stringBuilder.ToString());
		}
	}

	public static FontFallbackSettings CreateFromFonts(TextFormatOptions[] fonts)
	{
		// One slot per entry of FontBounds.caow; caov holds the matching start and end at
		// positions 2k and 2k+1.
		string[] fontNames = new string[FontBounds.caow.Length];
		TextFormatOptions[] fontArray = fonts;
		foreach (TextFormatOptions font in fontArray)
		{
			for (int j = 0; j < FontBounds.caow.Length; j++)
			{
				int range = FontBounds.caow[j];
				// The first font in array order that satisfies caoy for a range keeps the slot;
				// later fonts do not replace it.
				if (font.bnem().caoy(range) && fontNames[j] == null)
				{
					fontNames[j] = font.bnei();
				}
			}
		}
		FontFallbackSettings settings = new FontFallbackSettings();
		for (int k = 0; k < fontNames.Length; k++)
		{
			if (fontNames[k] != null)
			{
				SearchFilterSet rule = new SearchFilterSet();
				rule.GetIncludedTerms().Add(fontNames[k]);
				rule.GetRangeFilters().Add(new RangeFilter(FontBounds.caov[k * 2], FontBounds.caov[k * 2 + 1]));
				settings.fallbackTables.Add(rule);
			}
		}
		return settings;
	}

	/// <summary>
	/// Returns the stored list itself, so changes made through it affect later lookups and Save.
	/// </summary>
	internal IList<SearchFilterSet> GetTables()
	{
		return fallbackTables;
	}
}
