/// <summary>
/// Builds the preset pivot table styles of a workbook.
/// </summary>
internal sealed class PivotStyleFactory
{
    /// <summary>
    /// Bold parts with light tinted borders on the second theme colour.
    /// </summary>
    internal static CellStyle3 BuildSpriteSetA(Workbook3 workbook)
    {
        string lineStyle = StringPool.Lookup(-187867528);
        // Each entry becomes one part of the style, and AddStandardSteps picks them by index in
        // reverse order. Here formats[9] goes to WholeTable and formats[0] to HeaderRow, so moving
        // an entry changes which part it formats.
        CellFormat7[] formats = new CellFormat7[10];

        // formats[0] to formats[2] hold equal settings, but each is its own CellFormat7 instance.
        // They end up on HeaderRow, FirstColumnSubheading and BlankRow.
        formats[0] = new CellFormat7(workbook);
        formats[0].GetFont().SetBold(true);
        formats[0].SetColor(0, ColorModel.Theme, 1, 0d);

        formats[1] = new CellFormat7(workbook);
        formats[1].GetFont().SetBold(true);
        formats[1].SetColor(0, ColorModel.Theme, 1, 0d);

        formats[2] = new CellFormat7(workbook);
        formats[2].GetFont().SetBold(true);
        formats[2].SetColor(0, ColorModel.Theme, 1, 0d);

        formats[3] = new CellFormat7(workbook);
        formats[3].GetFont().SetBold(true);
        formats[3].SetColor(0, ColorModel.Theme, 1, 0d);
        // Only formats[3] of the bold group gets borders, on sides 3 and 4 with theme 0.
        // AddStandardSteps assigns it to ThirdSubtotalColumn.
        formats[3].SetBorder(3, lineStyle, ColorModel.Theme, 0, -0.3499862666707358);
        formats[3].SetBorder(4, lineStyle, ColorModel.Theme, 0, -0.3499862666707358);

        formats[4] = new CellFormat7(workbook);
        // The solid pattern is set before the colours for slots 1 and 2. Both slots get the same
        // theme 0 value, so the two can't drift apart. This entry goes to FirstColumn.
        formats[4].SetPattern(BorderStyle4.Solid);
        formats[4].SetColor(1, ColorModel.Theme, 0, -0.1499984740745262);
        formats[4].SetColor(2, ColorModel.Theme, 0, -0.1499984740745262);

        formats[5] = new CellFormat7(workbook);
        formats[5].SetPattern(BorderStyle4.Solid);
        formats[5].SetColor(1, ColorModel.Theme, 0, -0.1499984740745262);
        formats[5].SetColor(2, ColorModel.Theme, 0, -0.1499984740745262);
        // formats[5] repeats the fill of formats[4] and adds borders 5 and 0 on theme 1. It
        // becomes FirstRowStripe.
        formats[5].SetBorder(5, lineStyle, ColorModel.Theme, 1, 0.499984740745262);
        formats[5].SetBorder(0, lineStyle, ColorModel.Theme, 1, 0.499984740745262);

        formats[6] = new CellFormat7(workbook);
        formats[6].GetFont().SetBold(true);
        formats[6].SetColor(0, ColorModel.Theme, 1, 0d);

        formats[7] = new CellFormat7(workbook);
        formats[7].GetFont().SetBold(true);
        formats[7].SetColor(0, ColorModel.Theme, 1, 0d);
        // formats[7] and formats[8] differ only in border side, 5 against 0. They map to
        // GrandTotalRow and FirstHeaderCell respectively.
        formats[7].SetBorder(5, lineStyle, ColorModel.Theme, 1, 0.499984740745262);

        formats[8] = new CellFormat7(workbook);
        formats[8].GetFont().SetBold(true);
        formats[8].SetColor(0, ColorModel.Theme, 1, 0d);
        formats[8].SetBorder(0, lineStyle, ColorModel.Theme, 1, 0.499984740745262);

        // This is the WholeTable format. Unlike its neighbours it is not bold, and it carries
        // borders on five sides, all theme 1 with the same tint.
        formats[9] = new CellFormat7(workbook);
        formats[9].SetColor(0, ColorModel.Theme, 1, 0d);
        formats[9].SetBorder(3, lineStyle, ColorModel.Theme, 1, 0.499984740745262);
        formats[9].SetBorder(4, lineStyle, ColorModel.Theme, 1, 0.499984740745262);
        formats[9].SetBorder(5, lineStyle, ColorModel.Theme, 1, 0.499984740745262);
        formats[9].SetBorder(0, lineStyle, ColorModel.Theme, 1, 0.499984740745262);
        formats[9].SetBorder(8, lineStyle, ColorModel.Theme, 1, 0.499984740745262);

        // The style is created against the workbook's style collection, under a name looked up by
        // a fixed id. Parts are attached only after it exists.
        CellStyle3 style = new CellStyle3(workbook.GetStyleCollection(), StringPool.Lookup(-188063145));
        AddStandardSteps(style, formats);
        return style;
    }

    internal static CellStyle3 BuildSpriteSetB(Workbook3 workbook)
    {
        // BuildSpriteSetB to BuildSpriteSetG differ only in the theme index (4 to 9) and the name
        // id. For example, B passes 4, so every themeIndex use in BuildBandedSet resolves to theme
        // 4, while the fixed theme 1 borders stay unchanged.
        return BuildBandedSet(workbook, 4, -188063185);
    }

    internal static CellStyle3 BuildSpriteSetC(Workbook3 workbook)
    {
        return BuildBandedSet(workbook, 5, -188063225);
    }

    internal static CellStyle3 BuildSpriteSetD(Workbook3 workbook)
    {
        return BuildBandedSet(workbook, 6, -188063201);
    }

    internal static CellStyle3 BuildSpriteSetE(Workbook3 workbook)
    {
        return BuildBandedSet(workbook, 7, -188062985);
    }

    internal static CellStyle3 BuildSpriteSetF(Workbook3 workbook)
    {
        return BuildBandedSet(workbook, 8, -188063025);
    }

    internal static CellStyle3 BuildSpriteSetG(Workbook3 workbook)
    {
        return BuildBandedSet(workbook, 9, -188063065);
    }

    /// <summary>
    /// Full preset with eleven parts on the sixth theme colour.
    /// </summary>
    internal static CellStyle3 BuildSpriteSetH(Workbook3 workbook)
    {
        // Eleven formats are built here, and the steps are added inline instead of through
        // AddStandardSteps. The part list differs: it adds ThirdRowSubheading, PageFieldLabels and
        // TotalRow, and it drops SecondColumnStripe and ThirdSubtotalColumn.
        string lineStyle = StringPool.Lookup(-187867528);
        CellFormat7[] formats = new CellFormat7[11];

        // formats[0] and formats[1] are border-only, with sides 5 and 0 on theme 5 and tint 0.
        // They are assigned to TotalRow and HeaderRow.
        formats[0] = new CellFormat7(workbook);
        formats[0].SetBorder(5, lineStyle, ColorModel.Theme, 5, 0d);
        formats[0].SetBorder(0, lineStyle, ColorModel.Theme, 5, 0d);

        formats[1] = new CellFormat7(workbook);
        formats[1].SetBorder(5, lineStyle, ColorModel.Theme, 5, 0d);
        formats[1].SetBorder(0, lineStyle, ColorModel.Theme, 5, 0d);

        // The bold entries 2 to 5 alternate their slot 0 colour between theme 5 (entries 2 and 4)
        // and theme 1 (entries 3 and 5). Swapping two of them swaps the colours of
        // PageFieldLabels, ThirdRowSubheading, FirstColumnSubheading and BlankRow.
        formats[2] = new CellFormat7(workbook);
        formats[2].GetFont().SetBold(true);
        formats[2].SetColor(0, ColorModel.Theme, 5, 0d);

        formats[3] = new CellFormat7(workbook);
        formats[3].GetFont().SetBold(true);
        formats[3].SetColor(0, ColorModel.Theme, 1, 0d);

        formats[4] = new CellFormat7(workbook);
        formats[4].GetFont().SetBold(true);
        formats[4].SetColor(0, ColorModel.Theme, 5, 0d);

        formats[5] = new CellFormat7(workbook);
        formats[5].GetFont().SetBold(true);
        formats[5].SetColor(0, ColorModel.Theme, 1, 0d);

        // formats[6] carries the fullest setup: a solid fill on both colour slots plus borders on
        // six sides. All use theme 5, with the fill and the borders at different tints. It goes to
        // FirstColumn.
        formats[6] = new CellFormat7(workbook);
        formats[6].SetPattern(BorderStyle4.Solid);
        formats[6].SetColor(1, ColorModel.Theme, 5, 0.7999816888943144);
        formats[6].SetColor(2, ColorModel.Theme, 5, 0.7999816888943144);
        formats[6].SetBorder(3, lineStyle, ColorModel.Theme, 5, 0.5999938962981048);
        formats[6].SetBorder(4, lineStyle, ColorModel.Theme, 5, 0.5999938962981048);
        formats[6].SetBorder(5, lineStyle, ColorModel.Theme, 5, 0.5999938962981048);
        formats[6].SetBorder(0, lineStyle, ColorModel.Theme, 5, 0.5999938962981048);
        formats[6].SetBorder(8, lineStyle, ColorModel.Theme, 5, 0.5999938962981048);
        formats[6].SetBorder(7, lineStyle, ColorModel.Theme, 5, 0.5999938962981048);

        // formats[7] keeps the fill of formats[6] but only borders 5 and 0. It becomes
        // FirstRowStripe.
        formats[7] = new CellFormat7(workbook);
        formats[7].SetPattern(BorderStyle4.Solid);
        formats[7].SetColor(1, ColorModel.Theme, 5, 0.7999816888943144);
        formats[7].SetColor(2, ColorModel.Theme, 5, 0.7999816888943144);
        formats[7].SetBorder(5, lineStyle, ColorModel.Theme, 5, 0.5999938962981048);
        formats[7].SetBorder(0, lineStyle, ColorModel.Theme, 5, 0.5999938962981048);

        // The grand total row combines bold text, a solid fill on theme 0 with tint 0, and borders
        // 5 and 0 on theme 5.
        formats[8] = new CellFormat7(workbook);
        formats[8].GetFont().SetBold(true);
        formats[8].SetColor(0, ColorModel.Theme, 1, 0d);
        formats[8].SetPattern(BorderStyle4.Solid);
        formats[8].SetColor(1, ColorModel.Theme, 0, 0d);
        formats[8].SetColor(2, ColorModel.Theme, 0, 0d);
        formats[8].SetBorder(5, lineStyle, ColorModel.Theme, 5, 0d);
        formats[8].SetBorder(0, lineStyle, ColorModel.Theme, 5, 0d);

        formats[9] = new CellFormat7(workbook);
        formats[9].GetFont().SetBold(true);
        formats[9].SetColor(0, ColorModel.Theme, 1, 0d);
        formats[9].SetBorder(5, lineStyle, ColorModel.Theme, 5, 0d);
        formats[9].SetBorder(0, lineStyle, ColorModel.Theme, 5, 0d);

        // The WholeTable format sets slot 0 colour and a single border, on side 7.
        formats[10] = new CellFormat7(workbook);
        formats[10].SetColor(0, ColorModel.Theme, 1, 0d);
        formats[10].SetBorder(7, lineStyle, ColorModel.Theme, 5, 0.7999816888943144);

        CellStyle3 style = new CellStyle3(workbook.GetStyleCollection(), StringPool.Lookup(-188063724));
        // Steps are added from the highest index down to the lowest, matching the order
        // AddStandardSteps uses. Every call passes 1 as the second argument.
        style.AddStep(Context3.WholeTable, 1, formats[10]);
        style.AddStep(Context3.FirstHeaderCell, 1, formats[9]);
        style.AddStep(Context3.GrandTotalRow, 1, formats[8]);
        style.AddStep(Context3.FirstRowStripe, 1, formats[7]);
        style.AddStep(Context3.FirstColumn, 1, formats[6]);
        style.AddStep(Context3.BlankRow, 1, formats[5]);
        style.AddStep(Context3.FirstColumnSubheading, 1, formats[4]);
        style.AddStep(Context3.ThirdRowSubheading, 1, formats[3]);
        style.AddStep(Context3.PageFieldLabels, 1, formats[2]);
        style.AddStep(Context3.HeaderRow, 1, formats[1]);
        style.AddStep(Context3.TotalRow, 1, formats[0]);
        return style;
    }

    /// <summary>
    /// Banded preset whose fills and borders use the given theme colour.
    /// </summary>
    private static CellStyle3 BuildBandedSet(Workbook3 workbook, int themeIndex, int nameId)
    {
        // themeIndex replaces the theme number in most colour and border calls. The exceptions are
        // the borders on formats[5], which keep theme 1.
        string lineStyle = StringPool.Lookup(-187867528);
        CellFormat7[] formats = new CellFormat7[10];

        formats[0] = new CellFormat7(workbook);
        // formats[0] to formats[3] carry only the slot 0 colour, at the negative tint shared with
        // entries 6 to 9. They differ solely by the part they are assigned to.
        formats[0].SetColor(0, ColorModel.Theme, themeIndex, -0.249977111117893);

        formats[1] = new CellFormat7(workbook);
        formats[1].SetColor(0, ColorModel.Theme, themeIndex, -0.249977111117893);

        formats[2] = new CellFormat7(workbook);
        formats[2].SetColor(0, ColorModel.Theme, themeIndex, -0.249977111117893);

        formats[3] = new CellFormat7(workbook);
        formats[3].SetColor(0, ColorModel.Theme, themeIndex, -0.249977111117893);

        formats[4] = new CellFormat7(workbook);
        // formats[4] and formats[5] are the only entries with a fill, using the caller's theme at
        // a positive tint. They map to FirstColumn and FirstRowStripe.
        formats[4].SetPattern(BorderStyle4.Solid);
        formats[4].SetColor(1, ColorModel.Theme, themeIndex, 0.7999816888943144);
        formats[4].SetColor(2, ColorModel.Theme, themeIndex, 0.7999816888943144);

        formats[5] = new CellFormat7(workbook);
        formats[5].SetPattern(BorderStyle4.Solid);
        formats[5].SetColor(1, ColorModel.Theme, themeIndex, 0.7999816888943144);
        formats[5].SetColor(2, ColorModel.Theme, themeIndex, 0.7999816888943144);
        formats[5].SetBorder(5, lineStyle, ColorModel.Theme, 1, 0.499984740745262);
        formats[5].SetBorder(0, lineStyle, ColorModel.Theme, 1, 0.499984740745262);

        formats[6] = new CellFormat7(workbook);
        formats[6].SetColor(0, ColorModel.Theme, themeIndex, -0.249977111117893);

        formats[7] = new CellFormat7(workbook);
        formats[7].SetColor(0, ColorModel.Theme, themeIndex, -0.249977111117893);
        // Borders in this method use the caller's theme at tint 0, except those on formats[5].
        // Side 5 here (GrandTotalRow) and side 0 on formats[8] (FirstHeaderCell) mirror the split
        // in BuildSpriteSetA.
        formats[7].SetBorder(5, lineStyle, ColorModel.Theme, themeIndex, 0d);

        formats[8] = new CellFormat7(workbook);
        formats[8].SetColor(0, ColorModel.Theme, themeIndex, -0.249977111117893);
        formats[8].SetBorder(0, lineStyle, ColorModel.Theme, themeIndex, 0d);

        formats[9] = new CellFormat7(workbook);
        formats[9].SetColor(0, ColorModel.Theme, themeIndex, -0.249977111117893);
        // The WholeTable entry gets borders on sides 3, 4, 5, 0 and 8, the same sides as
        // formats[9] in BuildSpriteSetA, but coloured with the caller's theme.
        formats[9].SetBorder(3, lineStyle, ColorModel.Theme, themeIndex, 0d);
        formats[9].SetBorder(4, lineStyle, ColorModel.Theme, themeIndex, 0d);
        formats[9].SetBorder(5, lineStyle, ColorModel.Theme, themeIndex, 0d);
        formats[9].SetBorder(0, lineStyle, ColorModel.Theme, themeIndex, 0d);
        formats[9].SetBorder(8, lineStyle, ColorModel.Theme, themeIndex, 0d);

        // nameId goes straight to StringPool.Lookup, so each wrapper's constant alone decides the
        // style's name.
        CellStyle3 style = new CellStyle3(workbook.GetStyleCollection(), StringPool.Lookup(nameId));
        AddStandardSteps(style, formats);
        return style;
    }

    /// <summary>
    /// Assigns ten formats to the style's parts in the common order.
    /// </summary>
    private static void AddStandardSteps(CellStyle3 style, CellFormat7[] formats)
    {
        // Indices 0 to 9 are each read once. An array shorter than ten throws
        // IndexOutOfRangeException partway through, after earlier steps have already been added.
        // Entries are passed to AddStep as they are, without checks.
        style.AddStep(Context3.WholeTable, 1, formats[9]);
        style.AddStep(Context3.FirstHeaderCell, 1, formats[8]);
        style.AddStep(Context3.GrandTotalRow, 1, formats[7]);
        style.AddStep(Context3.SecondColumnStripe, 1, formats[6]);
        style.AddStep(Context3.FirstRowStripe, 1, formats[5]);
        style.AddStep(Context3.FirstColumn, 1, formats[4]);
        style.AddStep(Context3.ThirdSubtotalColumn, 1, formats[3]);
        style.AddStep(Context3.BlankRow, 1, formats[2]);
        style.AddStep(Context3.FirstColumnSubheading, 1, formats[1]);
        style.AddStep(Context3.HeaderRow, 1, formats[0]);
    }
}
