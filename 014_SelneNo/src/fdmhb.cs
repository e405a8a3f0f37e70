/*
 * Holds two helpers. ItemListBuilder turns each child of its rule context into a PaletteWriter
 * step, and it accepts only CodePointSet children of node kind 2. NameResolver picks a table entry
 * name for a piece of text. It first settles on a RangeKind, from the Unicode range bits of the
 * font's OS/2 table or else from the text alone. It then maps that kind to one or two candidate
 * names and returns the first candidate the font's default or alternate table has, or null.
 */
using System.Collections.Generic;

#region Classes

internal sealed class ItemListBuilder : ElementSearchBase
{
	internal ItemListBuilder(DefaultPlaceholder placeholder, RuleOptions options) : base(placeholder, options)
	{

	}

	protected override void BuildChildRules()
	{
		// One step is made per child, in child order.
		this.childRules = new GlyphStep[this.ruleContext.GetChildren().Count];
		for (int i = 0; i < this.ruleContext.GetChildren().Count; i++)
		{
			// The first child that is not kind 2, or is kind 2 but not a CodePointSet, throws and
			// ends the build.
			if (this.ruleContext.GetChildren()[i].GetNodeKind() == 2)
			{
				CodePointSet codePoints = this.ruleContext.GetChildren()[i] as CodePointSet;
				if (codePoints == null)
				{
					throw new PipelineException(string.Format(StringTable.GetString(1522872191), this.ruleContext.GetFlags()));
				}
				this.childRules[i] = new PaletteWriter(codePoints, this.ruleContext);
			}
			else
			{
				throw new ElementNotSupportedException(string.Format(StringTable.GetString(1522871131 + 1000), this.ruleContext.GetFlags(), this.ruleContext.GetChildren()[i].GetNodeKind()));
			}
		}
	}
}

/// <summary>
/// Resolves font names for the script of a text.
/// </summary>
internal static class NameResolver
{

	#region Public Methods

	/// <summary>
	/// Gets the font name for the text.
	/// </summary>
	/// <param name="font">The font.</param>
	/// <param name="options">The options.</param>
	/// <param name="text">The text.</param>
	/// <returns></returns>
	public static string Resolve(TrueTypeFont font, RuleOptions options, string text)
	{
		RangeKind kind;
		return ResolveWithKind(font, options, text, out kind);
	}

	/// <summary>
	/// Gets the font name for the text.
	/// </summary>
	/// <param name="font">The font.</param>
	/// <param name="options">The options.</param>
	/// <param name="text">The text.</param>
	/// <param name="kind">The Unicode range of the text.</param>
	/// <returns></returns>
	public static string ResolveWithKind(TrueTypeFont font, RuleOptions options, string text, out RangeKind kind)
	{
		kind = FindCategory(font, text);
		if (kind == RangeKind.Unknown)
		{
			// Unknown uses the same single candidate as the default branch.
			return FindFirstAvailable(font, options, new string[] { StringTable.GetString(1522870351) });
		}

		switch (kind)
		{
			// The four Latin kinds share one candidate. Devanagari and Telugu each try two names
			// in the order given.
			case RangeKind.BasicLatin:
			case RangeKind.Latin1Supplement:
			case RangeKind.LatinExtendedA:
			case RangeKind.LatinExtendedB:
				return FindFirstAvailable(font, options, new string[] { StringTable.GetString(1522870320) });
			case RangeKind.Devanagari:
				return FindFirstAvailable(font, options, new string[] { StringTable.GetString(1522870309), StringTable.GetString(1522870318) });
			case RangeKind.Telugu:
				return FindFirstAvailable(font, options, new string[] { StringTable.GetString(1522870291), StringTable.GetString(1522870276) });
			case RangeKind.Thai:
				return FindFirstAvailable(font, options, new string[] { StringTable.GetString(1522986217) });
			default:
				return FindFirstAvailable(font, options, new string[] { StringTable.GetString(1522870351) });
		}
	}

	/// <summary>
	/// Finds the Unicode range that the font supports for the text.
	/// </summary>
	/// <param name="font">The font.</param>
	/// <param name="text">The text.</param>
	/// <returns></returns>
	public static RangeKind FindCategory(TrueTypeFont font, string text)
	{
		// Without an OS/2 table the text is not examined at all.
		if (font.GetTableDirectory().GetOs2Table() == null)
		{
			return RangeKind.Unknown;
		}

		int id;
		var possibleResults = new List<RangeKind>();

		// Bits 0 to 122 are spread over four 32-bit words: code 70 reads word 2, bit 6.
		for (int symbolCode = 0; symbolCode < 123; symbolCode++)
		{
			if (symbolCode < 32)
			{
				id = 0;
			}
			else if (symbolCode < 64)
			{
				id = 1;
			}
			else if (symbolCode < 96)
			{
				id = 2;
			}
			else
			{
				id = 3;
			}

			uint flag = font.GetTableDirectory().GetOs2Table().GetUnicodeRanges()[id];
			if (MathHelpers.TestBit(flag, (ushort)(symbolCode - id * 32)))
			{
				// The bit number itself is cast to RangeKind.
				possibleResults.Add((RangeKind)symbolCode);
			}
		}

		var result = RangeKind.Unknown;

		if (possibleResults.Count != 0)
		{
			// Set bits are tried in ascending order, and the first kind that the whole text fits
			// wins.
			foreach (var possibleResult in possibleResults)
			{
				if (MatchesKind(text, possibleResult))
				{
					result = possibleResult;
					break;
				}
			}
		}

		if (result != RangeKind.Unknown)
		{
			return result;
		}

		// No set bit matched, so the kind is taken from the text alone.
		return DetectCategory(text);
	}

	/// <summary>
	/// Gets the Unicode range of the text.
	/// </summary>
	/// <param name="text">The text.</param>
	/// <returns></returns>
	public static RangeKind ParseCategory(string text)
	{
		return DetectCategory(text);
	}

	/// <summary>
	/// Gets the Unicode ranges of all characters of the text.
	/// </summary>
	/// <param name="text">The text.</param>
	/// <returns></returns>
	public static RangeKind[] CollectCategories(string text)
	{
		// Used as a sorted set: the values are never read, so the result lists each range once,
		// ordered by RangeKind, and empty text gives an empty array.
		SortedDictionary<RangeKind, int> mandatory = new SortedDictionary<RangeKind, int>();
		string source = text;
		for (int i = 0; i < source.Length; i++)
		{
			char ch = source[i];
			var found = FindRange(ch);
			if (!mandatory.ContainsKey(found.Script))
			{
				mandatory.Add(found.Script, 0);
			}
		}
		var result = new RangeKind[mandatory.Count];
		mandatory.Keys.CopyTo(result, 0);
		return result;
	}

	#endregion

	#region Internal Methods

	internal static RangeKind ParseKind(string fontName)
	{
		// Maps candidate names back to kinds; any other name gives Unknown.
		if (fontName == StringTable.GetString(1522870318) || fontName == StringTable.GetString(1522870309))
		{
			return RangeKind.Devanagari;
		}
		if (fontName == StringTable.GetString(1522870291) || fontName == StringTable.GetString(1522870276))
		{
			return RangeKind.Telugu;
		}
		if (fontName == StringTable.GetString(1522870320))
		{
			return RangeKind.BasicLatin;
		}
		return RangeKind.Unknown;
	}

	#endregion

	#region Private Methods

	private static bool HasEntry(TrueTypeFont font, RuleOptions options, string name)
	{
		NamedEntryCollection entries = null;
		// The options choose which table is consulted. Any other option value, or a missing table,
		// gives false.
		if (options == RuleOptions.Alternate && font.GetTableDirectory().GetAlternateTable() != null)
		{
			entries = font.GetTableDirectory().GetAlternateTable().GetEntries()[name];
		}
		if (options == RuleOptions.Default && font.GetTableDirectory().GetDefaultTable() != null)
		{
			entries = font.GetTableDirectory().GetDefaultTable().GetEntries()[name];
		}
		// A name counts as present when the table's indexer returns a non-null collection.
		return entries != null;
	}

	private static string FindFirstAvailable(TrueTypeFont font, RuleOptions options, string[] names)
	{
		// Candidates are tried in array order; null means none of them is present.
		foreach (string name in names)
		{
			if (HasEntry(font, options, name))
			{
				return name;
			}
		}
		return null;
	}

	private static bool MatchesKind(string text, RangeKind kind)
	{
		// Empty text never matches, so FindCategory falls back to DetectCategory, which also
		// returns Unknown for it.
		if (text.Length == 0)
		{
			return false;
		}

		var header = GetRange(kind);

		if (!IsCharInRange(text[0], header))
		{
			return false;
		}

		return AllCharsInRange(text, header);
	}

	private static bool AllCharsInRange(string text, UnicodeRange2 header)
	{
		// Starts at index 1 because both callers either check the first character or take the
		// range from it.
		for (int i = 1; i < text.Length; i++)
		{
			if (IsCharInRange(text[i], header) == false)
			{
				return false;
			}
		}
		return true;
	}

	private static bool IsCharInRange(char symbol, UnicodeRange2 validRange)
	{
		// Basic Latin characters fit every range, so digits and spaces mixed into Devanagari text
		// still count as Devanagari.
		return validRange.Contains(symbol)
			|| IsCommon(symbol);
	}

	/// <summary>
	/// Gets the Unicode range for the range kind.
	/// </summary>
	/// <param name="kind">The range kind.</param>
	/// <returns></returns>
	private static UnicodeRange2 GetRange(RangeKind kind)
	{
		switch (kind)
		{
			case RangeKind.BasicLatin:
				return UnicodeRange2.BasicLatin;
			case RangeKind.Latin1Supplement:
				return UnicodeRange2.Latin1Supplement;
			case RangeKind.LatinExtendedA:
				return UnicodeRange2.LatinExtendedA;
			case RangeKind.LatinExtendedB:
				return UnicodeRange2.LatinExtendedB;
			case RangeKind.Devanagari:
				return UnicodeRange2.Devanagari;
			case RangeKind.Telugu:
				return UnicodeRange2.Telugu;
			case RangeKind.Thai:
				return UnicodeRange2.Thai;
			default:
				return UnicodeRange2.Unknown;
		}
	}

	private static RangeKind DetectCategory(string text)
	{
		if (text.Length == 0)
		{
			return RangeKind.Unknown;
		}

		// The first character's range becomes the one that every other character must share, Basic
		// Latin aside.
		var latinHeader = FindRange(text[0]);

		if (AllCharsInRange(text, latinHeader) == false)
		{
			return RangeKind.Unknown;
		}

		return latinHeader.Script;
	}

	private static UnicodeRange2 FindRange(char symbol)
	{
		// The first known range that contains the character wins; if none does, the result is
		// Unknown.
		foreach (var header in UnicodeRange2.KnownRanges)
		{
			if (header.Contains(symbol))
			{
				return header;
			}
		}

		return UnicodeRange2.Unknown;
	}

	private static bool IsCommon(char symbol)
	{
		return UnicodeRange2.BasicLatin.Contains(symbol);
	}

	#endregion
}

#endregion
