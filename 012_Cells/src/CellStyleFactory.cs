/*
 * Static factory methods that each construct a new CellFormat7 for the given Workbook3, apply a
 * fixed series of calls to it, and return it. Most of the calls are a bmjm overload taking an
 * integer index, a string from StringPool.Lookup, ColorModel.Rgb, black packed as an ARGB int, and
 * 0.0. Some methods first call tip(true), tig or tit on the result of bmkp(), and call bmjm with
 * BorderStyle4.Solid or Alignment8.Center, or call bmjl with a color. Every method keeps its
 * format in a local variable and hands it back, so a caller gets an object no other call of this
 * factory returns. Two methods take a bool that decides whether their index-based calls run at
 * all.
 */
using System.Drawing;

internal sealed partial class CellStyleFactory
{
	/// <summary>
	/// Applies indexes 4, 5 and 0, all with lookup key -187867528.
	/// </summary>
	internal static CellFormat7 CreateDualCellRow(Workbook3 gridWeb)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		// Color.Black.ToArgb() packs alpha 255, red 0, green 0, blue 0 into one int, 0xFF000000,
		// which is -16777216 as a signed value; every index-based call in this class passes that
		// same black value and 0.0.
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Makes the same three calls in the same order as CreateDualCellRow; the two are separate
	/// bodies, so editing one leaves the other's output unchanged.
	/// </summary>
	internal static CellFormat7 CreateDualCellRowAlt(Workbook3 gridWeb)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Applies only index 5, unlike CreateSingleCellPlain, which applies only index 4.
	/// </summary>
	internal static CellFormat7 CreateSingleCell(Workbook3 gridWeb)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Makes the same calls as CreateDualCellRow.
	/// </summary>
	internal static CellFormat7 CreateDualCellRowWide(Workbook3 gridWeb)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Indexes 3, 4 and 5 use lookup key -187703450, while index 0 keeps -187867528, so the key is
	/// chosen per index rather than per method.
	/// </summary>
	internal static CellFormat7 CreateTripleCellRowTinted(Workbook3 gridWeb)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		// tip(true) runs before any bmjm call here and in the other methods that use it.
		format.bmkp().tip(true);
		format.bmjm(3, StringPool.Lookup(-187703450), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(4, StringPool.Lookup(-187703450), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187703450), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Applies five indexes, 3, 4, 5, 0 and 8, all with key -187867528, after tip(true).
	/// </summary>
	internal static CellFormat7 CreateQuadCellRowTinted(Workbook3 gridWeb)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		format.bmkp().tip(true);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(8, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Sets indexes 3 and 5 with key -187703450 and index 0 with -187867528; index 4 is never set,
	/// and bmkp() is never called.
	/// </summary>
	internal static CellFormat7 CreateDualCellRowCompact(Workbook3 gridWeb)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		format.bmjm(3, StringPool.Lookup(-187703450), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187703450), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Makes no index-based bmjm calls at all; the result comes only from the bmkp() settings, the
	/// BorderStyle4.Solid overload and bmjl.
	/// </summary>
	internal static CellFormat7 CreateBorderedCell(Workbook3 gridWeb)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		format.bmkp().tip(true);
		// Color.FromArgb with three arguments gives an opaque color: alpha 255, red 51, green 51,
		// blue 153.
		format.bmkp().tig(Color.FromArgb(51, 51, 153));
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.FromArgb(192, 192, 192));
		return format;
	}

	/// <summary>
	/// Applies indexes 3, 4, 5 and 0 with key -187867528 and makes no bmkp() call.
	/// </summary>
	internal static CellFormat7 CreateTripleCellRow(Workbook3 gridWeb)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Makes the same index calls as CreateTripleCellRow, adding only tip(true) beforehand.
	/// </summary>
	internal static CellFormat7 CreateTripleCellRowBordered(Workbook3 gridWeb)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		format.bmkp().tip(true);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Applies just indexes 3 and 4.
	/// </summary>
	internal static CellFormat7 CreatePairCellRow(Workbook3 gridWeb)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Repeats CreateBorderedCell's steps, adds tit(11), then sets index 0 with key -187867571
	/// instead of the more common -187867528.
	/// </summary>
	internal static CellFormat7 CreateBorderedSingleCell(Workbook3 gridWeb)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		format.bmkp().tip(true);
		format.bmkp().tig(Color.FromArgb(51, 51, 153));
		format.bmkp().tit(11);
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.FromArgb(192, 192, 192));
		format.bmjm(0, StringPool.Lookup(-187867571), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// When ignore_last_column is false, the returned format has had no call made on it since
	/// construction; when true, indexes 3, 4, 5 and 0 are applied.
	/// </summary>
	internal static CellFormat7 CreateConditionalCellRow(Workbook3 gridWeb, bool ignore_last_column)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		if (ignore_last_column)
		{
			format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
			format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
			format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
			format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		}
		return format;
	}

	/// <summary>
	/// tip(true) runs whatever the flag is, so a false flag still yields a format with that one
	/// setting.
	/// </summary>
	internal static CellFormat7 CreateConditionalBorderedRow(Workbook3 gridWeb, bool ignore_last_column)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		format.bmkp().tip(true);
		if (ignore_last_column)
		{
			format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
			format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
			format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
			format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		}
		return format;
	}

	/// <summary>
	/// Uses Color.White for tig and (102, 102, 153) for bmjl, where the other bordered methods pass
	/// (192, 192, 192) to bmjl; index 0 takes key -187867571 and index 8 takes -187703450.
	/// </summary>
	internal static CellFormat7 CreateWhiteBorderedCell(Workbook3 gridWeb)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		format.bmkp().tip(true);
		format.bmkp().tig(Color.White);
		format.bmkp().tit(11);
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.FromArgb(102, 102, 153));
		format.bmjm(0, StringPool.Lookup(-187867571), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(8, StringPool.Lookup(-187703450), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Has tip(true), the solid border style and the bmjl color like CreateBorderedCell, but makes
	/// no tig call, then applies indexes 5 and 0.
	/// </summary>
	internal static CellFormat7 CreateBorderedPairCell(Workbook3 gridWeb)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		format.bmkp().tip(true);
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.FromArgb(192, 192, 192));
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Applies indexes 5 and 0, which is CreateDualCellRow without index 4.
	/// </summary>
	internal static CellFormat7 CreatePairCellRowSmall(Workbook3 gridWeb)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Mixes three lookup keys: index 3 uses -187867528, index 0 uses -187867571, and indexes 7 and
	/// 8 use -187703450.
	/// </summary>
	internal static CellFormat7 CreateBorderedQuadCellRow(Workbook3 gridWeb)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		format.bmkp().tip(true);
		// tig gets (102, 102, 153) here, while bmjl below keeps (192, 192, 192).
		format.bmkp().tig(Color.FromArgb(102, 102, 153));
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.FromArgb(192, 192, 192));
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867571), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(7, StringPool.Lookup(-187703450), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(8, StringPool.Lookup(-187703450), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Makes the same calls as CreateTripleCellRow.
	/// </summary>
	internal static CellFormat7 CreateTripleCellRowAlt(Workbook3 gridWeb)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Also identical in calls to CreateTripleCellRow and CreateTripleCellRowAlt.
	/// </summary>
	internal static CellFormat7 CreateTripleCellRowAltTwo(Workbook3 gridWeb)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Applies only index 4.
	/// </summary>
	internal static CellFormat7 CreateSingleCellPlain(Workbook3 gridWeb)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Makes the same calls as CreateDualCellRow.
	/// </summary>
	internal static CellFormat7 CreateDualCellRowPlain(Workbook3 gridWeb)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// After tip(true) and the Alignment8.Center overload, sets index 5 before index 4, both with
	/// key -187703450, then index 0 with -187867528.
	/// </summary>
	internal static CellFormat7 CreateCenteredDualCellRow(Workbook3 gridWeb)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		format.bmkp().tip(true);
		format.bmjm(Alignment8.Center);
		format.bmjm(5, StringPool.Lookup(-187703450), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(4, StringPool.Lookup(-187703450), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Applies six indexes, 3, 4, 5, 0, 7 and 8, all with key -187867528, after tip(true) and
	/// centering.
	/// </summary>
	internal static CellFormat7 CreateCenteredQuadCellRow(Workbook3 gridWeb)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		format.bmkp().tip(true);
		format.bmjm(Alignment8.Center);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(7, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(8, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Makes the same calls as CreateCenteredDualCellRow except that index 4 is applied before
	/// index 5.
	/// </summary>
	internal static CellFormat7 CreateCenteredDualCellRowAlt(Workbook3 gridWeb)
	{
		CellFormat7 format = new CellFormat7(gridWeb);
		format.bmkp().tip(true);
		format.bmjm(Alignment8.Center);
		format.bmjm(4, StringPool.Lookup(-187703450), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187703450), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}
}
