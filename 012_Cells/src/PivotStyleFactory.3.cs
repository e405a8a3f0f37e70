internal sealed partial class PivotStyleFactory {
    /// <summary>
    /// Builds and returns a new CellStyle3 that pairs eleven contexts with eleven new CellFormat7
    /// objects, each created for the given workbook. Nothing is cached, so every call yields fresh
    /// objects. The formats are first stored in an array in build order. They are then attached to
    /// contexts in reverse order at the end. BuildShapeSet3 and BuildShapeSet4 repeat this exact
    /// sequence. They differ only in using theme index 8 or 9 where this method uses 7, and in the
    /// pool id of the style name.
    /// </summary>
    internal static CellStyle3 BuildShapeSet1(Workbook3 workbook) {
        // The length must equal the number of new CellFormat7 blocks below. One extra block would
        // throw IndexOutOfRangeException at formats[count++]. One block fewer would leave
        // formats[10] null when it is handed to AddStep for WholeTable.
        CellFormat7[] formats = new CellFormat7[11];
        // count is the next free slot. Each block stores its format at formats[count] and then
        // advances it, so the first block fills slot 0 and the eleventh fills slot 10.
        int count = 0;
        CellFormat7 format = new CellFormat7(workbook);
        // The reference is stored before any setter runs, so the setter calls that follow still
        // change the object held in this slot.
        formats[count++] = format;
        // Slots 0, 1 and 4 receive the same two calls. They are still separate objects, so each
        // context ends up with its own CellFormat7 instance.
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        // Slot 2 repeats the two calls of slots 0 and 1. It adds a solid border and sets entries 1
        // and 2 to theme 7 with the value -0.2499....
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 7, -0.249977111117893);
        format.bmjm(2, ColorModel.Theme, 7, -0.249977111117893);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        // Slot 3 makes a single call, the five-argument overload that takes a pooled string. Every
        // five-argument call in this method looks up the same pool id, -187867528.
        format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.3999755851924192);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        // Slot 5 combines the solid border of slot 2 with four pooled-string calls at indexes 3,
        // 4, 5 and 0. Slots 6 and 7 below each make two of those four calls: 3 and 4, then 5 and
        // 0.
        formats[count++] = format;
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 7, -0.249977111117893);
        format.bmjm(2, ColorModel.Theme, 7, -0.249977111117893);
        format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.3999755851924192);
        format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.3999755851924192);
        format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.3999755851924192);
        format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.3999755851924192);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.3999755851924192);
        format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.3999755851924192);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.3999755851924192);
        format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.3999755851924192);
        // Slots 8 and 9 are built by identical calls. Both set index 0 to theme 0, and both set
        // border entries 1 and 2 to theme 1 with a zero value.
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 1, 0d);
        format.bmjm(2, ColorModel.Theme, 1, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 1, 0d);
        format.bmjm(2, ColorModel.Theme, 1, 0d);
        // Slot 10 is the last format built and the one attached to WholeTable. It is the only
        // four-argument call at index 0 in this method with a non-zero value, 0.7999... on theme
        // 7.
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(0, ColorModel.Theme, 7, 0.7999816888943144);
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 7, 0d);
        format.bmjm(2, ColorModel.Theme, 7, 0d);
        // The style name is read from the string pool, and workbook.bcyq() supplies the first
        // constructor argument. The name id is the only argument here that differs between
        // builders.
        CellStyle3 style = new CellStyle3(workbook.bcyq(), StringPool.Lookup(-188057273));
        // Steps are added from formats[10] down to formats[0], so the first context listed gets
        // the last format built. For example, WholeTable gets slot 10, FirstHeaderCell slot 9, and
        // so on down to HeaderRow, which gets slot 0. Adding or removing a block above shifts
        // every later slot, so these indices must be renumbered with it. Every step passes 1 as
        // its second argument.
        style.AddStep(Context3.WholeTable, 1, formats[10]);
        style.AddStep(Context3.FirstHeaderCell, 1, formats[9]);
        style.AddStep(Context3.GrandTotalRow, 1, formats[8]);
        style.AddStep(Context3.FirstRowStripe, 1, formats[7]);
        style.AddStep(Context3.FirstColumn, 1, formats[6]);
        style.AddStep(Context3.ThirdSubtotalColumn, 1, formats[5]);
        style.AddStep(Context3.BlankRow, 1, formats[4]);
        style.AddStep(Context3.ThirdColumnSubheading, 1, formats[3]);
        style.AddStep(Context3.ThirdRowSubheading, 1, formats[2]);
        style.AddStep(Context3.PageFieldLabels, 1, formats[1]);
        // HeaderRow takes slot 0, the first format built, which ends the reverse walk through all
        // eleven slots.
        style.AddStep(Context3.HeaderRow, 1, formats[0]);
        return style;
    }
    /// <summary>
    /// Builds a ten-step style in which most colour calls use theme index 4, with new CellFormat7
    /// objects on every call. Its context list differs from the sibling builders. It includes
    /// SecondRowStripe and LastColumn, and it is the only builder in this class that attaches a
    /// TotalRow step. The array is filled in build order and attached in reverse, as in the other
    /// builders.
    /// </summary>
    internal static CellStyle3 BuildShapeSet2(Workbook3 workbook) {
        // Ten blocks follow, so count ends at 10. formats[9] is the highest slot read below.
        CellFormat7[] formats = new CellFormat7[10];
        int count = 0;
        CellFormat7 format = new CellFormat7(workbook);
        formats[count++] = format;
        // Slot 0 makes the same calls as slot 1 except for bmkp().tip(true), which only slot 1
        // makes. Both use -0.4999... on theme 4 for border entries 1 and 2 and for the
        // pooled-string call at index 7.
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 4, -0.499984740745262);
        format.bmjm(2, ColorModel.Theme, 4, -0.499984740745262);
        format.bmjm(7, StringPool.Lookup(-187867528), ColorModel.Theme, 4, -0.499984740745262);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 4, -0.499984740745262);
        format.bmjm(2, ColorModel.Theme, 4, -0.499984740745262);
        format.bmjm(7, StringPool.Lookup(-187867528), ColorModel.Theme, 4, -0.499984740745262);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        // Slots 2, 3 and 4 pass theme index 1, not 0, in the four-argument call at index 0.
        format.bmjm(0, ColorModel.Theme, 1, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 1, 0d);
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 4, 0.7999816888943144);
        format.bmjm(2, ColorModel.Theme, 4, 0.7999816888943144);
        // The border entries in slot 3 use 0.7999..., while its pooled-string calls at indexes 5
        // and 0 use 0.3999... on the same theme.
        format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.3999755851924192);
        format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.3999755851924192);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 1, 0d);
        // In slot 4, index 0 is set twice through different overloads: first the four-argument one
        // with theme 1, then the pooled-string one with theme 4.
        format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.7999816888943144);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        // Slot 5, attached to LastColumn, makes only the two pooled-string calls at indexes 3 and
        // 4.
        format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.7999816888943144);
        format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.7999816888943144);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        // Slot 6, attached to SecondRowStripe, sets only a solid border, with entries 1 and 2 at
        // 0.3999... on theme 4.
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 4, 0.3999755851924192);
        format.bmjm(2, ColorModel.Theme, 4, 0.3999755851924192);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 4, -0.499984740745262);
        format.bmjm(2, ColorModel.Theme, 4, -0.499984740745262);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 4, -0.499984740745262);
        format.bmjm(2, ColorModel.Theme, 4, -0.499984740745262);
        // Slot 8 repeats the four calls of slot 7. It then adds pooled-string calls at index 0
        // with a zero value and at index 7 with -0.4999....
        format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0d);
        format.bmjm(7, StringPool.Lookup(-187867528), ColorModel.Theme, 4, -0.499984740745262);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        // Slot 9 is the last format built and goes to WholeTable. It sets index 0 on theme 1, uses
        // 0.5999... for the borders, and 0.7999... for the pooled-string call at index 7.
        format.bmjm(0, ColorModel.Theme, 1, 0d);
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 4, 0.5999938962981048);
        format.bmjm(2, ColorModel.Theme, 4, 0.5999938962981048);
        format.bmjm(7, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.7999816888943144);
        // The reverse pairing holds here as well: WholeTable receives formats[9], and each later
        // context receives the slot one below.
        CellStyle3 style = new CellStyle3(workbook.bcyq(), StringPool.Lookup(-188061754));
        style.AddStep(Context3.WholeTable, 1, formats[9]);
        style.AddStep(Context3.FirstHeaderCell, 1, formats[8]);
        style.AddStep(Context3.GrandTotalRow, 1, formats[7]);
        style.AddStep(Context3.SecondRowStripe, 1, formats[6]);
        style.AddStep(Context3.LastColumn, 1, formats[5]);
        style.AddStep(Context3.BlankRow, 1, formats[4]);
        style.AddStep(Context3.ThirdRowSubheading, 1, formats[3]);
        style.AddStep(Context3.PageFieldLabels, 1, formats[2]);
        style.AddStep(Context3.HeaderRow, 1, formats[1]);
        // TotalRow is listed last, so it receives slot 0, the first format built.
        style.AddStep(Context3.TotalRow, 1, formats[0]);
        return style;
    }
    /// <summary>
    /// Produces the same eleven formats and the same context pairing as BuildShapeSet1. The only
    /// differences are theme index 8 in place of 7 and a different pool id for the style name, so
    /// the two methods can be compared line by line. Each call creates new objects.
    /// </summary>
    internal static CellStyle3 BuildShapeSet3(Workbook3 workbook) {
        // As in the first builder, eleven blocks follow and formats[10] is the highest slot read.
        // The length and the block count must stay equal.
        CellFormat7[] formats = new CellFormat7[11];
        int count = 0;
        CellFormat7 format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format.bmjm(BorderStyle4.Solid);
        // Slot 2 sets border entries 1 and 2 to theme 8 with -0.2499.... Slot 5 repeats those two
        // calls further down.
        format.bmjm(1, ColorModel.Theme, 8, -0.249977111117893);
        format.bmjm(2, ColorModel.Theme, 8, -0.249977111117893);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.3999755851924192);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 8, -0.249977111117893);
        format.bmjm(2, ColorModel.Theme, 8, -0.249977111117893);
        // Slot 5 makes the four pooled-string calls at indexes 3, 4, 5 and 0. Slots 6 and 7 divide
        // them two and two.
        format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.3999755851924192);
        format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.3999755851924192);
        format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.3999755851924192);
        format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.3999755851924192);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.3999755851924192);
        format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.3999755851924192);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.3999755851924192);
        format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.3999755851924192);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format.bmjm(BorderStyle4.Solid);
        // Slots 8 and 9 keep theme index 1 for their borders, as the first builder does, instead
        // of switching to 8.
        format.bmjm(1, ColorModel.Theme, 1, 0d);
        format.bmjm(2, ColorModel.Theme, 1, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 1, 0d);
        format.bmjm(2, ColorModel.Theme, 1, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        // Slot 10, attached to WholeTable, is the only format here with a non-zero value in the
        // four-argument call at index 0, 0.7999... on theme 8.
        format.bmjm(0, ColorModel.Theme, 8, 0.7999816888943144);
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 8, 0d);
        format.bmjm(2, ColorModel.Theme, 8, 0d);
        // Only the pool id of the name differs from the first builder's style construction.
        CellStyle3 style = new CellStyle3(workbook.bcyq(), StringPool.Lookup(-188057252));
        // The same reverse pairing applies: WholeTable receives slot 10 and HeaderRow receives
        // slot 0.
        style.AddStep(Context3.WholeTable, 1, formats[10]);
        style.AddStep(Context3.FirstHeaderCell, 1, formats[9]);
        style.AddStep(Context3.GrandTotalRow, 1, formats[8]);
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
    /// Produces the same eleven formats and pairing as BuildShapeSet1, with theme index 9 in place
    /// of 7 and its own pool id for the style name. Each call returns new objects.
    /// </summary>
    internal static CellStyle3 BuildShapeSet4(Workbook3 workbook) {
        CellFormat7[] formats = new CellFormat7[11];
        int count = 0;
        CellFormat7 format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format.bmjm(BorderStyle4.Solid);
        // Slot 2's border entries use theme 9 with -0.2499....
        format.bmjm(1, ColorModel.Theme, 9, -0.249977111117893);
        format.bmjm(2, ColorModel.Theme, 9, -0.249977111117893);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.3999755851924192);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 9, -0.249977111117893);
        format.bmjm(2, ColorModel.Theme, 9, -0.249977111117893);
        // Slot 5 makes four pooled-string calls, which slots 6 and 7 split at indexes 3 and 4,
        // then 5 and 0.
        format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.3999755851924192);
        format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.3999755851924192);
        format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.3999755851924192);
        format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.3999755851924192);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.3999755851924192);
        format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.3999755851924192);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.3999755851924192);
        format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.3999755851924192);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format.bmjm(BorderStyle4.Solid);
        // The borders of slots 8 and 9 stay on theme index 1, the same as in the other two
        // eleven-format builders.
        format.bmjm(1, ColorModel.Theme, 1, 0d);
        format.bmjm(2, ColorModel.Theme, 1, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 1, 0d);
        format.bmjm(2, ColorModel.Theme, 1, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        // Slot 10 goes to WholeTable and is the only format here with a non-zero value at index 0,
        // 0.7999... on theme 9.
        format.bmjm(0, ColorModel.Theme, 9, 0.7999816888943144);
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 9, 0d);
        format.bmjm(2, ColorModel.Theme, 9, 0d);
        // Only this name lookup and the theme index separate this method from BuildShapeSet1 and
        // BuildShapeSet3.
        CellStyle3 style = new CellStyle3(workbook.bcyq(), StringPool.Lookup(-188057291));
        style.AddStep(Context3.WholeTable, 1, formats[10]);
        style.AddStep(Context3.FirstHeaderCell, 1, formats[9]);
        style.AddStep(Context3.GrandTotalRow, 1, formats[8]);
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
    /// Builds a twelve-step style whose colour calls use only theme indexes 0 and 1. It creates new
    /// CellFormat7 objects on each call. BuildShapeSet6 and BuildShapeSet7 attach the same twelve
    /// contexts, including SecondColumnStripe, FirstTotalCell and FirstColumnSubheading. Their
    /// formats differ in theme index and in several values, so they are not simple copies of this
    /// one.
    /// </summary>
    internal static CellStyle3 BuildShapeSet5(Workbook3 workbook) {
        // Twelve blocks follow, so formats[11] must exist for the WholeTable step.
        CellFormat7[] formats = new CellFormat7[12];
        int count = 0;
        CellFormat7 format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(BorderStyle4.Solid);
        // Slot 0, which goes to HeaderRow, sets only a solid border, with entries 1 and 2 at
        // 0.4999... on theme 1.
        format.bmjm(1, ColorModel.Theme, 1, 0.499984740745262);
        format.bmjm(2, ColorModel.Theme, 1, 0.499984740745262);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 1, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        // Slot 4, attached to BlankRow, uses -0.1499... on theme 0 at index 0. Slot 11 repeats
        // this pair.
        format.bmjm(0, ColorModel.Theme, 0, -0.1499984740745262);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(BorderStyle4.Solid);
        // Slots 6 and 7 are built identically, with a solid border and entries at -0.4499... on
        // theme 0. They go to LastColumn and SecondRowStripe.
        format.bmjm(1, ColorModel.Theme, 0, -0.4499954222235786);
        format.bmjm(2, ColorModel.Theme, 0, -0.4499954222235786);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 0, -0.4499954222235786);
        format.bmjm(2, ColorModel.Theme, 0, -0.4499954222235786);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 1, 0.499984740745262);
        format.bmjm(2, ColorModel.Theme, 1, 0.499984740745262);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        // Slot 9 looks up a second pool id, -187867351, for its index 5 call. Slot 10 uses that
        // same id at index 0, while slot 11 returns to -187867528.
        format.bmjm(5, StringPool.Lookup(-187867351), ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 1, 0.499984740745262);
        format.bmjm(2, ColorModel.Theme, 1, 0.499984740745262);
        // Slot 10 repeats slot 8's border calls on theme 1 and adds the pooled-string call at
        // index 0.
        format.bmjm(0, StringPool.Lookup(-187867351), ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(0, ColorModel.Theme, 0, -0.1499984740745262);
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 0, -0.499984740745262);
        format.bmjm(2, ColorModel.Theme, 0, -0.499984740745262);
        // Slot 11, the WholeTable format, ends with a pooled-string call at index 8 with a zero
        // value on theme 0. It is the only index 8 call in this builder.
        format.bmjm(8, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0d);
        CellStyle3 style = new CellStyle3(workbook.bcyq(), StringPool.Lookup(-188057342));
        // In reverse pairing, WholeTable receives slot 11 and HeaderRow slot 0. Inserting a block
        // means renumbering every formats[] index below it.
        style.AddStep(Context3.WholeTable, 1, formats[11]);
        style.AddStep(Context3.FirstHeaderCell, 1, formats[10]);
        style.AddStep(Context3.GrandTotalRow, 1, formats[9]);
        style.AddStep(Context3.SecondColumnStripe, 1, formats[8]);
        style.AddStep(Context3.SecondRowStripe, 1, formats[7]);
        style.AddStep(Context3.LastColumn, 1, formats[6]);
        style.AddStep(Context3.FirstTotalCell, 1, formats[5]);
        style.AddStep(Context3.BlankRow, 1, formats[4]);
        style.AddStep(Context3.FirstColumnSubheading, 1, formats[3]);
        style.AddStep(Context3.ThirdRowSubheading, 1, formats[2]);
        style.AddStep(Context3.PageFieldLabels, 1, formats[1]);
        style.AddStep(Context3.HeaderRow, 1, formats[0]);
        return style;
    }
    /// <summary>
    /// Builds a twelve-step style with the same context list and pairing as BuildShapeSet5, but
    /// most colour calls use theme index 4. Its formats are not a plain theme swap of
    /// BuildShapeSet5: for example, slot 3 uses theme 0 and slot 4 has no bmkp().tip(true) call.
    /// </summary>
    internal static CellStyle3 BuildShapeSet6(Workbook3 workbook) {
        CellFormat7[] formats = new CellFormat7[12];
        int count = 0;
        CellFormat7 format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(BorderStyle4.Solid);
        // Slot 0, the HeaderRow format, sets only a border, on theme 4 with -0.2499.... Slots 8
        // and 10 reuse the same border values.
        format.bmjm(1, ColorModel.Theme, 4, -0.249977111117893);
        format.bmjm(2, ColorModel.Theme, 4, -0.249977111117893);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        // Slot 4, which goes to BlankRow, makes a single call: index 0 at 0.7999... on theme 4.
        format.bmjm(0, ColorModel.Theme, 4, 0.7999816888943144);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(BorderStyle4.Solid);
        // Slots 6 and 7 are identical border-only formats at 0.3999... on theme 4, attached to
        // LastColumn and SecondRowStripe.
        format.bmjm(1, ColorModel.Theme, 4, 0.3999755851924192);
        format.bmjm(2, ColorModel.Theme, 4, 0.3999755851924192);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 4, 0.3999755851924192);
        format.bmjm(2, ColorModel.Theme, 4, 0.3999755851924192);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 4, -0.249977111117893);
        format.bmjm(2, ColorModel.Theme, 4, -0.249977111117893);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        // Slots 9 and 10 use pool id -187867351, at index 5 and index 0 respectively, each with a
        // zero value on theme 0.
        format.bmjm(5, StringPool.Lookup(-187867351), ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 4, -0.249977111117893);
        format.bmjm(2, ColorModel.Theme, 4, -0.249977111117893);
        format.bmjm(0, StringPool.Lookup(-187867351), ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(0, ColorModel.Theme, 4, 0.7999816888943144);
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 4, 0d);
        format.bmjm(2, ColorModel.Theme, 4, 0d);
        // Slot 11, the WholeTable format, pairs a 0.7999... index 0 call with zero-valued theme 4
        // borders. It ends with the index 8 pooled-string call on theme 0.
        format.bmjm(8, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0d);
        // The style is named from its own pool id and receives formats[11] down to formats[0] in
        // the steps that follow.
        CellStyle3 style = new CellStyle3(workbook.bcyq(), StringPool.Lookup(-188057317));
        style.AddStep(Context3.WholeTable, 1, formats[11]);
        style.AddStep(Context3.FirstHeaderCell, 1, formats[10]);
        style.AddStep(Context3.GrandTotalRow, 1, formats[9]);
        style.AddStep(Context3.SecondColumnStripe, 1, formats[8]);
        style.AddStep(Context3.SecondRowStripe, 1, formats[7]);
        style.AddStep(Context3.LastColumn, 1, formats[6]);
        style.AddStep(Context3.FirstTotalCell, 1, formats[5]);
        style.AddStep(Context3.BlankRow, 1, formats[4]);
        style.AddStep(Context3.FirstColumnSubheading, 1, formats[3]);
        style.AddStep(Context3.ThirdRowSubheading, 1, formats[2]);
        style.AddStep(Context3.PageFieldLabels, 1, formats[1]);
        style.AddStep(Context3.HeaderRow, 1, formats[0]);
        return style;
    }
    /// <summary>
    /// Builds the same twelve-context layout as BuildShapeSet6 with theme index 5 in place of 4.
    /// Every call passes the same values as that method, and only the name pool id differs. Each
    /// call produces new objects.
    /// </summary>
    internal static CellStyle3 BuildShapeSet7(Workbook3 workbook) {
        CellFormat7[] formats = new CellFormat7[12];
        int count = 0;
        CellFormat7 format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(BorderStyle4.Solid);
        // Slot 0, the HeaderRow format, has a border-only setup on theme 5 with -0.2499...,
        // repeated in slots 8 and 10.
        format.bmjm(1, ColorModel.Theme, 5, -0.249977111117893);
        format.bmjm(2, ColorModel.Theme, 5, -0.249977111117893);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        // Slot 4 goes to BlankRow and sets only index 0, at 0.7999... on theme 5.
        format.bmjm(0, ColorModel.Theme, 5, 0.7999816888943144);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(BorderStyle4.Solid);
        // Slots 6 and 7 are identical and use 0.3999... on theme 5 for border entries 1 and 2.
        format.bmjm(1, ColorModel.Theme, 5, 0.3999755851924192);
        format.bmjm(2, ColorModel.Theme, 5, 0.3999755851924192);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 5, 0.3999755851924192);
        format.bmjm(2, ColorModel.Theme, 5, 0.3999755851924192);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 5, -0.249977111117893);
        format.bmjm(2, ColorModel.Theme, 5, -0.249977111117893);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmkp().tip(true);
        format.bmjm(0, ColorModel.Theme, 0, 0d);
        // Slot 9's index 5 call and slot 10's index 0 call both look up pool id -187867351 with a
        // zero value on theme 0.
        format.bmjm(5, StringPool.Lookup(-187867351), ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 5, -0.249977111117893);
        format.bmjm(2, ColorModel.Theme, 5, -0.249977111117893);
        format.bmjm(0, StringPool.Lookup(-187867351), ColorModel.Theme, 0, 0d);
        format = new CellFormat7(workbook);
        formats[count++] = format;
        format.bmjm(0, ColorModel.Theme, 5, 0.7999816888943144);
        format.bmjm(BorderStyle4.Solid);
        format.bmjm(1, ColorModel.Theme, 5, 0d);
        format.bmjm(2, ColorModel.Theme, 5, 0d);
        // The closing index 8 call stays on theme 0 with a zero value, as in the other two
        // twelve-format builders, even though the borders above use theme 5.
        format.bmjm(8, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0d);
        // The same reverse pairing applies: WholeTable receives slot 11, the last format built.
        CellStyle3 style = new CellStyle3(workbook.bcyq(), StringPool.Lookup(-188057104));
        style.AddStep(Context3.WholeTable, 1, formats[11]);
        style.AddStep(Context3.FirstHeaderCell, 1, formats[10]);
        style.AddStep(Context3.GrandTotalRow, 1, formats[9]);
        style.AddStep(Context3.SecondColumnStripe, 1, formats[8]);
        style.AddStep(Context3.SecondRowStripe, 1, formats[7]);
        style.AddStep(Context3.LastColumn, 1, formats[6]);
        style.AddStep(Context3.FirstTotalCell, 1, formats[5]);
        style.AddStep(Context3.BlankRow, 1, formats[4]);
        style.AddStep(Context3.FirstColumnSubheading, 1, formats[3]);
        style.AddStep(Context3.ThirdRowSubheading, 1, formats[2]);
        style.AddStep(Context3.PageFieldLabels, 1, formats[1]);
        // HeaderRow receives slot 0, which closes the pairing of all twelve slots.
        style.AddStep(Context3.HeaderRow, 1, formats[0]);
        return style;
    }
}
