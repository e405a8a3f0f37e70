/// <summary>
/// Builds built-in pivot table styles for a workbook, with one static method per style, each
/// returning a new CellStyle3. Each method creates a fixed number of CellFormat7 objects in a set
/// order and sets bold, pattern, color and border values on them. It keeps the formats in an array
/// in creation order. It then creates the CellStyle3 from the workbook's styles and a name looked
/// up in StringPool, and attaches each format to one Context3 area through AddStep, walking the
/// array from its last entry back to the first. CreateAccent3Style through CreateAccent6Style share
/// one twelve-format layout and differ only in theme index and name key, while CreateNeutralStyle
/// and CreateAccent1Style share an eleven-format layout over a partly different set of areas.
/// </summary>
internal sealed class PivotStyleFactory
{
	/// <summary>
	/// Builds the twelve-format layout around theme index 6 and returns it under the name looked up
	/// with key -188062897. Every call creates new format objects, so two styles returned from
	/// separate calls never share a CellFormat7.
	/// </summary>
	internal static CellStyle3 CreateAccent3Style(Workbook3 workbook)
	{
		// The size 12 must equal the number of CellFormat7 objects created below. A thirteenth
		// creation would throw IndexOutOfRangeException at formats[index++], and one fewer would
		// leave formats[11] null when the first AddStep passes it on.
		CellFormat7[] formats = new CellFormat7[12];
		// index is the next free slot. Because of the post-increment, the nth format created lands
		// in formats[n-1], so the order of the blocks below decides which Context3 area each
		// format reaches.
		int index = 0;
		// formats[0] is bold, with SetColor first argument 0 on theme 1 at 0.0. The last AddStep
		// hands it to SecondRowSubheading.
		CellFormat7 format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		// formats[1] is bold with a solid pattern, and SetColor first arguments 1 and 2 both use
		// theme 6 at 0.7999816888943144. Its single border, at position 0, uses theme 0. It goes
		// to FirstRowSubheading.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 6, 0.7999816888943144);
		format.SetColor(2, ColorModel.Theme, 6, 0.7999816888943144);
		// Every border in this method passes the string from key -187867528, except the four-sided
		// borders of formats[9] and formats[10], which use key -187867351.
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0.0);
		// formats[2] and formats[3] are built with the same single border call but as separate
		// objects, so a change to the one for ThirdColumnSubheading leaves the one for
		// SecondColumnSubheading untouched.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.7999816888943144);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.7999816888943144);
		// formats[4] repeats the settings of formats[0] and is attached to SecondSubtotalRow.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		// formats[5] has the same fill as formats[1]. Its borders at positions 5 and 0 use
		// 0.5999938962981048 rather than the fill's 0.7999816888943144. It styles
		// FirstSubtotalRow.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 6, 0.7999816888943144);
		format.SetColor(2, ColorModel.Theme, 6, 0.7999816888943144);
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.5999938962981048);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.5999938962981048);
		// formats[6] and formats[7] both set borders at positions 3, 4, 5 and 0 and differ only in
		// the last value, 0.0 against 0.5999938962981048. They go to FirstRowStripe and
		// FirstColumnStripe.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(3, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.0);
		format.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.0);
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.0);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.0);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(3, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.5999938962981048);
		format.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.5999938962981048);
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.5999938962981048);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.5999938962981048);
		// formats[8] sets only the border at position 4, with no font or fill, and is attached to
		// TotalRow.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.0);
		// formats[9] is bold, with borders at 3, 4, 5 and 0 under key -187867351. It is the
		// GrandTotalRow format.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetBorder(3, StringPool.Lookup(-187867351), ColorModel.Theme, 6, 0.0);
		format.SetBorder(4, StringPool.Lookup(-187867351), ColorModel.Theme, 6, 0.0);
		format.SetBorder(5, StringPool.Lookup(-187867351), ColorModel.Theme, 6, 0.0);
		format.SetBorder(0, StringPool.Lookup(-187867351), ColorModel.Theme, 6, 0.0);
		// formats[10] repeats formats[9] and adds a border at position 7 on theme 0 under key
		// -187867528. This makes it the only format in this method that uses both keys. It goes to
		// FirstHeaderCell.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetBorder(3, StringPool.Lookup(-187867351), ColorModel.Theme, 6, 0.0);
		format.SetBorder(4, StringPool.Lookup(-187867351), ColorModel.Theme, 6, 0.0);
		format.SetBorder(5, StringPool.Lookup(-187867351), ColorModel.Theme, 6, 0.0);
		format.SetBorder(0, StringPool.Lookup(-187867351), ColorModel.Theme, 6, 0.0);
		format.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0.0);
		// formats[11], the last one created, is the only one here whose SetColor call has a
		// negative value, -0.249977111117893. The first AddStep gives it to WholeTable.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetColor(0, ColorModel.Theme, 6, -0.249977111117893);
		format.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.7999816888943144);
		// The style is built from the workbook's style collection and a looked-up name before any
		// step is attached. Every AddStep below passes 1 as its second argument.
		CellStyle3 style = new CellStyle3(workbook.GetStyles(), StringPool.Lookup(-188062897));
		// Steps run from formats[11] down to formats[0], the reverse of creation order. For
		// example, the eleventh format created (index 10) lands on FirstHeaderCell and the first
		// (index 0) on SecondRowSubheading. Reordering the creation blocks without changing these
		// indices moves formats to other areas without any error.
		style.AddStep(Context3.WholeTable, 1, formats[11]);
		style.AddStep(Context3.FirstHeaderCell, 1, formats[10]);
		style.AddStep(Context3.GrandTotalRow, 1, formats[9]);
		style.AddStep(Context3.TotalRow, 1, formats[8]);
		style.AddStep(Context3.FirstColumnStripe, 1, formats[7]);
		style.AddStep(Context3.FirstRowStripe, 1, formats[6]);
		style.AddStep(Context3.FirstSubtotalRow, 1, formats[5]);
		style.AddStep(Context3.SecondSubtotalRow, 1, formats[4]);
		style.AddStep(Context3.SecondColumnSubheading, 1, formats[3]);
		style.AddStep(Context3.ThirdColumnSubheading, 1, formats[2]);
		style.AddStep(Context3.FirstRowSubheading, 1, formats[1]);
		// formats[0] is attached last, so all twelve slots filled above are used exactly once.
		style.AddStep(Context3.SecondRowSubheading, 1, formats[0]);
		return style;
	}

	/// <summary>
	/// Same twelve-format layout as CreateAccent3Style, with every theme index 6 replaced by 7 and
	/// the name taken from key -188062937. The theme 0 and theme 1 values stay as they are.
	/// </summary>
	internal static CellStyle3 CreateAccent4Style(Workbook3 workbook)
	{
		// As in CreateAccent3Style, the 12 slots match the twelve creations below. Editing one of
		// the Accent3 to Accent6 methods without the others makes the four styles differ in more
		// than their theme index.
		CellFormat7[] formats = new CellFormat7[12];
		int index = 0;
		CellFormat7 format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		// The fill uses theme 7 for SetColor first arguments 1 and 2. The border at position 0 on
		// the next line keeps theme 0, as in the other accent methods.
		format.SetColor(1, ColorModel.Theme, 7, 0.7999816888943144);
		format.SetColor(2, ColorModel.Theme, 7, 0.7999816888943144);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0.0);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.7999816888943144);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.7999816888943144);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		// formats[5] pairs the theme 7 fill with borders at positions 5 and 0 on
		// 0.5999938962981048 and goes to FirstSubtotalRow.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 7, 0.7999816888943144);
		format.SetColor(2, ColorModel.Theme, 7, 0.7999816888943144);
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.5999938962981048);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.5999938962981048);
		// formats[6] and formats[7] differ only in their border value, 0.0 for FirstRowStripe
		// against 0.5999938962981048 for FirstColumnStripe.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(3, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.0);
		format.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.0);
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.0);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.0);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(3, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.5999938962981048);
		format.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.5999938962981048);
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.5999938962981048);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.5999938962981048);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.0);
		// formats[9] and formats[10] switch their four borders to key -187867351. The extra
		// position 7 border on formats[10] goes back to key -187867528 on theme 0.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetBorder(3, StringPool.Lookup(-187867351), ColorModel.Theme, 7, 0.0);
		format.SetBorder(4, StringPool.Lookup(-187867351), ColorModel.Theme, 7, 0.0);
		format.SetBorder(5, StringPool.Lookup(-187867351), ColorModel.Theme, 7, 0.0);
		format.SetBorder(0, StringPool.Lookup(-187867351), ColorModel.Theme, 7, 0.0);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetBorder(3, StringPool.Lookup(-187867351), ColorModel.Theme, 7, 0.0);
		format.SetBorder(4, StringPool.Lookup(-187867351), ColorModel.Theme, 7, 0.0);
		format.SetBorder(5, StringPool.Lookup(-187867351), ColorModel.Theme, 7, 0.0);
		format.SetBorder(0, StringPool.Lookup(-187867351), ColorModel.Theme, 7, 0.0);
		format.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0.0);
		// formats[11] uses theme 7 with -0.249977111117893 and reaches WholeTable through the
		// first AddStep.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetColor(0, ColorModel.Theme, 7, -0.249977111117893);
		format.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.7999816888943144);
		CellStyle3 style = new CellStyle3(workbook.GetStyles(), StringPool.Lookup(-188062937));
		// Same reversed mapping as CreateAccent3Style, from formats[11] first down to formats[0]
		// last, each step with second argument 1.
		style.AddStep(Context3.WholeTable, 1, formats[11]);
		style.AddStep(Context3.FirstHeaderCell, 1, formats[10]);
		style.AddStep(Context3.GrandTotalRow, 1, formats[9]);
		style.AddStep(Context3.TotalRow, 1, formats[8]);
		style.AddStep(Context3.FirstColumnStripe, 1, formats[7]);
		style.AddStep(Context3.FirstRowStripe, 1, formats[6]);
		style.AddStep(Context3.FirstSubtotalRow, 1, formats[5]);
		style.AddStep(Context3.SecondSubtotalRow, 1, formats[4]);
		style.AddStep(Context3.SecondColumnSubheading, 1, formats[3]);
		style.AddStep(Context3.ThirdColumnSubheading, 1, formats[2]);
		style.AddStep(Context3.FirstRowSubheading, 1, formats[1]);
		style.AddStep(Context3.SecondRowSubheading, 1, formats[0]);
		return style;
	}

	/// <summary>
	/// Same twelve-format layout as CreateAccent3Style with theme index 8 in place of 6, returned
	/// under the name from key -188062913.
	/// </summary>
	internal static CellStyle3 CreateAccent5Style(Workbook3 workbook)
	{
		// The 12 slots must match the twelve creations. Adding or removing a format also means
		// adjusting every AddStep index below.
		CellFormat7[] formats = new CellFormat7[12];
		int index = 0;
		CellFormat7 format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		// The solid fill uses theme 8 on both SetColor first arguments 1 and 2, while the position
		// 0 border stays on theme 0.
		format.SetColor(1, ColorModel.Theme, 8, 0.7999816888943144);
		format.SetColor(2, ColorModel.Theme, 8, 0.7999816888943144);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0.0);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.7999816888943144);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.7999816888943144);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 8, 0.7999816888943144);
		format.SetColor(2, ColorModel.Theme, 8, 0.7999816888943144);
		// Here the borders of formats[5] take 0.5999938962981048 on theme 8, the same value
		// formats[7] uses further down.
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.5999938962981048);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.5999938962981048);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(3, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.0);
		format.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.0);
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.0);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.0);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(3, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.5999938962981048);
		format.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.5999938962981048);
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.5999938962981048);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.5999938962981048);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.0);
		// formats[9] and formats[10] are the only formats here under key -187867351. Only
		// formats[10] adds the theme 0 border at position 7.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetBorder(3, StringPool.Lookup(-187867351), ColorModel.Theme, 8, 0.0);
		format.SetBorder(4, StringPool.Lookup(-187867351), ColorModel.Theme, 8, 0.0);
		format.SetBorder(5, StringPool.Lookup(-187867351), ColorModel.Theme, 8, 0.0);
		format.SetBorder(0, StringPool.Lookup(-187867351), ColorModel.Theme, 8, 0.0);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetBorder(3, StringPool.Lookup(-187867351), ColorModel.Theme, 8, 0.0);
		format.SetBorder(4, StringPool.Lookup(-187867351), ColorModel.Theme, 8, 0.0);
		format.SetBorder(5, StringPool.Lookup(-187867351), ColorModel.Theme, 8, 0.0);
		format.SetBorder(0, StringPool.Lookup(-187867351), ColorModel.Theme, 8, 0.0);
		format.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0.0);
		// formats[11], with theme 8 at -0.249977111117893 and a position 7 border, is the
		// WholeTable format.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetColor(0, ColorModel.Theme, 8, -0.249977111117893);
		format.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.7999816888943144);
		CellStyle3 style = new CellStyle3(workbook.GetStyles(), StringPool.Lookup(-188062913));
		// Steps attach the array in reverse, so formats[11] goes to WholeTable and formats[0] to
		// SecondRowSubheading.
		style.AddStep(Context3.WholeTable, 1, formats[11]);
		style.AddStep(Context3.FirstHeaderCell, 1, formats[10]);
		style.AddStep(Context3.GrandTotalRow, 1, formats[9]);
		style.AddStep(Context3.TotalRow, 1, formats[8]);
		style.AddStep(Context3.FirstColumnStripe, 1, formats[7]);
		style.AddStep(Context3.FirstRowStripe, 1, formats[6]);
		style.AddStep(Context3.FirstSubtotalRow, 1, formats[5]);
		style.AddStep(Context3.SecondSubtotalRow, 1, formats[4]);
		style.AddStep(Context3.SecondColumnSubheading, 1, formats[3]);
		style.AddStep(Context3.ThirdColumnSubheading, 1, formats[2]);
		style.AddStep(Context3.FirstRowSubheading, 1, formats[1]);
		style.AddStep(Context3.SecondRowSubheading, 1, formats[0]);
		return style;
	}

	/// <summary>
	/// Same twelve-format layout as CreateAccent3Style with theme index 9 in place of 6, returned
	/// under the name from key -188062953.
	/// </summary>
	internal static CellStyle3 CreateAccent6Style(Workbook3 workbook)
	{
		// The array size of 12 has to track the twelve creations below, as in the other accent
		// methods of this layout.
		CellFormat7[] formats = new CellFormat7[12];
		int index = 0;
		CellFormat7 format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		// The fill for formats[1] uses theme 9 on SetColor first arguments 1 and 2. Its border
		// stays on theme 0.
		format.SetColor(1, ColorModel.Theme, 9, 0.7999816888943144);
		format.SetColor(2, ColorModel.Theme, 9, 0.7999816888943144);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0.0);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.7999816888943144);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.7999816888943144);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 9, 0.7999816888943144);
		format.SetColor(2, ColorModel.Theme, 9, 0.7999816888943144);
		// formats[5] puts theme 9 borders at positions 5 and 0 with 0.5999938962981048 and styles
		// FirstSubtotalRow.
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.5999938962981048);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.5999938962981048);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(3, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.0);
		format.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.0);
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.0);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.0);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(3, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.5999938962981048);
		format.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.5999938962981048);
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.5999938962981048);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.5999938962981048);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.0);
		// formats[9] and formats[10] carry bold text and four-sided borders under key -187867351.
		// formats[10] alone adds the position 7 border on theme 0.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetBorder(3, StringPool.Lookup(-187867351), ColorModel.Theme, 9, 0.0);
		format.SetBorder(4, StringPool.Lookup(-187867351), ColorModel.Theme, 9, 0.0);
		format.SetBorder(5, StringPool.Lookup(-187867351), ColorModel.Theme, 9, 0.0);
		format.SetBorder(0, StringPool.Lookup(-187867351), ColorModel.Theme, 9, 0.0);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetBorder(3, StringPool.Lookup(-187867351), ColorModel.Theme, 9, 0.0);
		format.SetBorder(4, StringPool.Lookup(-187867351), ColorModel.Theme, 9, 0.0);
		format.SetBorder(5, StringPool.Lookup(-187867351), ColorModel.Theme, 9, 0.0);
		format.SetBorder(0, StringPool.Lookup(-187867351), ColorModel.Theme, 9, 0.0);
		format.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0.0);
		// formats[11] is created last and therefore attached first, to WholeTable.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetColor(0, ColorModel.Theme, 9, -0.249977111117893);
		format.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.7999816888943144);
		CellStyle3 style = new CellStyle3(workbook.GetStyles(), StringPool.Lookup(-188062953));
		// Steps run from formats[11] down to formats[0] with the same areas as CreateAccent3Style.
		style.AddStep(Context3.WholeTable, 1, formats[11]);
		style.AddStep(Context3.FirstHeaderCell, 1, formats[10]);
		style.AddStep(Context3.GrandTotalRow, 1, formats[9]);
		style.AddStep(Context3.TotalRow, 1, formats[8]);
		style.AddStep(Context3.FirstColumnStripe, 1, formats[7]);
		style.AddStep(Context3.FirstRowStripe, 1, formats[6]);
		style.AddStep(Context3.FirstSubtotalRow, 1, formats[5]);
		style.AddStep(Context3.SecondSubtotalRow, 1, formats[4]);
		style.AddStep(Context3.SecondColumnSubheading, 1, formats[3]);
		style.AddStep(Context3.ThirdColumnSubheading, 1, formats[2]);
		style.AddStep(Context3.FirstRowSubheading, 1, formats[1]);
		style.AddStep(Context3.SecondRowSubheading, 1, formats[0]);
		return style;
	}

	/// <summary>
	/// Builds an eleven-format style with no WholeTable, TotalRow or column-subheading steps, but
	/// with FirstSubtotalColumn, FirstColumn and LastColumn. Fills and most borders use theme 0,
	/// bold text and the borders of formats[5] use theme 1, and the name comes from key -188062737.
	/// </summary>
	internal static CellStyle3 CreateNeutralStyle(Workbook3 workbook)
	{
		// Eleven slots for eleven creations. The AddStep list below again runs from formats[10]
		// down to formats[0].
		CellFormat7[] formats = new CellFormat7[11];
		int index = 0;
		// formats[0] and formats[1] have identical settings, a solid theme 0 fill at
		// -0.1499984740745262 and a position 0 border at -0.3499862666707358, but are separate
		// objects. They end up on LastColumn and FirstColumn.
		CellFormat7 format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 0, -0.1499984740745262);
		format.SetColor(2, ColorModel.Theme, 0, -0.1499984740745262);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.3499862666707358);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 0, -0.1499984740745262);
		format.SetColor(2, ColorModel.Theme, 0, -0.1499984740745262);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.3499862666707358);
		// formats[2] is bold only and goes to SecondRowSubheading. formats[3] adds a position 0
		// border for FirstRowSubheading, and formats[4] is bold only again for SecondSubtotalRow.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.3499862666707358);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		// formats[5] is the only format in this method whose borders use theme 1, with the
		// positive value 0.499984740745262 at positions 5 and 0. It styles FirstSubtotalRow.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 1, 0.499984740745262);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 1, 0.499984740745262);
		// formats[6] and formats[8] are fill-only with the same settings. formats[7], between
		// them, adds borders at positions 3 and 4 at -0.249977111117893. They map to
		// FirstSubtotalColumn, FirstRowStripe and FirstColumnStripe.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 0, -0.1499984740745262);
		format.SetColor(2, ColorModel.Theme, 0, -0.1499984740745262);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 0, -0.1499984740745262);
		format.SetColor(2, ColorModel.Theme, 0, -0.1499984740745262);
		format.SetBorder(3, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.249977111117893);
		format.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.249977111117893);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 0, -0.1499984740745262);
		format.SetColor(2, ColorModel.Theme, 0, -0.1499984740745262);
		// formats[9] and formats[10] are both bold with the theme 0 fill. They differ only in
		// border position: 5 for GrandTotalRow and 0 for FirstHeaderCell.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 0, -0.1499984740745262);
		format.SetColor(2, ColorModel.Theme, 0, -0.1499984740745262);
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.3499862666707358);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 0, -0.1499984740745262);
		format.SetColor(2, ColorModel.Theme, 0, -0.1499984740745262);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.3499862666707358);
		// Unlike the twelve-format accent layout, the first step here is FirstHeaderCell, so no
		// format is attached for WholeTable.
		CellStyle3 style = new CellStyle3(workbook.GetStyles(), StringPool.Lookup(-188062737));
		style.AddStep(Context3.FirstHeaderCell, 1, formats[10]);
		style.AddStep(Context3.GrandTotalRow, 1, formats[9]);
		style.AddStep(Context3.FirstColumnStripe, 1, formats[8]);
		style.AddStep(Context3.FirstRowStripe, 1, formats[7]);
		style.AddStep(Context3.FirstSubtotalColumn, 1, formats[6]);
		style.AddStep(Context3.FirstSubtotalRow, 1, formats[5]);
		style.AddStep(Context3.SecondSubtotalRow, 1, formats[4]);
		style.AddStep(Context3.FirstRowSubheading, 1, formats[3]);
		style.AddStep(Context3.SecondRowSubheading, 1, formats[2]);
		// The last two steps hand the two identical formats to FirstColumn and LastColumn.
		style.AddStep(Context3.FirstColumn, 1, formats[1]);
		style.AddStep(Context3.LastColumn, 1, formats[0]);
		return style;
	}

	/// <summary>
	/// Uses the same eleven areas and array positions as CreateNeutralStyle, but most fills and
	/// borders follow theme 4, and the name comes from key -188062777.
	/// </summary>
	internal static CellStyle3 CreateAccent1Style(Workbook3 workbook)
	{
		// Eleven slots for eleven creations, attached in reverse as in CreateNeutralStyle.
		CellFormat7[] formats = new CellFormat7[11];
		int index = 0;
		// formats[0] and formats[1] are identical: a theme 4 fill at 0.7999816888943144 with a
		// position 0 border at 0.3999755851924192. They go to LastColumn and FirstColumn.
		CellFormat7 format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 4, 0.7999816888943144);
		format.SetColor(2, ColorModel.Theme, 4, 0.7999816888943144);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.3999755851924192);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 4, 0.7999816888943144);
		format.SetColor(2, ColorModel.Theme, 4, 0.7999816888943144);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.3999755851924192);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		// formats[3] adds a theme 4 position 0 border to bold text for FirstRowSubheading, while
		// formats[2] and formats[4] stay bold only.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.3999755851924192);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		// formats[5] puts borders 5 and 0 on theme 4 at 0.0, where CreateNeutralStyle uses theme 1
		// at 0.499984740745262.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.0);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.0);
		// formats[6] to formats[8] keep the theme 0 stripe and subtotal-column settings of
		// CreateNeutralStyle unchanged, so these areas do not follow theme 4.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 0, -0.1499984740745262);
		format.SetColor(2, ColorModel.Theme, 0, -0.1499984740745262);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 0, -0.1499984740745262);
		format.SetColor(2, ColorModel.Theme, 0, -0.1499984740745262);
		format.SetBorder(3, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.249977111117893);
		format.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.249977111117893);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 0, -0.1499984740745262);
		format.SetColor(2, ColorModel.Theme, 0, -0.1499984740745262);
		// formats[9] and formats[10] pair a bold theme 4 fill with a theme 4 border at position 5
		// for GrandTotalRow and at position 0 for FirstHeaderCell.
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 4, 0.7999816888943144);
		format.SetColor(2, ColorModel.Theme, 4, 0.7999816888943144);
		format.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.3999755851924192);
		format = new CellFormat7(workbook);
		formats[index++] = format;
		format.GetFont().SetBold(true);
		format.SetColor(0, ColorModel.Theme, 1, 0.0);
		format.SetPattern(BorderStyle4.Solid);
		format.SetColor(1, ColorModel.Theme, 4, 0.7999816888943144);
		format.SetColor(2, ColorModel.Theme, 4, 0.7999816888943144);
		format.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.3999755851924192);
		CellStyle3 style = new CellStyle3(workbook.GetStyles(), StringPool.Lookup(-188062777));
		// Same area order and indices as CreateNeutralStyle. Keeping the two lists aligned keeps
		// the two styles structurally matched, so an area added to one usually needs the same slot
		// in the other.
		style.AddStep(Context3.FirstHeaderCell, 1, formats[10]);
		style.AddStep(Context3.GrandTotalRow, 1, formats[9]);
		style.AddStep(Context3.FirstColumnStripe, 1, formats[8]);
		style.AddStep(Context3.FirstRowStripe, 1, formats[7]);
		style.AddStep(Context3.FirstSubtotalColumn, 1, formats[6]);
		style.AddStep(Context3.FirstSubtotalRow, 1, formats[5]);
		style.AddStep(Context3.SecondSubtotalRow, 1, formats[4]);
		style.AddStep(Context3.FirstRowSubheading, 1, formats[3]);
		style.AddStep(Context3.SecondRowSubheading, 1, formats[2]);
		style.AddStep(Context3.FirstColumn, 1, formats[1]);
		style.AddStep(Context3.LastColumn, 1, formats[0]);
		return style;
	}
}
