/*
 * Looks up a font entry by an exact key string. It checks first the entries built from a
 * caller-supplied StringMap, then a fixed table of built-in entries shared by all instances.
 * Because mapped entries are searched first, a map entry with the same key as a built-in one hides
 * it. An unknown key yields null.
 */
using System.Collections.Generic;

internal sealed class FontCatalog
{
	/// <summary>
	/// Filled once by the static constructor and not changed afterwards, so every instance reads
	/// the same list.
	/// </summary>
	private static readonly List<NamedItem3> builtInFonts;

	/// <summary>
	/// One entry per map pair, in the order the map's cursor yields them.
	/// </summary>
	private readonly NamedItem3[] mappedFonts;

	internal FontCatalog(StringMap map)
	{
		// Sized from GetCount before iterating, so the cursor is expected to yield exactly that
		// many pairs.
		mappedFonts = new NamedItem3[map.GetCount()];
		int num = 0;
		StringMap.SnapshotCursor cursor = map.GetCursor();
		while (cursor.MoveNext())
		{
			mappedFonts[num++] = new NamedItem3(cursor.GetKey(), cursor.GetValue(), true);
		}
	}

	static FontCatalog()
	{
		// Capacity 52 matches the number of Add calls below.
		builtInFonts = new List<NamedItem3>(52);
		// Keys are 16 characters wide, with the family at the left and any style suffix
		// right-aligned with spaces. Because FindFont compares exactly, "Arial" without the
		// padding finds nothing, while "Arial           " matches.
		builtInFonts.Add(new NamedItem3("Albertus      Xb", "Albertus Extra Bold", true));
		builtInFonts.Add(new NamedItem3("Albertus      Md", "Albertus Medium", true));
		builtInFonts.Add(new NamedItem3("AntiqOlive      ", "Antique Olive", true));
		builtInFonts.Add(new NamedItem3("AntiqOlive    Bd", "Antique Olive Bold", true));
		builtInFonts.Add(new NamedItem3("AntiqOlive    It", "Antique Olive Italic", true));
		builtInFonts.Add(new NamedItem3("Arial           ", "Arial", true));
		builtInFonts.Add(new NamedItem3("Arial         Bd", "Arial Bold", true));
		builtInFonts.Add(new NamedItem3("Arial       BdIt", "Arial Bold Italic", true));
		builtInFonts.Add(new NamedItem3("Arial         It", "Arial Italic", true));
		builtInFonts.Add(new NamedItem3("CG Omega        ", "CG Omega", true));
		builtInFonts.Add(new NamedItem3("CG Omega      Bd", "CG Omega Bold", true));
		builtInFonts.Add(new NamedItem3("CG Omega    BdIt", "CG Omega Bold Italic", true));
		builtInFonts.Add(new NamedItem3("CG Omega      It", "CG Omega Italic", true));
		builtInFonts.Add(new NamedItem3("CG Times        ", "CG Times", true));
		builtInFonts.Add(new NamedItem3("CG Times      Bd", "CG Times Bold", true));
		builtInFonts.Add(new NamedItem3("CG Times    BdIt", "CG Times Bold Italic", true));
		builtInFonts.Add(new NamedItem3("CG Times      It", "CG Times Italic", true));
		builtInFonts.Add(new NamedItem3("Clarendon   CdBd", "Clarendon Bold Condensed", true));
		builtInFonts.Add(new NamedItem3("Coronet         ", "Coronet", true));
		builtInFonts.Add(new NamedItem3("Courier         ", "Courier", true));
		builtInFonts.Add(new NamedItem3("Courier       Bd", "Courier Bold", true));
		builtInFonts.Add(new NamedItem3("Courier     BdIt", "Courier Bold Italic", true));
		builtInFonts.Add(new NamedItem3("Courier       It", "Courier Italic", true));
		builtInFonts.Add(new NamedItem3("Garamond Antiqua", "Garamond Antiqua", true));
		builtInFonts.Add(new NamedItem3("Garamond     Hlb", "Garamond Halbfett", true));
		builtInFonts.Add(new NamedItem3("Garamond    Krsv", "Garamond Kursiv", true));
		builtInFonts.Add(new NamedItem3("Garamond KrsvHlb", "Garamond Kursiv Halbfett", true));
		builtInFonts.Add(new NamedItem3("LetterGothic    ", "Letter Gothic", true));
		builtInFonts.Add(new NamedItem3("LetterGothic  Bd", "Letter Gothic Bold", true));
		builtInFonts.Add(new NamedItem3("LetterGothic  It", "Letter Gothic Italic", true));
		builtInFonts.Add(new NamedItem3("Line Printer  0N", "Line Printer 0N", true));
		builtInFonts.Add(new NamedItem3("Line Printer 10U", "Line Printer 10U", true));
		builtInFonts.Add(new NamedItem3("Line Printer 11U", "Line Printer 11U", true));
		builtInFonts.Add(new NamedItem3("Line Printer 12U", "Line Printer 12U", true));
		builtInFonts.Add(new NamedItem3("Line Printer  1U", "Line Printer 1U", true));
		builtInFonts.Add(new NamedItem3("Line Printer  2N", "Line Printer 2N", true));
		builtInFonts.Add(new NamedItem3("Line Printer  5N", "Line Printer 5N", true));
		builtInFonts.Add(new NamedItem3("Line Printer  8U", "Line Printer 8U", true));
		builtInFonts.Add(new NamedItem3("Marigold        ", "Marigold", true));
		builtInFonts.Add(new NamedItem3("Symbol          ", "Symbol", true));
		builtInFonts.Add(new NamedItem3("TimeNewRmn      ", "Times New Roman", true));
		builtInFonts.Add(new NamedItem3("TimeNewRmn    Bd", "Times New Roman Bold", true));
		builtInFonts.Add(new NamedItem3("TimeNewRmn  BdIt", "Times New Roman Bold Italic", true));
		builtInFonts.Add(new NamedItem3("TimeNewRmn    It", "Times New Roman Italic", true));
		builtInFonts.Add(new NamedItem3("Univers       Bd", "Univers Bold", true));
		builtInFonts.Add(new NamedItem3("Univers   CdBdIt", "Univers Bold Condensed Italic", true));
		builtInFonts.Add(new NamedItem3("Univers     BdIt", "Univers Bold Italic", true));
		builtInFonts.Add(new NamedItem3("Univers       Md", "Univers Medium", true));
		builtInFonts.Add(new NamedItem3("Univers     CdMd", "Univers Medium Condensed", true));
		builtInFonts.Add(new NamedItem3("Univers   CdMdIt", "Univers Medium Condensed Italic", true));
		builtInFonts.Add(new NamedItem3("Univers     MdIt", "Univers Medium Italic", true));
		builtInFonts.Add(new NamedItem3("Wingdings       ", "Wingdings", true));
	}

	/// <summary>
	/// Linear scans over both sets, and the first match wins.
	/// </summary>
	internal NamedItem3 FindFont(string name)
	{
		NamedItem3[] array = mappedFonts;
		foreach (NamedItem3 font in array)
		{
			// String == is ordinal and case-sensitive, so a key differing only in letter case or
			// spacing does not match.
			if (font.Path() == name)
			{
				return font;
			}
		}
		// Reached only when no mapped entry matched, so the built-in entries act as a fallback.
		foreach (NamedItem3 item in builtInFonts)
		{
			if (item.Path() == name)
			{
				return item;
			}
		}
		return null;
	}
}
