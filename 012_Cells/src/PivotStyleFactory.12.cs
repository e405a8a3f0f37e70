/// <summary>
/// Builds six named table styles for a workbook, each a CellStyle3 put together from newly created
/// CellFormat7 objects. Every factory method fills a local array through NextFormat, which shares
/// one running index by reference, so formats land in slots in the order they are created. Each
/// format is set up with bold font flags, BorderStyle4 and Apply or SetBorderLine calls. The method
/// then hands each slot to a Context3 element through AddStep, walking the array from the last slot
/// down to slot 0. The methods share no fields, and each call returns a new style whose formats are
/// bound to the workbook passed in.
/// </summary>
internal sealed class PivotStyleFactory
{
	/// <summary>
	/// Creates a format bound to the workbook, stores it in the slot the caller's index points at,
	/// and moves that index on by one. For example, with index 3 the format goes to formats[3] and
	/// the caller's index becomes 4. Calling it more times than the array has slots makes the store
	/// throw IndexOutOfRangeException.
	/// </summary>
	private static CellFormat7 NextFormat(CellFormat7[] formats, ref int index, Workbook3 workbook)
	{
		CellFormat7 format = new CellFormat7(workbook);
		// The post-increment stores at the old index before advancing it, so the first call of a
		// method fills slot 0.
		formats[index++] = format;
		return format;
	}

	/// <summary>
	/// Creates 13 formats in slots 0 to 12, then maps them onto contexts in reverse. The first
	/// block built (slot 0) becomes PageFieldValues, and the last (slot 12) becomes WholeTable.
	/// Moving a block up or down therefore changes which table element it styles.
	/// </summary>
	internal static CellStyle3 CreateWideLayout(Workbook3 workbook)
	{
		// The length must equal both the number of NextFormat calls and the highest slot AddStep
		// reads plus one. Here that is 13 calls and slot 12; adding a block without growing the
		// array throws, and removing one leaves formats[12] null.
		CellFormat7[] formats = new CellFormat7[13];
		int index = 0;

		// Slot 0 goes to PageFieldValues. Slot 1 below receives the same settings, but as a
		// separate object, so editing one does not change the other.
		CellFormat7 format = NextFormat(formats, ref index, workbook);
		format.Apply(5, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.7999816888943144);
		format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.7999816888943144);

		// Slot 1 goes to PageFieldLabels.
		format = NextFormat(formats, ref index, workbook);
		format.Apply(5, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.7999816888943144);
		format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.7999816888943144);

		// Slot 2 goes to SecondColumnSubheading. Throughout this file, any format that calls Apply
		// with 1 or 2 and no pooled string first calls Apply(BorderStyle4.Solid).
		format = NextFormat(formats, ref index, workbook);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 4, 0.7999816888943144);
		format.Apply(2, ColorModel.Theme, 4, 0.7999816888943144);
		format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0d);

		// Slot 3 goes to FirstColumnSubheading. The two calls with first argument 0 use different
		// overloads, one without and one with a pooled string, so both are kept.
		format = NextFormat(formats, ref index, workbook);
		format.Apply(0, ColorModel.Theme, 0, 0d);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 4, 0.3999755851924192);
		format.Apply(2, ColorModel.Theme, 4, 0.3999755851924192);
		format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.7999816888943144);
		format.Apply(7, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.3999755851924192);

		// Slot 4 goes to FirstRowSubheading and receives a single Apply call.
		format = NextFormat(formats, ref index, workbook);
		format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.5999938962981048);

		// Slot 5 goes to FirstSubtotalRow and is bold. Its border calls use theme index 0 with a
		// negative trailing value.
		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0d);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 0, -0.1499984740745262);
		format.Apply(2, ColorModel.Theme, 0, -0.1499984740745262);

		// Slot 6 goes to FirstSubtotalColumn. It matches slot 5 apart from the border arguments,
		// which here use theme index 4.
		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 0, 0d);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 4, 0.3999755851924192);
		format.Apply(2, ColorModel.Theme, 4, 0.3999755851924192);

		// Slot 7 goes to FirstHeaderCell and is only bold with one Apply call.
		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 0, 0d);

		// Slot 8 goes to FirstColumnStripe. It is the only format in this method that uses first
		// arguments 3 and 4.
		format = NextFormat(formats, ref index, workbook);
		format.Apply(3, StringPool.Lookup(-187867528), ColorModel.Theme, 4, -0.249977111117893);
		format.Apply(4, StringPool.Lookup(-187867528), ColorModel.Theme, 4, -0.249977111117893);

		// Slot 9 goes to FirstRowStripe and sets first arguments 5, 0 and 7, all with the same
		// theme values.
		format = NextFormat(formats, ref index, workbook);
		format.Apply(5, StringPool.Lookup(-187867528), ColorModel.Theme, 4, -0.249977111117893);
		format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, -0.249977111117893);
		format.Apply(7, StringPool.Lookup(-187867528), ColorModel.Theme, 4, -0.249977111117893);

		// Slot 10 goes to GrandTotalRow. It is the only call in this method that passes the pooled
		// key -187816304 rather than -187867528.
		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0d);
		format.Apply(5, StringPool.Lookup(-187816304), ColorModel.Theme, 4, -0.249977111117893);

		// Slot 11 goes to HeaderRow.
		format = NextFormat(formats, ref index, workbook);
		format.Apply(0, ColorModel.Theme, 0, 0d);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 4, -0.249977111117893);
		format.Apply(2, ColorModel.Theme, 4, -0.249977111117893);
		format.Apply(7, StringPool.Lookup(-187867528), ColorModel.Theme, 4, -0.249977111117893);

		// Slot 12 is the last format created and goes to WholeTable.
		format = NextFormat(formats, ref index, workbook);
		format.Apply(0, ColorModel.Theme, 1, 0d);
		format.Apply(7, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.7999816888943144);

		// The style uses the workbook's style context and a pooled name key that differs in each
		// factory method. By this point all 13 slots are filled.
		CellStyle3 style = new CellStyle3(workbook.GetStyleContext(), StringPool.Lookup(-188063081));
		// Steps are added from slot 12 down to slot 0, and each passes 1 as its second argument.
		style.AddStep(Context3.WholeTable, 1, formats[12]);
		style.AddStep(Context3.HeaderRow, 1, formats[11]);
		style.AddStep(Context3.GrandTotalRow, 1, formats[10]);
		style.AddStep(Context3.FirstRowStripe, 1, formats[9]);
		style.AddStep(Context3.FirstColumnStripe, 1, formats[8]);
		style.AddStep(Context3.FirstHeaderCell, 1, formats[7]);
		style.AddStep(Context3.FirstSubtotalColumn, 1, formats[6]);
		style.AddStep(Context3.FirstSubtotalRow, 1, formats[5]);
		style.AddStep(Context3.FirstRowSubheading, 1, formats[4]);
		style.AddStep(Context3.FirstColumnSubheading, 1, formats[3]);
		style.AddStep(Context3.SecondColumnSubheading, 1, formats[2]);
		style.AddStep(Context3.PageFieldLabels, 1, formats[1]);
		style.AddStep(Context3.PageFieldValues, 1, formats[0]);
		return style;
	}

	/// <summary>
	/// Uses the same 13-slot shape and reverse mapping as CreateWideLayout, but with a different
	/// set of contexts. Slot 7 goes to BlankRow and slot 2 to SecondRowSubheading, and there is no
	/// FirstHeaderCell or FirstRowSubheading step. CreateWideAltLayout repeats this method call for
	/// call.
	/// </summary>
	internal static CellStyle3 CreateTallLayout(Workbook3 workbook)
	{
		// The count of 13 must match the NextFormat calls below and the highest slot read, which
		// is 12.
		CellFormat7[] formats = new CellFormat7[13];
		int index = 0;

		// Slots 0 and 1 (PageFieldValues and PageFieldLabels) are set identically, using theme
		// index 1 with 0d.
		CellFormat7 format = NextFormat(formats, ref index, workbook);
		format.Apply(5, StringPool.Lookup(-187867528), ColorModel.Theme, 1, 0d);
		format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 1, 0d);

		format = NextFormat(formats, ref index, workbook);
		format.Apply(5, StringPool.Lookup(-187867528), ColorModel.Theme, 1, 0d);
		format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 1, 0d);

		// Slots 2 to 5 alternate: slots 2 and 4 use 0d and slots 3 and 5 use 0.499984740745262.
		// This gives SecondRowSubheading, SecondColumnSubheading, FirstColumnSubheading and
		// FirstSubtotalRow in that order.
		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0d);

		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0.499984740745262);

		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0d);

		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0.499984740745262);

		// Slot 6 goes to FirstSubtotalColumn. Its second Apply call brings in theme index 8, which
		// the later slots in this method use.
		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0d);
		format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.5999938962981048);

		// Slot 7 goes to BlankRow and sets border first arguments 1 and 2, plus pooled-string
		// first arguments 3, 4 and 5.
		format = NextFormat(formats, ref index, workbook);
		format.Apply(0, ColorModel.Theme, 1, 0d);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 8, 0.5999938962981048);
		format.Apply(2, ColorModel.Theme, 8, 0.5999938962981048);
		format.Apply(3, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.3999755851924192);
		format.Apply(4, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.3999755851924192);
		format.Apply(5, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.3999755851924192);

		// Slot 8 goes to FirstColumnStripe, with pooled-string Apply calls on 3 and 4.
		format = NextFormat(formats, ref index, workbook);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 8, 0.7999816888943144);
		format.Apply(2, ColorModel.Theme, 8, 0.7999816888943144);
		format.Apply(3, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.5999938962981048);
		format.Apply(4, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.5999938962981048);

		// Slot 9 goes to FirstRowStripe. It differs from slot 8 only in using first arguments 5
		// and 0 instead of 3 and 4.
		format = NextFormat(formats, ref index, workbook);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 8, 0.7999816888943144);
		format.Apply(2, ColorModel.Theme, 8, 0.7999816888943144);
		format.Apply(5, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.5999938962981048);
		format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.5999938962981048);

		// Slot 10 goes to GrandTotalRow. Along with slot 11, it is the only format built here
		// through SetBorderLine, each time with the same pooled key on 3, 4 and 8.
		format = NextFormat(formats, ref index, workbook);
		format.Apply(0, ColorModel.Theme, 0, 0d);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 1, 0d);
		format.Apply(2, ColorModel.Theme, 1, 0d);
		format.SetBorderLine(3, StringPool.Lookup(-187703450));
		format.SetBorderLine(4, StringPool.Lookup(-187703450));
		format.SetBorderLine(8, StringPool.Lookup(-187703450));

		// Slot 11 goes to HeaderRow and repeats slot 10's settings as a separate object.
		format = NextFormat(formats, ref index, workbook);
		format.Apply(0, ColorModel.Theme, 0, 0d);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 1, 0d);
		format.Apply(2, ColorModel.Theme, 1, 0d);
		format.SetBorderLine(3, StringPool.Lookup(-187703450));
		format.SetBorderLine(4, StringPool.Lookup(-187703450));
		format.SetBorderLine(8, StringPool.Lookup(-187703450));

		// Slot 12 goes to WholeTable. It adds a pooled-string Apply on 8 where slot 8 had none.
		format = NextFormat(formats, ref index, workbook);
		format.Apply(0, ColorModel.Theme, 1, 0d);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 8, 0.7999816888943144);
		format.Apply(2, ColorModel.Theme, 8, 0.7999816888943144);
		format.Apply(3, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.5999938962981048);
		format.Apply(4, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.5999938962981048);
		format.Apply(8, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.5999938962981048);

		// The pooled name key here is -188062519, which sets this style's name apart from the
		// other five.
		CellStyle3 style = new CellStyle3(workbook.GetStyleContext(), StringPool.Lookup(-188062519));
		style.AddStep(Context3.WholeTable, 1, formats[12]);
		style.AddStep(Context3.HeaderRow, 1, formats[11]);
		style.AddStep(Context3.GrandTotalRow, 1, formats[10]);
		style.AddStep(Context3.FirstRowStripe, 1, formats[9]);
		style.AddStep(Context3.FirstColumnStripe, 1, formats[8]);
		// BlankRow takes slot 7, the position CreateWideLayout gives to FirstHeaderCell.
		style.AddStep(Context3.BlankRow, 1, formats[7]);
		style.AddStep(Context3.FirstSubtotalColumn, 1, formats[6]);
		style.AddStep(Context3.FirstSubtotalRow, 1, formats[5]);
		style.AddStep(Context3.FirstColumnSubheading, 1, formats[4]);
		style.AddStep(Context3.SecondColumnSubheading, 1, formats[3]);
		style.AddStep(Context3.SecondRowSubheading, 1, formats[2]);
		style.AddStep(Context3.PageFieldLabels, 1, formats[1]);
		style.AddStep(Context3.PageFieldValues, 1, formats[0]);
		return style;
	}

	/// <summary>
	/// Mirrors CreateTallLayout call for call, including the context mapping. The only differences
	/// are theme index 9 wherever that method uses 8, and the pooled name key. A change to one of
	/// the two usually needs the same change in the other.
	/// </summary>
	internal static CellStyle3 CreateWideAltLayout(Workbook3 workbook)
	{
		// Thirteen slots, matching the 13 NextFormat calls and the top read at slot 12.
		CellFormat7[] formats = new CellFormat7[13];
		int index = 0;

		// Slots 0 and 1 are identical separate formats for PageFieldValues and PageFieldLabels.
		CellFormat7 format = NextFormat(formats, ref index, workbook);
		format.Apply(5, StringPool.Lookup(-187867528), ColorModel.Theme, 1, 0d);
		format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 1, 0d);

		format = NextFormat(formats, ref index, workbook);
		format.Apply(5, StringPool.Lookup(-187867528), ColorModel.Theme, 1, 0d);
		format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 1, 0d);

		// Slots 2 to 5 alternate between 0d and 0.499984740745262, as in CreateTallLayout.
		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0d);

		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0.499984740745262);

		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0d);

		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0.499984740745262);

		// Slot 6 goes to FirstSubtotalColumn, and its second Apply call uses theme index 9.
		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0d);
		format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.5999938962981048);

		// Slot 7 goes to BlankRow.
		format = NextFormat(formats, ref index, workbook);
		format.Apply(0, ColorModel.Theme, 1, 0d);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 9, 0.5999938962981048);
		format.Apply(2, ColorModel.Theme, 9, 0.5999938962981048);
		format.Apply(3, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.3999755851924192);
		format.Apply(4, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.3999755851924192);
		format.Apply(5, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.3999755851924192);

		// Slot 8 goes to FirstColumnStripe.
		format = NextFormat(formats, ref index, workbook);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 9, 0.7999816888943144);
		format.Apply(2, ColorModel.Theme, 9, 0.7999816888943144);
		format.Apply(3, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.5999938962981048);
		format.Apply(4, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.5999938962981048);

		// Slot 9 goes to FirstRowStripe.
		format = NextFormat(formats, ref index, workbook);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 9, 0.7999816888943144);
		format.Apply(2, ColorModel.Theme, 9, 0.7999816888943144);
		format.Apply(5, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.5999938962981048);
		format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.5999938962981048);

		// Slots 10 and 11 (GrandTotalRow and HeaderRow) use SetBorderLine rather than
		// pooled-string Apply calls.
		format = NextFormat(formats, ref index, workbook);
		format.Apply(0, ColorModel.Theme, 0, 0d);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 1, 0d);
		format.Apply(2, ColorModel.Theme, 1, 0d);
		format.SetBorderLine(3, StringPool.Lookup(-187703450));
		format.SetBorderLine(4, StringPool.Lookup(-187703450));
		format.SetBorderLine(8, StringPool.Lookup(-187703450));

		format = NextFormat(formats, ref index, workbook);
		format.Apply(0, ColorModel.Theme, 0, 0d);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 1, 0d);
		format.Apply(2, ColorModel.Theme, 1, 0d);
		format.SetBorderLine(3, StringPool.Lookup(-187703450));
		format.SetBorderLine(4, StringPool.Lookup(-187703450));
		format.SetBorderLine(8, StringPool.Lookup(-187703450));

		// Slot 12 goes to WholeTable.
		format = NextFormat(formats, ref index, workbook);
		format.Apply(0, ColorModel.Theme, 1, 0d);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 9, 0.7999816888943144);
		format.Apply(2, ColorModel.Theme, 9, 0.7999816888943144);
		format.Apply(3, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.5999938962981048);
		format.Apply(4, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.5999938962981048);
		format.Apply(8, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.5999938962981048);

		// The pooled name key here is -188062560.
		CellStyle3 style = new CellStyle3(workbook.GetStyleContext(), StringPool.Lookup(-188062560));
		style.AddStep(Context3.WholeTable, 1, formats[12]);
		style.AddStep(Context3.HeaderRow, 1, formats[11]);
		style.AddStep(Context3.GrandTotalRow, 1, formats[10]);
		style.AddStep(Context3.FirstRowStripe, 1, formats[9]);
		style.AddStep(Context3.FirstColumnStripe, 1, formats[8]);
		style.AddStep(Context3.BlankRow, 1, formats[7]);
		style.AddStep(Context3.FirstSubtotalColumn, 1, formats[6]);
		style.AddStep(Context3.FirstSubtotalRow, 1, formats[5]);
		style.AddStep(Context3.FirstColumnSubheading, 1, formats[4]);
		style.AddStep(Context3.SecondColumnSubheading, 1, formats[3]);
		style.AddStep(Context3.SecondRowSubheading, 1, formats[2]);
		style.AddStep(Context3.PageFieldLabels, 1, formats[1]);
		style.AddStep(Context3.PageFieldValues, 1, formats[0]);
		return style;
	}

	/// <summary>
	/// Builds 10 formats and maps them in reverse onto a smaller context set that includes
	/// FirstColumn, SecondRowStripe and SecondColumnStripe. This set has no PageFieldValues step,
	/// so slot 0 goes to PageFieldLabels. CreateNarrowAltLayout and CreateCompactLayout use the
	/// same slot layout and mapping with different theme arguments.
	/// </summary>
	internal static CellStyle3 CreateNarrowLayout(Workbook3 workbook)
	{
		// The array holds 10 slots, matching 10 NextFormat calls and the top read at slot 9.
		CellFormat7[] formats = new CellFormat7[10];
		int index = 0;

		// Slot 0 goes to PageFieldLabels. Slot 6 below repeats these exact settings.
		CellFormat7 format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0.499984740745262);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 0, -0.249977111117893);
		format.Apply(2, ColorModel.Theme, 0, -0.249977111117893);

		// Slots 1, 2 and 3 are identical bold formats, going to FirstColumnSubheading,
		// FirstSubtotalRow and FirstSubtotalColumn.
		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0d);

		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0d);

		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0d);

		// Slots 4 and 5 set borders only, with the same values, for SecondColumnStripe and
		// SecondRowStripe.
		format = NextFormat(formats, ref index, workbook);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 0, -0.249977111117893);
		format.Apply(2, ColorModel.Theme, 0, -0.249977111117893);

		format = NextFormat(formats, ref index, workbook);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 0, -0.249977111117893);
		format.Apply(2, ColorModel.Theme, 0, -0.249977111117893);

		// Slot 6 goes to FirstColumn.
		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0.499984740745262);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 0, -0.249977111117893);
		format.Apply(2, ColorModel.Theme, 0, -0.249977111117893);

		// Slot 7 goes to GrandTotalRow.
		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0.499984740745262);

		// Slot 8 goes to HeaderRow. It is slot 7 plus a pooled-string Apply on 0 with theme index
		// 0.
		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0.499984740745262);
		format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0d);

		// Slot 9 goes to WholeTable, the only format here whose border values use
		// -0.1499984740745262.
		format = NextFormat(formats, ref index, workbook);
		format.Apply(0, ColorModel.Theme, 1, 0.499984740745262);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 0, -0.1499984740745262);
		format.Apply(2, ColorModel.Theme, 0, -0.1499984740745262);
		format.Apply(8, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0d);

		// The pooled name key here is -188062533, and the steps walk down from slot 9.
		CellStyle3 style = new CellStyle3(workbook.GetStyleContext(), StringPool.Lookup(-188062533));
		style.AddStep(Context3.WholeTable, 1, formats[9]);
		style.AddStep(Context3.HeaderRow, 1, formats[8]);
		style.AddStep(Context3.GrandTotalRow, 1, formats[7]);
		style.AddStep(Context3.FirstColumn, 1, formats[6]);
		style.AddStep(Context3.SecondRowStripe, 1, formats[5]);
		style.AddStep(Context3.SecondColumnStripe, 1, formats[4]);
		style.AddStep(Context3.FirstSubtotalColumn, 1, formats[3]);
		style.AddStep(Context3.FirstSubtotalRow, 1, formats[2]);
		style.AddStep(Context3.FirstColumnSubheading, 1, formats[1]);
		style.AddStep(Context3.PageFieldLabels, 1, formats[0]);
		return style;
	}

	/// <summary>
	/// Keeps CreateNarrowLayout's 10-slot layout and context mapping but draws on theme index 4.
	/// CreateCompactLayout matches this method call for call, with 5 in place of 4.
	/// </summary>
	internal static CellStyle3 CreateNarrowAltLayout(Workbook3 workbook)
	{
		// Ten slots for ten NextFormat calls.
		CellFormat7[] formats = new CellFormat7[10];
		int index = 0;

		// Slot 0 goes to PageFieldLabels and is repeated exactly by slot 6.
		CellFormat7 format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 4, -0.249977111117893);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 4, 0.5999938962981048);
		format.Apply(2, ColorModel.Theme, 4, 0.5999938962981048);

		// Slots 1 to 3 are identical bold formats using theme index 1 with 0d.
		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0d);

		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0d);

		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0d);

		// Slots 4 and 5 are identical border-only formats.
		format = NextFormat(formats, ref index, workbook);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 4, 0.5999938962981048);
		format.Apply(2, ColorModel.Theme, 4, 0.5999938962981048);

		format = NextFormat(formats, ref index, workbook);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 4, 0.5999938962981048);
		format.Apply(2, ColorModel.Theme, 4, 0.5999938962981048);

		// Slot 6 goes to FirstColumn.
		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 4, -0.249977111117893);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 4, 0.5999938962981048);
		format.Apply(2, ColorModel.Theme, 4, 0.5999938962981048);

		// Slot 7 goes to GrandTotalRow.
		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 4, -0.249977111117893);

		// Slot 8 goes to HeaderRow. Its pooled-string Apply uses theme index 0, not 4.
		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 4, -0.249977111117893);
		format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0d);

		// Slot 9 goes to WholeTable. Its border calls use 0.7999816888943144 where slots 0 and 4
		// to 6 use 0.5999938962981048.
		format = NextFormat(formats, ref index, workbook);
		format.Apply(0, ColorModel.Theme, 4, -0.249977111117893);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 4, 0.7999816888943144);
		format.Apply(2, ColorModel.Theme, 4, 0.7999816888943144);
		format.Apply(8, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0d);

		// The pooled name key here is -188062574.
		CellStyle3 style = new CellStyle3(workbook.GetStyleContext(), StringPool.Lookup(-188062574));
		style.AddStep(Context3.WholeTable, 1, formats[9]);
		style.AddStep(Context3.HeaderRow, 1, formats[8]);
		style.AddStep(Context3.GrandTotalRow, 1, formats[7]);
		style.AddStep(Context3.FirstColumn, 1, formats[6]);
		style.AddStep(Context3.SecondRowStripe, 1, formats[5]);
		style.AddStep(Context3.SecondColumnStripe, 1, formats[4]);
		style.AddStep(Context3.FirstSubtotalColumn, 1, formats[3]);
		style.AddStep(Context3.FirstSubtotalRow, 1, formats[2]);
		style.AddStep(Context3.FirstColumnSubheading, 1, formats[1]);
		style.AddStep(Context3.PageFieldLabels, 1, formats[0]);
		return style;
	}

	/// <summary>
	/// Identical in structure and argument values to CreateNarrowAltLayout except for theme index 5
	/// in place of 4 and a different pooled name key.
	/// </summary>
	internal static CellStyle3 CreateCompactLayout(Workbook3 workbook)
	{
		// Ten slots for ten NextFormat calls.
		CellFormat7[] formats = new CellFormat7[10];
		int index = 0;

		// Slot 0 goes to PageFieldLabels, and slot 6 repeats it.
		CellFormat7 format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 5, -0.249977111117893);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 5, 0.5999938962981048);
		format.Apply(2, ColorModel.Theme, 5, 0.5999938962981048);

		// Slots 1 to 3 are identical bold formats.
		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0d);

		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0d);

		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 1, 0d);

		// Slots 4 and 5 set borders only, for SecondColumnStripe and SecondRowStripe.
		format = NextFormat(formats, ref index, workbook);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 5, 0.5999938962981048);
		format.Apply(2, ColorModel.Theme, 5, 0.5999938962981048);

		format = NextFormat(formats, ref index, workbook);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 5, 0.5999938962981048);
		format.Apply(2, ColorModel.Theme, 5, 0.5999938962981048);

		// Slot 6 goes to FirstColumn.
		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 5, -0.249977111117893);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 5, 0.5999938962981048);
		format.Apply(2, ColorModel.Theme, 5, 0.5999938962981048);

		// Slot 7 goes to GrandTotalRow.
		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 5, -0.249977111117893);

		// Slot 8 goes to HeaderRow. Its pooled-string Apply keeps theme index 0.
		format = NextFormat(formats, ref index, workbook);
		format.GetFont().SetBold(true);
		format.Apply(0, ColorModel.Theme, 5, -0.249977111117893);
		format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0d);

		// Slot 9 goes to WholeTable, with border value 0.7999816888943144.
		format = NextFormat(formats, ref index, workbook);
		format.Apply(0, ColorModel.Theme, 5, -0.249977111117893);
		format.Apply(BorderStyle4.Solid);
		format.Apply(1, ColorModel.Theme, 5, 0.7999816888943144);
		format.Apply(2, ColorModel.Theme, 5, 0.7999816888943144);
		format.Apply(8, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0d);

		// The pooled name key here is -188061835, and the steps run from slot 9 down to slot 0.
		CellStyle3 style = new CellStyle3(workbook.GetStyleContext(), StringPool.Lookup(-188061835));
		style.AddStep(Context3.WholeTable, 1, formats[9]);
		style.AddStep(Context3.HeaderRow, 1, formats[8]);
		style.AddStep(Context3.GrandTotalRow, 1, formats[7]);
		style.AddStep(Context3.FirstColumn, 1, formats[6]);
		style.AddStep(Context3.SecondRowStripe, 1, formats[5]);
		style.AddStep(Context3.SecondColumnStripe, 1, formats[4]);
		style.AddStep(Context3.FirstSubtotalColumn, 1, formats[3]);
		style.AddStep(Context3.FirstSubtotalRow, 1, formats[2]);
		style.AddStep(Context3.FirstColumnSubheading, 1, formats[1]);
		style.AddStep(Context3.PageFieldLabels, 1, formats[0]);
		return style;
	}
}
