internal sealed partial class PivotStyleFactory
{
    /// <summary>
    /// Each public builder makes a fresh banded or accent pivot style from a theme index and a name
    /// key, and shares nothing with earlier calls. The four row builders here pass theme indices 6
    /// to 9 to the banded builder. For example, the first row passes 6, so every theme-dependent
    /// border and fill in that style uses theme 6, while the bold text colours stay on theme 0.
    /// </summary>
    internal static CellStyle3 BuildFirstRow(Workbook3 workbook)
    {
        return BuildBandedStyle(workbook, 6, -188057143);
    }

    internal static CellStyle3 BuildSecondRow(Workbook3 workbook)
    {
        return BuildBandedStyle(workbook, 7, -188057178);
    }

    internal static CellStyle3 BuildThirdRow(Workbook3 workbook)
    {
        return BuildBandedStyle(workbook, 8, -188057153);
    }

    internal static CellStyle3 BuildFourthRow(Workbook3 workbook)
    {
        return BuildBandedStyle(workbook, 9, -188057196);
    }

    /// <summary>
    /// The last three builders switch to the accent builder with theme indices 5, 6 and 7. Indices
    /// 6 and 7 therefore appear in both groups, and they are told apart only by the builder and the
    /// name key.
    /// </summary>
    internal static CellStyle3 BuildFifthRow(Workbook3 workbook)
    {
        return BuildAccentStyle(workbook, 5, -188061732);
    }

    internal static CellStyle3 BuildSixthRow(Workbook3 workbook)
    {
        return BuildAccentStyle(workbook, 6, -188061782);
    }

    internal static CellStyle3 BuildSeventhRow(Workbook3 workbook)
    {
        return BuildAccentStyle(workbook, 7, -188061824);
    }

    // Twelve elements, shaded from one theme colour with light bands.
    private static CellStyle3 BuildBandedStyle(Workbook3 workbook, int theme, int nameKey)
    {
        // Slot numbers matter only through the AddStep pairing at the end. Each index maps to
        // exactly one context, so the array size must match the number of steps.
        CellFormat7[] formats = new CellFormat7[12];

        // Thin border with colour slots 1 and 2 at tint -0.2499…. Slots 8 and 10 repeat this same
        // setup, so a change to one may need to be made in all three.
        CellFormat7 format = new CellFormat7(workbook);
        formats[0] = format;
        format.SetBorderStyle(BorderStyle4.Thin);
        format.SetColor(1, ColorModel.Theme, theme, -0.249977111117893);
        format.SetColor(2, ColorModel.Theme, theme, -0.249977111117893);

        // Slots 1 to 3 get identical bold formats with theme 0 and tint 0 in colour slot 0. They
        // are still separate objects, so each context can be changed on its own later.
        for (int i = 1; i <= 3; i++)
        {
            format = new CellFormat7(workbook);
            formats[i] = format;
            format.GetFont().SetBold(true);
            format.SetColor(0, ColorModel.Theme, 0, 0d);
        }

        // Colour slot 0 uses the style's theme at tint 0.7999…, the same values later given to
        // slot 11.
        format = new CellFormat7(workbook);
        formats[4] = format;
        format.SetColor(0, ColorModel.Theme, theme, 0.7999816888943144);

        // This matches slots 1 to 3 exactly, but it is built here because index 4 sits between
        // them.
        format = new CellFormat7(workbook);
        formats[5] = format;
        format.GetFont().SetBold(true);
        format.SetColor(0, ColorModel.Theme, 0, 0d);

        // Slots 6 and 7 are identical: a thin border with slots 1 and 2 at tint 0.3999…, a lighter
        // tint than the 0.2499… negative of slot 0.
        for (int i = 6; i <= 7; i++)
        {
            format = new CellFormat7(workbook);
            formats[i] = format;
            format.SetBorderStyle(BorderStyle4.Thin);
            format.SetColor(1, ColorModel.Theme, theme, 0.3999755851924192);
            format.SetColor(2, ColorModel.Theme, theme, 0.3999755851924192);
        }

        format = new CellFormat7(workbook);
        formats[8] = format;
        format.SetBorderStyle(BorderStyle4.Thin);
        format.SetColor(1, ColorModel.Theme, theme, -0.249977111117893);
        format.SetColor(2, ColorModel.Theme, theme, -0.249977111117893);

        // This is the bold theme-0 format again, plus the named overload of SetColor on colour
        // slot 5.
        format = new CellFormat7(workbook);
        formats[9] = format;
        format.GetFont().SetBold(true);
        format.SetColor(0, ColorModel.Theme, 0, 0d);
        format.SetColor(5, StringPool.Lookup(-187867351), ColorModel.Theme, 0, 0d);

        // This is the slot 0 border setup plus a named colour on slot 0 through the other SetColor
        // overload.
        format = new CellFormat7(workbook);
        formats[10] = format;
        format.SetBorderStyle(BorderStyle4.Thin);
        format.SetColor(1, ColorModel.Theme, theme, -0.249977111117893);
        format.SetColor(2, ColorModel.Theme, theme, -0.249977111117893);
        format.SetColor(0, StringPool.Lookup(-187867351), ColorModel.Theme, 0, 0d);

        // Slots 1 and 2 here use tint 0, not the ±tints of the other bordered formats, and colour
        // slot 8 is set through the named overload.
        format = new CellFormat7(workbook);
        formats[11] = format;
        format.SetColor(0, ColorModel.Theme, theme, 0.7999816888943144);
        format.SetBorderStyle(BorderStyle4.Thin);
        format.SetColor(1, ColorModel.Theme, theme, 0d);
        format.SetColor(2, ColorModel.Theme, theme, 0d);
        format.SetColor(8, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0d);

        // The style is built on the workbook's style collection and named through the pool key
        // that the public builder passes in.
        CellStyle3 style = new CellStyle3(workbook.GetStyleCollection(), StringPool.Lookup(nameKey));
        // Steps are added from index 11 down to 0, and each context is paired with its index by
        // hand. Inserting or reordering array slots means editing these pairs too. Every step
        // passes 1 as its second argument.
        style.AddStep(Context3.WholeTable, 1, formats[11]);
        style.AddStep(Context3.FirstSubtotalColumn, 1, formats[10]);
        style.AddStep(Context3.PageFieldValues, 1, formats[9]);
        style.AddStep(Context3.FirstColumnStripe, 1, formats[8]);
        style.AddStep(Context3.FirstRowStripe, 1, formats[7]);
        style.AddStep(Context3.TotalRow, 1, formats[6]);
        style.AddStep(Context3.FirstSubtotalRow, 1, formats[5]);
        style.AddStep(Context3.SecondSubtotalRow, 1, formats[4]);
        style.AddStep(Context3.FirstRowSubheading, 1, formats[3]);
        style.AddStep(Context3.SecondRowSubheading, 1, formats[2]);
        style.AddStep(Context3.PageFieldLabels, 1, formats[1]);
        style.AddStep(Context3.HeaderRow, 1, formats[0]);
        return style;
    }

    // Ten elements, with dark headers drawn from one theme colour.
    private static CellStyle3 BuildAccentStyle(Workbook3 workbook, int theme, int nameKey)
    {
        // The accent style has ten slots. It uses FirstColumn, which the banded style lacks, and
        // it omits FirstColumnStripe, FirstSubtotalRow and FirstRowSubheading.
        CellFormat7[] formats = new CellFormat7[10];

        // Borders and the named slot 7 colour use tint -0.4999…, deeper than the banded style's
        // -0.2499…. Slot 1 repeats this format and only adds bold.
        CellFormat7 format = new CellFormat7(workbook);
        formats[0] = format;
        format.SetColor(0, ColorModel.Theme, 0, 0d);
        format.SetBorderStyle(BorderStyle4.Thin);
        format.SetColor(1, ColorModel.Theme, theme, -0.499984740745262);
        format.SetColor(2, ColorModel.Theme, theme, -0.499984740745262);
        format.SetColor(7, StringPool.Lookup(-187867528), ColorModel.Theme, theme, -0.499984740745262);

        format = new CellFormat7(workbook);
        formats[1] = format;
        format.GetFont().SetBold(true);
        format.SetColor(0, ColorModel.Theme, 0, 0d);
        format.SetBorderStyle(BorderStyle4.Thin);
        format.SetColor(1, ColorModel.Theme, theme, -0.499984740745262);
        format.SetColor(2, ColorModel.Theme, theme, -0.499984740745262);
        format.SetColor(7, StringPool.Lookup(-187867528), ColorModel.Theme, theme, -0.499984740745262);

        // Colour slot 0 draws on theme 1 here rather than theme 0, as it also does in slots 3, 4
        // and 9.
        format = new CellFormat7(workbook);
        formats[2] = format;
        format.GetFont().SetBold(true);
        format.SetColor(0, ColorModel.Theme, 1, 0d);

        format = new CellFormat7(workbook);
        formats[3] = format;
        format.GetFont().SetBold(true);
        format.SetColor(0, ColorModel.Theme, 1, 0d);
        format.SetBorderStyle(BorderStyle4.Thin);
        format.SetColor(1, ColorModel.Theme, theme, 0.7999816888943144);
        format.SetColor(2, ColorModel.Theme, theme, 0.7999816888943144);
        // Colour slot 0 is set once through the plain overload and once through the named
        // overload. Whether the second call replaces the first depends on CellFormat7, so keep
        // both when editing.
        format.SetColor(5, StringPool.Lookup(-187867528), ColorModel.Theme, theme, 0.3999755851924192);
        format.SetColor(0, StringPool.Lookup(-187867528), ColorModel.Theme, theme, 0.3999755851924192);

        format = new CellFormat7(workbook);
        formats[4] = format;
        format.GetFont().SetBold(true);
        format.SetColor(0, ColorModel.Theme, 1, 0d);
        format.SetColor(0, StringPool.Lookup(-187867528), ColorModel.Theme, theme, 0.7999816888943144);

        // This is the only accent format with no font or border changes. It sets named colour
        // slots 3 and 4 to the same 0.7999… tint.
        format = new CellFormat7(workbook);
        formats[5] = format;
        format.SetColor(3, StringPool.Lookup(-187867528), ColorModel.Theme, theme, 0.7999816888943144);
        format.SetColor(4, StringPool.Lookup(-187867528), ColorModel.Theme, theme, 0.7999816888943144);

        format = new CellFormat7(workbook);
        formats[6] = format;
        format.SetBorderStyle(BorderStyle4.Thin);
        format.SetColor(1, ColorModel.Theme, theme, 0.3999755851924192);
        format.SetColor(2, ColorModel.Theme, theme, 0.3999755851924192);

        // Slot 8 starts from this same bold, thin-bordered, -0.4999… setup and adds two named
        // colours. The two must be changed together to stay alike.
        format = new CellFormat7(workbook);
        formats[7] = format;
        format.GetFont().SetBold(true);
        format.SetColor(0, ColorModel.Theme, 0, 0d);
        format.SetBorderStyle(BorderStyle4.Thin);
        format.SetColor(1, ColorModel.Theme, theme, -0.499984740745262);
        format.SetColor(2, ColorModel.Theme, theme, -0.499984740745262);

        format = new CellFormat7(workbook);
        formats[8] = format;
        format.GetFont().SetBold(true);
        format.SetColor(0, ColorModel.Theme, 0, 0d);
        format.SetBorderStyle(BorderStyle4.Thin);
        format.SetColor(1, ColorModel.Theme, theme, -0.499984740745262);
        format.SetColor(2, ColorModel.Theme, theme, -0.499984740745262);
        format.SetColor(0, StringPool.Lookup(-187867528), ColorModel.Theme, theme, 0d);
        format.SetColor(7, StringPool.Lookup(-187867528), ColorModel.Theme, theme, -0.499984740745262);

        // The whole-table format sets borders at tint 0.5999…, a value that no other format here
        // uses.
        format = new CellFormat7(workbook);
        formats[9] = format;
        format.SetColor(0, ColorModel.Theme, 1, 0d);
        format.SetBorderStyle(BorderStyle4.Thin);
        format.SetColor(1, ColorModel.Theme, theme, 0.5999938962981048);
        format.SetColor(2, ColorModel.Theme, theme, 0.5999938962981048);
        format.SetColor(7, StringPool.Lookup(-187867528), ColorModel.Theme, theme, 0.7999816888943144);

        CellStyle3 style = new CellStyle3(workbook.GetStyleCollection(), StringPool.Lookup(nameKey));
        // As in the banded style, the pairs run from the highest index down. FirstColumn, last in
        // the list, takes slot 0.
        style.AddStep(Context3.WholeTable, 1, formats[9]);
        style.AddStep(Context3.FirstSubtotalColumn, 1, formats[8]);
        style.AddStep(Context3.PageFieldValues, 1, formats[7]);
        style.AddStep(Context3.FirstRowStripe, 1, formats[6]);
        style.AddStep(Context3.TotalRow, 1, formats[5]);
        style.AddStep(Context3.SecondSubtotalRow, 1, formats[4]);
        style.AddStep(Context3.SecondRowSubheading, 1, formats[3]);
        style.AddStep(Context3.PageFieldLabels, 1, formats[2]);
        style.AddStep(Context3.HeaderRow, 1, formats[1]);
        style.AddStep(Context3.FirstColumn, 1, formats[0]);
        return style;
    }
}
