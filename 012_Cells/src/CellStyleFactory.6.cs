/*
 * Builds preset CellFormat7 objects for a Workbook3, with one static factory method per preset.
 * Each method constructs a new CellFormat7 bound to the given workbook, applies a fixed series of
 * setter calls, and returns it, so each call yields its own instance. Most methods repeat one
 * pattern: an indexed bmjm call per index, each with a StringPool key, ColorModel.Rgb, the ARGB
 * value of Color.Black and 0d. The rest go through bmkp() for tip, tig and tit, or through the
 * Alignment8, BorderStyle4 and bmjl setters. Two methods only forward to another factory.
 */
using System.Drawing;

internal sealed partial class CellStyleFactory
{
    internal static CellFormat7 BuildThreeRowGrid(Workbook3 workbook)
    {
        // ToArgb packs Color.Black as alpha 255 with zero red, green and blue, which is
        // 0xFF000000, or -16777216 as a signed int. Every indexed bmjm call in this file passes
        // that value.
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        // An indexed bmjm call takes an index, the value StringPool.Lookup returns for the key,
        // ColorModel.Rgb, the packed colour and 0d. Only the index changes between the calls here:
        // 4, 5, then 0.
        style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        return style;
    }

    /// <summary>
    /// Makes the same calls as BuildConditionalSplit, so a change to one does not reach the other.
    /// </summary>
    internal static CellFormat7 BuildConditionalGrid(Workbook3 workbook, bool withBorders)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        // When withBorders is false, none of the bmjm calls run, and the caller gets a CellFormat7
        // that has had no setter applied after construction.
        if (withBorders)
        {
            style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
            style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
            style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        }

        return style;
    }

    internal static CellFormat7 BuildHighlightedGrid(Workbook3 workbook)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        // Each line calls bmkp() again, so tip(true) and the tig colour only build on one another
        // if bmkp() returns the same object on both calls.
        style.bmkp().tip(true);
        // Color.FromArgb with three ints gives red 255, green 204, blue 0 and an implied alpha of
        // 255.
        style.bmkp().tig(Color.FromArgb(255, 204, 0));
        // The indices used here are 3, 5 and 0, which are the same three as BuildReversedGrid.
        // This method also adds the bmkp, BorderStyle4 and bmjl settings.
        style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        // The BorderStyle4 and bmjl calls run after the indexed calls. Whether reordering them
        // changes the result depends on whether CellFormat7 stores them in the same settings.
        style.bmjm(BorderStyle4.Thin);
        style.bmjl(Color.Black);
        return style;
    }

    internal static CellFormat7 BuildCenteredGrid(Workbook3 workbook)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        // The alignment is set before the four indexed calls. Apart from that call, this method
        // matches BuildTwoRowGrid.
        style.bmjm(Alignment8.Center);
        style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        return style;
    }

    internal static CellFormat7 BuildSingleRowCell(Workbook3 workbook)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        // Unlike most methods here, this one passes key -187868014 to StringPool.Lookup rather
        // than -187867528. It uses index 3, so it differs from BuildOutlinedCell only in the key.
        style.bmjm(3, StringPool.Lookup(-187868014), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        return style;
    }

    internal static CellFormat7 BuildSingleRowTextCell(Workbook3 workbook)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        // Uses a third key, -187936089, again with index 3. No other method in this file uses this
        // key.
        style.bmjm(3, StringPool.Lookup(-187936089), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        return style;
    }

    internal static CellFormat7 BuildWideSingleRowCell(Workbook3 workbook)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        // Sets only index 5, the same single call that BuildFiveRowCell makes.
        style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        return style;
    }

    /// <summary>
    /// Sets indices 3, 4, 5 and 0 in that order. BuildFlaggedGrid, BuildPaddedGrid,
    /// BuildBorderedGrid, BuildOutlinedGrid and BuildSpacedGrid make exactly the same calls, so
    /// editing one leaves the others as they are.
    /// </summary>
    internal static CellFormat7 BuildTwoRowGrid(Workbook3 workbook)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        return style;
    }

    internal static CellFormat7 BuildWideHeaderCell(Workbook3 workbook)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        // Sets only index 4.
        style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        return style;
    }

    internal static CellFormat7 BuildSplitCell(Workbook3 workbook)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        // Sets index 4 and then index 0, which is BuildThreeRowGrid without its index 5 call.
        style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        return style;
    }

    internal static CellFormat7 BuildFourRowGrid(Workbook3 workbook)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        // Index 8 appears only in this method. The four calls before it match BuildTwoRowGrid.
        style.bmjm(8, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        return style;
    }

    internal static CellFormat7 BuildFlaggedGrid(Workbook3 workbook)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        return style;
    }

    internal static CellFormat7 BuildPaddedGrid(Workbook3 workbook)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        return style;
    }

    /// <summary>
    /// Sets indices 3 and 4. BuildAlternateRowCell makes the same two calls.
    /// </summary>
    internal static CellFormat7 BuildAlternateGrid(Workbook3 workbook)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        return style;
    }

    internal static CellFormat7 BuildAlternateRowCell(Workbook3 workbook)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        return style;
    }

    /// <summary>
    /// Makes no Alignment8 call. Its indexed calls (4, 5, 0) are the same as BuildThreeRowGrid's.
    /// </summary>
    internal static CellFormat7 BuildLeftAlignedGrid(Workbook3 workbook)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        return style;
    }

    internal static CellFormat7 BuildConditionalSplit(Workbook3 workbook, bool withBorders)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        // Same rule as BuildConditionalGrid: with withBorders false, the constructed style is
        // returned with no bmjm call applied.
        if (withBorders)
        {
            style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
            style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
            style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        }

        return style;
    }

    internal static CellFormat7 BuildReversedGrid(Workbook3 workbook)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        // Sets indices 3, 5 and 0 only, with no fill, BorderStyle4 or bmjl call.
        style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        return style;
    }

    internal static CellFormat7 BuildBorderedGrid(Workbook3 workbook)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        return style;
    }

    internal static CellFormat7 BuildZeroRowCell(Workbook3 workbook)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        // Sets only index 0. BuildHeaderCell and BuildHeaderRowCell make this same call after
        // their other settings.
        style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        return style;
    }

    internal static CellFormat7 BuildFiveRowCell(Workbook3 workbook)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        return style;
    }

    internal static CellFormat7 BuildOutlinedCell(Workbook3 workbook)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        // Sets only index 3 with the common key -187867528.
        style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        return style;
    }

    internal static CellFormat7 BuildOutlinedGrid(Workbook3 workbook)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        return style;
    }

    internal static CellFormat7 BuildSpacedGrid(Workbook3 workbook)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        style.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        return style;
    }

    /// <summary>
    /// Needs no borderColor local, because the colours go straight to tig and bmjl and no indexed
    /// bmjm call is made. Its calls match BuildWhiteCell.
    /// </summary>
    internal static CellFormat7 BuildWhiteBorderedCell(Workbook3 workbook)
    {
        CellFormat7 style = new CellFormat7(workbook);
        style.bmkp().tip(true);
        style.bmkp().tig(Color.White);
        style.bmjm(BorderStyle4.Thin);
        style.bmjl(Color.Black);
        return style;
    }

    internal static CellFormat7 BuildRightAlignedCell(Workbook3 workbook)
    {
        CellFormat7 style = new CellFormat7(workbook);
        style.bmkp().tip(true);
        style.bmkp().tig(Color.White);
        style.bmjm(BorderStyle4.Thin);
        style.bmjl(Color.Black);
        // The alignment is applied last, after the same four calls that BuildWhiteBorderedCell
        // makes. Without this line the two methods would be identical.
        style.bmjm(Alignment8.Right);
        return style;
    }

    internal static CellFormat7 BuildHeaderCell(Workbook3 workbook)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        style.bmkp().tip(true);
        // tit receives 11 as given. BuildBoldLeftCell, BuildBoldCell and BuildHeaderRowCell pass
        // the same argument.
        style.bmkp().tit(11);
        style.bmjm(Alignment8.Left);
        // The only indexed call here uses index 0, and it runs after the bmkp and alignment
        // settings.
        style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        return style;
    }

    internal static CellFormat7 BuildHeaderWrapper(Workbook3 workbook)
    {
        // Returns the result of BuildHeaderCell directly, so each call still gets a new instance,
        // and any change to BuildHeaderCell shows up here too.
        return BuildHeaderCell(workbook);
    }

    internal static CellFormat7 BuildGeneralCell(Workbook3 workbook)
    {
        CellFormat7 style = new CellFormat7(workbook);
        // Applies only the General alignment, with no border or bmkp calls.
        style.bmjm(Alignment8.General);
        return style;
    }

    internal static CellFormat7 BuildBoldLeftCell(Workbook3 workbook)
    {
        CellFormat7 style = new CellFormat7(workbook);
        // Sets tit(11) and then Left alignment. BuildBoldCell makes the same tit call without the
        // alignment.
        style.bmkp().tit(11);
        style.bmjm(Alignment8.Left);
        return style;
    }

    internal static CellFormat7 BuildBoldCell(Workbook3 workbook)
    {
        CellFormat7 style = new CellFormat7(workbook);
        style.bmkp().tit(11);
        return style;
    }

    internal static CellFormat7 BuildGreyLeftCell(Workbook3 workbook)
    {
        CellFormat7 style = new CellFormat7(workbook);
        // Uses the bool overload of tig, unlike the Color overload in the white presets, and makes
        // no tip call.
        style.bmkp().tig(true);
        style.bmjm(Alignment8.Left);
        style.bmjm(BorderStyle4.Thin);
        // Color.FromArgb(192, 192, 192) gives equal red, green and blue of 192 with alpha 255. The
        // three grey methods all pass this colour to bmjl.
        style.bmjl(Color.FromArgb(192, 192, 192));
        return style;
    }

    internal static CellFormat7 BuildGreyCell(Workbook3 workbook)
    {
        CellFormat7 style = new CellFormat7(workbook);
        // Same as BuildGreyLeftCell except that the tig(true) call is left out.
        style.bmjm(Alignment8.Left);
        style.bmjm(BorderStyle4.Thin);
        style.bmjl(Color.FromArgb(192, 192, 192));
        return style;
    }

    internal static CellFormat7 BuildGreyTopCell(Workbook3 workbook)
    {
        CellFormat7 style = new CellFormat7(workbook);
        // Sets tip(true) and General alignment where BuildGreyLeftCell sets tig(true) and Left.
        // The border style and colour are the same.
        style.bmkp().tip(true);
        style.bmjm(Alignment8.General);
        style.bmjm(BorderStyle4.Thin);
        style.bmjl(Color.FromArgb(192, 192, 192));
        return style;
    }

    internal static CellFormat7 BuildWhiteCell(Workbook3 workbook)
    {
        CellFormat7 style = new CellFormat7(workbook);
        style.bmkp().tip(true);
        // The white fill and thin black border match BuildWhiteBorderedCell call for call.
        style.bmkp().tig(Color.White);
        style.bmjm(BorderStyle4.Thin);
        style.bmjl(Color.Black);
        return style;
    }

    internal static CellFormat7 BuildHeaderRowCell(Workbook3 workbook)
    {
        Color borderColor = Color.Black;
        CellFormat7 style = new CellFormat7(workbook);
        style.bmkp().tip(true);
        style.bmkp().tit(11);
        // Same bmkp settings and index 0 call as BuildHeaderCell, but with no Alignment8 call.
        style.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Rgb, borderColor.ToArgb(), 0d);
        return style;
    }

    internal static CellFormat7 BuildWhiteBlackCell(Workbook3 workbook)
    {
        CellFormat7 style = new CellFormat7(workbook);
        // Like BuildWhiteCell without tip(true): only the tig colour and the border settings are
        // applied.
        style.bmkp().tig(Color.White);
        style.bmjm(BorderStyle4.Thin);
        style.bmjl(Color.Black);
        return style;
    }

    internal static CellFormat7 BuildWrappedSpacedCell(Workbook3 workbook)
    {
        // Forwards to BuildSpacedGrid, so it returns that method's four indexed settings on a new
        // instance.
        return BuildSpacedGrid(workbook);
    }
}
