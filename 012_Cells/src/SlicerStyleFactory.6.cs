/*
 * Builds style definitions as Block objects, each holding a separate CellFormat7 for the whole
 * table, the header row and each item state: unselected, selected and hovered, each with or
 * without data. CreateStyle1 and CreateStyle2 run the same sequence of calls. They differ only in
 * the key passed to StringPool.Lookup for the style name and in the theme index used by
 * theme-colored entries: 5 in the first, 6 in the second. Each format is created fresh, configured
 * through bmjm overloads and then handed to bfgr. The four hovered formats all receive one shared
 * two-stop GradientFill, and each call builds every object anew.
 */
using System.Drawing;

internal sealed partial class SlicerStyleFactory
{
	/// <summary>
	/// Returns a new Block holding ten formats: two keyed by Context3 and eight keyed by PartKind.
	/// Its theme-colored entries use theme index 5.
	/// </summary>
	internal static Block CreateStyle1(Workbook3 workbook)
	{
		// The name comes from the string pool, and its key -188040591 is the only input that sets
		// this style's name apart from CreateStyle2's; the other two constructor arguments are
		// read from the workbook.
		Block style = new Block(workbook.bcyq(), StringPool.Lookup(-188040591), workbook.bcxs());
		CellFormat7 format = null;
		// A new CellFormat7 is built for every part, so settings from one part never carry over
		// into the next through the reused local.
		format = new CellFormat7(workbook);
		format.bmjm(0, ColorModel.Theme, 1, 0d);
		format.bmjm(Color.White);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0d);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0d);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0d);
		// Context3 targets are registered through the overload that takes an extra int, 1 here and
		// at the header row; PartKind targets use the two-argument overload.
		style.bfgr(Context3.WholeTable, 1, format);
		format = new CellFormat7(workbook);
		// Only the header-row format sets tip(true) on the object returned by bmkp().
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0d);
		style.bfgr(Context3.HeaderRow, 1, format);

		format = new CellFormat7(workbook);
		// Color.FromArgb(255, 0, 0, 0).ToArgb() packs alpha, red, green and blue into one int,
		// 0xFF000000, which is -16777216 when signed; Rgb entries take a packed int where Theme
		// entries take a small index.
		format.bmjm(0, ColorModel.Rgb, Color.FromArgb(255, 0, 0, 0).ToArgb(), 0d);
		// BorderStyle4.Thin is set once, before the per-index color calls; the four unselected and
		// selected parts do this, and the hovered parts never do.
		format.bmjm(BorderStyle4.Thin);
		// Indices 1 and 2 go through the overload without the pooled string, and 3, 4, 5 and 0 go
		// through the one with it; gray 192 packs to 0xFFC0C0C0.
		format.bmjm(1, ColorModel.Rgb, Color.FromArgb(255, 192, 192, 192).ToArgb(), 0d);
		format.bmjm(2, ColorModel.Rgb, Color.FromArgb(255, 192, 192, 192).ToArgb(), 0d);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 192, 192, 192).ToArgb(), 0d);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 192, 192, 192).ToArgb(), 0d);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 192, 192, 192).ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 192, 192, 192).ToArgb(), 0d);
		style.bfgr(PartKind.UnselectedItemWithData, format);

		format = new CellFormat7(workbook);
		// The no-data unselected part pairs a darker first color, 149 packed to 0xFF959595, with a
		// lighter 223 (0xFFDFDFDF) on the remaining indices.
		format.bmjm(0, ColorModel.Rgb, Color.FromArgb(255, 149, 149, 149).ToArgb(), 0d);
		format.bmjm(BorderStyle4.Thin);
		format.bmjm(1, ColorModel.Rgb, Color.FromArgb(255, 223, 223, 223).ToArgb(), 0d);
		format.bmjm(2, ColorModel.Rgb, Color.FromArgb(255, 223, 223, 223).ToArgb(), 0d);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 223, 223, 223).ToArgb(), 0d);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 223, 223, 223).ToArgb(), 0d);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 223, 223, 223).ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 223, 223, 223).ToArgb(), 0d);
		style.bfgr(PartKind.UnselectedItemWithNoData, format);

		format = new CellFormat7(workbook);
		// The selected-with-data part switches from Rgb to Theme: index 0 first, then theme index
		// 5 for all six indexed calls.
		format.bmjm(0, ColorModel.Theme, 0, 0d);
		format.bmjm(BorderStyle4.Thin);
		format.bmjm(1, ColorModel.Theme, 5, 0d);
		format.bmjm(2, ColorModel.Theme, 5, 0d);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0d);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0d);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0d);
		style.bfgr(PartKind.SelectedItemWithData, format);

		format = new CellFormat7(workbook);
		// This and the next seven calls are the only ones in the method with a nonzero final
		// argument: -0.2499… for the first color and 0.5999… for the indexed ones, all on theme
		// index 5.
		format.bmjm(0, ColorModel.Theme, 5, -0.249977111117893);
		format.bmjm(BorderStyle4.Thin);
		format.bmjm(1, ColorModel.Theme, 5, 0.5999938962981048);
		format.bmjm(2, ColorModel.Theme, 5, 0.5999938962981048);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.5999938962981048);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.5999938962981048);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.5999938962981048);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.5999938962981048);
		style.bfgr(PartKind.SelectedItemWithNoData, format);

		// badm and badn are filled in parallel, position 0 then 1, so both arrays must keep the
		// same length if a stop is added.
		GradientFill gradient = new GradientFill
		{
			badl = 90,
			badm = new double[2],
			badn = new CellColor[2]
		};
		// The first stop sits at 0 and the second at 1, covering the full 0–1 range with two
		// colors.
		gradient.badm[0] = 0d;
		CellColor startColor = new CellColor(false);
		// Packs 248, 225, 98 at full alpha into 0xFFF8E162.
		startColor.anii(ColorModel.Rgb, Color.FromArgb(255, 248, 225, 98).ToArgb());
		gradient.badn[0] = startColor;
		gradient.badm[1] = 1d;
		CellColor endColor = new CellColor(false);
		// Packs 252, 247, 224 at full alpha into 0xFFFCF7E0.
		endColor.anii(ColorModel.Rgb, Color.FromArgb(255, 252, 247, 224).ToArgb());
		gradient.badn[1] = endColor;

		format = new CellFormat7(workbook);
		format.bmjm(0, ColorModel.Rgb, Color.FromArgb(255, 0, 0, 0).ToArgb(), 0d);
		// ApplyTo comes after the first color call and before the border-color calls. Editing the
		// gradient object above before this line changes all four hovered formats at once.
		GradientFill.ApplyTo(gradient, format);
		// Hovered formats set only indices 3, 4, 5 and 0, with gray 153 packed to 0xFF999999, and
		// skip indices 1 and 2.
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		style.bfgr(PartKind.HoveredUnselectedItemWithData, format);

		format = new CellFormat7(workbook);
		format.bmjm(0, ColorModel.Rgb, Color.FromArgb(255, 0, 0, 0).ToArgb(), 0d);
		GradientFill.ApplyTo(gradient, format);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		// Hovered-selected gets exactly the same settings as hovered-unselected, so selection
		// state doesn't alter appearance while hovering.
		style.bfgr(PartKind.HoveredSelectedItemWithData, format);

		format = new CellFormat7(workbook);
		format.bmjm(0, ColorModel.Rgb, Color.FromArgb(255, 0, 0, 0).ToArgb(), 0d);
		GradientFill.ApplyTo(gradient, format);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		// The no-data hovered parts also repeat the with-data settings; to style one of them
		// differently, edit only that block.
		style.bfgr(PartKind.HoveredUnselectedItemWithNoData, format);

		format = new CellFormat7(workbook);
		format.bmjm(0, ColorModel.Rgb, Color.FromArgb(255, 0, 0, 0).ToArgb(), 0d);
		GradientFill.ApplyTo(gradient, format);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		style.bfgr(PartKind.HoveredSelectedItemWithNoData, format);

		// The Block holds the ten formats passed to bfgr, and the caller receives it directly.
		return style;
	}

	/// <summary>
	/// Mirrors CreateStyle1 call for call, changing only the name key and using theme index 6 in
	/// place of 5.
	/// </summary>
	internal static Block CreateStyle2(Workbook3 workbook)
	{
		// Key -188040626 gives this style its own pooled name.
		Block style = new Block(workbook.bcyq(), StringPool.Lookup(-188040626), workbook.bcxs());
		CellFormat7 format = null;
		format = new CellFormat7(workbook);
		format.bmjm(0, ColorModel.Theme, 1, 0d);
		format.bmjm(Color.White);
		// Theme index 6 replaces 5 here and in every theme-colored indexed call below; the Rgb
		// grays stay identical to CreateStyle1.
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0d);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0d);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0d);
		style.bfgr(Context3.WholeTable, 1, format);
		format = new CellFormat7(workbook);
		// As in CreateStyle1, only the header-row format sets tip(true).
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0d);
		style.bfgr(Context3.HeaderRow, 1, format);

		format = new CellFormat7(workbook);
		format.bmjm(0, ColorModel.Rgb, Color.FromArgb(255, 0, 0, 0).ToArgb(), 0d);
		format.bmjm(BorderStyle4.Thin);
		format.bmjm(1, ColorModel.Rgb, Color.FromArgb(255, 192, 192, 192).ToArgb(), 0d);
		format.bmjm(2, ColorModel.Rgb, Color.FromArgb(255, 192, 192, 192).ToArgb(), 0d);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 192, 192, 192).ToArgb(), 0d);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 192, 192, 192).ToArgb(), 0d);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 192, 192, 192).ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 192, 192, 192).ToArgb(), 0d);
		style.bfgr(PartKind.UnselectedItemWithData, format);

		format = new CellFormat7(workbook);
		format.bmjm(0, ColorModel.Rgb, Color.FromArgb(255, 149, 149, 149).ToArgb(), 0d);
		format.bmjm(BorderStyle4.Thin);
		format.bmjm(1, ColorModel.Rgb, Color.FromArgb(255, 223, 223, 223).ToArgb(), 0d);
		format.bmjm(2, ColorModel.Rgb, Color.FromArgb(255, 223, 223, 223).ToArgb(), 0d);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 223, 223, 223).ToArgb(), 0d);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 223, 223, 223).ToArgb(), 0d);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 223, 223, 223).ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 223, 223, 223).ToArgb(), 0d);
		style.bfgr(PartKind.UnselectedItemWithNoData, format);

		format = new CellFormat7(workbook);
		// Selected-with-data again starts with theme index 0 for the first color, then uses 6.
		format.bmjm(0, ColorModel.Theme, 0, 0d);
		format.bmjm(BorderStyle4.Thin);
		format.bmjm(1, ColorModel.Theme, 6, 0d);
		format.bmjm(2, ColorModel.Theme, 6, 0d);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0d);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0d);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0d);
		style.bfgr(PartKind.SelectedItemWithData, format);

		format = new CellFormat7(workbook);
		// Same nonzero final arguments as CreateStyle1, now on theme index 6.
		format.bmjm(0, ColorModel.Theme, 6, -0.249977111117893);
		format.bmjm(BorderStyle4.Thin);
		format.bmjm(1, ColorModel.Theme, 6, 0.5999938962981048);
		format.bmjm(2, ColorModel.Theme, 6, 0.5999938962981048);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.5999938962981048);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.5999938962981048);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.5999938962981048);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.5999938962981048);
		style.bfgr(PartKind.SelectedItemWithNoData, format);

		// A second, independent gradient with the same angle value, stops and colors as in
		// CreateStyle1; the two methods share no objects.
		GradientFill gradient = new GradientFill
		{
			badl = 90,
			badm = new double[2],
			badn = new CellColor[2]
		};
		gradient.badm[0] = 0d;
		CellColor startColor = new CellColor(false);
		startColor.anii(ColorModel.Rgb, Color.FromArgb(255, 248, 225, 98).ToArgb());
		gradient.badn[0] = startColor;
		gradient.badm[1] = 1d;
		CellColor endColor = new CellColor(false);
		endColor.anii(ColorModel.Rgb, Color.FromArgb(255, 252, 247, 224).ToArgb());
		gradient.badn[1] = endColor;

		format = new CellFormat7(workbook);
		format.bmjm(0, ColorModel.Rgb, Color.FromArgb(255, 0, 0, 0).ToArgb(), 0d);
		// Shared by the four hovered formats in this method, just like the first method's
		// gradient.
		GradientFill.ApplyTo(gradient, format);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		style.bfgr(PartKind.HoveredUnselectedItemWithData, format);

		format = new CellFormat7(workbook);
		format.bmjm(0, ColorModel.Rgb, Color.FromArgb(255, 0, 0, 0).ToArgb(), 0d);
		GradientFill.ApplyTo(gradient, format);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		style.bfgr(PartKind.HoveredSelectedItemWithData, format);

		format = new CellFormat7(workbook);
		format.bmjm(0, ColorModel.Rgb, Color.FromArgb(255, 0, 0, 0).ToArgb(), 0d);
		GradientFill.ApplyTo(gradient, format);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		// The no-data hovered parts again repeat the with-data settings exactly.
		style.bfgr(PartKind.HoveredUnselectedItemWithNoData, format);

		format = new CellFormat7(workbook);
		format.bmjm(0, ColorModel.Rgb, Color.FromArgb(255, 0, 0, 0).ToArgb(), 0d);
		GradientFill.ApplyTo(gradient, format);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
		style.bfgr(PartKind.HoveredSelectedItemWithNoData, format);

		// Returns the newly built Block; calling either method twice yields two separate Blocks.
		return style;
	}
}
