/*
 * Builds ready-made CellFormat7 objects for a Workbook3. Each static method creates a new format
 * bound to the workbook it is given, runs a fixed list of setter calls on it and returns it;
 * nothing is kept between calls. There are a few kinds of setter. The bmkp() accessor is followed
 * by tip, tit or tig. bmjm has three overloads, taking an Alignment8, a BorderStyle4, or an
 * integer, pooled string, colour model, packed colour and double. bmjl takes a Color and bmjz
 * takes an integer. Several methods issue identical call lists, and one delegates to another.
 */
using System.Drawing;

/// <summary>
/// The class has no fields, so every method call returns a separate CellFormat7 and no call affects
/// another.
/// </summary>
internal sealed class CellStyleFactory
{
	/// <summary>
	/// Sets Center alignment through the Alignment8 overload of bmjm, then makes four tuple calls
	/// keyed 3, 4, 5 and 0 that share one pooled string. CreateCenteredFourColumnGrid issues the
	/// same call list in its own body, so editing one leaves the other unchanged.
	/// </summary>
	internal static CellFormat7 BuildCenteredGridWithColumns(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmkp().tip(true);
		format.bmjm(Alignment8.Center);
		// Each tuple call passes black as the packed int from Color.Black.ToArgb() under
		// ColorModel.Rgb, with 0.0 as the last argument. Only the leading integer differs across
		// these four lines.
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Makes only two calls, tip(true) and tit(11), both through bmkp(). CreateRotatedTitledGrid
	/// follows the same pattern with 12 and adds bmjz(90).
	/// </summary>
	internal static CellFormat7 CreateTitledGridSize11(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmkp().tip(true);
		format.bmkp().tit(11);
		return format;
	}

	/// <summary>
	/// Makes one tuple call keyed 0, using pooled string -187867351 rather than the -187867528 used
	/// by most methods. CreatePlainSingleColumnGrid is the same call without tip(true).
	/// </summary>
	internal static CellFormat7 CreateSingleColumnGrid(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmkp().tip(true);
		format.bmjm(0, StringPool.Lookup(-187867351), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	internal static CellFormat7 CreatePlainSingleColumnGrid(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmjm(0, StringPool.Lookup(-187867351), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Sets tig(Color.White) via bmkp(), a thin border, and bmjl with RGB 51, 51, 51, a dark gray.
	/// It calls tip(true) where CreateWhiteBorderedGridFlagged calls the bool overload of tig
	/// instead.
	/// </summary>
	internal static CellFormat7 CreateWhiteBorderedGrid(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmkp().tip(true);
		format.bmkp().tig(Color.White);
		format.bmjm(BorderStyle4.Thin);
		format.bmjl(Color.FromArgb(51, 51, 51));
		return format;
	}

	/// <summary>
	/// Matches CreateWhiteBorderedGridFlagged plus Center alignment. Both call tig twice, once with
	/// a Color and once with a bool, and C# resolves these to two different overloads.
	/// </summary>
	internal static CellFormat7 CreateWhiteCenteredBorderedGrid(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmkp().tig(Color.White);
		format.bmkp().tig(true);
		format.bmjm(Alignment8.Center);
		format.bmjm(BorderStyle4.Thin);
		format.bmjl(Color.FromArgb(51, 51, 51));
		return format;
	}

	internal static CellFormat7 CreateWhiteBorderedGridFlagged(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmkp().tig(Color.White);
		format.bmkp().tig(true);
		format.bmjm(BorderStyle4.Thin);
		format.bmjl(Color.FromArgb(51, 51, 51));
		return format;
	}

	/// <summary>
	/// Makes one tuple call keyed 3 with pooled string -187867571. CreateYellowTitledGrid and
	/// CreateYellowEightColumnGrid use that same string for key 0.
	/// </summary>
	internal static CellFormat7 CreateThreeColumnGrid(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmjm(3, StringPool.Lookup(-187867571), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// After tip(true), makes tuple calls keyed 5 and 0, both using pooled string -187867351.
	/// </summary>
	internal static CellFormat7 CreateTwoRowGrid(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmkp().tip(true);
		format.bmjm(5, StringPool.Lookup(-187867351), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867351), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Makes one tuple call keyed 5 with -187867528. CreateFiveColumnPlainGrid issues exactly the
	/// same call.
	/// </summary>
	internal static CellFormat7 CreateSingleRowGridBasic(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Mixes two pooled strings: -187867528 for key 3 and -187867351 for key 0.
	/// </summary>
	internal static CellFormat7 CreateTwoRowGridAlt(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867351), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Makes one tuple call keyed 3 with -187867528. CreatePlainThreeColumnGrid,
	/// CreateThreeColumnBasicGrid and CreateThreeColumnGridOne each repeat this call separately, so
	/// a change meant for all of them must be made in every one.
	/// </summary>
	internal static CellFormat7 CreateThreeColumnPlainGrid(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Makes the same keyed-3 call as CreateThreeColumnPlainGrid, preceded by tip(true).
	/// </summary>
	internal static CellFormat7 CreateTitledThreeColumnGrid(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmkp().tip(true);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	internal static CellFormat7 CreatePlainThreeColumnGrid(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Issues the same four tuple calls as CreateFourColumnGridTwo, keyed 3, 4, 5 and 0 in that
	/// order, with no tip(true) and no alignment.
	/// </summary>
	internal static CellFormat7 CreateFourColumnGridCenter(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Makes one tuple call keyed 4 with -187867528.
	/// </summary>
	internal static CellFormat7 CreateFourColumnSingleGrid(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// After tip(true), keys 3, 4 and 5 take pooled string -187703450 while key 0 takes -187867528.
	/// CreateFourColumnTitleGrid uses the same split but omits key 3.
	/// </summary>
	internal static CellFormat7 CreateFourRowGridWithBorder(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmkp().tip(true);
		format.bmjm(3, StringPool.Lookup(-187703450), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(4, StringPool.Lookup(-187703450), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187703450), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// After tip(true), makes six tuple calls keyed 3, 4, 5, 0, 7 and 8, all sharing -187867528.
	/// CreateFourColumnGridFull is this list without tip(true).
	/// </summary>
	internal static CellFormat7 CreateEightColumnGridBorder(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmkp().tip(true);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(7, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(8, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// After tip(true), keys 4 and 5 take -187703450 and key 0 takes -187867528.
	/// </summary>
	internal static CellFormat7 CreateFourColumnTitleGrid(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmkp().tip(true);
		format.bmjm(4, StringPool.Lookup(-187703450), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187703450), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Issues the same call list as BuildCenteredGridWithColumns: tip(true), Center alignment, then
	/// keys 3, 4, 5 and 0.
	/// </summary>
	internal static CellFormat7 CreateCenteredFourColumnGrid(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmkp().tip(true);
		format.bmjm(Alignment8.Center);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Sets tip(true), a thin border and bmjl with RGB 255, 255, 204, a pale yellow. It then makes
	/// the four keyed calls 3, 4, 5 and 0 on -187867528.
	/// </summary>
	internal static CellFormat7 CreateYellowFillGrid(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmkp().tip(true);
		format.bmjm(BorderStyle4.Thin);
		format.bmjl(Color.FromArgb(255, 255, 204));
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Sets a pale-yellow thin border with both tip(true) and tig(true). Key 5 uses -187867528
	/// while key 0 uses -187867571.
	/// </summary>
	internal static CellFormat7 CreateYellowTitledGrid(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmkp().tip(true);
		format.bmkp().tig(true);
		format.bmjm(BorderStyle4.Thin);
		format.bmjl(Color.FromArgb(255, 255, 204));
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867571), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// After tip(true), makes tuple calls keyed 5 and 0 on -187867528.
	/// </summary>
	internal static CellFormat7 CreateFiveColumnGrid(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmkp().tip(true);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Makes a single tuple call keyed 8.
	/// </summary>
	internal static CellFormat7 CreateEightColumnPlainGrid(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmjm(8, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Follows CreateYellowTitledGrid without its tig(true) call and adds key 8 with -187703450.
	/// Three different pooled strings therefore appear in this one format.
	/// </summary>
	internal static CellFormat7 CreateYellowEightColumnGrid(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmkp().tip(true);
		format.bmjm(BorderStyle4.Thin);
		format.bmjl(Color.FromArgb(255, 255, 204));
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867571), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(8, StringPool.Lookup(-187703450), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Makes only the tip(true) call. CreateVisibleGridSimple and CreateVisibleGridBasic return the
	/// same configuration, each from its own body.
	/// </summary>
	internal static CellFormat7 CreateVisibleGrid(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmkp().tip(true);
		return format;
	}

	internal static CellFormat7 CreateThreeColumnBasicGrid(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	internal static CellFormat7 CreateVisibleGridSimple(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmkp().tip(true);
		return format;
	}

	/// <summary>
	/// Sets a thin border with bmjl RGB 192, 192, 192, a light gray, and makes no bmkp() calls.
	/// </summary>
	internal static CellFormat7 CreateGrayBorderGrid(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmjm(BorderStyle4.Thin);
		format.bmjl(Color.FromArgb(192, 192, 192));
		return format;
	}

	/// <summary>
	/// Matches CreateGrayBorderGrid with Right alignment applied first.
	/// </summary>
	internal static CellFormat7 CreateRightAlignedGrayGrid(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmjm(Alignment8.Right);
		format.bmjm(BorderStyle4.Thin);
		format.bmjl(Color.FromArgb(192, 192, 192));
		return format;
	}

	/// <summary>
	/// Makes the same single keyed-3 call on -187867528 as CreateThreeColumnPlainGrid.
	/// </summary>
	internal static CellFormat7 CreateThreeColumnGridOne(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	internal static CellFormat7 CreateFiveColumnPlainGrid(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Makes the six tuple calls keyed 3, 4, 5, 0, 7 and 8 on one pooled string, with no bmkp()
	/// calls.
	/// </summary>
	internal static CellFormat7 CreateFourColumnGridFull(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(7, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(8, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Returns CreateFourColumnGridFull's result directly, so any change made there also reaches
	/// callers of this method.
	/// </summary>
	internal static CellFormat7 CreateDelegatedGrid(Workbook3 gr)
	{
		CellFormat7 format = CreateFourColumnGridFull(gr);
		return format;
	}

	internal static CellFormat7 CreateVisibleGridBasic(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmkp().tip(true);
		return format;
	}

	internal static CellFormat7 CreateFourColumnGridTwo(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Calls tip(true) and tit(12) through bmkp(), then bmjz(90). It makes no tuple or border
	/// calls.
	/// </summary>
	internal static CellFormat7 CreateRotatedTitledGrid(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmkp().tip(true);
		format.bmkp().tit(12);
		format.bmjz(90);
		return format;
	}

	/// <summary>
	/// Makes only keys 3 and 8 on -187867528; no alignment call and no tip(true) is made here.
	/// </summary>
	internal static CellFormat7 CreateCenteredTwoRowGrid(Workbook3 gr)
	{
		CellFormat7 format = new CellFormat7(gr);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(8, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}
}
