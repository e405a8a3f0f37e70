/*
 * Builds preset cell formats for a Workbook3. Each static method creates a new CellFormat7 bound
 * to the given workbook, applies a fixed sequence of setters, and returns it, so every call hands
 * back its own instance. Settings arrive by three routes: calls on the object returned by bmkp(),
 * the overloaded bmjm (a BorderStyle4, an Alignment8, or a five-argument form), and bmjl with a
 * Color. No method here reads or writes shared state. Several methods delegate to BuildSpacedGrid,
 * BuildWhiteBorderedCell or BuildRightAlignedCell instead of configuring a format themselves.
 */
using System.Drawing;

internal sealed partial class CellStyleFactory
{
	/// <summary>
	/// This method sets tip, tit and tig through bmkp(), then a solid border style followed by a
	/// black bmjl. CreateWhiteOnBlackRight, CreateWhiteTitledPanel and CreateWhiteTitledRightPanel
	/// repeat these five calls in their own bodies rather than calling this method, so a change
	/// here does not reach them.
	/// </summary>
	internal static CellFormat7 CreateWhiteOnBlack(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tit(11);
		format.bmkp().tig(Color.White);
		// Every method in this class that calls bmjl calls bmjm(BorderStyle4.Solid) immediately
		// before it; no method calls bmjl alone.
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.Black);
		return format;
	}

	internal static CellFormat7 CreateWhiteOnBlackRight(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tit(11);
		format.bmkp().tig(Color.White);
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.Black);
		// Alignment is applied last, so the result differs from CreateWhiteOnBlack only by the
		// Right alignment.
		format.bmjm(Alignment8.Right);
		return format;
	}

	internal static CellFormat7 CreateYellowLeftAligned(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tit(11);
		format.bmjm(Alignment8.Left);
		format.bmjm(BorderStyle4.Solid);
		// Color.FromArgb with three arguments sets alpha to 255. CreateYellowTitledBox uses the
		// same yellow and drops only the Left alignment.
		format.bmjl(Color.FromArgb(255, 255, 204));
		return format;
	}

	internal static CellFormat7 CreateLeftAligned(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmjm(Alignment8.Left);
		return format;
	}

	/// <summary>
	/// CreateMinimal, CreateVisibleBox, CreateSimpleBox and CreateVisibleOnly each make the single
	/// call bmkp().tip(true), so they yield formats with the same settings. Editing one of them
	/// leaves the others unchanged.
	/// </summary>
	internal static CellFormat7 CreateMinimal(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		return format;
	}

	/// <summary>
	/// These methods pass Color.FromArgb(51, 51, 51) to tig and differ only in whether they add
	/// tip(true) and Left alignment. CreateDarkGrayLeftPlain matches CreateDarkGrayLeftOutline call
	/// for call, and CreateDarkGrayText matches CreateDarkGrayOutline.
	/// </summary>
	internal static CellFormat7 CreateDarkGrayLeft(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tig(Color.FromArgb(51, 51, 51));
		format.bmjm(Alignment8.Left);
		return format;
	}

	internal static CellFormat7 CreateDarkGray(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tig(Color.FromArgb(51, 51, 51));
		return format;
	}

	internal static CellFormat7 CreateDarkGrayLeftPlain(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tig(Color.FromArgb(51, 51, 51));
		format.bmjm(Alignment8.Left);
		return format;
	}

	internal static CellFormat7 CreateDarkGrayText(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tig(Color.FromArgb(51, 51, 51));
		return format;
	}

	internal static CellFormat7 CreateBlackTitledPanel(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tit(11);
		// The five-argument bmjm takes an int first (0 here; 3, 4 and 5 appear elsewhere), a
		// pooled string, ColorModel.Rgb, a color packed by ToArgb, and a double that is 0.0 in
		// every call in this class. For example, Color.Black.ToArgb() packs 0xFF000000, which is
		// -16777216 as an int.
		format.bmjm(0, StringPool.Lookup(-187867571), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// This method makes two five-argument bmjm calls that differ only in the first argument, 3 and
	/// 4. It sets nothing through bmkp().
	/// </summary>
	internal static CellFormat7 CreateDualTitledPanel(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	internal static CellFormat7 CreateYellowTitledBox(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tit(11);
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.FromArgb(255, 255, 204));
		return format;
	}

	internal static CellFormat7 CreateVisibleBox(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		return format;
	}

	internal static CellFormat7 CreateGrayTitledPanel(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tig(Color.FromArgb(51, 51, 51));
		// The same gray is written twice, once to tig and once, packed, to bmjm:
		// Color.FromArgb(51, 51, 51).ToArgb() gives 0xFF333333, which is -13421773 as an int. A
		// new shade must therefore be changed in both places.
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(51, 51, 51).ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// CreateDefaultBox, CreateFallbackBox, CreateDefaultBoxFromFactory and CreateDefaultStyledBox
	/// all return BuildSpacedGrid(workbook) untouched, so any change to that builder reaches all
	/// four.
	/// </summary>
	internal static CellFormat7 CreateDefaultBox(Workbook3 workbook)
	{
		return BuildSpacedGrid(workbook);
	}

	internal static CellFormat7 CreateWhiteTitledPanel(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tit(11);
		format.bmkp().tig(Color.White);
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.Black);
		// This call adds the five-argument setting from CreateBlackTitledPanel, with the same
		// lookup key, on top of the CreateWhiteOnBlack settings.
		format.bmjm(0, StringPool.Lookup(-187867571), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	internal static CellFormat7 CreateWhiteTitledRightPanel(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tit(11);
		format.bmkp().tig(Color.White);
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.Black);
		format.bmjm(Alignment8.Right);
		format.bmjm(0, StringPool.Lookup(-187867571), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// Unlike the other white-text methods, this one sets no tit value. Its bmjl color is dark
	/// gray, while the color packed into bmjm is black.
	/// </summary>
	internal static CellFormat7 CreateWhiteGrayTitledPanel(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tig(Color.White);
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.FromArgb(51, 51, 51));
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// CreatePlainTitledPanel and CreateDefaultTitledPanel make the same single five-argument call
	/// and nothing through bmkp(). CreateVisibleTitledPanel adds only tip(true) to that call.
	/// </summary>
	internal static CellFormat7 CreatePlainTitledPanel(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	internal static CellFormat7 CreateSimpleBox(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		return format;
	}

	internal static CellFormat7 CreateSilverTitledPanel(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmjm(BorderStyle4.Solid);
		// CreateSilverBox and CreateSilverLeftBox also pass this silver (192, 192, 192) to bmjl.
		// Of the three, only CreateSilverLeftBox skips tip(true).
		format.bmjl(Color.FromArgb(192, 192, 192));
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	internal static CellFormat7 CreateDefaultTitledPanel(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	internal static CellFormat7 CreateVisibleTitledPanel(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	internal static CellFormat7 CreateGrayBoxWhiteTitle(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tit(11);
		format.bmkp().tig(Color.White);
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.FromArgb(51, 51, 51));
		return format;
	}

	internal static CellFormat7 CreateFallbackBox(Workbook3 workbook)
	{
		return BuildSpacedGrid(workbook);
	}

	/// <summary>
	/// CreateSlateWhiteTitle and CreateSlateTitledBox make identical calls, and
	/// CreateSlateRightAligned appends Right alignment to them. CreateGrayBoxWhiteTitle has the
	/// same shape but uses (51, 51, 51) as the bmjl color.
	/// </summary>
	internal static CellFormat7 CreateSlateWhiteTitle(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tit(11);
		format.bmkp().tig(Color.White);
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.FromArgb(102, 102, 153));
		return format;
	}

	internal static CellFormat7 CreateSlateRightAligned(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tit(11);
		format.bmkp().tig(Color.White);
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.FromArgb(102, 102, 153));
		format.bmjm(Alignment8.Right);
		return format;
	}

	internal static CellFormat7 CreateLavenderBox(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tit(11);
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.FromArgb(204, 204, 255));
		return format;
	}

	internal static CellFormat7 CreateBlueTitledPanel(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmjm(0, StringPool.Lookup(-187867571), ColorModel.Rgb, Color.FromArgb(51, 51, 153).ToArgb(), 0.0);
		return format;
	}

	/// <summary>
	/// This method makes two five-argument calls with first arguments 5 and 0 and different lookup
	/// keys. Both pack (51, 51, 153), which is 0xFF333399, or -13421671 as an int.
	/// </summary>
	internal static CellFormat7 CreateBlueTitledPanelWithBlue(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tig(Color.FromArgb(51, 51, 153));
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(51, 51, 153).ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867571), ColorModel.Rgb, Color.FromArgb(51, 51, 153).ToArgb(), 0.0);
		return format;
	}

	internal static CellFormat7 CreateLavenderLeftBox(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tit(11);
		format.bmjm(Alignment8.Left);
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.FromArgb(204, 204, 255));
		return format;
	}

	internal static CellFormat7 CreateSlateLeftTitled(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmjm(Alignment8.Left);
		format.bmjm(0, StringPool.Lookup(-187867571), ColorModel.Rgb, Color.FromArgb(102, 102, 153).ToArgb(), 0.0);
		return format;
	}

	internal static CellFormat7 CreateBlueLeftBox(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tig(Color.FromArgb(51, 51, 153));
		format.bmjm(Alignment8.Left);
		return format;
	}

	internal static CellFormat7 CreateBlueBox(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tig(Color.FromArgb(51, 51, 153));
		return format;
	}

	internal static CellFormat7 CreateSlateLeftBox(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tig(Color.FromArgb(102, 102, 153));
		format.bmjm(Alignment8.Left);
		return format;
	}

	internal static CellFormat7 CreateSlateBox(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tig(Color.FromArgb(102, 102, 153));
		return format;
	}

	internal static CellFormat7 CreateSlateTitledBox(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tit(11);
		format.bmkp().tig(Color.White);
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.FromArgb(102, 102, 153));
		return format;
	}

	internal static CellFormat7 CreateDefaultBoxFromFactory(Workbook3 workbook)
	{
		return BuildSpacedGrid(workbook);
	}

	internal static CellFormat7 CreateAltFactoryBox(Workbook3 workbook)
	{
		// The format comes back from BuildWhiteBorderedCell with no further settings applied here.
		return BuildWhiteBorderedCell(workbook);
	}

	internal static CellFormat7 CreateOtherFactoryBox(Workbook3 workbook)
	{
		// The format comes back from BuildRightAlignedCell with no further settings applied here.
		return BuildRightAlignedCell(workbook);
	}

	internal static CellFormat7 CreateSilverBox(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.FromArgb(192, 192, 192));
		return format;
	}

	internal static CellFormat7 CreateTitledPanelTip(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	internal static CellFormat7 CreateGrayTitledPanelFlat(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tig(Color.FromArgb(128, 128, 128));
		// The gray (128, 128, 128) goes to tig and, packed as 0xFF808080 (-8355712), to this call.
		// Its lookup key appears elsewhere only in CreateNavyLeftPanel.
		format.bmjm(5, StringPool.Lookup(-187868017), ColorModel.Rgb, Color.FromArgb(128, 128, 128).ToArgb(), 0.0);
		return format;
	}

	internal static CellFormat7 CreateSilverLeftBox(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmjm(Alignment8.Left);
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.FromArgb(192, 192, 192));
		return format;
	}

	internal static CellFormat7 CreateLeftTitledPanel(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmjm(Alignment8.Left);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	internal static CellFormat7 CreateVisibleOnly(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		return format;
	}

	internal static CellFormat7 CreateGrayLeftBox(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tig(Color.FromArgb(128, 128, 128));
		format.bmjm(Alignment8.Left);
		return format;
	}

	internal static CellFormat7 CreateGrayBox(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tig(Color.FromArgb(128, 128, 128));
		return format;
	}

	internal static CellFormat7 CreateDarkGrayLeftOutline(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tig(Color.FromArgb(51, 51, 51));
		format.bmjm(Alignment8.Left);
		return format;
	}

	internal static CellFormat7 CreateDarkGrayOutline(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tig(Color.FromArgb(51, 51, 51));
		return format;
	}

	/// <summary>
	/// This method makes the same calls as CreateWhiteOnBlack except that it sets no tit value.
	/// </summary>
	internal static CellFormat7 CreateWhiteBlackFrame(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tig(Color.White);
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.Black);
		return format;
	}

	/// <summary>
	/// As in CreateDualTitledPanel, the two calls differ only by their first argument, here 3 and
	/// 5, but they use the other lookup key.
	/// </summary>
	internal static CellFormat7 CreateTwoPartTitledPanel(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmjm(3, StringPool.Lookup(-187867571), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187867571), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	internal static CellFormat7 CreateDefaultStyledBox(Workbook3 workbook)
	{
		return BuildSpacedGrid(workbook);
	}

	/// <summary>
	/// Brown (153, 51, 0) goes to tig, and CreateBrownTitledRightBox appends Right alignment.
	/// CreateBrownLeftPanel and CreateBrownLeftPanelAlt instead pack the same brown into a
	/// five-argument call, and those two make identical calls.
	/// </summary>
	internal static CellFormat7 CreateBrownTitledBox(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tit(11);
		format.bmkp().tig(Color.FromArgb(153, 51, 0));
		return format;
	}

	internal static CellFormat7 CreateBrownTitledRightBox(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tit(11);
		format.bmkp().tig(Color.FromArgb(153, 51, 0));
		format.bmjm(Alignment8.Right);
		return format;
	}

	/// <summary>
	/// CreateNavyLeftBox and CreateNavyBox make identical calls. CreateNavyGeneralBox differs only
	/// by using Alignment8.General in place of Left, and all three pass (0, 0, 128) to bmjl.
	/// </summary>
	internal static CellFormat7 CreateNavyLeftBox(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tig(Color.White);
		format.bmjm(Alignment8.Left);
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.FromArgb(0, 0, 128));
		return format;
	}

	internal static CellFormat7 CreateNavyBox(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tig(Color.White);
		format.bmjm(Alignment8.Left);
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.FromArgb(0, 0, 128));
		return format;
	}

	internal static CellFormat7 CreateNavyGeneralBox(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tig(Color.White);
		format.bmjm(Alignment8.General);
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.FromArgb(0, 0, 128));
		return format;
	}

	internal static CellFormat7 CreateBrownLeftPanel(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmjm(Alignment8.Left);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(153, 51, 0).ToArgb(), 0.0);
		return format;
	}

	internal static CellFormat7 CreateBrownLeftPanelAlt(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmjm(Alignment8.Left);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(153, 51, 0).ToArgb(), 0.0);
		return format;
	}

	internal static CellFormat7 CreateGeneralGrayPanel(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tig(Color.White);
		format.bmjm(Alignment8.General);
		format.bmjm(BorderStyle4.Solid);
		format.bmjl(Color.FromArgb(128, 128, 128));
		// This is the only use of lookup key -187703450, and the only method that pairs General
		// alignment with a five-argument call.
		format.bmjm(0, StringPool.Lookup(-187703450), ColorModel.Rgb, Color.Black.ToArgb(), 0.0);
		return format;
	}

	internal static CellFormat7 CreateNavyLeftTitledPanel(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tig(Color.FromArgb(0, 0, 128));
		format.bmjm(Alignment8.Left);
		// Here tig receives (0, 0, 128) while this call packs (51, 51, 153). The two colors are
		// set independently, so changing one leaves the other as it is.
		format.bmjm(0, StringPool.Lookup(-187867571), ColorModel.Rgb, Color.FromArgb(51, 51, 153).ToArgb(), 0.0);
		return format;
	}

	internal static CellFormat7 CreateNavyTipBox(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tip(true);
		format.bmkp().tig(Color.FromArgb(0, 0, 128));
		return format;
	}

	/// <summary>
	/// Unlike CreateNavyTipBox, this method sets no tip value. The same navy goes to tig and,
	/// packed as 0xFF000080 (-16777088), into a five-argument call with first argument 3.
	/// </summary>
	internal static CellFormat7 CreateNavyLeftPanel(Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		format.bmkp().tig(Color.FromArgb(0, 0, 128));
		format.bmjm(Alignment8.Left);
		format.bmjm(3, StringPool.Lookup(-187868017), ColorModel.Rgb, Color.FromArgb(0, 0, 128).ToArgb(), 0.0);
		return format;
	}
}
