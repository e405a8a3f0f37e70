/// <summary>
/// Builds named CellStyle3 objects, each from eleven CellFormat7 entries that receive
/// theme-coloured fills, borders and text settings through three private helpers. BuildVariant5 to
/// BuildVariant9 share BuildAccentVariant and differ only in the accent theme index and the
/// StringPool key for the style name. BuildVariant4 uses its own layout with theme 4 hard-coded. In
/// both layouts the array is filled from slot 0 upward, then read from slot 10 downward when
/// contexts are registered, so slot 0 always goes to WHOLE_TABLE_STYLE.
/// </summary>
internal sealed class PivotStyleFactory
{
	internal static CellStyle3 BuildVariant5(Workbook3 sheet)
	{
		// The accent index is used as the theme number wherever BuildAccentVariant passes it on;
		// for example, it becomes the theme colour of the fills and borders built here.
		return BuildAccentVariant(sheet, 5, -188062753);
	}

	internal static CellStyle3 BuildVariant6(Workbook3 sheet)
	{
		return BuildAccentVariant(sheet, 6, -188062793);
	}

	internal static CellStyle3 BuildVariant7(Workbook3 sheet)
	{
		return BuildAccentVariant(sheet, 7, -188062833);
	}

	internal static CellStyle3 BuildVariant4(Workbook3 sheet)
	{
		// The counter must reach exactly 11. Adding a format without enlarging the array throws
		// IndexOutOfRangeException. Removing one leaves a null slot that is still passed to
		// AddStep.
		CellFormat7[] stylesExt = new CellFormat7[11];
		int counter = 0;

		CellFormat7 style = new CellFormat7(sheet);
		stylesExt[counter++] = style;
		SetBorder(style, 5, 4, 0d);
		SetBorder(style, 0, 4, 0d);

		style = new CellFormat7(sheet);
		stylesExt[counter++] = style;
		SetBorder(style, 5, 4, 0d);
		SetBorder(style, 0, 4, 0d);

		style = new CellFormat7(sheet);
		stylesExt[counter++] = style;
		style.bmjm(0, ColorModel.THEME, 4, 0d);

		style = new CellFormat7(sheet);
		stylesExt[counter++] = style;
		SetBoldText(style);

		style = new CellFormat7(sheet);
		stylesExt[counter++] = style;
		style.bmjm(0, ColorModel.THEME, 4, 0d);

		style = new CellFormat7(sheet);
		stylesExt[counter++] = style;
		SetBoldText(style);

		style = new CellFormat7(sheet);
		stylesExt[counter++] = style;
		SetSolidFill(style, 4, 0.7999816888943144);
		SetBorder(style, 3, 4, 0.5999938962981048);
		SetBorder(style, 4, 4, 0.5999938962981048);
		SetBorder(style, 5, 4, 0.5999938962981048);
		SetBorder(style, 0, 4, 0.5999938962981048);
		SetBorder(style, 8, 4, 0.5999938962981048);
		SetBorder(style, 7, 4, 0.5999938962981048);

		style = new CellFormat7(sheet);
		stylesExt[counter++] = style;
		SetSolidFill(style, 4, 0.7999816888943144);
		SetBorder(style, 5, 4, 0.5999938962981048);
		SetBorder(style, 0, 4, 0.5999938962981048);

		// SetSolidFill writes only colour slots 1 and 2, so it leaves the slot-0 colour that
		// SetBoldText set just before unchanged.
		style = new CellFormat7(sheet);
		stylesExt[counter++] = style;
		SetBoldText(style);
		SetSolidFill(style, 0, 0d);
		SetBorder(style, 5, 4, 0d);
		SetBorder(style, 0, 4, 0d);

		style = new CellFormat7(sheet);
		stylesExt[counter++] = style;
		SetBoldText(style);
		SetBorder(style, 5, 4, 0d);
		SetBorder(style, 0, 4, 0d);

		// This sets the same slot-0 colour as SetBoldText, but without setting the bmkp flag.
		style = new CellFormat7(sheet);
		stylesExt[counter++] = style;
		style.bmjm(0, ColorModel.THEME, 1, 0d);
		SetBorder(style, 7, 4, 0.7999816888943144);

		CellStyle3 result = new CellStyle3(sheet.bcyq(), StringPool.Lookup(-188063681));
		// Slots are registered in reverse order of creation: slot 10, made last, goes to
		// DEFAULT_STYLE. Unlike BuildAccentVariant, this layout registers DEFAULT_STYLE and no
		// FIRST_ROW_STRIPE_STYLE.
		result.AddStep(Context3.DEFAULT_STYLE, 1, stylesExt[10]);
		result.AddStep(Context3.HEADER_STYLE, 1, stylesExt[9]);
		result.AddStep(Context3.TOTAL_ROW_STYLE, 1, stylesExt[8]);
		result.AddStep(Context3.FIRST_COLUMN_STYLE, 1, stylesExt[7]);
		result.AddStep(Context3.LAST_COLUMN_STYLE, 1, stylesExt[6]);
		result.AddStep(Context3.SECOND_ROW_STRIPE_STYLE, 1, stylesExt[5]);
		result.AddStep(Context3.FIRST_COLUMN_STRIPE_STYLE, 1, stylesExt[4]);
		result.AddStep(Context3.SECOND_COLUMN_STRIPE_STYLE, 1, stylesExt[3]);
		result.AddStep(Context3.FIRST_HEADER_CELL_STYLE, 1, stylesExt[2]);
		result.AddStep(Context3.FIRST_ROW_STYLE, 1, stylesExt[1]);
		result.AddStep(Context3.WHOLE_TABLE_STYLE, 1, stylesExt[0]);
		return result;
	}

	internal static CellStyle3 BuildVariant8(Workbook3 sheet)
	{
		return BuildAccentVariant(sheet, 8, -188063129);
	}

	internal static CellStyle3 BuildVariant9(Workbook3 sheet)
	{
		return BuildAccentVariant(sheet, 9, -188063105);
	}

	/// <summary>
	/// accent is passed as the theme index to every accent-coloured helper call. Formats that pass
	/// 0 as the theme come out the same for every accent.
	/// </summary>
	private static CellStyle3 BuildAccentVariant(Workbook3 sheet, int accent, int nameKey)
	{
		// As in BuildVariant4, exactly eleven formats must be created before the array is read
		// back.
		CellFormat7[] stylesExt = new CellFormat7[11];
		int counter = 0;

		CellFormat7 style = new CellFormat7(sheet);
		stylesExt[counter++] = style;
		SetSolidFill(style, accent, 0.7999816888943144);
		SetBorder(style, 0, accent, 0.3999755851924192);

		style = new CellFormat7(sheet);
		stylesExt[counter++] = style;
		SetSolidFill(style, accent, 0.7999816888943144);
		SetBorder(style, 0, accent, 0.3999755851924192);

		style = new CellFormat7(sheet);
		stylesExt[counter++] = style;
		SetBoldText(style);

		style = new CellFormat7(sheet);
		stylesExt[counter++] = style;
		SetBoldText(style);
		SetBorder(style, 0, accent, 0.3999755851924192);

		style = new CellFormat7(sheet);
		stylesExt[counter++] = style;
		SetBoldText(style);

		style = new CellFormat7(sheet);
		stylesExt[counter++] = style;
		SetBoldText(style);
		SetBorder(style, 5, accent, 0d);
		SetBorder(style, 0, accent, 0d);

		// The three theme-0 fill formats in slots 6 to 8 are the same for all accents. Only slot 7
		// also gets edges 3 and 4.
		style = new CellFormat7(sheet);
		stylesExt[counter++] = style;
		SetSolidFill(style, 0, -0.1499984740745262);

		style = new CellFormat7(sheet);
		stylesExt[counter++] = style;
		SetSolidFill(style, 0, -0.1499984740745262);
		SetBorder(style, 3, 0, -0.249977111117893);
		SetBorder(style, 4, 0, -0.249977111117893);

		style = new CellFormat7(sheet);
		stylesExt[counter++] = style;
		SetSolidFill(style, 0, -0.1499984740745262);

		style = new CellFormat7(sheet);
		stylesExt[counter++] = style;
		SetBoldText(style);
		SetSolidFill(style, accent, 0.7999816888943144);
		SetBorder(style, 5, accent, 0.3999755851924192);

		style = new CellFormat7(sheet);
		stylesExt[counter++] = style;
		SetBoldText(style);
		SetSolidFill(style, accent, 0.7999816888943144);
		SetBorder(style, 0, accent, 0.3999755851924192);

		CellStyle3 result = new CellStyle3(sheet.bcyq(), StringPool.Lookup(nameKey));
		// The first context registered here is HEADER_STYLE with slot 10, not DEFAULT_STYLE. Each
		// context from FIRST_ROW_STRIPE_STYLE onward takes the next lower slot.
		result.AddStep(Context3.HEADER_STYLE, 1, stylesExt[10]);
		result.AddStep(Context3.TOTAL_ROW_STYLE, 1, stylesExt[9]);
		result.AddStep(Context3.FIRST_COLUMN_STYLE, 1, stylesExt[8]);
		result.AddStep(Context3.LAST_COLUMN_STYLE, 1, stylesExt[7]);
		result.AddStep(Context3.FIRST_ROW_STRIPE_STYLE, 1, stylesExt[6]);
		result.AddStep(Context3.SECOND_ROW_STRIPE_STYLE, 1, stylesExt[5]);
		result.AddStep(Context3.FIRST_COLUMN_STRIPE_STYLE, 1, stylesExt[4]);
		result.AddStep(Context3.SECOND_COLUMN_STRIPE_STYLE, 1, stylesExt[3]);
		result.AddStep(Context3.FIRST_HEADER_CELL_STYLE, 1, stylesExt[2]);
		result.AddStep(Context3.FIRST_ROW_STYLE, 1, stylesExt[1]);
		result.AddStep(Context3.WHOLE_TABLE_STYLE, 1, stylesExt[0]);
		return result;
	}

	/// <summary>
	/// The fill pattern is set to SOLID first, and then colour slots 1 and 2 receive the same theme
	/// and tint. So a call such as SetSolidFill(style, 6, t) puts theme 6 with tint t in both
	/// slots.
	/// </summary>
	private static void SetSolidFill(CellFormat7 style, int theme, double tint)
	{
		style.bmjm(BorderStyle4.SOLID);
		style.bmjm(1, ColorModel.THEME, theme, tint);
		style.bmjm(2, ColorModel.THEME, theme, tint);
	}

	/// <summary>
	/// This sets the flag on the object that bmkp returns and sets the slot-0 colour to theme 1
	/// with tint 0.
	/// </summary>
	private static void SetBoldText(CellFormat7 style)
	{
		style.bmkp().tip(true);
		style.bmjm(0, ColorModel.THEME, 1, 0d);
	}

	/// <summary>
	/// The edge number is passed straight to bmjm. Every border shares the line style that
	/// StringPool returns for one fixed key, and only the edge, theme and tint change between
	/// calls.
	/// </summary>
	private static void SetBorder(CellFormat7 style, int edge, int theme, double tint)
	{
		style.bmjm(edge, StringPool.Lookup(-187867528), ColorModel.THEME, theme, tint);
	}
}
