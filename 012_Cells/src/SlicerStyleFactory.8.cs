/*
 * Builds a style Block for a workbook by creating a new CellFormat7 for each part, setting its
 * colours, border and fill through bmjm overloads, and registering it with bfgr under a Context3
 * or PartKind. Table-level parts use theme colours, and item states mix fixed RGB greys with theme
 * colours. The four hovered states share one RGB gradient. The method is static and keeps no
 * state, so each call returns a new Block.
 */
using System.Drawing;
internal sealed partial class SlicerStyleFactory
{
	internal static Block BuildChart2(Workbook3 workbook)
	{
		Color g;
		// Every part registered below is added to this one Block, which is named by a pooled
		// string and built from the workbook's bcyq and bcxs values.
		Block style = new Block(workbook.bcyq(), StringPool.Lookup(-188040644), workbook.bcxs());
		CellFormat7 format = null;
		format = new CellFormat7(workbook);
		// Whole-table format: theme 1 at index 0, white, and theme 9 with a zero last argument for
		// indices 3, 4, 5 and 0 under the same pooled name.
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format.bmjm(Color.White);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.0);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.0);
		// WholeTable and HeaderRow use the Context3 overload of bfgr with an extra 1; the item
		// states below use the PartKind overload.
		style.bfgr(Context3.WholeTable, 1, format);
		format = new CellFormat7(workbook);
		// The header format sets tip to true on bmkp and repeats only the index 0 theme colours of
		// the whole-table format.
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.0);
		style.bfgr(Context3.HeaderRow, 1, format);
		format = new CellFormat7(workbook);
		// Selected items with data use opaque black at index 0 (ToArgb gives 0xFF000000, -16777216
		// as an int), a solid border style, and grey 192,192,192 (0xFFC0C0C0) at indices 1 and 2
		// and at named indices 3, 4, 5 and 0.
		format.bmjm(0, ColorModel.Rgb, (g = Color.FromArgb(255, 0, 0, 0)).ToArgb(), 0.0);
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Rgb, (g = Color.FromArgb(255, 192, 192, 192)).ToArgb(), 0.0);
		format.bmjm(2, ColorModel.Rgb, (g = Color.FromArgb(255, 192, 192, 192)).ToArgb(), 0.0);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, (g = Color.FromArgb(255, 192, 192, 192)).ToArgb(), 0.0);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, (g = Color.FromArgb(255, 192, 192, 192)).ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, (g = Color.FromArgb(255, 192, 192, 192)).ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, (g = Color.FromArgb(255, 192, 192, 192)).ToArgb(), 0.0);
		style.bfgr(PartKind.SelectedItemWithData, format);
		format = new CellFormat7(workbook);
		// Unselected items with data keep the same layout but use darker grey 149 at index 0 and
		// paler grey 223 everywhere else.
		format.bmjm(0, ColorModel.Rgb, (g = Color.FromArgb(255, 149, 149, 149)).ToArgb(), 0.0);
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Rgb, (g = Color.FromArgb(255, 223, 223, 223)).ToArgb(), 0.0);
		format.bmjm(2, ColorModel.Rgb, (g = Color.FromArgb(255, 223, 223, 223)).ToArgb(), 0.0);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, (g = Color.FromArgb(255, 223, 223, 223)).ToArgb(), 0.0);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, (g = Color.FromArgb(255, 223, 223, 223)).ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, (g = Color.FromArgb(255, 223, 223, 223)).ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, (g = Color.FromArgb(255, 223, 223, 223)).ToArgb(), 0.0);
		style.bfgr(PartKind.UnselectedItemWithData, format);
		format = new CellFormat7(workbook);
		// Selected items without data switch to theme colours: theme 0 at index 0 and theme 9 at
		// every other index, all with a zero last argument.
		format.bmjm(0, ColorModel.Theme, 0, 0.0);
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 9, 0.0);
		format.bmjm(2, ColorModel.Theme, 9, 0.0);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.0);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.0);
		style.bfgr(PartKind.SelectedItemWithNoData, format);
		format = new CellFormat7(workbook);
		// Unselected items without data use theme 9 at every index, with the last argument
		// -0.249977111117893 at index 0 and 0.5999938962981048 elsewhere.
		format.bmjm(0, ColorModel.Theme, 9, -0.249977111117893);
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 9, 0.5999938962981048);
		format.bmjm(2, ColorModel.Theme, 9, 0.5999938962981048);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.5999938962981048);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.5999938962981048);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.5999938962981048);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.5999938962981048);
		style.bfgr(PartKind.UnselectedItemWithNoData, format);
		// The two arrays are sized for exactly two stops: position 0.0 holds 248,225,98 and
		// position 1.0 holds 252,247,224, with badl set to 90.
		GradientFill fill = new GradientFill { badl = 90, badm = new double[2], badn = new CellColor[2] };
		fill.badm[0] = 0.0;
		CellColor color = new CellColor(false);
		color.anii(ColorModel.Rgb, (g = Color.FromArgb(255, 248, 225, 98)).ToArgb());
		fill.badn[0] = color;
		fill.badm[1] = 1.0;
		color = new CellColor(false);
		color.anii(ColorModel.Rgb, (g = Color.FromArgb(255, 252, 247, 224)).ToArgb());
		fill.badn[1] = color;
		format = new CellFormat7(workbook);
		// All four hovered states get the same format: black at index 0, the shared gradient, and
		// grey 153 at named indices 3, 4, 5 and 0. Unlike the other item states, they set no
		// border style and nothing at indices 1 and 2.
		format.bmjm(0, ColorModel.Rgb, (g = Color.FromArgb(255, 0, 0, 0)).ToArgb(), 0.0);
		// The same fill object is applied to all four hovered formats, so editing its stops above
		// changes every hovered state at once.
		GradientFill.ApplyTo(fill, format);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, (g = Color.FromArgb(255, 153, 153, 153)).ToArgb(), 0.0);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, (g = Color.FromArgb(255, 153, 153, 153)).ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, (g = Color.FromArgb(255, 153, 153, 153)).ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, (g = Color.FromArgb(255, 153, 153, 153)).ToArgb(), 0.0);
		style.bfgr(PartKind.HoveredSelectedItemWithData, format);
		format = new CellFormat7(workbook);
		format.bmjm(0, ColorModel.Rgb, (g = Color.FromArgb(255, 0, 0, 0)).ToArgb(), 0.0);
		GradientFill.ApplyTo(fill, format);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, (g = Color.FromArgb(255, 153, 153, 153)).ToArgb(), 0.0);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, (g = Color.FromArgb(255, 153, 153, 153)).ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, (g = Color.FromArgb(255, 153, 153, 153)).ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, (g = Color.FromArgb(255, 153, 153, 153)).ToArgb(), 0.0);
		style.bfgr(PartKind.HoveredSelectedItemWithNoData, format);
		format = new CellFormat7(workbook);
		format.bmjm(0, ColorModel.Rgb, (g = Color.FromArgb(255, 0, 0, 0)).ToArgb(), 0.0);
		GradientFill.ApplyTo(fill, format);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, (g = Color.FromArgb(255, 153, 153, 153)).ToArgb(), 0.0);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, (g = Color.FromArgb(255, 153, 153, 153)).ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, (g = Color.FromArgb(255, 153, 153, 153)).ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, (g = Color.FromArgb(255, 153, 153, 153)).ToArgb(), 0.0);
		style.bfgr(PartKind.HoveredUnselectedItemWithData, format);
		format = new CellFormat7(workbook);
		format.bmjm(0, ColorModel.Rgb, (g = Color.FromArgb(255, 0, 0, 0)).ToArgb(), 0.0);
		GradientFill.ApplyTo(fill, format);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, (g = Color.FromArgb(255, 153, 153, 153)).ToArgb(), 0.0);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, (g = Color.FromArgb(255, 153, 153, 153)).ToArgb(), 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, (g = Color.FromArgb(255, 153, 153, 153)).ToArgb(), 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, (g = Color.FromArgb(255, 153, 153, 153)).ToArgb(), 0.0);
		style.bfgr(PartKind.HoveredUnselectedItemWithNoData, format);
		// The Block now holds ten registrations: the two table contexts and eight item states.
		return style;
	}
}
