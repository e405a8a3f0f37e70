/// <summary>
/// Builds six named CellStyle3 objects, one per static method, each from new CellFormat7 instances
/// created for the given workbook. Every method follows the same sequence: allocate a fixed-size
/// array, then create and configure formats one at a time with GetFont().SetBold and the Apply
/// overloads. It then creates the style from workbook.GetStyles() and a pooled name and attaches
/// each format to a Context3 value with AddStep. Slots are filled in ascending order but read back
/// in descending order, so the first format built goes with the last step added. The methods share
/// no state, and each call returns new format and style objects.
/// </summary>
internal sealed class PivotStyleFactory {
    /// <summary>
    /// Returns a style with thirteen steps. Its formats match BuildTrackTwo's except for the
    /// integer passed after ColorModel.Theme in several calls (8 here, 9 there) and the pooled name
    /// key. A change to one of these two builders usually has to be repeated in the other to keep
    /// them parallel.
    /// </summary>
    internal static CellStyle3 BuildTrackOne(Workbook3 workbook) {
        // The array length must equal the number of formats created below. A fourteenth
        // formats[index++] would throw IndexOutOfRangeException. Creating only twelve would leave
        // formats[12] null when it is passed to AddStep.
        CellFormat7[] formats = new CellFormat7[13];
        // index is the next free slot: each formats[index++] writes there and then advances it.
        // After the last format it equals 13, the array length.
        int index = 0;
        CellFormat7 format;

        format = new CellFormat7(workbook);
        formats[index++] = format;
        // Slot 0 gets three calls to the five-argument Apply overload with the same pooled string,
        // theme integer 1 and fraction; only the leading integer changes (4, 5, 0). The step list
        // below attaches this slot to TotalRow.
        format.Apply(4, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
        format.Apply(5, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
        format.Apply(0, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);

        // Slot 1 repeats slot 0 except that its first call uses leading integer 3 instead of 4. It
        // becomes the HeaderRow step.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(3, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
        format.Apply(5, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
        format.Apply(0, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);

        // Slot 2, for PageFieldLabels, sets bold and then calls the four-argument overload with
        // leading integer 0, theme integer 1 and fraction 0.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 1, 0d);

        // Slot 3 starts like slot 2 and adds a thin border, two four-argument calls at theme
        // integer 8 with leading integers 1 and 2, and one pooled-string call at a higher
        // fraction. It becomes the ThirdRowSubheading step.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 1, 0d);
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 8, 0.5999938962981048);
        format.Apply(2, ColorModel.Theme, 8, 0.5999938962981048);
        format.Apply(0, StringPool.Lookup(-187867351), ColorModel.Theme, 8, 0.7999816888943144);

        // Slots 4 and 5 hold identical single calls at theme integer 8, but each comes from its
        // own constructor call. They go to SecondRowSubheading and FirstRowSubheading, so editing
        // one block leaves the other context unchanged.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(5, StringPool.Lookup(-187867351), ColorModel.Theme, 8, 0.7999816888943144);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(5, StringPool.Lookup(-187867351), ColorModel.Theme, 8, 0.7999816888943144);

        // Slot 6, used for BlankRow, equals slot 3 without its final pooled-string call.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 1, 0d);
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 8, 0.5999938962981048);
        format.Apply(2, ColorModel.Theme, 8, 0.5999938962981048);

        // Slots 7 and 8 use a second pooled string at theme integer 8 with leading integers 3 and
        // 4 and have identical arguments. Slot 7 goes to LastColumn and slot 8 to FirstColumn.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(3, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.3999755851924192);
        format.Apply(4, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.3999755851924192);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(3, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.3999755851924192);
        format.Apply(4, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.3999755851924192);

        // Slot 9, the SecondRowStripe step, uses the second pooled string with leading integers 5
        // and 0, at a larger fraction than slots 7 and 8.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(5, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.5999938962981048);
        format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.5999938962981048);

        // Slots 10 and 11 are identical: bold, a four-argument call at theme integer 0, a thin
        // border, and calls with leading integers 1 and 2 at theme integer 1. Slot 10 becomes
        // GrandTotalColumn and slot 11 becomes FirstHeaderCell.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 1, 0.249977111117893);
        format.Apply(2, ColorModel.Theme, 1, 0.249977111117893);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 1, 0.249977111117893);
        format.Apply(2, ColorModel.Theme, 1, 0.249977111117893);

        // Slot 12, the WholeTable step, is not bold. It is the only slot that combines the
        // bordered calls at theme integer 8 with all four pooled-string calls (leading integers 3,
        // 4, 5, 0) at theme integer 1.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(0, ColorModel.Theme, 1, 0d);
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 8, 0.7999816888943144);
        format.Apply(2, ColorModel.Theme, 8, 0.7999816888943144);
        format.Apply(3, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
        format.Apply(4, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
        format.Apply(5, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
        format.Apply(0, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);

        // The style is created against the workbook's style collection, under a name looked up
        // from StringPool. Each builder in this class passes a different key.
        CellStyle3 style = new CellStyle3(workbook.GetStyles(), StringPool.Lookup(-188061955));
        // Steps are added from the highest slot down. formats[12] is paired with WholeTable first,
        // and formats[0] with TotalRow last. Swapping two AddStep lines only changes the order in
        // which steps are added. Changing an index changes which format a context receives. The
        // second argument is 1 in every call.
        style.AddStep(Context3.WholeTable, 1, formats[12]);
        style.AddStep(Context3.FirstHeaderCell, 1, formats[11]);
        style.AddStep(Context3.GrandTotalColumn, 1, formats[10]);
        style.AddStep(Context3.SecondRowStripe, 1, formats[9]);
        style.AddStep(Context3.FirstColumn, 1, formats[8]);
        style.AddStep(Context3.LastColumn, 1, formats[7]);
        style.AddStep(Context3.BlankRow, 1, formats[6]);
        style.AddStep(Context3.FirstRowSubheading, 1, formats[5]);
        style.AddStep(Context3.SecondRowSubheading, 1, formats[4]);
        style.AddStep(Context3.ThirdRowSubheading, 1, formats[3]);
        style.AddStep(Context3.PageFieldLabels, 1, formats[2]);
        style.AddStep(Context3.HeaderRow, 1, formats[1]);
        // The first format built lands in the last step. Slots 0 through 12 are each used exactly
        // once.
        style.AddStep(Context3.TotalRow, 1, formats[0]);
        return style;
    }

    /// <summary>
    /// Matches BuildTrackOne step for step. The only differences are theme integer 9 in place of 8
    /// in slots 3 to 9 and in the two bordered calls of slot 12, plus the pooled name key.
    /// </summary>
    internal static CellStyle3 BuildTrackTwo(Workbook3 workbook) {
        // Thirteen slots again, one for each format below and each step at the end.
        CellFormat7[] formats = new CellFormat7[13];
        int index = 0;
        CellFormat7 format;

        format = new CellFormat7(workbook);
        formats[index++] = format;
        // Slots 0 to 2 carry exactly the same arguments as in BuildTrackOne.
        format.Apply(4, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
        format.Apply(5, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
        format.Apply(0, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(3, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
        format.Apply(5, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
        format.Apply(0, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 1, 0d);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 1, 0d);
        format.Apply(BorderStyle4.Thin);
        // Theme integer 9 where BuildTrackOne uses 8; the fractions are unchanged.
        format.Apply(1, ColorModel.Theme, 9, 0.5999938962981048);
        format.Apply(2, ColorModel.Theme, 9, 0.5999938962981048);
        format.Apply(0, StringPool.Lookup(-187867351), ColorModel.Theme, 9, 0.7999816888943144);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        // Slots 4 and 5 are again identical and go to SecondRowSubheading and FirstRowSubheading.
        format.Apply(5, StringPool.Lookup(-187867351), ColorModel.Theme, 9, 0.7999816888943144);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(5, StringPool.Lookup(-187867351), ColorModel.Theme, 9, 0.7999816888943144);

        // Slot 6 is slot 3 without the pooled-string call, as in BuildTrackOne.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 1, 0d);
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 9, 0.5999938962981048);
        format.Apply(2, ColorModel.Theme, 9, 0.5999938962981048);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        // Slots 7 and 8 are identical and map to LastColumn and FirstColumn.
        format.Apply(3, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.3999755851924192);
        format.Apply(4, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.3999755851924192);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(3, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.3999755851924192);
        format.Apply(4, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.3999755851924192);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(5, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.5999938962981048);
        format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.5999938962981048);

        // Slots 10 and 11 use only theme integers 0 and 1, so they are the same as in
        // BuildTrackOne.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 1, 0.249977111117893);
        format.Apply(2, ColorModel.Theme, 1, 0.249977111117893);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 1, 0.249977111117893);
        format.Apply(2, ColorModel.Theme, 1, 0.249977111117893);

        // Only the two bordered calls move to theme integer 9. The four pooled-string calls stay
        // at theme integer 1, as in BuildTrackOne.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(0, ColorModel.Theme, 1, 0d);
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 9, 0.7999816888943144);
        format.Apply(2, ColorModel.Theme, 9, 0.7999816888943144);
        format.Apply(3, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
        format.Apply(4, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
        format.Apply(5, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
        format.Apply(0, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);

        // The pooled name key is the only other difference from BuildTrackOne.
        CellStyle3 style = new CellStyle3(workbook.GetStyles(), StringPool.Lookup(-188062006));
        // The context-to-slot mapping copies BuildTrackOne's, so a context added or removed in one
        // builder is not reflected in the other.
        style.AddStep(Context3.WholeTable, 1, formats[12]);
        style.AddStep(Context3.FirstHeaderCell, 1, formats[11]);
        style.AddStep(Context3.GrandTotalColumn, 1, formats[10]);
        style.AddStep(Context3.SecondRowStripe, 1, formats[9]);
        style.AddStep(Context3.FirstColumn, 1, formats[8]);
        style.AddStep(Context3.LastColumn, 1, formats[7]);
        style.AddStep(Context3.BlankRow, 1, formats[6]);
        style.AddStep(Context3.FirstRowSubheading, 1, formats[5]);
        style.AddStep(Context3.SecondRowSubheading, 1, formats[4]);
        style.AddStep(Context3.ThirdRowSubheading, 1, formats[3]);
        style.AddStep(Context3.PageFieldLabels, 1, formats[2]);
        style.AddStep(Context3.HeaderRow, 1, formats[1]);
        style.AddStep(Context3.TotalRow, 1, formats[0]);
        return style;
    }

    /// <summary>
    /// Builds an eleven-step style for a different set of contexts than the first two builders.
    /// FirstRowStripe, ThirdSubtotalColumn and ThirdColumnSubheading appear. TotalRow, LastColumn,
    /// SecondRowStripe and the first and second row subheadings do not. Unlike BuildTrackFour to
    /// Six, most colour calls here use theme integer 0 with negative fractions.
    /// </summary>
    internal static CellStyle3 BuildTrackThree(Workbook3 workbook) {
        // Eleven slots, matching the eleven formats and eleven AddStep calls below.
        CellFormat7[] formats = new CellFormat7[11];
        // As in the other builders, index ends at 11, the array length, once every slot is filled.
        int index = 0;
        CellFormat7 format;

        // Slots 0, 1 and 4 are identical: bold plus one four-argument call at theme integer 0.
        // They become HeaderRow, PageFieldLabels and BlankRow.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);

        // Slot 2, for ThirdRowSubheading, is bold and bordered, with border calls at theme integer
        // 1. Its pooled-string call uses theme integer 4, the only use of 4 in this method.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 1, 0.499984740745262);
        format.Apply(2, ColorModel.Theme, 1, 0.499984740745262);
        format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.7999816888943144);

        // Slot 3, the ThirdColumnSubheading step, is a single pooled-string call with a negative
        // fraction at theme integer 0.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.3499862666707358);

        // Same arguments as slots 0 and 1; attached to BlankRow.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);

        // Slot 5, for ThirdSubtotalColumn, is not bold. It has a thin border at theme integer 1
        // and all four pooled-string calls at slot 3's negative fraction.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 1, 0.499984740745262);
        format.Apply(2, ColorModel.Theme, 1, 0.499984740745262);
        format.Apply(3, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.3499862666707358);
        format.Apply(4, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.3499862666707358);
        format.Apply(5, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.3499862666707358);
        format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.3499862666707358);

        // Slot 6, the FirstColumn step, uses leading integers 3 and 4 at a smaller negative
        // fraction than slot 5.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(3, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.249977111117893);
        format.Apply(4, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.249977111117893);

        // Slot 7, the FirstRowStripe step, uses leading integers 5 and 0 at the same fraction as
        // slots 3 and 5.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(5, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.3499862666707358);
        format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.3499862666707358);

        // Slots 8 and 9 are identical: bold, with bordered calls at theme integer 1 and fraction
        // 0. They map to GrandTotalColumn and FirstHeaderCell.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 1, 0d);
        format.Apply(2, ColorModel.Theme, 1, 0d);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 1, 0d);
        format.Apply(2, ColorModel.Theme, 1, 0d);

        // Slot 10, the WholeTable step, uses no pooled string. Its four-argument call takes a
        // negative fraction, and its border calls take a larger negative one, all at theme integer
        // 0.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(0, ColorModel.Theme, 0, -0.1499984740745262);
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 0, -0.4499954222235786);
        format.Apply(2, ColorModel.Theme, 0, -0.4499954222235786);

        // This builder's own pooled name key.
        CellStyle3 style = new CellStyle3(workbook.GetStyles(), StringPool.Lookup(-188062045));
        // The same descending pairing as the other builders. With no TotalRow step, formats[0]
        // ends up as HeaderRow.
        style.AddStep(Context3.WholeTable, 1, formats[10]);
        style.AddStep(Context3.FirstHeaderCell, 1, formats[9]);
        style.AddStep(Context3.GrandTotalColumn, 1, formats[8]);
        style.AddStep(Context3.FirstRowStripe, 1, formats[7]);
        style.AddStep(Context3.FirstColumn, 1, formats[6]);
        style.AddStep(Context3.ThirdSubtotalColumn, 1, formats[5]);
        style.AddStep(Context3.BlankRow, 1, formats[4]);
        style.AddStep(Context3.ThirdColumnSubheading, 1, formats[3]);
        style.AddStep(Context3.ThirdRowSubheading, 1, formats[2]);
        style.AddStep(Context3.PageFieldLabels, 1, formats[1]);
        style.AddStep(Context3.HeaderRow, 1, formats[0]);
        return style;
    }

    /// <summary>
    /// Shares slot layout and contexts with BuildTrackThree but uses different colour arguments.
    /// BuildTrackFive and BuildTrackSix repeat this method exactly, with theme integer 5 or 6 in
    /// place of 4 and their own name keys.
    /// </summary>
    internal static CellStyle3 BuildTrackFour(Workbook3 workbook) {
        // Eleven slots, filled in order 0 to 10 and read back from 10 down to 0.
        CellFormat7[] formats = new CellFormat7[11];
        int index = 0;
        CellFormat7 format;

        // Slots 0, 1 and 4 are the same bold format as in BuildTrackThree.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);

        // Slot 2 has border calls at theme integer 4 with a negative fraction. It lacks the
        // pooled-string call that BuildTrackThree's slot 2 has.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 4, -0.249977111117893);
        format.Apply(2, ColorModel.Theme, 4, -0.249977111117893);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        // Slot 3 is one pooled-string call at theme integer 4 with a positive fraction. Slots 5 to
        // 7 reuse exactly that colour.
        format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.3999755851924192);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        // Slot 5 combines slot 2's border colour with all four pooled-string calls at slot 3's
        // colour.
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 4, -0.249977111117893);
        format.Apply(2, ColorModel.Theme, 4, -0.249977111117893);
        format.Apply(3, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.3999755851924192);
        format.Apply(4, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.3999755851924192);
        format.Apply(5, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.3999755851924192);
        format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.3999755851924192);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        // Slots 6 and 7 differ only in leading integers (3 and 4 versus 5 and 0) and map to
        // FirstColumn and FirstRowStripe.
        format.Apply(3, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.3999755851924192);
        format.Apply(4, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.3999755851924192);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(5, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.3999755851924192);
        format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.3999755851924192);

        // Slots 8 and 9 are identical and match BuildTrackThree's, because they use only theme
        // integers 0 and 1.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 1, 0d);
        format.Apply(2, ColorModel.Theme, 1, 0d);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 1, 0d);
        format.Apply(2, ColorModel.Theme, 1, 0d);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        // Slot 10, the WholeTable step, takes theme integer 4 at a high fraction, with border
        // calls at fraction 0.
        format.Apply(0, ColorModel.Theme, 4, 0.7999816888943144);
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 4, 0d);
        format.Apply(2, ColorModel.Theme, 4, 0d);

        // This builder's own pooled name key.
        CellStyle3 style = new CellStyle3(workbook.GetStyles(), StringPool.Lookup(-188062024));
        // The mapping is identical to BuildTrackThree's, so slot i means the same context in all
        // four eleven-slot builders.
        style.AddStep(Context3.WholeTable, 1, formats[10]);
        style.AddStep(Context3.FirstHeaderCell, 1, formats[9]);
        style.AddStep(Context3.GrandTotalColumn, 1, formats[8]);
        style.AddStep(Context3.FirstRowStripe, 1, formats[7]);
        style.AddStep(Context3.FirstColumn, 1, formats[6]);
        style.AddStep(Context3.ThirdSubtotalColumn, 1, formats[5]);
        style.AddStep(Context3.BlankRow, 1, formats[4]);
        style.AddStep(Context3.ThirdColumnSubheading, 1, formats[3]);
        style.AddStep(Context3.ThirdRowSubheading, 1, formats[2]);
        style.AddStep(Context3.PageFieldLabels, 1, formats[1]);
        style.AddStep(Context3.HeaderRow, 1, formats[0]);
        return style;
    }

    /// <summary>
    /// Copies BuildTrackFour with theme integer 5 wherever that method uses 4. It keeps the same
    /// slots, contexts and fractions and uses a different name key.
    /// </summary>
    internal static CellStyle3 BuildTrackFive(Workbook3 workbook) {
        CellFormat7[] formats = new CellFormat7[11];
        int index = 0;
        CellFormat7 format;

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);
        format.Apply(BorderStyle4.Thin);
        // Theme integer 5 here. Theme integers 0 and 1 are shared with the other eleven-slot
        // builders.
        format.Apply(1, ColorModel.Theme, 5, -0.249977111117893);
        format.Apply(2, ColorModel.Theme, 5, -0.249977111117893);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.3999755851924192);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 5, -0.249977111117893);
        format.Apply(2, ColorModel.Theme, 5, -0.249977111117893);
        // Same four pooled-string calls as BuildTrackFour's slot 5, recoloured to theme integer 5.
        format.Apply(3, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.3999755851924192);
        format.Apply(4, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.3999755851924192);
        format.Apply(5, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.3999755851924192);
        format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.3999755851924192);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(3, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.3999755851924192);
        format.Apply(4, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.3999755851924192);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(5, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.3999755851924192);
        format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.3999755851924192);

        // Slots 8 and 9 do not depend on the builder's theme integer and are identical.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 1, 0d);
        format.Apply(2, ColorModel.Theme, 1, 0d);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 1, 0d);
        format.Apply(2, ColorModel.Theme, 1, 0d);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        // WholeTable's fill and border calls use theme integer 5.
        format.Apply(0, ColorModel.Theme, 5, 0.7999816888943144);
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 5, 0d);
        format.Apply(2, ColorModel.Theme, 5, 0d);

        // This builder's own pooled name key.
        CellStyle3 style = new CellStyle3(workbook.GetStyles(), StringPool.Lookup(-188062063));
        // Same descending slot-to-context pairing as BuildTrackFour.
        style.AddStep(Context3.WholeTable, 1, formats[10]);
        style.AddStep(Context3.FirstHeaderCell, 1, formats[9]);
        style.AddStep(Context3.GrandTotalColumn, 1, formats[8]);
        style.AddStep(Context3.FirstRowStripe, 1, formats[7]);
        style.AddStep(Context3.FirstColumn, 1, formats[6]);
        style.AddStep(Context3.ThirdSubtotalColumn, 1, formats[5]);
        style.AddStep(Context3.BlankRow, 1, formats[4]);
        style.AddStep(Context3.ThirdColumnSubheading, 1, formats[3]);
        style.AddStep(Context3.ThirdRowSubheading, 1, formats[2]);
        style.AddStep(Context3.PageFieldLabels, 1, formats[1]);
        style.AddStep(Context3.HeaderRow, 1, formats[0]);
        return style;
    }

    /// <summary>
    /// Copies BuildTrackFour with theme integer 6 wherever that method uses 4. It keeps the same
    /// slots, contexts and fractions and uses a different name key.
    /// </summary>
    internal static CellStyle3 BuildTrackSix(Workbook3 workbook) {
        CellFormat7[] formats = new CellFormat7[11];
        int index = 0;
        CellFormat7 format;

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);
        format.Apply(BorderStyle4.Thin);
        // Theme integer 6 here. The fraction matches the border calls in BuildTrackFour and
        // BuildTrackFive.
        format.Apply(1, ColorModel.Theme, 6, -0.249977111117893);
        format.Apply(2, ColorModel.Theme, 6, -0.249977111117893);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.3999755851924192);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 6, -0.249977111117893);
        format.Apply(2, ColorModel.Theme, 6, -0.249977111117893);
        // Same four pooled-string calls as the equivalent slot in BuildTrackFour, recoloured to
        // theme integer 6.
        format.Apply(3, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.3999755851924192);
        format.Apply(4, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.3999755851924192);
        format.Apply(5, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.3999755851924192);
        format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.3999755851924192);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(3, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.3999755851924192);
        format.Apply(4, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.3999755851924192);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.Apply(5, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.3999755851924192);
        format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.3999755851924192);

        // Slots 8 and 9 do not depend on the builder's theme integer and are identical.
        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 1, 0d);
        format.Apply(2, ColorModel.Theme, 1, 0d);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        format.GetFont().SetBold(true);
        format.Apply(0, ColorModel.Theme, 0, 0d);
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 1, 0d);
        format.Apply(2, ColorModel.Theme, 1, 0d);

        format = new CellFormat7(workbook);
        formats[index++] = format;
        // WholeTable's fill and border calls use theme integer 6.
        format.Apply(0, ColorModel.Theme, 6, 0.7999816888943144);
        format.Apply(BorderStyle4.Thin);
        format.Apply(1, ColorModel.Theme, 6, 0d);
        format.Apply(2, ColorModel.Theme, 6, 0d);

        // This builder's own pooled name key.
        CellStyle3 style = new CellStyle3(workbook.GetStyles(), StringPool.Lookup(-188057234));
        // Same descending pairing: formats[10] is WholeTable and formats[0] is HeaderRow, so
        // editing a slot above changes exactly one context.
        style.AddStep(Context3.WholeTable, 1, formats[10]);
        style.AddStep(Context3.FirstHeaderCell, 1, formats[9]);
        style.AddStep(Context3.GrandTotalColumn, 1, formats[8]);
        style.AddStep(Context3.FirstRowStripe, 1, formats[7]);
        style.AddStep(Context3.FirstColumn, 1, formats[6]);
        style.AddStep(Context3.ThirdSubtotalColumn, 1, formats[5]);
        style.AddStep(Context3.BlankRow, 1, formats[4]);
        style.AddStep(Context3.ThirdColumnSubheading, 1, formats[3]);
        style.AddStep(Context3.ThirdRowSubheading, 1, formats[2]);
        style.AddStep(Context3.PageFieldLabels, 1, formats[1]);
        style.AddStep(Context3.HeaderRow, 1, formats[0]);
        return style;
    }
}
