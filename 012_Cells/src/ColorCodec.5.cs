/*
 * Converts between pooled text values and the integer codes of BuildOptions, PatternType,
 * StateKind and UnderlineStyle, mostly as pairs of a writer and a reader, and finds or appends
 * font entries in a workbook's shared collection. Every text is fetched from StringPool by a fixed
 * key and compared with ordinal, case-sensitive string equality, so the keys tie each writer to
 * its reader. Readers differ on unknown input: some throw FormulaException with
 * ErrorKind.InvalidData, others fall back to a default code. ResolveTokenKind builds codes from
 * three texts, and TokenKindToTag recovers the third text's group from those codes.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed partial class ColorCodec
{
	/// <summary>
	/// Combines a second text, a boolean and a third text into one BuildOptions code, with the
	/// first text only choosing between paired codes. Any unmatched combination yields 6. Example:
	/// paramBoolean true, paramString2 equal to key -187963195's text and paramString3 in the
	/// second group gives 21 when flag is true and 24 when it is false.
	/// </summary>
	internal static BuildOptions ResolveTokenKind(string paramString1, string paramString2, bool paramBoolean, string paramString3)
	{
		// flag picks the first number of each pair below; it has no effect in the -187871142
		// branch.
		bool flag = paramString1 == StringPool.Lookup(-187886708);
		// Without the boolean the third text is ignored and only three pairs are possible: 14/6,
		// 16/8 and 15/7; the unflagged first pair equals the fallback 6, so that input cannot be
		// told apart from no match.
		if (!paramBoolean)
		{
			if (paramString2 == StringPool.Lookup(-187963195))
			{
				return (BuildOptions)(flag ? 14 : 6);
			}
			if (paramString2 == StringPool.Lookup(-187917496))
			{
				return (BuildOptions)(flag ? 16 : 8);
			}
			if (paramString2 == StringPool.Lookup(-187952551))
			{
				return (BuildOptions)(flag ? 15 : 7);
			}
			return (BuildOptions)6;
		}
		// The third text is sorted into four groups; groups 2 and 4 each accept three texts.
		// WidthToText writes texts from these same groups, and TokenKindToTag maps every code
		// produced below back to its group.
		bool group1 = paramString3 == StringPool.Lookup(-187710813);
		bool group2 = paramString3 == StringPool.Lookup(-187928649) || paramString3 == StringPool.Lookup(-187968418) || paramString3 == StringPool.Lookup(-187968466);
		bool group3 = paramString3 == StringPool.Lookup(-187928648);
		bool group4 = paramString3 == StringPool.Lookup(-187928695) || paramString3 == StringPool.Lookup(-187968456) || paramString3 == StringPool.Lookup(-187968491);
		// In this branch each group has one code regardless of flag.
		if (paramString2 == StringPool.Lookup(-187871142))
		{
			// Groups are tested in order, so the first match wins if a text ever fell into two
			// groups.
			if (group1)
			{
				return (BuildOptions)17;
			}
			if (group2)
			{
				return (BuildOptions)27;
			}
			if (group3)
			{
				return (BuildOptions)34;
			}
			if (group4)
			{
				return (BuildOptions)56;
			}
			return (BuildOptions)6;
		}
		if (paramString2 == StringPool.Lookup(-187963195))
		{
			if (group1)
			{
				return (BuildOptions)(flag ? 18 : 9);
			}
			if (group2)
			{
				return (BuildOptions)(flag ? 21 : 24);
			}
			if (group3)
			{
				return (BuildOptions)(flag ? 28 : 31);
			}
			if (group4)
			{
				return (BuildOptions)(flag ? 50 : 53);
			}
			return (BuildOptions)6;
		}
		if (paramString2 == StringPool.Lookup(-187917496))
		{
			if (group1)
			{
				return (BuildOptions)(flag ? 20 : 11);
			}
			if (group2)
			{
				return (BuildOptions)(flag ? 23 : 26);
			}
			if (group3)
			{
				return (BuildOptions)(flag ? 30 : 33);
			}
			if (group4)
			{
				return (BuildOptions)(flag ? 52 : 55);
			}
			return (BuildOptions)6;
		}
		if (paramString2 == StringPool.Lookup(-187952551))
		{
			if (group1)
			{
				return (BuildOptions)(flag ? 19 : 10);
			}
			if (group2)
			{
				return (BuildOptions)(flag ? 22 : 25);
			}
			if (group3)
			{
				return (BuildOptions)(flag ? 29 : 32);
			}
			if (group4)
			{
				return (BuildOptions)(flag ? 51 : 54);
			}
		}
		// Reached when the second text matches none of the four keys or, in the -187952551 branch,
		// when no group matched.
		return (BuildOptions)6;
	}

	/// <summary>
	/// Writer for codes 0 to 5: codes three apart share a text, so the distinction made by
	/// TextToTokenKind's boolean is lost here. Other codes throw.
	/// </summary>
	internal static string TokenKindToText(BuildOptions paramKind)
	{
		switch (paramKind)
		{
			case (BuildOptions)0:
			case (BuildOptions)3:
				return StringPool.Lookup(-187871142);
			case (BuildOptions)1:
			case (BuildOptions)4:
				return StringPool.Lookup(-187952551);
			case (BuildOptions)2:
			case (BuildOptions)5:
				return StringPool.Lookup(-187917496);
		}
		throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187968288));
	}

	/// <summary>
	/// Reader paired with TokenKindToText: the boolean adds 3 to the code, e.g. key -187952551's
	/// text with true gives 4, which writes back as the same text. Unknown text throws.
	/// </summary>
	internal static BuildOptions TextToTokenKind(string paramString, bool paramBoolean)
	{
		if (paramString == StringPool.Lookup(-187871142))
		{
			return (BuildOptions)(paramBoolean ? 3 : 0);
		}
		if (paramString == StringPool.Lookup(-187952551))
		{
			return (BuildOptions)(paramBoolean ? 4 : 1);
		}
		if (paramString == StringPool.Lookup(-187917496))
		{
			return (BuildOptions)(paramBoolean ? 5 : 2);
		}
		throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187968317));
	}

	/// <summary>
	/// Writer for codes 37 to 43; 43 shares the first text with 37 and 40, though
	/// FlagTextToTokenKind never returns 43. Any other code throws.
	/// </summary>
	internal static string TokenKindToLabel(BuildOptions paramKind)
	{
		BuildOptions value = paramKind;
		if (value == (BuildOptions)37 || value == (BuildOptions)40 || value == (BuildOptions)43)
		{
			return StringPool.Lookup(-187871142);
		}
		if (value == (BuildOptions)38 || value == (BuildOptions)41)
		{
			return StringPool.Lookup(-187952551);
		}
		if (value == (BuildOptions)39 || value == (BuildOptions)42)
		{
			return StringPool.Lookup(-187917496);
		}
		throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187968349));
	}

	/// <summary>
	/// Reader paired with TokenKindToLabel: the boolean selects codes 40 to 42 instead of 37 to 39.
	/// Unlike TextToTokenKind it never throws; null, empty or unknown text falls back to 37 or 40,
	/// the same codes as key -187871142.
	/// </summary>
	internal static BuildOptions FlagTextToTokenKind(bool paramBoolean, string paramString)
	{
		BuildOptions result;
		if (!paramBoolean)
		{
			if (!string.IsNullOrEmpty(paramString))
			{
				bool flag;
				// flag is assigned inside the condition so one branch covers both of the first two
				// keys.
				if ((flag = (paramString == StringPool.Lookup(-187871142))) || paramString == StringPool.Lookup(-187952551))
				{
					result = (BuildOptions)(flag ? 37 : 38);
				}
				else if (paramString == StringPool.Lookup(-187917496))
				{
					result = (BuildOptions)39;
				}
				else
				{
					result = (BuildOptions)37;
				}
			}
			else
			{
				result = (BuildOptions)37;
			}
		}
		else if (string.IsNullOrEmpty(paramString))
		{
			result = (BuildOptions)40;
		}
		else
		{
			bool flag;
			if ((flag = (paramString == StringPool.Lookup(-187871142))) || paramString == StringPool.Lookup(-187952551))
			{
				result = (BuildOptions)(flag ? 40 : 41);
			}
			else if (paramString == StringPool.Lookup(-187917496))
			{
				result = (BuildOptions)42;
			}
			else
			{
				result = (BuildOptions)40;
			}
		}
		return result;
	}

	/// <summary>
	/// Writer for PatternType 1 to 11, each with its own key. Code 0 throws even though
	/// TextToValueMode reads key -187885819 as 0, so a 0 cannot be written back.
	/// </summary>
	internal static string ValueModeToText(PatternType paramMode)
	{
		PatternType value = paramMode;
		if (value == (PatternType)2)
		{
			return StringPool.Lookup(-187931092);
		}
		if (value == (PatternType)1)
		{
			return StringPool.Lookup(-187927175);
		}
		if (value == (PatternType)8)
		{
			return StringPool.Lookup(-187927072);
		}
		if (value == (PatternType)6)
		{
			return StringPool.Lookup(-187927265);
		}
		if (value == (PatternType)3)
		{
			return StringPool.Lookup(-187926037);
		}
		if (value == (PatternType)4)
		{
			return StringPool.Lookup(-187892799);
		}
		if (value == (PatternType)9)
		{
			return StringPool.Lookup(-187972280);
		}
		if (value == (PatternType)7)
		{
			return StringPool.Lookup(-187927190);
		}
		if (value == (PatternType)10)
		{
			return StringPool.Lookup(-187886137);
		}
		if (value == (PatternType)5)
		{
			return StringPool.Lookup(-187703450);
		}
		if (value != (PatternType)11)
		{
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187968382));
		}
		return StringPool.Lookup(-188007111);
	}

	/// <summary>
	/// Reader for ValueModeToText's eleven keys plus key -187885819, which maps to 0; unknown text
	/// throws.
	/// </summary>
	internal static PatternType TextToValueMode(string paramString)
	{
		if (paramString == StringPool.Lookup(-187885819))
		{
			return (PatternType)0;
		}
		if (paramString == StringPool.Lookup(-187927190))
		{
			return (PatternType)7;
		}
		if (paramString == StringPool.Lookup(-187926037))
		{
			return (PatternType)3;
		}
		if (paramString == StringPool.Lookup(-187972280))
		{
			return (PatternType)9;
		}
		if (paramString == StringPool.Lookup(-187886137))
		{
			return (PatternType)10;
		}
		if (paramString == StringPool.Lookup(-187927072))
		{
			return (PatternType)8;
		}
		if (paramString == StringPool.Lookup(-187892799))
		{
			return (PatternType)4;
		}
		if (paramString == StringPool.Lookup(-187931092))
		{
			return (PatternType)2;
		}
		if (paramString == StringPool.Lookup(-187927175))
		{
			return (PatternType)1;
		}
		if (paramString == StringPool.Lookup(-187927265))
		{
			return (PatternType)6;
		}
		if (paramString == StringPool.Lookup(-187703450))
		{
			return (PatternType)5;
		}
		if (paramString == StringPool.Lookup(-188007111))
		{
			return (PatternType)11;
		}
		throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187967636));
	}

	/// <summary>
	/// Scans the shared collection in order, and the first entry that IsSameAs the item wins.
	/// Otherwise the item is appended and the index assigned to it is returned.
	/// </summary>
	internal static int IndexOrAppendItem(FontSpec paramItem, Workbook3 paramWorkbook)
	{
		// The loop compares against every existing entry, so lookup cost grows with the collection
		// size.
		NodeCollection items = paramWorkbook.GetItems();
		for (int i = 0; i < items.Count; i++)
		{
			FontSpec item = items[i];
			if (paramItem.IsSameAs(item))
			{
				return item.GetIndex();
			}
		}
		// Index assignment skips a value: with 0 to 3 entries the new index equals Count, but with
		// 4 entries it is 5, so 4 is never handed out here. Changing this shifts the index of
		// every later entry.
		if (items.Count > 3)
		{
			paramItem.SetIndex(items.Count + 1);
		}
		else
		{
			paramItem.SetIndex(items.Count);
		}
		items.AddItem(paramItem);
		return paramItem.GetIndex();
	}

	/// <summary>
	/// Creates a fresh item, a FormattedItem when the target has a Source, and attaches it to the
	/// target before indexing. If an equal entry already exists, the fresh item is not added and
	/// SetIndex is not called on it here, so the returned index is the existing entry's.
	/// </summary>
	internal static int IndexOrAppendWithContext(ReferenceTarget paramTarget, Workbook3 paramWorkbook)
	{
		FontSpec item;
		if (paramTarget.Source != null)
		{
			item = new FormattedItem(paramWorkbook, null);
		}
		else
		{
			item = new FontSpec(paramWorkbook, null, false, true);
		}
		paramTarget.SetItem(item);
		return ColorCodec.IndexOrAppendItem(item, paramWorkbook);
	}

	/// <summary>
	/// Writer for StateKind 0 to 3; other values throw.
	/// </summary>
	internal static string StateKindToText(StateKind paramState)
	{
		StateKind value = paramState;
		if (value == (StateKind)0)
		{
			return StringPool.Lookup(-188013367);
		}
		if (value == (StateKind)1)
		{
			return StringPool.Lookup(-187710620);
		}
		if (value == (StateKind)2)
		{
			return StringPool.Lookup(-187870743);
		}
		if (value != (StateKind)3)
		{
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187967663));
		}
		return StringPool.Lookup(-187968082);
	}

	/// <summary>
	/// Reader paired with StateKindToText; key -187885819 is accepted as a second text for 0, as in
	/// TextToValueMode, and unknown text throws.
	/// </summary>
	internal static StateKind TextToStateKind(string paramString)
	{
		StateKind result;
		if (paramString == StringPool.Lookup(-187885819))
		{
			result = (StateKind)0;
		}
		else if (paramString == StringPool.Lookup(-188013367))
		{
			result = (StateKind)0;
		}
		else if (paramString == StringPool.Lookup(-187710620))
		{
			result = (StateKind)1;
		}
		else if (paramString == StringPool.Lookup(-187870743))
		{
			result = (StateKind)2;
		}
		else
		{
			if (paramString != StringPool.Lookup(-187968082))
			{
				throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187967696));
			}
			result = (StateKind)3;
		}
		return result;
	}

	/// <summary>
	/// True when the text equals one of sixteen pooled texts. IsReservedName tests the same sixteen
	/// keys in the same order, so the two stay in agreement only if a change to one list is made to
	/// the other too.
	/// </summary>
	internal static bool IsReservedKeyword(string paramString)
	{
		return paramString == StringPool.Lookup(-187963082)
			|| paramString == StringPool.Lookup(-187963098)
			|| paramString == StringPool.Lookup(-187963120)
			|| paramString == StringPool.Lookup(-187962910)
			|| paramString == StringPool.Lookup(-187963130)
			|| paramString == StringPool.Lookup(-187963049)
			|| paramString == StringPool.Lookup(-187963068)
			|| paramString == StringPool.Lookup(-187984230)
			|| paramString == StringPool.Lookup(-187984245)
			|| paramString == StringPool.Lookup(-187963019)
			|| paramString == StringPool.Lookup(-187962884)
			|| paramString == StringPool.Lookup(-187962935)
			|| paramString == StringPool.Lookup(-187984198)
			|| paramString == StringPool.Lookup(-187984203)
			|| paramString == StringPool.Lookup(-187962918)
			|| paramString == StringPool.Lookup(-187962954);
	}

	internal static bool IsReservedName(string paramString)
	{
		return paramString == StringPool.Lookup(-187963082)
			|| paramString == StringPool.Lookup(-187963098)
			|| paramString == StringPool.Lookup(-187963120)
			|| paramString == StringPool.Lookup(-187962910)
			|| paramString == StringPool.Lookup(-187963130)
			|| paramString == StringPool.Lookup(-187963049)
			|| paramString == StringPool.Lookup(-187963068)
			|| paramString == StringPool.Lookup(-187984230)
			|| paramString == StringPool.Lookup(-187984245)
			|| paramString == StringPool.Lookup(-187963019)
			|| paramString == StringPool.Lookup(-187962884)
			|| paramString == StringPool.Lookup(-187962935)
			|| paramString == StringPool.Lookup(-187984198)
			|| paramString == StringPool.Lookup(-187984203)
			|| paramString == StringPool.Lookup(-187962918)
			|| paramString == StringPool.Lookup(-187962954);
	}

	/// <summary>
	/// Writer for codes 60 to 64. Codes 60 and 63 share a text, and TextToSuffixKind reads that
	/// text as 63, so a 60 written here reads back as 63. Other codes throw.
	/// </summary>
	internal static string TokenKindToSuffix(BuildOptions paramKind)
	{
		switch (paramKind)
		{
			case (BuildOptions)60:
				return StringPool.Lookup(-187967717);
			case (BuildOptions)63:
				return StringPool.Lookup(-187967717);
			case (BuildOptions)64:
				return StringPool.Lookup(-187774346);
			case (BuildOptions)61:
				return StringPool.Lookup(-187967510);
			case (BuildOptions)62:
				return StringPool.Lookup(-188012507);
		}
		throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187967545));
	}

	/// <summary>
	/// Null or empty text, or either of two further keys, gives 60; other unknown text throws.
	/// </summary>
	internal static BuildOptions TextToSuffixKind(string paramString)
	{
		BuildOptions result;
		if (string.IsNullOrEmpty(paramString))
		{
			result = (BuildOptions)60;
		}
		else if (paramString == StringPool.Lookup(-187703450) || paramString == StringPool.Lookup(-187902235))
		{
			result = (BuildOptions)60;
		}
		else if (paramString == StringPool.Lookup(-187967717))
		{
			result = (BuildOptions)63;
		}
		else if (paramString == StringPool.Lookup(-187774346))
		{
			result = (BuildOptions)64;
		}
		else if (paramString == StringPool.Lookup(-187967510))
		{
			result = (BuildOptions)61;
		}
		else
		{
			if (paramString != StringPool.Lookup(-188012507))
			{
				throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187967581));
			}
			result = (BuildOptions)62;
		}
		return result;
	}

	/// <summary>
	/// Writer for codes 57 to 59; other codes throw.
	/// </summary>
	internal static string TokenKindToAltText(BuildOptions paramKind)
	{
		BuildOptions value = paramKind;
		if (value != (BuildOptions)57)
		{
			if (value != (BuildOptions)58)
			{
				if (value != (BuildOptions)59)
				{
					throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187967613));
				}
				return StringPool.Lookup(-188018406);
			}
			return StringPool.Lookup(-187902235);
		}
		return StringPool.Lookup(-187871142);
	}

	/// <summary>
	/// Reader paired with TokenKindToAltText. Key -187902235's text gives 58 unless the mode is 5,
	/// when it gives 57, so a 58 read back under mode 5 becomes 57. Unknown text throws.
	/// </summary>
	internal static BuildOptions ValueModeAndTextToTokenKind(PatternType paramMode, string paramString)
	{
		BuildOptions result;
		if (paramString == StringPool.Lookup(-187902235))
		{
			result = ((paramMode != (PatternType)5) ? ((BuildOptions)58) : ((BuildOptions)57));
		}
		else if (paramString == StringPool.Lookup(-187871142))
		{
			result = (BuildOptions)57;
		}
		else
		{
			if (paramString != StringPool.Lookup(-188018406))
			{
				throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187967891));
			}
			result = (BuildOptions)59;
		}
		return result;
	}

	/// <summary>
	/// Inverse of ResolveTokenKind's grouping: each block of seven codes returns the first text of
	/// its group, so an alternate text such as key -187968418 comes back as key -187928649. Codes
	/// from the boolean-false path and the fallback 6 return null.
	/// </summary>
	internal static string TokenKindToTag(BuildOptions paramKind)
	{
		switch (paramKind)
		{
			case (BuildOptions)9:
			case (BuildOptions)10:
			case (BuildOptions)11:
			case (BuildOptions)17:
			case (BuildOptions)18:
			case (BuildOptions)19:
			case (BuildOptions)20:
				return StringPool.Lookup(-187710813);
			case (BuildOptions)21:
			case (BuildOptions)22:
			case (BuildOptions)23:
			case (BuildOptions)24:
			case (BuildOptions)25:
			case (BuildOptions)26:
			case (BuildOptions)27:
				return StringPool.Lookup(-187928649);
			case (BuildOptions)28:
			case (BuildOptions)29:
			case (BuildOptions)30:
			case (BuildOptions)31:
			case (BuildOptions)32:
			case (BuildOptions)33:
			case (BuildOptions)34:
				return StringPool.Lookup(-187928648);
			case (BuildOptions)50:
			case (BuildOptions)51:
			case (BuildOptions)52:
			case (BuildOptions)53:
			case (BuildOptions)54:
			case (BuildOptions)55:
			case (BuildOptions)56:
				return StringPool.Lookup(-187928695);
			default:
				return null;
		}
	}

	/// <summary>
	/// Writer whose six outputs all fall in ResolveTokenKind's four groups: 2 and 5 give the
	/// alternate texts of groups 4 and 2. Unlisted values return null rather than throwing.
	/// </summary>
	internal static string WidthToText(UnderlineStyle paramStyle)
	{
		UnderlineStyle value = paramStyle;
		if (value == (UnderlineStyle)0)
		{
			return StringPool.Lookup(-187710813);
		}
		if (value == (UnderlineStyle)4)
		{
			return StringPool.Lookup(-187928649);
		}
		if (value == (UnderlineStyle)3)
		{
			return StringPool.Lookup(-187928648);
		}
		if (value == (UnderlineStyle)1)
		{
			return StringPool.Lookup(-187928695);
		}
		if (value == (UnderlineStyle)2)
		{
			return StringPool.Lookup(-187968456);
		}
		if (value != (UnderlineStyle)5)
		{
			return null;
		}
		return StringPool.Lookup(-187968418);
	}

	/// <summary>
	/// Reader paired with WidthToText; unknown text falls back to 0, the same code as key
	/// -187710813, so it never throws.
	/// </summary>
	internal static UnderlineStyle TextToWidth(string paramString)
	{
		UnderlineStyle result;
		if (paramString == StringPool.Lookup(-187710813))
		{
			result = (UnderlineStyle)0;
		}
		else if (paramString == StringPool.Lookup(-187928649))
		{
			result = (UnderlineStyle)4;
		}
		else if (paramString == StringPool.Lookup(-187928648))
		{
			result = (UnderlineStyle)3;
		}
		else if (paramString == StringPool.Lookup(-187928695))
		{
			result = (UnderlineStyle)1;
		}
		else if (paramString == StringPool.Lookup(-187968456))
		{
			result = (UnderlineStyle)2;
		}
		else if (paramString == StringPool.Lookup(-187968418))
		{
			result = (UnderlineStyle)5;
		}
		else
		{
			result = (UnderlineStyle)0;
		}
		return result;
	}
}
