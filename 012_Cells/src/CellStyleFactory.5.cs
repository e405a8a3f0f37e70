/*
 * Builds ready-made CellFormat7 objects for a workbook. Each method constructs a new format bound
 * to the passed Workbook3, applies a fixed series of setter calls, and returns it. The recurring
 * call is bmjm with an integer index, a string fetched from StringPool by a constant key,
 * ColorModel.Rgb, the black ARGB value and 0.0. Some methods also call bmkp().tip(true), bmjz,
 * bmjl or an Alignment8 overload of bmjm. The class declares no fields here, so separate calls
 * share no state and each returns its own object. Two methods take a flag that decides whether the
 * indexed calls run at all.
 */
using System.Drawing;

internal sealed partial class CellStyleFactory
{
	/// <summary>
	/// Applies the common bmjm pattern to indexes 3 and 4. Color.Black.ToArgb() yields the packed
	/// value 0xFF000000, which as a signed int is -16777216, so the colour argument passed is
	/// negative.
	/// </summary>
	internal static CellFormat7 CreatePairedColumns(Workbook3 workbook)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return style;
	}

	/// <summary>
	/// Applies bmjm to indexes 3, 4, 5 and then 0, all with the same pooled key; the calls run in
	/// that order, not in numeric order.
	/// </summary>
	internal static CellFormat7 CreateTripleColumns(Workbook3 workbook)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return style;
	}

	/// <summary>
	/// Copying the parameter into a local before construction does not change the result. The
	/// format gets only bmkp().tip(true) and no indexed calls.
	/// </summary>
	internal static CellFormat7 CreateVisibleHost(Workbook3 workbook)
	{
		Workbook3 obj = workbook;
		CellFormat7 style = new CellFormat7(obj);
		style.bmkp().tip(true);
		return style;
	}

	/// <summary>
	/// Calls bmkp().tip(true), then applies indexes 4, 5 and 0; this is CreateTripleColumns without
	/// index 3. CreateVisibleTriColumnsAlt repeats these calls one for one.
	/// </summary>
	internal static CellFormat7 CreateVisibleTriColumns(Workbook3 workbook)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmkp().tip(true);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return style;
	}

	/// <summary>
	/// Calls tip(true) plus one bmjm call at index 0; CreateSingleColumnVisible makes the same two
	/// calls.
	/// </summary>
	internal static CellFormat7 CreateVisibleSingleColumn(Workbook3 workbook)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmkp().tip(true);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return style;
	}

	/// <summary>
	/// Sets BorderStyle4.Solid through the bmjm overload and a colour through bmjl.
	/// Color.FromArgb(192, 192, 192) is the three-argument overload, so alpha is 255 and each
	/// channel is 192.
	/// </summary>
	internal static CellFormat7 CreateGreyBorderHost(Workbook3 workbook)
	{
		Workbook3 obj = workbook;
		CellFormat7 style = new CellFormat7(obj);
		style.bmjm(BorderStyle4.Solid);
		style.bmjl(Color.FromArgb(192, 192, 192));
		return style;
	}

	/// <summary>
	/// Besides tip(true), passes 90 to bmjz and Alignment8.Left to bmjm, then makes indexed calls
	/// at 3, 4, 5 and 0. Because bmjm is overloaded, the argument types decide which setting each
	/// call changes.
	/// </summary>
	internal static CellFormat7 CreateCenteredVisibleColumns(Workbook3 workbook)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmkp().tip(true);
		style.bmjz(90);
		style.bmjm(Alignment8.Left);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return style;
	}

	/// <summary>
	/// Makes the same calls as CreateTripleColumnsVisible: tip(true), then indexes 3, 4, 5 and 0.
	/// </summary>
	internal static CellFormat7 CreateVisibleColumnsWithTail(Workbook3 workbook)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmkp().tip(true);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return style;
	}

	/// <summary>
	/// Sets Alignment8.Center only, with no tip call and no indexed calls.
	/// </summary>
	internal static CellFormat7 CreateCenteredHost(Workbook3 workbook)
	{
		Workbook3 obj = workbook;
		CellFormat7 style = new CellFormat7(obj);
		style.bmjm(Alignment8.Center);
		return style;
	}

	/// <summary>
	/// Applies indexes 3 and 4, the same two calls as CreatePairedColumns, CreatePairedColumnsTail,
	/// CreatePairedColumnsAlt and CreatePairedColumnsAlt2.
	/// </summary>
	internal static CellFormat7 CreateColumnsWithTailAlt(Workbook3 workbook)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return style;
	}

	/// <summary>
	/// Makes one bmjm call at index 3 with key -187867528. CreateSingleColumnAlt differs only in
	/// using key -187867351.
	/// </summary>
	internal static CellFormat7 CreateSingleColumn(Workbook3 workbook)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return style;
	}

	/// <summary>
	/// Reaches bmkp() twice, once for tip(true) and once for tig(Color.White), rather than holding
	/// one reference. It then makes an index-0 call, sets a solid border style and passes
	/// FromArgb(51, 51, 51) to bmjl, which is opaque with all three channels 51.
	/// </summary>
	internal static CellFormat7 CreateWhiteHeaderHost(Workbook3 workbook)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmkp().tip(true);
		style.bmkp().tig(Color.White);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		// Index 8 uses pooled key -187703450, unlike the index-0 call above it, which uses
		// -187867528.
		style.bmjm(8, StringPool.Lookup(-187703450), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(BorderStyle4.Solid);
		style.bmjl(Color.FromArgb(51, 51, 51));
		return style;
	}

	internal static CellFormat7 CreateVisibleTriColumnsAlt(Workbook3 workbook)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmkp().tip(true);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return style;
	}

	/// <summary>
	/// Unlike CreateVisibleTriColumnsAlt, makes no bmkp().tip(true) call, so only indexes 4, 5 and
	/// 0 are applied.
	/// </summary>
	internal static CellFormat7 CreateVisibleTriColumnsAlt2(Workbook3 workbook)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return style;
	}

	/// <summary>
	/// Calls tip(true) whatever the flag is. When withBorders is false, the returned format carries
	/// only that; when true, indexes 3, 4 and 5 are added, but index 0 is not.
	/// </summary>
	internal static CellFormat7 CreateConditionalVisibleColumns(Workbook3 workbook, bool withBorders)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmkp().tip(true);
		if (withBorders)
		{
			style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
			style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
			style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		}
		return style;
	}

	/// <summary>
	/// With withBorders false, returns the format exactly as the constructor left it; with true,
	/// applies indexes 3, 4 and 5.
	/// </summary>
	internal static CellFormat7 CreateConditionalColumns(Workbook3 workbook, bool withBorders)
	{
		CellFormat7 style = new CellFormat7(workbook);
		if (withBorders)
		{
			style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
			style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
			style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		}
		return style;
	}

	/// <summary>
	/// Calls tip(true) and then bmjz(90), the same two calls that open
	/// CreateCenteredVisibleColumns, with no indexed calls.
	/// </summary>
	internal static CellFormat7 CreateRotatedVisibleHost(Workbook3 workbook)
	{
		Workbook3 obj = workbook;
		CellFormat7 style = new CellFormat7(obj);
		style.bmkp().tip(true);
		style.bmjz(90);
		return style;
	}

	/// <summary>
	/// Mixes two pooled keys: indexes 3 and 4 use -187867351, and indexes 5 and 0 use -187867528.
	/// Alignment8.Left is set last, after every indexed call.
	/// </summary>
	internal static CellFormat7 CreateLeftAlignedTriColumns(Workbook3 workbook)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmjm(3, StringPool.Lookup(-187867351), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867351), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(Alignment8.Left);
		return style;
	}

	/// <summary>
	/// Calls tip(true), then applies indexes 3, 5 and 0, skipping index 4.
	/// </summary>
	internal static CellFormat7 CreateVisibleDoubleColumns(Workbook3 workbook)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmkp().tip(true);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return style;
	}

	/// <summary>
	/// Makes a single bmjm call at index 5 and no tip call.
	/// </summary>
	internal static CellFormat7 CreateOffsetColumn(Workbook3 workbook)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return style;
	}

	internal static CellFormat7 CreateSingleColumnAlt(Workbook3 workbook)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmjm(3, StringPool.Lookup(-187867351), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return style;
	}

	internal static CellFormat7 CreatePairedColumnsTail(Workbook3 workbook)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return style;
	}

	/// <summary>
	/// Makes the same calls as CreateTripleColumns and CreateTripleColumnsBorder.
	/// </summary>
	internal static CellFormat7 CreateTripleColumnsAlt(Workbook3 workbook)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return style;
	}

	/// <summary>
	/// Makes the same calls as CreateVisibleHost.
	/// </summary>
	internal static CellFormat7 CreateVisibleHostAlt(Workbook3 workbook)
	{
		Workbook3 obj = workbook;
		CellFormat7 style = new CellFormat7(obj);
		style.bmkp().tip(true);
		return style;
	}

	internal static CellFormat7 CreateTripleColumnsVisible(Workbook3 workbook)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmkp().tip(true);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return style;
	}

	/// <summary>
	/// Makes the same calls as CreateVisibleSingleColumn.
	/// </summary>
	internal static CellFormat7 CreateSingleColumnVisible(Workbook3 workbook)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmkp().tip(true);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return style;
	}

	/// <summary>
	/// Passes Color.FromArgb(255, 204, 0) to tig, which is opaque with red 255, green 204 and blue
	/// 0. It then sets a solid border style and gives bmjl Color.Black.
	/// </summary>
	internal static CellFormat7 CreateYellowBlackHost(Workbook3 workbook)
	{
		Workbook3 obj = workbook;
		CellFormat7 style = new CellFormat7(obj);
		style.bmkp().tip(true);
		style.bmkp().tig(Color.FromArgb(255, 204, 0));
		style.bmjm(BorderStyle4.Solid);
		style.bmjl(Color.Black);
		return style;
	}

	internal static CellFormat7 CreateTripleColumnsBorder(Workbook3 workbook)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return style;
	}

	internal static CellFormat7 CreatePairedColumnsAlt(Workbook3 workbook)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return style;
	}

	/// <summary>
	/// Calls tip(true), then tit(9), both through bmkp(), then sets Alignment8.Center. The 9 is
	/// passed through as given.
	/// </summary>
	internal static CellFormat7 CreateCenteredTitleHost(Workbook3 workbook)
	{
		Workbook3 obj = workbook;
		CellFormat7 style = new CellFormat7(obj);
		style.bmkp().tip(true);
		style.bmkp().tit(9);
		style.bmjm(Alignment8.Center);
		return style;
	}

	internal static CellFormat7 CreatePairedColumnsAlt2(Workbook3 workbook)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return style;
	}

	/// <summary>
	/// Makes the same single index-3 call with key -187867528 as CreateSingleColumn.
	/// </summary>
	internal static CellFormat7 CreateSingleColumnAlt2(Workbook3 workbook)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return style;
	}

	/// <summary>
	/// Follows CreateWhiteHeaderHost but drops the tig call, adds an index-3 call, and gives bmjl
	/// FromArgb(255, 204, 0) instead of FromArgb(51, 51, 51).
	/// </summary>
	internal static CellFormat7 CreateYellowColumns(Workbook3 workbook)
	{
		CellFormat7 style = new CellFormat7(workbook);
		style.bmkp().tip(true);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(8, StringPool.Lookup(-187703450), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		style.bmjm(BorderStyle4.Solid);
		style.bmjl(Color.FromArgb(255, 204, 0));
		return style;
	}
}
