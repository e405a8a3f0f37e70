/*
 * Builds table styles, one per static method, whose formats are tied to table areas such as the
 * header row, total row, subtotal rows and stripes. Each method fills a fixed-size array of
 * CellFormat7 objects in order and sets border, colour, fill-pattern and bold settings on each. It
 * then creates a CellStyle3 from workbook.GetStyles() and a name taken from StringPool, binds
 * formats to contexts through AddStep, and returns the style. No state is kept between calls, so
 * every call builds new format and style objects. BuildStageThree, Four and Five run the same
 * steps and differ only in their theme index and name key.
 */
using System.Drawing;

internal sealed class PivotStyleFactory
{
	/// <summary>
	/// Builds a style from two grey-bordered formats. Unlike the other methods it uses RGB colours
	/// rather than theme colours, and it binds formats in build order: formats[0] goes to most
	/// contexts and formats[1] to the header and total rows.
	/// </summary>
	internal static CellStyle3 BuildStageOne(Workbook3 workbook)
	{
		// The array length must match the number of `new CellFormat7` blocks below. A larger array
		// leaves trailing null slots, and a smaller one makes formats[index++] throw
		// IndexOutOfRangeException.
		CellFormat7[] formats = new CellFormat7[2];
		// index is post-incremented after each store, so the first format lands in slot 0 and the
		// second in slot 1; the AddStep calls read these slots directly.
		int index = 0;

		CellFormat7 format = new CellFormat7(workbook);
		formats[index++] = format;
		// Color.FromArgb(0, 171, 171, 171).ToArgb() packs alpha 0 and equal red, green and blue of
		// 171 into one int: 0x00ABABAB, which is 11250603. Every border in this method passes that
		// same value with a tint of 0.0.
		format.SetBorder(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(0, 171, 171, 171).ToArgb(), 0.0);
		format.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(0, 171, 171, 171).ToArgb(), 0.0);
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(0, 171, 171, 171).ToArgb(), 0.0);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(0, 171, 171, 171).ToArgb(), 0.0);

		// The second format repeats the first one's four border calls and adds a fifth on side
		// index 7, so it is the first format plus that extra border.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(3, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(0, 171, 171, 171).ToArgb(), 0.0);
		format.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(0, 171, 171, 171).ToArgb(), 0.0);
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(0, 171, 171, 171).ToArgb(), 0.0);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(0, 171, 171, 171).ToArgb(), 0.0);
		format.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Rgb, Color.FromArgb(0, 171, 171, 171).ToArgb(), 0.0);

		// The style is created from the workbook's style collection and a pooled name. Each
		// AddStep below attaches one format to one context, and every call in this file passes 1
		// as the middle argument.
		CellStyle3 style = new CellStyle3(workbook.GetStyles(), StringPool.Lookup(-187702067));
		// formats[0] is passed to eighteen of the twenty steps and formats[1] only to HeaderRow
		// and TotalRow. The same CellFormat7 instance is handed to several steps rather than one
		// instance per context.
		style.AddStep(Context3.WholeTable, 1, formats[0]);
		style.AddStep(Context3.HeaderRow, 1, formats[1]);
		style.AddStep(Context3.TotalRow, 1, formats[1]);
		style.AddStep(Context3.FirstSubtotalRow, 1, formats[0]);
		style.AddStep(Context3.GrandTotalColumn, 1, formats[0]);
		style.AddStep(Context3.FirstTotalCell, 1, formats[0]);
		style.AddStep(Context3.LastTotalCell, 1, formats[0]);
		style.AddStep(Context3.PageFieldLabels, 1, formats[0]);
		style.AddStep(Context3.PageFieldValues, 1, formats[0]);
		style.AddStep(Context3.SecondColumnSubheading, 1, formats[0]);
		style.AddStep(Context3.SecondRowStripe, 1, formats[0]);
		style.AddStep(Context3.SecondRowSubheading, 1, formats[0]);
		style.AddStep(Context3.SecondSubtotalColumn, 1, formats[0]);
		style.AddStep(Context3.SecondSubtotalRow, 1, formats[0]);
		style.AddStep(Context3.ThirdColumnSubheading, 1, formats[0]);
		style.AddStep(Context3.ThirdRowSubheading, 1, formats[0]);
		style.AddStep(Context3.ThirdSubtotalColumn, 1, formats[0]);
		style.AddStep(Context3.ThirdSubtotalRow, 1, formats[0]);
		style.AddStep(Context3.FirstColumnStripe, 1, formats[0]);
		style.AddStep(Context3.BlankRow, 1, formats[0]);
		return style;
	}

	/// <summary>
	/// Builds a ten-format style from theme colours only. Formats are built in slot order 0 to 9
	/// but bound in reverse: the last one built (slot 9) goes to WholeTable and slot 0 goes to
	/// TotalRow. When editing a format, check which AddStep reads its slot.
	/// </summary>
	internal static CellStyle3 BuildStageTwo(Workbook3 workbook)
	{
		CellFormat7[] formats = new CellFormat7[10];
		int index = 0;

		// Slot 0, bound to TotalRow, sets colour slot 0 from theme 0 and a solid pattern. It sets
		// colour slots 1 and 2 from theme 1 with tint 0.499984740745262, and adds a border on side
		// index 7 with that same theme and tint.
		CellFormat7 format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetColor(0, ColorModel.Theme, 0, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 1, 0.499984740745262);
		format.SetColor(2, ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Theme, 1, 0.499984740745262);

		// Slot 1, bound to HeaderRow, is slot 0 plus bold, so these two steps differ only in font
		// weight.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 0, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 1, 0.499984740745262);
		format.SetColor(2, ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Theme, 1, 0.499984740745262);

		// Slot 2, bound to ThirdSubtotalColumn, sets only bold and colour slot 0 from theme 1,
		// with no fill or border.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);

		// Slot 3, bound to ThirdRowSubheading, is bold with a solid fill from theme 0 at tint
		// -0.1499984740745262. It adds borders on side indices 5 and 0 from theme 0 at tint
		// -0.3499862666707358.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		// Throughout this file, SetPattern(BorderStyle4.Solid) is called in every format that sets
		// colour slots 1 and 2, and those two slots always receive the same theme and tint.
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 0, -0.1499984740745262);
		format.SetColor(2, ColorModel.Theme, 0, -0.1499984740745262);
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.3499862666707358);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.3499862666707358);

		// Slot 4, bound to SecondColumnSubheading, keeps only slot 3's bold text colour and its
		// side-0 border, without fill.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.3499862666707358);

		// Slot 5, bound to FirstHeaderCell, has borders on side indices 3 and 4 only.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(3, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.1499984740745262);
		format.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.1499984740745262);

		// Slot 6, bound to FirstRowSubheading, is a solid fill from theme 0 at tint
		// -0.3499862666707358 with no font or border change.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 0, -0.3499862666707358);
		format.SetColor(2, ColorModel.Theme, 0, -0.3499862666707358);

		// Slot 7, bound to BlankRow, equals slot 1 without its side-7 border.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 0, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 1, 0.499984740745262);
		format.SetColor(2, ColorModel.Theme, 1, 0.499984740745262);

		// Slot 8, bound to GrandTotalColumn, is slot 7 plus a side-0 border from theme 0 at tint
		// 0.0 and the same side-7 border as slots 0 and 1.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 0, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 1, 0.499984740745262);
		format.SetColor(2, ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0.0);
		format.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Theme, 1, 0.499984740745262);

		// Slot 9, bound to WholeTable, sets colour slot 0 from theme 1 and a solid fill from theme
		// 0 at tint -0.249977111117893. It adds a side-7 border from theme 0 at tint
		// -0.1499984740745262.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 0, -0.249977111117893);
		format.SetColor(2, ColorModel.Theme, 0, -0.249977111117893);
		format.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.1499984740745262);

		// Steps are added from slot 9 down to slot 0, so the nth call (counting from 0) reads slot
		// 9 minus n. A format added above must be given a slot that keeps this mapping intact.
		CellStyle3 style = new CellStyle3(workbook.GetStyles(), StringPool.Lookup(-188061720));
		style.AddStep(Context3.WholeTable, 1, formats[9]);
		style.AddStep(Context3.GrandTotalColumn, 1, formats[8]);
		style.AddStep(Context3.BlankRow, 1, formats[7]);
		style.AddStep(Context3.FirstRowSubheading, 1, formats[6]);
		style.AddStep(Context3.FirstHeaderCell, 1, formats[5]);
		style.AddStep(Context3.SecondColumnSubheading, 1, formats[4]);
		style.AddStep(Context3.ThirdRowSubheading, 1, formats[3]);
		style.AddStep(Context3.ThirdSubtotalColumn, 1, formats[2]);
		style.AddStep(Context3.HeaderRow, 1, formats[1]);
		style.AddStep(Context3.TotalRow, 1, formats[0]);
		return style;
	}

	/// <summary>
	/// Builds a thirteen-format style coloured from theme 5, bound in reverse slot order like
	/// BuildStageTwo: slot 12 goes to WholeTable and slot 0 to TotalRow. BuildStageFour and
	/// BuildStageFive repeat every call here with theme 5 replaced by 6 and 7, and a change made
	/// here is not carried into them.
	/// </summary>
	internal static CellStyle3 BuildStageThree(Workbook3 workbook)
	{
		CellFormat7[] formats = new CellFormat7[13];
		int index = 0;

		// Slots 0 and 1, bound to TotalRow and HeaderRow, both use the pooled string from key
		// -187867351 with theme 1 at tint 0.499984740745262. Slot 0 borders sides 4, 5 and 0; slot
		// 1 borders sides 3, 5 and 0.
		CellFormat7 format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(4, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(5, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(0, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(3, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(5, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(0, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);

		// Slot 2, bound to ThirdSubtotalColumn, is bold text with colour slot 0 from theme 1 and
		// nothing else.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);

		// Slot 3, bound to ThirdRowSubheading, adds a solid theme-5 fill at tint
		// 0.5999938962981048 and a side-0 border from theme 5 at tint 0.7999816888943144.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 5, 0.5999938962981048);
		format.SetColor(2, ColorModel.Theme, 5, 0.5999938962981048);
		format.SetBorder(0, StringPool.Lookup(-187867351), ColorModel.Theme, 5, 0.7999816888943144);

		// Slots 4 and 5, bound to ThirdColumnSubheading and SecondSubtotalRow, are built by
		// identical calls but remain separate objects, so changing one leaves the other as it is.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(5, StringPool.Lookup(-187867351), ColorModel.Theme, 5, 0.7999816888943144);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(5, StringPool.Lookup(-187867351), ColorModel.Theme, 5, 0.7999816888943144);

		// Slot 6, bound to SecondColumnSubheading, is slot 3 without its side-0 border.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 5, 0.5999938962981048);
		format.SetColor(2, ColorModel.Theme, 5, 0.5999938962981048);

		// Slots 7 and 8, bound to FirstHeaderCell and FirstColumn, switch to the other pooled
		// string, key -187867528, for their side-3 and side-4 borders at theme-5 tint
		// 0.3999755851924192. The two are identical but separate.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(3, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.3999755851924192);
		format.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.3999755851924192);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(3, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.3999755851924192);
		format.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.3999755851924192);

		// Slot 9, bound to FirstRowSubheading, borders sides 5 and 0 with key -187867528 at
		// theme-5 tint 0.5999938962981048.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.5999938962981048);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.5999938962981048);

		// Slots 10 and 11, bound to BlankRow and GrandTotalColumn, are identical: bold, colour
		// slot 0 from theme 0, and a solid fill from theme 1 at tint 0.249977111117893.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 0, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 1, 0.249977111117893);
		format.SetColor(2, ColorModel.Theme, 1, 0.249977111117893);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 0, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 1, 0.249977111117893);
		format.SetColor(2, ColorModel.Theme, 1, 0.249977111117893);

		// Slot 12, bound to WholeTable, fills from theme 5 at tint 0.7999816888943144. It borders
		// side indices 3, 4, 5 and 0 with theme 1 at tint 0.499984740745262, matching the borders
		// of slots 0 and 1.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 5, 0.7999816888943144);
		format.SetColor(2, ColorModel.Theme, 5, 0.7999816888943144);
		format.SetBorder(3, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(4, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(5, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(0, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);

		// Thirteen steps read slots 12 down to 0 in order, so the nth call (counting from 0) reads
		// slot 12 minus n. FirstColumn, SecondSubtotalRow and ThirdColumnSubheading appear here
		// but not in BuildStageTwo.
		CellStyle3 style = new CellStyle3(workbook.GetStyles(), StringPool.Lookup(-188062154));
		style.AddStep(Context3.WholeTable, 1, formats[12]);
		style.AddStep(Context3.GrandTotalColumn, 1, formats[11]);
		style.AddStep(Context3.BlankRow, 1, formats[10]);
		style.AddStep(Context3.FirstRowSubheading, 1, formats[9]);
		style.AddStep(Context3.FirstColumn, 1, formats[8]);
		style.AddStep(Context3.FirstHeaderCell, 1, formats[7]);
		style.AddStep(Context3.SecondColumnSubheading, 1, formats[6]);
		style.AddStep(Context3.SecondSubtotalRow, 1, formats[5]);
		style.AddStep(Context3.ThirdColumnSubheading, 1, formats[4]);
		style.AddStep(Context3.ThirdRowSubheading, 1, formats[3]);
		style.AddStep(Context3.ThirdSubtotalColumn, 1, formats[2]);
		style.AddStep(Context3.HeaderRow, 1, formats[1]);
		style.AddStep(Context3.TotalRow, 1, formats[0]);
		return style;
	}

	/// <summary>
	/// Uses the same steps, slots and contexts as BuildStageThree, with every theme-5 colour and
	/// border replaced by theme 6 and a different name key. The theme-0 and theme-1 values are
	/// unchanged.
	/// </summary>
	internal static CellStyle3 BuildStageFour(Workbook3 workbook)
	{
		CellFormat7[] formats = new CellFormat7[13];
		int index = 0;

		CellFormat7 format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(4, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(5, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(0, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(3, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(5, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(0, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		// Theme 6 here stands where BuildStageThree uses 5. The tints, 0.5999938962981048 for the
		// fill and 0.7999816888943144 for the border, match that method exactly.
		format.SetColor(1, ColorModel.Theme, 6, 0.5999938962981048);
		format.SetColor(2, ColorModel.Theme, 6, 0.5999938962981048);
		format.SetBorder(0, StringPool.Lookup(-187867351), ColorModel.Theme, 6, 0.7999816888943144);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(5, StringPool.Lookup(-187867351), ColorModel.Theme, 6, 0.7999816888943144);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(5, StringPool.Lookup(-187867351), ColorModel.Theme, 6, 0.7999816888943144);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 6, 0.5999938962981048);
		format.SetColor(2, ColorModel.Theme, 6, 0.5999938962981048);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		// As in BuildStageThree, slots 7 to 9 use key -187867528 while the other bordered slots
		// use -187867351. Keeping these keys aligned across the three methods keeps the styles
		// alike apart from theme.
		format.SetBorder(3, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.3999755851924192);
		format.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.3999755851924192);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(3, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.3999755851924192);
		format.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.3999755851924192);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.5999938962981048);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.5999938962981048);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 0, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 1, 0.249977111117893);
		format.SetColor(2, ColorModel.Theme, 1, 0.249977111117893);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 0, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 1, 0.249977111117893);
		format.SetColor(2, ColorModel.Theme, 1, 0.249977111117893);

		// Slot 12 is the WholeTable format; its fill follows theme 6 while its four borders stay
		// on theme 1.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 6, 0.7999816888943144);
		format.SetColor(2, ColorModel.Theme, 6, 0.7999816888943144);
		format.SetBorder(3, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(4, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(5, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(0, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);

		// The name key differs from those in BuildStageThree and BuildStageFive, but the AddStep
		// list that follows is identical to theirs line for line.
		CellStyle3 style = new CellStyle3(workbook.GetStyles(), StringPool.Lookup(-188062193));
		style.AddStep(Context3.WholeTable, 1, formats[12]);
		style.AddStep(Context3.GrandTotalColumn, 1, formats[11]);
		style.AddStep(Context3.BlankRow, 1, formats[10]);
		style.AddStep(Context3.FirstRowSubheading, 1, formats[9]);
		style.AddStep(Context3.FirstColumn, 1, formats[8]);
		style.AddStep(Context3.FirstHeaderCell, 1, formats[7]);
		style.AddStep(Context3.SecondColumnSubheading, 1, formats[6]);
		style.AddStep(Context3.SecondSubtotalRow, 1, formats[5]);
		style.AddStep(Context3.ThirdColumnSubheading, 1, formats[4]);
		style.AddStep(Context3.ThirdRowSubheading, 1, formats[3]);
		style.AddStep(Context3.ThirdSubtotalColumn, 1, formats[2]);
		style.AddStep(Context3.HeaderRow, 1, formats[1]);
		style.AddStep(Context3.TotalRow, 1, formats[0]);
		return style;
	}

	/// <summary>
	/// A third copy of the BuildStageThree layout, using theme 7 wherever that method uses theme 5,
	/// with its own name key and the same thirteen slots in reverse binding order.
	/// </summary>
	internal static CellStyle3 BuildStageFive(Workbook3 workbook)
	{
		CellFormat7[] formats = new CellFormat7[13];
		int index = 0;

		CellFormat7 format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(4, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(5, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(0, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(3, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(5, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(0, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		// Theme 7 replaces 5 here and in slots 4 to 9 and 12. Slots 10 and 11 stay on themes 0 and
		// 1, exactly as in the other two methods.
		format.SetColor(1, ColorModel.Theme, 7, 0.5999938962981048);
		format.SetColor(2, ColorModel.Theme, 7, 0.5999938962981048);
		format.SetBorder(0, StringPool.Lookup(-187867351), ColorModel.Theme, 7, 0.7999816888943144);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(5, StringPool.Lookup(-187867351), ColorModel.Theme, 7, 0.7999816888943144);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(5, StringPool.Lookup(-187867351), ColorModel.Theme, 7, 0.7999816888943144);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 7, 0.5999938962981048);
		format.SetColor(2, ColorModel.Theme, 7, 0.5999938962981048);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(3, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.3999755851924192);
		format.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.3999755851924192);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(3, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.3999755851924192);
		format.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.3999755851924192);

		// Slot 9 uses tint 0.5999938962981048 on its borders, between the 0.3999755851924192 of
		// slots 7 and 8 and the 0.7999816888943144 of slots 3 to 5.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.5999938962981048);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.5999938962981048);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 0, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 1, 0.249977111117893);
		format.SetColor(2, ColorModel.Theme, 1, 0.249977111117893);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 0, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 1, 0.249977111117893);
		format.SetColor(2, ColorModel.Theme, 1, 0.249977111117893);

		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 7, 0.7999816888943144);
		format.SetColor(2, ColorModel.Theme, 7, 0.7999816888943144);
		format.SetBorder(3, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(4, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(5, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(0, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);

		// The returned style is a new CellStyle3 on each call. Nothing in this class caches it, so
		// calling the method twice builds two styles from the same name key.
		CellStyle3 style = new CellStyle3(workbook.GetStyles(), StringPool.Lookup(-188061980));
		// As in the two preceding methods, slot 12 goes to WholeTable and slot 0 to TotalRow.
		// Inserting a context means adding a format, growing the array to match and shifting every
		// slot index in this list.
		style.AddStep(Context3.WholeTable, 1, formats[12]);
		style.AddStep(Context3.GrandTotalColumn, 1, formats[11]);
		style.AddStep(Context3.BlankRow, 1, formats[10]);
		style.AddStep(Context3.FirstRowSubheading, 1, formats[9]);
		style.AddStep(Context3.FirstColumn, 1, formats[8]);
		style.AddStep(Context3.FirstHeaderCell, 1, formats[7]);
		style.AddStep(Context3.SecondColumnSubheading, 1, formats[6]);
		style.AddStep(Context3.SecondSubtotalRow, 1, formats[5]);
		style.AddStep(Context3.ThirdColumnSubheading, 1, formats[4]);
		style.AddStep(Context3.ThirdRowSubheading, 1, formats[3]);
		style.AddStep(Context3.ThirdSubtotalColumn, 1, formats[2]);
		style.AddStep(Context3.HeaderRow, 1, formats[1]);
		style.AddStep(Context3.TotalRow, 1, formats[0]);
		return style;
	}
}
