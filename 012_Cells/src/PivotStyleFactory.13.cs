/// <summary>
/// Builds predefined styles from theme-coloured formats
/// </summary>
internal sealed partial class PivotStyleFactory
{
    internal static CellStyle3 BuildTreeLayer6(Workbook3 book)
    {
        // temp always refers to the format created most recently. Every setter call in a block
        // changes only that instance, so moving a line across a block boundary quietly moves the
        // setting to a different format.
        CellFormat7 temp = null;
        // The array length has to cover every index written below, which here is 0 to 9. Adding an
        // eleventh format without enlarging the array throws IndexOutOfRangeException, and any
        // slot left unassigned is still null when it reaches AddStep.
        CellFormat7[] cTemp = new CellFormat7[10];

        #region Initialize Cells

        // This bold format takes slot 0 and the paired slots 1 and 2 from theme index 6. The same
        // settings are repeated word for word for cTemp[6], and the two stay separate instances,
        // so editing one does not change the other.
        cTemp[0] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 6, -0.249977111117893);
        // In every format in this file that sets colour slots 1 and 2, both are set straight after
        // SetStyle(Solid), and always to the same theme index and value.
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 6, 0.5999938962981048);
        temp.SetColor(2, ColorModel.Theme, 6, 0.5999938962981048);

        // cTemp[1] through cTemp[3] are identical bold formats using theme index 1 with 0d. They
        // never use this method's accent index, so all four tree builders repeat this block
        // unchanged.
        cTemp[1] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 1, 0d);

        cTemp[2] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 1, 0d);

        cTemp[3] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 1, 0d);

        // cTemp[4] and cTemp[5] carry the same fill on slots 1 and 2 and leave the font alone.
        // They differ from cTemp[0] only in having no bold and no slot 0 colour.
        cTemp[4] = temp = new CellFormat7(book);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 6, 0.5999938962981048);
        temp.SetColor(2, ColorModel.Theme, 6, 0.5999938962981048);

        cTemp[5] = temp = new CellFormat7(book);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 6, 0.5999938962981048);
        temp.SetColor(2, ColorModel.Theme, 6, 0.5999938962981048);

        cTemp[6] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 6, -0.249977111117893);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 6, 0.5999938962981048);
        temp.SetColor(2, ColorModel.Theme, 6, 0.5999938962981048);

        // cTemp[7] is cTemp[0] without the fill: bold plus the slot 0 accent colour.
        cTemp[7] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 6, -0.249977111117893);

        // cTemp[8] adds one border at position 0 to the settings of cTemp[7]. Its colour arguments
        // are theme index 0 with 0d rather than the accent index, so this border is the same in
        // every tree builder.
        cTemp[8] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 6, -0.249977111117893);
        temp.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0d);

        // cTemp[9] is the only format here that uses 0.7999816888943144 on slots 1 and 2 where the
        // others use 0.5999938962981048. It is also the only one whose border goes at position 8
        // instead of 0.
        cTemp[9] = temp = new CellFormat7(book);
        temp.SetColor(0, ColorModel.Theme, 6, -0.249977111117893);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 6, 0.7999816888943144);
        temp.SetColor(2, ColorModel.Theme, 6, 0.7999816888943144);
        temp.SetBorder(8, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0d);
        #endregion

        #region Build style from cells
        // Create style
        CellStyle3 toReturn = new CellStyle3(book.GetStyles(), StringPool.Lookup(-188061876));

        // Set cell values
        toReturn.AddStep(Context3.BlankRow, 1, cTemp[9]);
        // Formats are bound from the highest array index down to the lowest: cTemp[9] goes to
        // BlankRow first and cTemp[0] to FirstColumn last. Each context appears exactly once, and
        // the second argument is 1 in every AddStep call in this file, so changing an index here
        // changes which context gets which format.
        toReturn.AddStep(Context3.GrandTotalColumn, 1, cTemp[8]);
        // WholeTable receives the bold accent font with no fill or border.
        toReturn.AddStep(Context3.WholeTable, 1, cTemp[7]);
        toReturn.AddStep(Context3.FirstSubtotalRow, 1, cTemp[6]);
        toReturn.AddStep(Context3.FirstRowSubheading, 1, cTemp[5]);
        // FirstHeaderCell and FirstRowSubheading get two separate but identical fill-only formats,
        // cTemp[4] and cTemp[5].
        toReturn.AddStep(Context3.FirstHeaderCell, 1, cTemp[4]);
        toReturn.AddStep(Context3.SecondColumnSubheading, 1, cTemp[3]);
        toReturn.AddStep(Context3.SecondRowStripe, 1, cTemp[2]);
        toReturn.AddStep(Context3.ThirdRowSubheading, 1, cTemp[1]);
        // FirstColumn receives cTemp[0], which duplicates cTemp[6] bound to FirstSubtotalRow. The
        // two can be edited independently because they are distinct objects.
        toReturn.AddStep(Context3.FirstColumn, 1, cTemp[0]);
        #endregion

        return toReturn;
    }

    /// <summary>
    /// Builds the same ten formats and context bindings as BuildTreeLayer6. The accented calls use
    /// theme index 7 and the style name comes from its own StringPool key. Each tree builder
    /// repeats the full call sequence instead of sharing a helper, so a change made in one leaves
    /// the other three as they were.
    /// </summary>
    internal static CellStyle3 BuildTreeLayer7(Workbook3 book)
    {
        CellFormat7 temp = null;
        CellFormat7[] cTemp = new CellFormat7[10];

        #region Initialize Cells

        // Only the third argument of the accented SetColor calls changes between tree builders (6,
        // 7, 8 or 9). The fourth-argument values stay the same in each position.
        cTemp[0] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 7, -0.249977111117893);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 7, 0.5999938962981048);
        temp.SetColor(2, ColorModel.Theme, 7, 0.5999938962981048);

        // These three identical bold formats use theme index 1 regardless of the accent, matching
        // the blocks in the other tree builders.
        cTemp[1] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 1, 0d);

        cTemp[2] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 1, 0d);

        cTemp[3] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 1, 0d);

        cTemp[4] = temp = new CellFormat7(book);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 7, 0.5999938962981048);
        temp.SetColor(2, ColorModel.Theme, 7, 0.5999938962981048);

        cTemp[5] = temp = new CellFormat7(book);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 7, 0.5999938962981048);
        temp.SetColor(2, ColorModel.Theme, 7, 0.5999938962981048);

        cTemp[6] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 7, -0.249977111117893);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 7, 0.5999938962981048);
        temp.SetColor(2, ColorModel.Theme, 7, 0.5999938962981048);

        cTemp[7] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 7, -0.249977111117893);

        // The border on cTemp[8] uses theme index 0 with 0d here as well, so it does not follow
        // the accent index 7.
        cTemp[8] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 7, -0.249977111117893);
        temp.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0d);

        // As in the other tree builders, this is the only format with the 0.7999816888943144 fill
        // and the position 8 border.
        cTemp[9] = temp = new CellFormat7(book);
        temp.SetColor(0, ColorModel.Theme, 7, -0.249977111117893);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 7, 0.7999816888943144);
        temp.SetColor(2, ColorModel.Theme, 7, 0.7999816888943144);
        temp.SetBorder(8, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0d);
        #endregion

        #region Build style from cells
        // Create style
        CellStyle3 toReturn = new CellStyle3(book.GetStyles(), StringPool.Lookup(-188061913));

        // Set cell values
        toReturn.AddStep(Context3.BlankRow, 1, cTemp[9]);
        // The context order and the index-to-context pairing match BuildTreeLayer6 exactly; only
        // the formats' accent index differs.
        toReturn.AddStep(Context3.GrandTotalColumn, 1, cTemp[8]);
        toReturn.AddStep(Context3.WholeTable, 1, cTemp[7]);
        toReturn.AddStep(Context3.FirstSubtotalRow, 1, cTemp[6]);
        toReturn.AddStep(Context3.FirstRowSubheading, 1, cTemp[5]);
        toReturn.AddStep(Context3.FirstHeaderCell, 1, cTemp[4]);
        toReturn.AddStep(Context3.SecondColumnSubheading, 1, cTemp[3]);
        toReturn.AddStep(Context3.SecondRowStripe, 1, cTemp[2]);
        toReturn.AddStep(Context3.ThirdRowSubheading, 1, cTemp[1]);
        // FirstColumn again receives a format identical to the one bound to FirstSubtotalRow.
        toReturn.AddStep(Context3.FirstColumn, 1, cTemp[0]);
        #endregion

        return toReturn;
    }

    /// <summary>
    /// Tree builder for theme index 8, with the same ten formats and bindings as the other tree
    /// builders and its own StringPool key for the name.
    /// </summary>
    internal static CellStyle3 BuildTreeLayer8(Workbook3 book)
    {
        CellFormat7 temp = null;
        CellFormat7[] cTemp = new CellFormat7[10];

        #region Initialize Cells

        // cTemp[0] and cTemp[6] both combine bold, the slot 0 accent colour and the accent fill on
        // slots 1 and 2.
        cTemp[0] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 8, -0.249977111117893);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 8, 0.5999938962981048);
        temp.SetColor(2, ColorModel.Theme, 8, 0.5999938962981048);

        cTemp[1] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 1, 0d);

        cTemp[2] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 1, 0d);

        cTemp[3] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 1, 0d);

        cTemp[4] = temp = new CellFormat7(book);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 8, 0.5999938962981048);
        temp.SetColor(2, ColorModel.Theme, 8, 0.5999938962981048);

        cTemp[5] = temp = new CellFormat7(book);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 8, 0.5999938962981048);
        temp.SetColor(2, ColorModel.Theme, 8, 0.5999938962981048);

        cTemp[6] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 8, -0.249977111117893);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 8, 0.5999938962981048);
        temp.SetColor(2, ColorModel.Theme, 8, 0.5999938962981048);

        cTemp[7] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 8, -0.249977111117893);

        // cTemp[8] keeps the border colour at theme index 0 with 0d, independent of the accent 8
        // used elsewhere in this method.
        cTemp[8] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 8, -0.249977111117893);
        temp.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0d);

        cTemp[9] = temp = new CellFormat7(book);
        temp.SetColor(0, ColorModel.Theme, 8, -0.249977111117893);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 8, 0.7999816888943144);
        temp.SetColor(2, ColorModel.Theme, 8, 0.7999816888943144);
        temp.SetBorder(8, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0d);
        #endregion

        #region Build style from cells
        // Create style
        CellStyle3 toReturn = new CellStyle3(book.GetStyles(), StringPool.Lookup(-188061890));

        // Set cell values
        toReturn.AddStep(Context3.BlankRow, 1, cTemp[9]);
        // Bindings run from cTemp[9] down to cTemp[0], as in every builder in this file.
        toReturn.AddStep(Context3.GrandTotalColumn, 1, cTemp[8]);
        toReturn.AddStep(Context3.WholeTable, 1, cTemp[7]);
        toReturn.AddStep(Context3.FirstSubtotalRow, 1, cTemp[6]);
        toReturn.AddStep(Context3.FirstRowSubheading, 1, cTemp[5]);
        toReturn.AddStep(Context3.FirstHeaderCell, 1, cTemp[4]);
        toReturn.AddStep(Context3.SecondColumnSubheading, 1, cTemp[3]);
        toReturn.AddStep(Context3.SecondRowStripe, 1, cTemp[2]);
        toReturn.AddStep(Context3.ThirdRowSubheading, 1, cTemp[1]);
        toReturn.AddStep(Context3.FirstColumn, 1, cTemp[0]);
        #endregion

        return toReturn;
    }

    /// <summary>
    /// Tree builder for theme index 9. Every accented SetColor call passes 9 and every other
    /// argument matches the sibling tree builders.
    /// </summary>
    internal static CellStyle3 BuildTreeLayer9(Workbook3 book)
    {
        CellFormat7 temp = null;
        CellFormat7[] cTemp = new CellFormat7[10];

        #region Initialize Cells

        // The accent index appears in cTemp[0], cTemp[4] to cTemp[9], and only in their SetColor
        // calls. cTemp[1] to cTemp[3] use theme index 1.
        cTemp[0] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 9, -0.249977111117893);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 9, 0.5999938962981048);
        temp.SetColor(2, ColorModel.Theme, 9, 0.5999938962981048);

        cTemp[1] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 1, 0d);

        cTemp[2] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 1, 0d);

        cTemp[3] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 1, 0d);

        cTemp[4] = temp = new CellFormat7(book);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 9, 0.5999938962981048);
        temp.SetColor(2, ColorModel.Theme, 9, 0.5999938962981048);

        cTemp[5] = temp = new CellFormat7(book);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 9, 0.5999938962981048);
        temp.SetColor(2, ColorModel.Theme, 9, 0.5999938962981048);

        cTemp[6] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 9, -0.249977111117893);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 9, 0.5999938962981048);
        temp.SetColor(2, ColorModel.Theme, 9, 0.5999938962981048);

        cTemp[7] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 9, -0.249977111117893);

        cTemp[8] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 9, -0.249977111117893);
        temp.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0d);

        // The position 8 border on cTemp[9] uses theme index 0 with 0d, like the position 0 border
        // on cTemp[8].
        cTemp[9] = temp = new CellFormat7(book);
        temp.SetColor(0, ColorModel.Theme, 9, -0.249977111117893);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 9, 0.7999816888943144);
        temp.SetColor(2, ColorModel.Theme, 9, 0.7999816888943144);
        temp.SetBorder(8, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0d);
        #endregion

        #region Build style from cells
        // Create style
        CellStyle3 toReturn = new CellStyle3(book.GetStyles(), StringPool.Lookup(-188061935));

        // Set cell values
        toReturn.AddStep(Context3.BlankRow, 1, cTemp[9]);
        // Each of the ten contexts is bound exactly once, with the second argument fixed at 1.
        toReturn.AddStep(Context3.GrandTotalColumn, 1, cTemp[8]);
        toReturn.AddStep(Context3.WholeTable, 1, cTemp[7]);
        toReturn.AddStep(Context3.FirstSubtotalRow, 1, cTemp[6]);
        toReturn.AddStep(Context3.FirstRowSubheading, 1, cTemp[5]);
        toReturn.AddStep(Context3.FirstHeaderCell, 1, cTemp[4]);
        toReturn.AddStep(Context3.SecondColumnSubheading, 1, cTemp[3]);
        toReturn.AddStep(Context3.SecondRowStripe, 1, cTemp[2]);
        toReturn.AddStep(Context3.ThirdRowSubheading, 1, cTemp[1]);
        toReturn.AddStep(Context3.FirstColumn, 1, cTemp[0]);
        #endregion

        return toReturn;
    }

    /// <summary>
    /// Builds thirteen formats that lean mainly on borders rather than fills, then binds each to
    /// one pivot context on a new style. Theme index 5 is the accent for borders and fills, while
    /// font colours in slot 0 use theme indexes 0 or 1 and do not depend on the accent. The two
    /// canopy builders that follow differ only in that accent index and in the StringPool key for
    /// the style name.
    /// </summary>
    internal static CellStyle3 BuildCanopyLayer5(Workbook3 book)
    {
        CellFormat7 temp = null;
        // Thirteen slots, indices 0 to 12, each filled once below. A longer format list needs a
        // larger array.
        CellFormat7[] cTemp = new CellFormat7[13];

        #region Initialize Cells

        // cTemp[0] and cTemp[1] are identical. Each has borders at positions 5 and 0 in the accent
        // colour with 0.7999816888943144 and no font or fill change.
        cTemp[0] = temp = new CellFormat7(book);
        temp.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.7999816888943144);
        temp.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.7999816888943144);

        cTemp[1] = temp = new CellFormat7(book);
        temp.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.7999816888943144);
        temp.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.7999816888943144);

        // cTemp[2] pairs a light accent fill with a border at position 0 whose value is 0d, so the
        // border is drawn in the plain accent while the fill uses the 0.7999816888943144 value.
        cTemp[2] = temp = new CellFormat7(book);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 5, 0.7999816888943144);
        temp.SetColor(2, ColorModel.Theme, 5, 0.7999816888943144);
        temp.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0d);

        // cTemp[3] uses two border values: position 0 matches cTemp[0], and position 7 matches its
        // own fill at 0.3999755851924192. Slot 0 uses theme index 0 with 0d.
        cTemp[3] = temp = new CellFormat7(book);
        temp.SetColor(0, ColorModel.Theme, 0, 0d);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 5, 0.3999755851924192);
        temp.SetColor(2, ColorModel.Theme, 5, 0.3999755851924192);
        temp.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.7999816888943144);
        temp.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.3999755851924192);

        // cTemp[4] has just one border, at position 0, using 0.5999938962981048. No other format
        // in this method uses that value.
        cTemp[4] = temp = new CellFormat7(book);
        temp.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.5999938962981048);

        // cTemp[5] is the only format here whose fill uses theme index 0 rather than the accent,
        // with the negative value -0.1499984740745262. Its look is the same in every canopy
        // builder.
        cTemp[5] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 1, 0d);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 0, -0.1499984740745262);
        temp.SetColor(2, ColorModel.Theme, 0, -0.1499984740745262);

        // cTemp[6] shares the fill value of cTemp[3] but adds bold and has no borders.
        cTemp[6] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 0, 0d);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 5, 0.3999755851924192);
        temp.SetColor(2, ColorModel.Theme, 5, 0.3999755851924192);

        // cTemp[7] is bold with the slot 0 colour at theme index 0, and it sets no fill and no
        // border.
        cTemp[7] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 0, 0d);

        // cTemp[8] is the only format that sets border positions 3 and 4. Both use the accent with
        // -0.249977111117893.
        cTemp[8] = temp = new CellFormat7(book);
        temp.SetBorder(3, StringPool.Lookup(-187867528), ColorModel.Theme, 5, -0.249977111117893);
        temp.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Theme, 5, -0.249977111117893);

        // cTemp[9] sets three borders, at positions 5, 0 and 7, all with the same accent colour
        // and value.
        cTemp[9] = temp = new CellFormat7(book);
        temp.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 5, -0.249977111117893);
        temp.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 5, -0.249977111117893);
        temp.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Theme, 5, -0.249977111117893);

        cTemp[10] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 1, 0d);
        // This is the only SetBorder call in the canopy builders that passes key -187816304
        // instead of -187867528, so it is the one border whose looked-up string differs.
        temp.SetBorder(5, StringPool.Lookup(-187816304), ColorModel.Theme, 5, -0.249977111117893);

        // cTemp[11] fills slots 1 and 2 with -0.249977111117893, the same value as its position 7
        // border, and sets slot 0 to theme index 0.
        cTemp[11] = temp = new CellFormat7(book);
        temp.SetColor(0, ColorModel.Theme, 0, 0d);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 5, -0.249977111117893);
        temp.SetColor(2, ColorModel.Theme, 5, -0.249977111117893);
        temp.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Theme, 5, -0.249977111117893);

        // cTemp[12] has no fill. It sets slot 0 to theme index 1 and a single position 7 border at
        // 0.7999816888943144.
        cTemp[12] = temp = new CellFormat7(book);
        temp.SetColor(0, ColorModel.Theme, 1, 0d);
        temp.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.7999816888943144);
        #endregion

        #region Build style from cells
        // Create style
        CellStyle3 toReturn = new CellStyle3(book.GetStyles(), StringPool.Lookup(-188062353));

        // Set cell values
        toReturn.AddStep(Context3.BlankRow, 1, cTemp[12]);
        // Bindings go from cTemp[12] down to cTemp[0], one context per format, with the second
        // argument 1 throughout.
        toReturn.AddStep(Context3.GrandTotalColumn, 1, cTemp[11]);
        // WholeTable receives the format carrying the border with the distinct key.
        toReturn.AddStep(Context3.WholeTable, 1, cTemp[10]);
        toReturn.AddStep(Context3.FirstRowStripe, 1, cTemp[9]);
        toReturn.AddStep(Context3.FirstColumnSubheading, 1, cTemp[8]);
        toReturn.AddStep(Context3.HeaderRow, 1, cTemp[7]);
        toReturn.AddStep(Context3.SecondColumnSubheading, 1, cTemp[6]);
        toReturn.AddStep(Context3.SecondRowStripe, 1, cTemp[5]);
        toReturn.AddStep(Context3.SecondSubtotalColumn, 1, cTemp[4]);
        toReturn.AddStep(Context3.ThirdRowSubheading, 1, cTemp[3]);
        toReturn.AddStep(Context3.ThirdSubtotalColumn, 1, cTemp[2]);
        toReturn.AddStep(Context3.FirstColumn, 1, cTemp[1]);
        // FirstColumnStripe receives cTemp[0], which is identical to cTemp[1] bound to
        // FirstColumn. They remain separate instances.
        toReturn.AddStep(Context3.FirstColumnStripe, 1, cTemp[0]);
        #endregion

        return toReturn;
    }

    /// <summary>
    /// Same thirteen formats and bindings as BuildCanopyLayer5, with accent theme index 6 and a
    /// different StringPool key for the style name. Every accent-dependent call changes only its
    /// third argument.
    /// </summary>
    internal static CellStyle3 BuildCanopyLayer6(Workbook3 book)
    {
        CellFormat7 temp = null;
        CellFormat7[] cTemp = new CellFormat7[13];

        #region Initialize Cells

        // The two leading formats are again identical border-only entries, at positions 5 and 0.
        cTemp[0] = temp = new CellFormat7(book);
        temp.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.7999816888943144);
        temp.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.7999816888943144);

        cTemp[1] = temp = new CellFormat7(book);
        temp.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.7999816888943144);
        temp.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.7999816888943144);

        cTemp[2] = temp = new CellFormat7(book);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 6, 0.7999816888943144);
        temp.SetColor(2, ColorModel.Theme, 6, 0.7999816888943144);
        temp.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0d);

        cTemp[3] = temp = new CellFormat7(book);
        temp.SetColor(0, ColorModel.Theme, 0, 0d);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 6, 0.3999755851924192);
        temp.SetColor(2, ColorModel.Theme, 6, 0.3999755851924192);
        temp.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.7999816888943144);
        temp.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.3999755851924192);

        cTemp[4] = temp = new CellFormat7(book);
        temp.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.5999938962981048);

        // The theme index 0 fill on cTemp[5] does not follow the accent, so this block matches its
        // counterpart in the other canopy builders.
        cTemp[5] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 1, 0d);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 0, -0.1499984740745262);
        temp.SetColor(2, ColorModel.Theme, 0, -0.1499984740745262);

        cTemp[6] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 0, 0d);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 6, 0.3999755851924192);
        temp.SetColor(2, ColorModel.Theme, 6, 0.3999755851924192);

        cTemp[7] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 0, 0d);

        cTemp[8] = temp = new CellFormat7(book);
        temp.SetBorder(3, StringPool.Lookup(-187867528), ColorModel.Theme, 6, -0.249977111117893);
        temp.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Theme, 6, -0.249977111117893);

        cTemp[9] = temp = new CellFormat7(book);
        temp.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 6, -0.249977111117893);
        temp.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 6, -0.249977111117893);
        temp.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Theme, 6, -0.249977111117893);

        cTemp[10] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 1, 0d);
        // The alternate border key appears only here, on the WholeTable format, as in the other
        // canopy builders.
        temp.SetBorder(5, StringPool.Lookup(-187816304), ColorModel.Theme, 6, -0.249977111117893);

        cTemp[11] = temp = new CellFormat7(book);
        temp.SetColor(0, ColorModel.Theme, 0, 0d);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 6, -0.249977111117893);
        temp.SetColor(2, ColorModel.Theme, 6, -0.249977111117893);
        temp.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Theme, 6, -0.249977111117893);

        cTemp[12] = temp = new CellFormat7(book);
        temp.SetColor(0, ColorModel.Theme, 1, 0d);
        temp.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Theme, 6, 0.7999816888943144);
        #endregion

        #region Build style from cells
        // Create style
        CellStyle3 toReturn = new CellStyle3(book.GetStyles(), StringPool.Lookup(-188062393));

        // Set cell values
        toReturn.AddStep(Context3.BlankRow, 1, cTemp[12]);
        // The index-to-context pairing is identical to BuildCanopyLayer5, so the thirteen contexts
        // get equivalent formats in each canopy builder.
        toReturn.AddStep(Context3.GrandTotalColumn, 1, cTemp[11]);
        toReturn.AddStep(Context3.WholeTable, 1, cTemp[10]);
        toReturn.AddStep(Context3.FirstRowStripe, 1, cTemp[9]);
        toReturn.AddStep(Context3.FirstColumnSubheading, 1, cTemp[8]);
        toReturn.AddStep(Context3.HeaderRow, 1, cTemp[7]);
        toReturn.AddStep(Context3.SecondColumnSubheading, 1, cTemp[6]);
        toReturn.AddStep(Context3.SecondRowStripe, 1, cTemp[5]);
        toReturn.AddStep(Context3.SecondSubtotalColumn, 1, cTemp[4]);
        toReturn.AddStep(Context3.ThirdRowSubheading, 1, cTemp[3]);
        toReturn.AddStep(Context3.ThirdSubtotalColumn, 1, cTemp[2]);
        toReturn.AddStep(Context3.FirstColumn, 1, cTemp[1]);
        toReturn.AddStep(Context3.FirstColumnStripe, 1, cTemp[0]);
        #endregion

        return toReturn;
    }

    /// <summary>
    /// Canopy builder for accent theme index 7. All other arguments, the formats' order and the
    /// context bindings match the two canopy builders above, and the style name comes from its own
    /// StringPool key.
    /// </summary>
    internal static CellStyle3 BuildCanopyLayer7(Workbook3 book)
    {
        CellFormat7 temp = null;
        CellFormat7[] cTemp = new CellFormat7[13];

        #region Initialize Cells

        cTemp[0] = temp = new CellFormat7(book);
        temp.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.7999816888943144);
        temp.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.7999816888943144);

        cTemp[1] = temp = new CellFormat7(book);
        temp.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.7999816888943144);
        temp.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.7999816888943144);

        cTemp[2] = temp = new CellFormat7(book);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 7, 0.7999816888943144);
        temp.SetColor(2, ColorModel.Theme, 7, 0.7999816888943144);
        temp.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0d);

        // cTemp[3] has the most settings of any canopy format: a slot 0 colour, a fill on slots 1
        // and 2, and borders at positions 0 and 7 with two different values.
        cTemp[3] = temp = new CellFormat7(book);
        temp.SetColor(0, ColorModel.Theme, 0, 0d);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 7, 0.3999755851924192);
        temp.SetColor(2, ColorModel.Theme, 7, 0.3999755851924192);
        temp.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.7999816888943144);
        temp.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.3999755851924192);

        cTemp[4] = temp = new CellFormat7(book);
        temp.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.5999938962981048);

        cTemp[5] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 1, 0d);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 0, -0.1499984740745262);
        temp.SetColor(2, ColorModel.Theme, 0, -0.1499984740745262);

        cTemp[6] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 0, 0d);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 7, 0.3999755851924192);
        temp.SetColor(2, ColorModel.Theme, 7, 0.3999755851924192);

        cTemp[7] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 0, 0d);

        // Border positions 3 and 4 appear only on this format, which is bound to
        // FirstColumnSubheading below.
        cTemp[8] = temp = new CellFormat7(book);
        temp.SetBorder(3, StringPool.Lookup(-187867528), ColorModel.Theme, 7, -0.249977111117893);
        temp.SetBorder(4, StringPool.Lookup(-187867528), ColorModel.Theme, 7, -0.249977111117893);

        cTemp[9] = temp = new CellFormat7(book);
        temp.SetBorder(5, StringPool.Lookup(-187867528), ColorModel.Theme, 7, -0.249977111117893);
        temp.SetBorder(0, StringPool.Lookup(-187867528), ColorModel.Theme, 7, -0.249977111117893);
        temp.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Theme, 7, -0.249977111117893);

        cTemp[10] = temp = new CellFormat7(book);
        temp.GetFont().SetBold(true);
        temp.SetColor(0, ColorModel.Theme, 1, 0d);
        temp.SetBorder(5, StringPool.Lookup(-187816304), ColorModel.Theme, 7, -0.249977111117893);

        cTemp[11] = temp = new CellFormat7(book);
        temp.SetColor(0, ColorModel.Theme, 0, 0d);
        temp.SetStyle(BorderStyle4.Solid);
        temp.SetColor(1, ColorModel.Theme, 7, -0.249977111117893);
        temp.SetColor(2, ColorModel.Theme, 7, -0.249977111117893);
        temp.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Theme, 7, -0.249977111117893);

        cTemp[12] = temp = new CellFormat7(book);
        temp.SetColor(0, ColorModel.Theme, 1, 0d);
        temp.SetBorder(7, StringPool.Lookup(-187867528), ColorModel.Theme, 7, 0.7999816888943144);
        #endregion

        #region Build style from cells
        // Create style
        CellStyle3 toReturn = new CellStyle3(book.GetStyles(), StringPool.Lookup(-188062369));

        // Set cell values
        toReturn.AddStep(Context3.BlankRow, 1, cTemp[12]);
        // Bound from the highest index to the lowest, as in every method in this file.
        toReturn.AddStep(Context3.GrandTotalColumn, 1, cTemp[11]);
        toReturn.AddStep(Context3.WholeTable, 1, cTemp[10]);
        toReturn.AddStep(Context3.FirstRowStripe, 1, cTemp[9]);
        toReturn.AddStep(Context3.FirstColumnSubheading, 1, cTemp[8]);
        toReturn.AddStep(Context3.HeaderRow, 1, cTemp[7]);
        toReturn.AddStep(Context3.SecondColumnSubheading, 1, cTemp[6]);
        toReturn.AddStep(Context3.SecondRowStripe, 1, cTemp[5]);
        toReturn.AddStep(Context3.SecondSubtotalColumn, 1, cTemp[4]);
        toReturn.AddStep(Context3.ThirdRowSubheading, 1, cTemp[3]);
        toReturn.AddStep(Context3.ThirdSubtotalColumn, 1, cTemp[2]);
        toReturn.AddStep(Context3.FirstColumn, 1, cTemp[1]);
        toReturn.AddStep(Context3.FirstColumnStripe, 1, cTemp[0]);
        #endregion

        // Returns the style just built; each call creates new format and style objects for the
        // given workbook.
        return toReturn;
    }
}
