/*
 * Holds one format's color choice and a list of names for its SheetRangeFormatter owner. A color
 * is either a palette index into the workbook's format list, which GetDisplayColor reads back, or
 * a theme reference set by SetReference or SetCheckedReference. The name list is kept both as a
 * comma-joined string and as a name-to-position map that is built on first use.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;
internal sealed class CellFormat9
{
	[Tracked]
	private SheetRangeFormatter formatter;

	internal AlignmentKind2 palette;

	internal ColorKind colorKind;

	private ColorPalette2 reference;

	private int referenceIndex;

	internal int themeIndex = -1;

	private int paletteIndex = -1;

	internal string nameList;

	internal string label;

	private Hashtable nameIndex;

	internal CellFormat9(SheetRangeFormatter owner)
	{
		formatter = owner;
	}

	/// <summary>
	/// The palette index is copied only when no context is given or both formats are in the same
	/// workbook; otherwise this instance keeps its own, which starts at -1. The cached name map is
	/// not copied.
	/// </summary>
	internal void CopyFrom(CellFormat9 source, CopyContext context)
	{
		themeIndex = source.themeIndex;
		palette = source.palette;
		colorKind = source.colorKind;
		if (context == null || context.IsSameWorkbook())
		{
			paletteIndex = source.paletteIndex;
		}
		reference = source.reference;
		referenceIndex = source.referenceIndex;
		nameList = source.nameList;
	}

	internal SheetRangeFormatter GetDocument()
	{
		return formatter;
	}

	public AlignmentKind2 GetPalette()
	{
		return palette;
	}

	public int GetThemeIndex()
	{
		return themeIndex;
	}

	public ColorKind GetColorKind()
	{
		return colorKind;
	}

	public ColorPalette2 GetReference()
	{
		return reference;
	}

	public int GetReferenceIndex()
	{
		return referenceIndex;
	}

	public Color GetDisplayColor()
	{
		Workbook3 book = GetDocument().workbook.GetWorkbook();
		// A negative index, or one at or above the workbook's format count, gives Color.Empty.
		// Otherwise the Rgb kind uses the format's back color and every other kind uses its fill.
		if (paletteIndex > -1 && paletteIndex < book.GetFormats().Count)
		{
			CellFormat7 format = GetDocument().workbook.GetWorkbook().GetFormats()[paletteIndex];
			return (colorKind != ColorKind.Rgb) ? format.GetFill().ToColor() : format.GetBackColor();
		}
		return Color.Empty;
	}

	internal int GetPaletteIndex()
	{
		return paletteIndex;
	}

	internal void SetPaletteIndex(int index)
	{
		paletteIndex = index;
	}

	/// <summary>
	/// Positions are 1-based, so the list "a,b" maps a to 1 and b to 2. A repeated name makes
	/// Hashtable.Add throw.
	/// </summary>
	internal Hashtable GetNameIndex()
	{
		if (nameList == null)
		{
			return null;
		}
		if (nameIndex == null)
		{
			nameIndex = new Hashtable();
			string[] names = nameList.Split(new char[1] { ',' });
			for (int i = 0; i < names.Length; i++)
			{
				nameIndex.Add(names[i], i + 1);
			}
		}
		return nameIndex;
	}

	/// <summary>
	/// Fills the map directly and stores the names joined with a trailing comma, so ["a","b"] gives
	/// "a,b,".
	/// </summary>
	internal void SetNameList(string[] names)
	{
		if (nameIndex == null)
		{
			nameIndex = new Hashtable();
		}
		else
		{
			nameIndex.Clear();
		}
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < names.Length; i++)
		{
			nameIndex.Add(names[i], i + 1);
			stringBuilder.Append(names[i]);
			stringBuilder.Append(',');
		}
		nameList = stringBuilder.ToString();
	}

	internal void SetReference(ColorPalette2 source, int index)
	{
		colorKind = ColorKind.Theme;
		reference = source;
		referenceIndex = index;
	}

	/// <summary>
	/// Works like SetReference, but first rejects, with a FormulaException, an index at or above
	/// the palette's color count.
	/// </summary>
	internal void SetCheckedReference(ColorPalette2 source, int index)
	{
		int count = ColorCodec.GetColorCount(source);
		if (index >= count)
		{
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187701620) + source.ToString() + StringPool.Lookup(-187696786) + count.ToString());
		}
		colorKind = ColorKind.Theme;
		reference = source;
		referenceIndex = index;
	}
}
