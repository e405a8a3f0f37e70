/*
 * Builds ready-made CellFormat7 instances for a workbook. Each static factory creates a new format
 * from the Workbook3 it is given, runs a fixed sequence of calls on it and returns it, so the
 * factories share no state and every call yields a separate object. Most of the work is done by
 * the five-argument bmjm overload, which in this code always receives an integer index, a string
 * fetched from StringPool by a fixed key, ColorModel.Thin, an ARGB int and 0d. Some factories also
 * call bmkp().tip(true), tig, tit, bmjz, bmjl or the Alignment8 and BorderStyle4 overloads of
 * bmjm. Three factories take a withBorders flag that decides whether their indexed calls run at
 * all.
 */
using System.Drawing;

internal sealed partial class CellStyleFactory
{
	/// <summary>
	/// Calls bmkp().tip(true), then bmjm for indices 4, 5 and 0, all with the -187867528 key and
	/// black.
	/// </summary>
	internal static CellFormat7 CreateTooltipTripleRow(Workbook3 workbook)
	{
		Color black = Color.Black;
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		return format;
	}

	/// <summary>
	/// Makes the same indexed calls as CreateTooltipTripleRow but never calls tip, so the two
	/// results differ only in that setting.
	/// </summary>
	internal static CellFormat7 CreateTripleRow(Workbook3 workbook)
	{
		Color black = Color.Black;
		CellFormat7 format = new CellFormat7(workbook);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		return format;
	}

	/// <summary>
	/// When withBorders is false the result carries only tip(true) on top of what the constructor
	/// set. When it is true, indices 3, 4 and 5 are applied in that order in black.
	/// </summary>
	internal static CellFormat7 CreateConditionalTooltipRows(Workbook3 workbook, bool withBorders)
	{
		Color black = Color.Black;
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		if (withBorders)
		{
			format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
			format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
			format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		}
		return format;
	}

	/// <summary>
	/// With withBorders false this returns the CellFormat7 exactly as its constructor left it,
	/// since no other call is made.
	/// </summary>
	internal static CellFormat7 CreateConditionalRows(Workbook3 workbook, bool withBorders)
	{
		Color black = Color.Black;
		CellFormat7 format = new CellFormat7(workbook);
		if (withBorders)
		{
			format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
			format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
			format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		}
		return format;
	}

	/// <summary>
	/// Sets tip, then Center through the Alignment8 overload, and applies only index 0.
	/// </summary>
	internal static CellFormat7 CreateCenteredTooltip(Workbook3 workbook)
	{
		Color black = Color.Black;
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmjm(Alignment8.Center);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		return format;
	}

	/// <summary>
	/// Uses the -187867351 key for both indices 3 and 4, and sets Center after the indexed calls,
	/// whereas CreateCenteredTooltip sets alignment before its indexed call.
	/// </summary>
	internal static CellFormat7 CreateCenteredDoubleRow(Workbook3 workbook)
	{
		Color black = Color.Black;
		CellFormat7 format = new CellFormat7(workbook);
		format.bmjm(3, StringPool.Lookup(-187867351), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(4, StringPool.Lookup(-187867351), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(Alignment8.Center);
		return format;
	}

	/// <summary>
	/// Indices 3 and 4 get different pooled keys (-187867351 and -187867528). CreateDoubleRowAlt
	/// uses -187867528 for both.
	/// </summary>
	internal static CellFormat7 CreateDoubleRow(Workbook3 workbook)
	{
		Color black = Color.Black;
		CellFormat7 format = new CellFormat7(workbook);
		format.bmjm(3, StringPool.Lookup(-187867351), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		return format;
	}

	/// <summary>
	/// Applies indices in the order 5, 0, 4, all with the -187867351 key, rather than the 4, 5, 0
	/// order used by CreateTooltipTripleRow.
	/// </summary>
	internal static CellFormat7 CreateTooltipTripleRowAlt(Workbook3 workbook)
	{
		Color black = Color.Black;
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmjm(5, StringPool.Lookup(-187867351), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867351), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(4, StringPool.Lookup(-187867351), ColorModel.Thin, black.ToArgb(), 0d);
		return format;
	}

	/// <summary>
	/// Single index-3 call with the -187867351 key. CreateSingleRowPlain makes the same call with
	/// -187703450 instead.
	/// </summary>
	internal static CellFormat7 CreateSingleRow(Workbook3 workbook)
	{
		Color black = Color.Black;
		CellFormat7 format = new CellFormat7(workbook);
		format.bmjm(3, StringPool.Lookup(-187867351), ColorModel.Thin, black.ToArgb(), 0d);
		return format;
	}

	/// <summary>
	/// Makes exactly the same single index-5 call as CreateSingleRowFive.
	/// </summary>
	internal static CellFormat7 CreateSingleRowAlt(Workbook3 workbook)
	{
		Color black = Color.Black;
		CellFormat7 format = new CellFormat7(workbook);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		return format;
	}

	internal static CellFormat7 CreateSingleRowPlain(Workbook3 workbook)
	{
		Color black = Color.Black;
		CellFormat7 format = new CellFormat7(workbook);
		format.bmjm(3, StringPool.Lookup(-187703450), ColorModel.Thin, black.ToArgb(), 0d);
		return format;
	}

	/// <summary>
	/// Makes exactly the same single index-3 call as CreateSingleRowThree.
	/// </summary>
	internal static CellFormat7 CreateSingleRowBlack(Workbook3 workbook)
	{
		Color black = Color.Black;
		CellFormat7 format = new CellFormat7(workbook);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		return format;
	}

	/// <summary>
	/// Mixes keys: index 3 takes -187703450, while indices 5 and 0 take -187867351.
	/// </summary>
	internal static CellFormat7 CreateTripleRowAlt(Workbook3 workbook)
	{
		Color black = Color.Black;
		CellFormat7 format = new CellFormat7(workbook);
		format.bmjm(3, StringPool.Lookup(-187703450), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(5, StringPool.Lookup(-187867351), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867351), ColorModel.Thin, black.ToArgb(), 0d);
		return format;
	}

	/// <summary>
	/// Applies indices 3, 4, 5 and 0 with the -187867528 key and black. CreateConditionalTripleRow
	/// issues the same four calls in the same order.
	/// </summary>
	internal static CellFormat7 CreateQuadRow2(Workbook3 workbook)
	{
		Color black = Color.Black;
		CellFormat7 format = new CellFormat7(workbook);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		return format;
	}

	/// <summary>
	/// Indices 3, 4, 5 and 8 take the (128, 0, 0) colour, which is rebuilt by FromArgb on each
	/// line, while index 0 stays black. tig receives the same (128, 0, 0) colour.
	/// </summary>
	internal static CellFormat7 CreateDarkRedQuadRow(Workbook3 workbook)
	{
		Color black = Color.Black;
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tig(Color.FromArgb(128, 0, 0));
		// Color.FromArgb(128, 0, 0).ToArgb() yields -8388608 (0xFF800000), because the
		// three-argument overload fixes alpha at 255. Color.Black.ToArgb() gives -16777216
		// (0xFF000000).
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Thin, Color.FromArgb(128, 0, 0).ToArgb(), 0d);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Thin, Color.FromArgb(128, 0, 0).ToArgb(), 0d);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Thin, Color.FromArgb(128, 0, 0).ToArgb(), 0d);
		format.bmjm(8, StringPool.Lookup(-187867528), ColorModel.Thin, Color.FromArgb(128, 0, 0).ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		return format;
	}

	/// <summary>
	/// Sets tip, tig, tit(12), bmjz(90) and Left alignment before the indexed calls. Among those
	/// calls only index 5 takes (128, 0, 0); indices 3, 4 and 0 use black.
	/// </summary>
	internal static CellFormat7 CreateLeftAlignedDarkRedRows(Workbook3 workbook)
	{
		Color black = Color.Black;
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		// Color.FromArgb(128, 0, 0) is the dark red that the method name suggests.
		format.bmkp().tig(Color.FromArgb(128, 0, 0));
		format.bmkp().tit(12);
		format.bmjz(90);
		format.bmjm(Alignment8.Left);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Thin, Color.FromArgb(128, 0, 0).ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		return format;
	}

	/// <summary>
	/// Matches CreateLeftAlignedDarkRedRows call for call, except that tig receives FromArgb(0, 0,
	/// 0). Index 5 still takes (128, 0, 0).
	/// </summary>
	internal static CellFormat7 CreateLeftAlignedBlackRows(Workbook3 workbook)
	{
		Color black = Color.Black;
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		// FromArgb(0, 0, 0) has the same ToArgb value as Color.Black, -16777216. The two Color
		// values are still not equal under ==, because Color.Black is a named known colour.
		format.bmkp().tig(Color.FromArgb(0, 0, 0));
		format.bmkp().tit(12);
		format.bmjz(90);
		format.bmjm(Alignment8.Left);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Thin, Color.FromArgb(128, 0, 0).ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		return format;
	}

	/// <summary>
	/// Takes no withBorders flag and always issues the same four calls as CreateQuadRow2.
	/// </summary>
	internal static CellFormat7 CreateConditionalTripleRow(Workbook3 workbook)
	{
		Color black = Color.Black;
		CellFormat7 format = new CellFormat7(workbook);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		return format;
	}

	/// <summary>
	/// The only factory here whose code contains no indexed bmjm call: it sets tig to Color.Black
	/// and Left alignment.
	/// </summary>
	internal static CellFormat7 CreateLeftAlignedBlackItem(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tig(Color.Black);
		format.bmjm(Alignment8.Left);
		return format;
	}

	/// <summary>
	/// Applies indices 3 and 4 with one shared key, -187867528, in black.
	/// </summary>
	internal static CellFormat7 CreateDoubleRowAlt(Workbook3 workbook)
	{
		Color black = Color.Black;
		CellFormat7 format = new CellFormat7(workbook);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		return format;
	}

	/// <summary>
	/// Indices 3 and 8 use the -187703450 key and index 0 uses -187867528. Afterwards the
	/// BorderStyle4.Solid overload runs, and bmjl receives (192, 192, 192), whose ToArgb value
	/// would be 0xFFC0C0C0.
	/// </summary>
	internal static CellFormat7 CreateCenteredEightRows(Workbook3 workbook)
	{
		Color black = Color.Black;
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmjm(3, StringPool.Lookup(-187703450), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(8, StringPool.Lookup(-187703450), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.FromArgb(192, 192, 192));
		return format;
	}

	/// <summary>
	/// Issues exactly the same calls as CreateTooltipTripleRow. Because the two are separate
	/// methods, editing one leaves the other unchanged.
	/// </summary>
	internal static CellFormat7 CreateTripleRowBordered(Workbook3 workbook)
	{
		Color black = Color.Black;
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		return format;
	}

	/// <summary>
	/// Has the same body as CreateConditionalRows. A change to one of the two does not carry over
	/// to the other.
	/// </summary>
	internal static CellFormat7 CreateConditionalDoubleRows(Workbook3 workbook, bool withBorders)
	{
		Color black = Color.Black;
		CellFormat7 format = new CellFormat7(workbook);
		if (withBorders)
		{
			format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
			format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
			format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		}
		return format;
	}

	/// <summary>
	/// Passes 11 to tit, where the other tit callers in this file pass 12. Index 5 gets the
	/// -187867571 key while indices 3 and 0 use -187867528, and all three calls use maroon.
	/// </summary>
	internal static CellFormat7 CreateDarkRedTripleRow(Workbook3 workbook)
	{
		Color maroon = Color.FromArgb(128, 0, 0);
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tit(11);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Thin, maroon.ToArgb(), 0d);
		// This is the only use of key -187867571 in this file.
		format.bmjm(5, StringPool.Lookup(-187867571), ColorModel.Thin, maroon.ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Thin, maroon.ToArgb(), 0d);
		return format;
	}

	/// <summary>
	/// Pairs tit(12) with bmjz(90), as the two left-aligned factories do, but sets no alignment and
	/// applies only indices 5 and 0 in maroon.
	/// </summary>
	internal static CellFormat7 CreateDarkRedTooltipRow(Workbook3 workbook)
	{
		Color maroon = Color.FromArgb(128, 0, 0);
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tit(12);
		format.bmjz(90);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Thin, maroon.ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Thin, maroon.ToArgb(), 0d);
		return format;
	}

	/// <summary>
	/// Applies indices 3 and 4 in maroon, then Left alignment, and never calls tip.
	/// </summary>
	internal static CellFormat7 CreateDarkRedLeftRow(Workbook3 workbook)
	{
		Color maroon = Color.FromArgb(128, 0, 0);
		CellFormat7 format = new CellFormat7(workbook);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Thin, maroon.ToArgb(), 0d);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Thin, maroon.ToArgb(), 0d);
		format.bmjm(Alignment8.Left);
		return format;
	}

	internal static CellFormat7 CreateSingleRowFive(Workbook3 workbook)
	{
		Color black = Color.Black;
		CellFormat7 format = new CellFormat7(workbook);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		return format;
	}

	internal static CellFormat7 CreateSingleRowThree(Workbook3 workbook)
	{
		Color black = Color.Black;
		CellFormat7 format = new CellFormat7(workbook);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Thin, black.ToArgb(), 0d);
		return format;
	}

	/// <summary>
	/// The three single-call maroon factories differ only in the pooled key for index 3: -187867528
	/// here, -187868014 and -187936089 in the next two.
	/// </summary>
	internal static CellFormat7 CreateSingleRowDarkRed(Workbook3 workbook)
	{
		Color maroon = Color.FromArgb(128, 0, 0);
		CellFormat7 format = new CellFormat7(workbook);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Thin, maroon.ToArgb(), 0d);
		return format;
	}

	internal static CellFormat7 CreateSingleRowDarkRedAlt(Workbook3 workbook)
	{
		Color maroon = Color.FromArgb(128, 0, 0);
		CellFormat7 format = new CellFormat7(workbook);
		// This is the only use of key -187868014 in this file.
		format.bmjm(3, StringPool.Lookup(-187868014), ColorModel.Thin, maroon.ToArgb(), 0d);
		return format;
	}

	internal static CellFormat7 CreateSingleRowDarkRedPlain(Workbook3 workbook)
	{
		Color maroon = Color.FromArgb(128, 0, 0);
		CellFormat7 format = new CellFormat7(workbook);
		// This is the only use of key -187936089 in this file.
		format.bmjm(3, StringPool.Lookup(-187936089), ColorModel.Thin, maroon.ToArgb(), 0d);
		return format;
	}
}
