/*
 * Builds two slicer style templates for a workbook, each a Block holding ten formats: one per
 * table context (WholeTable, HeaderRow) and one per item PartKind, crossing selected or
 * unselected, with or without data, and hovered or not. Each method creates the Block, then
 * repeats one pattern per part: make a fresh CellFormat7, set colors, fills and borders through
 * bmjm and GradientFill.ApplyTo, and register it with bfgr. BuildBodyTemplate uses fixed RGB
 * colors and gradients for every item part. BuildSummaryTemplate uses theme colors, solid fills
 * and bmjm(1, …)/bmjm(2, …) calls for the non-hovered item parts.
 */
using System.Drawing;

internal sealed class SlicerStyleFactory
{
	/// <summary>
	/// Returns a new Block; nothing is cached, so each call builds a separate template for the
	/// given workbook.
	/// </summary>
	internal static Block BuildBodyTemplate(Workbook3 workbook)
	{
		Color color;
		// The two template methods differ here only in the StringPool key passed as the Block's
		// name; the other two arguments come from the workbook.
		Block tableStyle = new Block(workbook.bcyq(), StringPool.Lookup(-188040320), workbook.bcxs());
		CellFormat7 style = new CellFormat7(workbook);
		style.bmjm(0, ColorModel.Theme, 1, 0.0);
		style.bmjm(Color.White);
		// Color.ToArgb packs alpha, red, green and blue into one int, so (255, 79, 129, 189)
		// becomes 0xFF4F81BD, which is -11566659 as a signed int.
		color = Color.FromArgb(255, 79, 129, 189);
		// The same StringPool entry and color go to indexes 3, 4, 5 and 0, so all four calls must
		// change together to keep the parts uniform.
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		// Table contexts use the bfgr overload that takes a Context3 and the extra argument 1;
		// item parts below use the PartKind overload without it.
		tableStyle.bfgr(Context3.WholeTable, 1, style);

		// A new CellFormat7 is created before each bfgr call so that no two parts are handed the
		// same format object, and settings for one part cannot leak into the next.
		style = new CellFormat7(workbook);
		// Only the HeaderRow format calls bmkp().tip(true); the other parts of this template never
		// do.
		style.bmkp().tip(true);
		style.bmjm(0, ColorModel.Theme, 1, 0.0);
		color = Color.FromArgb(255, 79, 129, 189);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		tableStyle.bfgr(Context3.HeaderRow, 1, style);

		CellColor startColor;
		CellColor endColor;
		// The color set by bmjm(0, …) before the gradient stays in place; the unselected parts use
		// black when data is present and gray (130) when it is absent.
		style = new CellFormat7(workbook);
		color = Color.FromArgb(255, 0, 0, 0);
		style.bmjm(0, ColorModel.Rgb, color.ToArgb(), 0.0);
		// badm and badn are parallel two-entry arrays: badm[i] is the position and badn[i] the
		// color. Here position 0.0 takes (232, 235, 238) and 1.0 takes (248, 248, 250). badl is 90
		// for every gradient in this file.
		GradientFill gradient = new GradientFill
		{
			badl = 90,
			badm = new double[2],
			badn = new CellColor[2]
		};
		gradient.badm[0] = 0.0;
		color = Color.FromArgb(255, 232, 235, 238);
		// Made with the three-argument CellColor constructor; the later parts create
		// CellColor(false) and set the color with anii, and both forms are given the same
		// arguments.
		startColor = new CellColor(false, ColorModel.Rgb, color.ToArgb());
		gradient.badn[0] = startColor;
		gradient.badm[1] = 1.0;
		color = Color.FromArgb(255, 248, 248, 250);
		endColor = new CellColor(false, ColorModel.Rgb, color.ToArgb());
		gradient.badn[1] = endColor;
		// ApplyTo copies the gradient's settings into the style, so the border calls after it
		// still edit the same style before it goes to bfgr.
		GradientFill.ApplyTo(gradient, style);
		color = Color.FromArgb(255, 204, 204, 204);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		// Each PartKind in this file is registered once per template.
		tableStyle.bfgr(PartKind.UnselectedItemWithData, style);

		style = new CellFormat7(workbook);
		color = Color.FromArgb(255, 130, 130, 130);
		style.bmjm(0, ColorModel.Rgb, color.ToArgb(), 0.0);
		gradient = new GradientFill
		{
			badl = 90,
			badm = new double[2],
			badn = new CellColor[2]
		};
		gradient.badm[0] = 0.0;
		// From here on, the colors are set with anii after the constructor, not passed to it.
		startColor = new CellColor(false);
		color = Color.FromArgb(255, 242, 244, 246);
		startColor.anii(ColorModel.Rgb, color.ToArgb());
		gradient.badn[0] = startColor;
		gradient.badm[1] = 1.0;
		endColor = new CellColor(false);
		color = Color.FromArgb(255, 254, 254, 254);
		endColor.anii(ColorModel.Rgb, color.ToArgb());
		gradient.badn[1] = endColor;
		GradientFill.ApplyTo(gradient, style);
		color = Color.FromArgb(255, 224, 224, 224);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		// The no-data part uses lighter gradient stops (242→254) and a lighter border (224) than
		// the with-data part (232→248, 204).
		tableStyle.bfgr(PartKind.UnselectedItemWithNoData, style);

		// The selected parts switch to blue gradients. The with-data part runs from (163, 187,
		// 223) to (202, 222, 246) with a border of 153.
		style = new CellFormat7(workbook);
		color = Color.FromArgb(255, 0, 0, 0);
		style.bmjm(0, ColorModel.Rgb, color.ToArgb(), 0.0);
		gradient = new GradientFill
		{
			badl = 90,
			badm = new double[2],
			badn = new CellColor[2]
		};
		gradient.badm[0] = 0.0;
		startColor = new CellColor(false);
		color = Color.FromArgb(255, 163, 187, 223);
		startColor.anii(ColorModel.Rgb, color.ToArgb());
		gradient.badn[0] = startColor;
		gradient.badm[1] = 1.0;
		endColor = new CellColor(false);
		color = Color.FromArgb(255, 202, 222, 246);
		endColor.anii(ColorModel.Rgb, color.ToArgb());
		gradient.badn[1] = endColor;
		GradientFill.ApplyTo(gradient, style);
		color = Color.FromArgb(255, 153, 153, 153);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		tableStyle.bfgr(PartKind.SelectedItemWithData, style);

		// Selected with no data uses paler blues (209→233 red channel) and the 204 border of the
		// unselected with-data part.
		style = new CellFormat7(workbook);
		color = Color.FromArgb(255, 130, 130, 130);
		style.bmjm(0, ColorModel.Rgb, color.ToArgb(), 0.0);
		gradient = new GradientFill
		{
			badl = 90,
			badm = new double[2],
			badn = new CellColor[2]
		};
		gradient.badm[0] = 0.0;
		startColor = new CellColor(false);
		color = Color.FromArgb(255, 209, 224, 245);
		startColor.anii(ColorModel.Rgb, color.ToArgb());
		gradient.badn[0] = startColor;
		gradient.badm[1] = 1.0;
		endColor = new CellColor(false);
		color = Color.FromArgb(255, 233, 242, 251);
		endColor.anii(ColorModel.Rgb, color.ToArgb());
		gradient.badn[1] = endColor;
		GradientFill.ApplyTo(gradient, style);
		color = Color.FromArgb(255, 204, 204, 204);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		tableStyle.bfgr(PartKind.SelectedItemWithNoData, style);

		// One gradient instance is built here and passed to ApplyTo for all four hovered parts
		// below, so editing its fields before those calls changes all four together.
		gradient = new GradientFill
		{
			badl = 90,
			badm = new double[2],
			badn = new CellColor[2]
		};
		gradient.badm[0] = 0.0;
		startColor = new CellColor(false);
		color = Color.FromArgb(255, 248, 225, 98);
		startColor.anii(ColorModel.Rgb, color.ToArgb());
		gradient.badn[0] = startColor;
		gradient.badm[1] = 1.0;
		endColor = new CellColor(false);
		color = Color.FromArgb(255, 252, 247, 224);
		endColor.anii(ColorModel.Rgb, color.ToArgb());
		gradient.badn[1] = endColor;

		// The four hovered blocks are identical except for the PartKind passed to bfgr: theme
		// color 1 for bmjm(0, …), the shared yellow gradient, and 153-gray borders.
		style = new CellFormat7(workbook);
		style.bmjm(0, ColorModel.Theme, 1, 0.0);
		GradientFill.ApplyTo(gradient, style);
		color = Color.FromArgb(255, 153, 153, 153);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		tableStyle.bfgr(PartKind.HoveredUnselectedItemWithData, style);

		style = new CellFormat7(workbook);
		style.bmjm(0, ColorModel.Theme, 1, 0.0);
		GradientFill.ApplyTo(gradient, style);
		color = Color.FromArgb(255, 153, 153, 153);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		tableStyle.bfgr(PartKind.HoveredSelectedItemWithData, style);

		style = new CellFormat7(workbook);
		style.bmjm(0, ColorModel.Theme, 1, 0.0);
		GradientFill.ApplyTo(gradient, style);
		color = Color.FromArgb(255, 153, 153, 153);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		tableStyle.bfgr(PartKind.HoveredUnselectedItemWithNoData, style);

		style = new CellFormat7(workbook);
		style.bmjm(0, ColorModel.Theme, 1, 0.0);
		GradientFill.ApplyTo(gradient, style);
		color = Color.FromArgb(255, 153, 153, 153);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		// The last hovered part completes the ten parts; the Block is returned with no further
		// changes.
		tableStyle.bfgr(PartKind.HoveredSelectedItemWithNoData, style);
		return tableStyle;
	}

	/// <summary>
	/// Same structure and the same ten parts as BuildBodyTemplate, under a different StringPool
	/// name and with theme-based colors for the whole table, header and selected parts.
	/// </summary>
	internal static Block BuildSummaryTemplate(Workbook3 workbook)
	{
		Color color;
		Block tableStyle = new Block(workbook.bcyq(), StringPool.Lookup(-188040296), workbook.bcxs());
		CellFormat7 style = new CellFormat7(workbook);
		style.bmjm(0, ColorModel.Theme, 1, 0.0);
		style.bmjm(Color.White);
		// Where BuildBodyTemplate passes RGB (79, 129, 189), theme index 4 is used here with the
		// final argument 0.0.
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.0);
		tableStyle.bfgr(Context3.WholeTable, 1, style);

		style = new CellFormat7(workbook);
		// As in the body template, only the header format sets tip(true).
		style.bmkp().tip(true);
		style.bmjm(0, ColorModel.Theme, 1, 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.0);
		tableStyle.bfgr(Context3.HeaderRow, 1, style);

		// The non-hovered item parts here have no gradient. Each one sets BorderStyle4.Solid and
		// passes one color to bmjm(1, …), bmjm(2, …) and the four border indexes.
		style = new CellFormat7(workbook);
		color = Color.FromArgb(255, 0, 0, 0);
		style.bmjm(0, ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(BorderStyle4.Solid);
		color = Color.FromArgb(255, 192, 192, 192);
		// The single color (192, 192, 192) goes to indexes 1 and 2 and to all four border calls,
		// so all six calls share it.
		style.bmjm(1, ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(2, ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		tableStyle.bfgr(PartKind.UnselectedItemWithData, style);

		// The no-data variant uses a gray (149) for bmjm(0, …) and a lighter (223) color for the
		// rest.
		style = new CellFormat7(workbook);
		color = Color.FromArgb(255, 149, 149, 149);
		style.bmjm(0, ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(BorderStyle4.Solid);
		color = Color.FromArgb(255, 223, 223, 223);
		style.bmjm(1, ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(2, ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		tableStyle.bfgr(PartKind.UnselectedItemWithNoData, style);

		// Selected with data uses theme entries only: index 0 for the first call and index 4 for
		// the others, all with final argument 0.0.
		style = new CellFormat7(workbook);
		style.bmjm(0, ColorModel.Theme, 0, 0.0);
		style.bmjm(BorderStyle4.Solid);
		style.bmjm(1, ColorModel.Theme, 4, 0.0);
		style.bmjm(2, ColorModel.Theme, 4, 0.0);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.0);
		tableStyle.bfgr(PartKind.SelectedItemWithData, style);

		style = new CellFormat7(workbook);
		// The only calls in this file whose final argument is nonzero: a negative value on the
		// first call and one shared positive value on the six calls after BorderStyle4.Solid, all
		// on theme index 4.
		style.bmjm(0, ColorModel.Theme, 4, -0.249977111117893);
		style.bmjm(BorderStyle4.Solid);
		style.bmjm(1, ColorModel.Theme, 4, 0.5999938962981048);
		style.bmjm(2, ColorModel.Theme, 4, 0.5999938962981048);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.5999938962981048);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.5999938962981048);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.5999938962981048);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.5999938962981048);
		tableStyle.bfgr(PartKind.SelectedItemWithNoData, style);

		// The hovered gradient uses the same two stops as BuildBodyTemplate's, (248, 225, 98) to
		// (252, 247, 224). It is built once and shared by the four hovered parts below.
		GradientFill gradient = new GradientFill
		{
			badl = 90,
			badm = new double[2],
			badn = new CellColor[2]
		};
		gradient.badm[0] = 0.0;
		CellColor startColor = new CellColor(false);
		color = Color.FromArgb(255, 248, 225, 98);
		startColor.anii(ColorModel.Rgb, color.ToArgb());
		gradient.badn[0] = startColor;
		gradient.badm[1] = 1.0;
		CellColor endColor = new CellColor(false);
		color = Color.FromArgb(255, 252, 247, 224);
		endColor.anii(ColorModel.Rgb, color.ToArgb());
		gradient.badn[1] = endColor;

		// Unlike the body template, whose hovered parts use theme color 1 for bmjm(0, …), these
		// pass RGB black; the gradient and the 153 borders are the same.
		style = new CellFormat7(workbook);
		color = Color.FromArgb(255, 0, 0, 0);
		style.bmjm(0, ColorModel.Rgb, color.ToArgb(), 0.0);
		GradientFill.ApplyTo(gradient, style);
		color = Color.FromArgb(255, 153, 153, 153);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		tableStyle.bfgr(PartKind.HoveredUnselectedItemWithData, style);

		style = new CellFormat7(workbook);
		color = Color.FromArgb(255, 0, 0, 0);
		style.bmjm(0, ColorModel.Rgb, color.ToArgb(), 0.0);
		GradientFill.ApplyTo(gradient, style);
		color = Color.FromArgb(255, 153, 153, 153);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		tableStyle.bfgr(PartKind.HoveredSelectedItemWithData, style);

		style = new CellFormat7(workbook);
		color = Color.FromArgb(255, 0, 0, 0);
		style.bmjm(0, ColorModel.Rgb, color.ToArgb(), 0.0);
		GradientFill.ApplyTo(gradient, style);
		color = Color.FromArgb(255, 153, 153, 153);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		tableStyle.bfgr(PartKind.HoveredUnselectedItemWithNoData, style);

		style = new CellFormat7(workbook);
		color = Color.FromArgb(255, 0, 0, 0);
		style.bmjm(0, ColorModel.Rgb, color.ToArgb(), 0.0);
		GradientFill.ApplyTo(gradient, style);
		color = Color.FromArgb(255, 153, 153, 153);
		style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, color.ToArgb(), 0.0);
		tableStyle.bfgr(PartKind.HoveredSelectedItemWithNoData, style);
		// Returns the completed template; the caller decides how it is stored or attached to the
		// workbook.
		return tableStyle;
	}
}
