/*
 * Builds preset CellFormat7 objects for a Workbook3. Most methods construct a new CellFormat7 from
 * the given workbook, make a fixed series of setter calls on it, and return it. A few hand off
 * directly to BuildSpacedGrid, CreateWhiteOnBlack or CreateWhiteOnBlackRight. No method reads or
 * writes a field of this partial class, and nothing is cached here. Colors reach tig and bmjl as
 * System.Drawing.Color values, and reach the five-argument bmjm overload as packed ARGB ints from
 * Color.ToArgb. bmjm also takes BorderStyle4 and Alignment8 values through separate overloads,
 * chosen by argument type.
 */
using System.Drawing;

    internal sealed partial class CellStyleFactory
    {
        /// <summary>
        /// Navy here is Color.FromArgb(0, 0, 128), which has alpha 255. tig receives it as a Color.
        /// bmjm receives it as ToArgb's packed int 0xFF000080, which is -16777088 as a signed int.
        /// </summary>
        internal static CellFormat7 CreateNavyHeaderCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tig(Color.FromArgb(0, 0, 128));
            style.bmjm(4, StringPool.Lookup(-187868017), (ColorModel)2, Color.FromArgb(0, 0, 128).ToArgb(), 0.0);
            return style;
        }

        /// <summary>
        /// The four bmjm calls pass the same pool key, color model and grey, and differ only in
        /// their first argument (3, 4, 5, 0). Grey 128,128,128 packs to 0xFF808080, or -8355712.
        /// The bmkp calls pass true to tip, 11 to tit and navy to tig.
        /// </summary>
        internal static CellFormat7 CreateNavyGreyPairCells(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmkp().tit(11);
            style.bmkp().tig(Color.FromArgb(0, 0, 128));
            style.bmjm(3, StringPool.Lookup(-187867571), (ColorModel)2, Color.FromArgb(128, 128, 128).ToArgb(), 0.0);
            style.bmjm(4, StringPool.Lookup(-187867571), (ColorModel)2, Color.FromArgb(128, 128, 128).ToArgb(), 0.0);
            style.bmjm(5, StringPool.Lookup(-187867571), (ColorModel)2, Color.FromArgb(128, 128, 128).ToArgb(), 0.0);
            style.bmjm(0, StringPool.Lookup(-187867571), (ColorModel)2, Color.FromArgb(128, 128, 128).ToArgb(), 0.0);
            return style;
        }

        /// <summary>
        /// The two calls differ only in their first argument. Color.Black.ToArgb() is 0xFF000000,
        /// which is -16777216 as an int.
        /// </summary>
        internal static CellFormat7 CreateBlackTextCells(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            style.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            return style;
        }

        /// <summary>
        /// Adds no settings of its own, so the result is exactly what BuildSpacedGrid returns for
        /// this workbook. CreateSheetCellVariantH, CreateSheetCellVariantV and
        /// CreateSheetCellVariantF2 do the same.
        /// </summary>
        internal static CellFormat7 CreateSheetCellPlain(Workbook3 workbook)
        {
            return BuildSpacedGrid(workbook);
        }

        /// <summary>
        /// Returns CreateWhiteOnBlack's result unchanged.
        /// </summary>
        internal static CellFormat7 CreateSheetCellVariantF(Workbook3 workbook)
        {
            return CreateWhiteOnBlack(workbook);
        }

        /// <summary>
        /// Returns CreateWhiteOnBlackRight's result unchanged.
        /// </summary>
        internal static CellFormat7 CreateSheetCellVariantG(Workbook3 workbook)
        {
            return CreateWhiteOnBlackRight(workbook);
        }

        /// <summary>
        /// The body matches CreateWhiteBlackBoldCellAlt line for line. They are separate copies, so
        /// an edit to one leaves the other as it was.
        /// </summary>
        internal static CellFormat7 CreateWhiteBlackBoldCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmkp().tit(12);
            style.bmkp().tig(Color.White);
            // The cast value picks the BorderStyle4 overload of bmjm. The argument's type decides
            // which overload runs, not its position in the sequence.
            style.bmjm((BorderStyle4)1);
            style.bmjl(Color.Black);
            return style;
        }

        /// <summary>
        /// Makes no calls on bmkp. It only sets the BorderStyle4 value and a bmjl color of
        /// 192,192,192, which would pack to 0xFFC0C0C0 (-4144960) if passed as an int.
        /// </summary>
        internal static CellFormat7 CreateGreySilverCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmjm((BorderStyle4)1);
            style.bmjl(Color.FromArgb(192, 192, 192));
            return style;
        }

        /// <summary>
        /// Same single tip(true) call as CreateBoldOnlyCell and CreateBoldOnlyCellAlt, so the three
        /// return equally configured objects.
        /// </summary>
        internal static CellFormat7 CreateBoldCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            return style;
        }

        internal static CellFormat7 CreateWhiteBlackBoldCellAlt(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmkp().tit(12);
            style.bmkp().tig(Color.White);
            style.bmjm((BorderStyle4)1);
            style.bmjl(Color.Black);
            return style;
        }

        /// <summary>
        /// Combines the silver border setup of CreateGreySilverCell with two bmjm calls. Both calls
        /// use pool key -187867528 and black, with first arguments 3 and 0.
        /// </summary>
        internal static CellFormat7 CreateSilverTextCells(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmjm((BorderStyle4)1);
            style.bmjl(Color.FromArgb(192, 192, 192));
            style.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            style.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            return style;
        }

        /// <summary>
        /// Same two bmjm calls as CreateSilverTextCells, preceded by tip(true) instead of the
        /// border calls.
        /// </summary>
        internal static CellFormat7 CreateBoldBlackPair(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            style.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            return style;
        }

        internal static CellFormat7 CreateBoldOnlyCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            return style;
        }

        /// <summary>
        /// The two bmjm calls pair different keys with different colors. First argument 3 gets key
        /// -187868017 with navy (-16777088), and 0 gets key -187867528 with black (-16777216).
        /// </summary>
        internal static CellFormat7 CreateNavyBlackPair(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmjm(3, StringPool.Lookup(-187868017), (ColorModel)2, Color.FromArgb(0, 0, 128).ToArgb(), 0.0);
            style.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            return style;
        }

        internal static CellFormat7 CreatePlainBlackCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            return style;
        }

        /// <summary>
        /// Uses tit(12) and key -187867571 with black, for first arguments 5 and 0.
        /// </summary>
        internal static CellFormat7 CreateBoldTitleBlackPair(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmkp().tit(12);
            style.bmjm(5, StringPool.Lookup(-187867571), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            style.bmjm(0, StringPool.Lookup(-187867571), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            return style;
        }

        internal static CellFormat7 CreateSheetCellVariantH(Workbook3 workbook)
        {
            return BuildSpacedGrid(workbook);
        }

        /// <summary>
        /// bmjl receives 51,51,51 as a Color. Packed, it would be 0xFF333333, or -13421773.
        /// </summary>
        internal static CellFormat7 CreateWhiteDarkGreyCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmkp().tig(Color.White);
            style.bmjm((BorderStyle4)1);
            style.bmjl(Color.FromArgb(51, 51, 51));
            return style;
        }

        /// <summary>
        /// Repeats CreateWhiteDarkGreyCell and then adds Alignment8.Right as the final call.
        /// </summary>
        internal static CellFormat7 CreateWhiteDarkGreyRightCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmkp().tig(Color.White);
            style.bmjm((BorderStyle4)1);
            style.bmjl(Color.FromArgb(51, 51, 51));
            style.bmjm(Alignment8.Right);
            return style;
        }

        /// <summary>
        /// Same sequence as CreateWhiteDarkGreyCell, with bmjl given 102,102,153 (0xFF666699,
        /// -10066279) instead.
        /// </summary>
        internal static CellFormat7 CreateWhitePurpleCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmkp().tig(Color.White);
            style.bmjm((BorderStyle4)1);
            style.bmjl(Color.FromArgb(102, 102, 153));
            return style;
        }

        /// <summary>
        /// Key -187867528 with black, for first arguments 5 and 0, after tip(true).
        /// </summary>
        internal static CellFormat7 CreateBoldBlackCellPair(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            style.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            return style;
        }

        /// <summary>
        /// tig gets grey. Both bmjm calls use key -187868017 but pack black, not navy. The key and
        /// the color value are passed independently, so one does not follow from the other.
        /// </summary>
        internal static CellFormat7 CreateGreyBoldPair(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmkp().tig(Color.FromArgb(128, 128, 128));
            style.bmjm(5, StringPool.Lookup(-187868017), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            style.bmjm(0, StringPool.Lookup(-187868017), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            return style;
        }

        /// <summary>
        /// Here Alignment8.Left is set before the BorderStyle4 and bmjl calls.
        /// CreateWhitePurpleCell has the same calls without the alignment.
        /// </summary>
        internal static CellFormat7 CreateWhitePurpleLeftCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmkp().tig(Color.White);
            style.bmjm(Alignment8.Left);
            style.bmjm((BorderStyle4)1);
            style.bmjl(Color.FromArgb(102, 102, 153));
            return style;
        }

        /// <summary>
        /// tip(true) followed by Alignment8.Left, with no color or border calls.
        /// </summary>
        internal static CellFormat7 CreateLeftBoldCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmjm(Alignment8.Left);
            return style;
        }

        /// <summary>
        /// A third copy of the single tip(true) body; see CreateBoldCell.
        /// </summary>
        internal static CellFormat7 CreateBoldOnlyCellAlt(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            return style;
        }

        /// <summary>
        /// Grey tig plus left alignment after tip(true). CreateGreyLeftPlainCell is the same
        /// without tip.
        /// </summary>
        internal static CellFormat7 CreateGreyLeftCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmkp().tig(Color.FromArgb(128, 128, 128));
            style.bmjm(Alignment8.Left);
            return style;
        }

        /// <summary>
        /// Grey tig after tip(true), with no alignment call.
        /// </summary>
        internal static CellFormat7 CreateGreyBoldCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmkp().tig(Color.FromArgb(128, 128, 128));
            return style;
        }

        /// <summary>
        /// Grey tig and left alignment, with no tip call.
        /// </summary>
        internal static CellFormat7 CreateGreyLeftPlainCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tig(Color.FromArgb(128, 128, 128));
            style.bmjm(Alignment8.Left);
            return style;
        }

        /// <summary>
        /// Only a grey tig call, so 128,128,128 is the sole setting made here.
        /// </summary>
        internal static CellFormat7 CreateGreyPlainCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tig(Color.FromArgb(128, 128, 128));
            return style;
        }

        /// <summary>
        /// The two bmjm calls use different keys but the same black value. First argument 5 gets
        /// key -187868017 and 0 gets key -187867528.
        /// </summary>
        internal static CellFormat7 CreateBoldBlackPairAlt(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmjm(5, StringPool.Lookup(-187868017), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            style.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            return style;
        }

        internal static CellFormat7 CreateSheetCellVariantV(Workbook3 workbook)
        {
            return BuildSpacedGrid(workbook);
        }

        /// <summary>
        /// No Alignment8 call is made, so the body matches CreateWhiteBlackBoldCellB.
        /// CreateWhiteBlackBoldRightAltCell is the variant that adds Alignment8.Right.
        /// </summary>
        internal static CellFormat7 CreateWhiteBlackBoldRightCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmkp().tit(11);
            style.bmkp().tig(Color.White);
            style.bmjm((BorderStyle4)1);
            style.bmjl(Color.Black);
            return style;
        }

        /// <summary>
        /// Same body as CreateWhiteBlackRightCell: tit(11), white tig, black border, then right
        /// alignment last.
        /// </summary>
        internal static CellFormat7 CreateWhiteBlackBoldRightAltCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmkp().tit(11);
            style.bmkp().tig(Color.White);
            style.bmjm((BorderStyle4)1);
            style.bmjl(Color.Black);
            style.bmjm(Alignment8.Right);
            return style;
        }

        /// <summary>
        /// Like CreateWhiteBlackBoldCellB, but bmjl gets grey 128,128,128 instead of black.
        /// </summary>
        internal static CellFormat7 CreateWhiteGreyCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmkp().tit(11);
            style.bmkp().tig(Color.White);
            style.bmjm((BorderStyle4)1);
            style.bmjl(Color.FromArgb(128, 128, 128));
            return style;
        }

        /// <summary>
        /// Silver border plus one bmjm call, with first argument 3, key -187867571 and black.
        /// </summary>
        internal static CellFormat7 CreateSilverBlackCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmjm((BorderStyle4)1);
            style.bmjl(Color.FromArgb(192, 192, 192));
            style.bmjm(3, StringPool.Lookup(-187867571), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            return style;
        }

        internal static CellFormat7 CreateSilverCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmjm((BorderStyle4)1);
            style.bmjl(Color.FromArgb(192, 192, 192));
            return style;
        }

        /// <summary>
        /// Makes no tip or tit call. The bmjm color is 150,150,150, which packs to 0xFF969696, or
        /// -6908266.
        /// </summary>
        internal static CellFormat7 CreateWhiteBlackFontCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tig(Color.White);
            style.bmjm((BorderStyle4)1);
            style.bmjl(Color.Black);
            style.bmjm(3, StringPool.Lookup(-187867571), (ColorModel)2, Color.FromArgb(150, 150, 150).ToArgb(), 0.0);
            return style;
        }

        /// <summary>
        /// Three bmjm calls with the same key and black, differing only in first argument (4, 5,
        /// 0).
        /// </summary>
        internal static CellFormat7 CreateBlackPairWithBoldCells(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            style.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            style.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            return style;
        }

        /// <summary>
        /// Passes a bool to tig, so a different tig overload runs than the Color one used elsewhere
        /// in this class. tip is not called here.
        /// </summary>
        internal static CellFormat7 CreateBoldFlagCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tig(true);
            return style;
        }

        /// <summary>
        /// Identical body to CreateWhiteBlackBoldRightCell.
        /// </summary>
        internal static CellFormat7 CreateWhiteBlackBoldCellB(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmkp().tit(11);
            style.bmkp().tig(Color.White);
            style.bmjm((BorderStyle4)1);
            style.bmjl(Color.Black);
            return style;
        }

        internal static CellFormat7 CreateSheetCellVariantF2(Workbook3 workbook)
        {
            return BuildSpacedGrid(workbook);
        }

        /// <summary>
        /// Identical body to CreateBoldWhiteFontCell, including key -187703450 for first argument
        /// 3.
        /// </summary>
        internal static CellFormat7 CreateWhiteBlackFontCellB(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmkp().tit(11);
            style.bmkp().tig(Color.White);
            style.bmjm((BorderStyle4)1);
            style.bmjl(Color.Black);
            style.bmjm(3, StringPool.Lookup(-187703450), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            return style;
        }

        /// <summary>
        /// Identical body to CreateWhiteBlackBoldRightAltCell.
        /// </summary>
        internal static CellFormat7 CreateWhiteBlackRightCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmkp().tit(11);
            style.bmkp().tig(Color.White);
            style.bmjm((BorderStyle4)1);
            style.bmjl(Color.Black);
            style.bmjm(Alignment8.Right);
            return style;
        }

        /// <summary>
        /// tit(16) is the largest tit value passed in this class. CreateBoldTallCell is the same
        /// without left alignment.
        /// </summary>
        internal static CellFormat7 CreateBoldTallLeftCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmkp().tit(16);
            style.bmjm(Alignment8.Left);
            return style;
        }

        /// <summary>
        /// tip(true) and tit(16), with no alignment call.
        /// </summary>
        internal static CellFormat7 CreateBoldTallCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmkp().tit(16);
            return style;
        }

        /// <summary>
        /// bmjl gets olive 128,128,0. The bmjm call with first argument 0 still packs black under
        /// key -187703450.
        /// </summary>
        internal static CellFormat7 CreateOliveLeftCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmkp().tig(Color.White);
            style.bmjm(Alignment8.Left);
            style.bmjm((BorderStyle4)1);
            style.bmjl(Color.FromArgb(128, 128, 0));
            style.bmjm(0, StringPool.Lookup(-187703450), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            return style;
        }

        /// <summary>
        /// Makes no bmkp calls. Olive reaches bmjm only as a packed int, 0xFF808000 or -8355840,
        /// under key -187936089.
        /// </summary>
        internal static CellFormat7 CreateOliveLeftSimpleCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmjm(Alignment8.Left);
            style.bmjm(0, StringPool.Lookup(-187936089), (ColorModel)2, Color.FromArgb(128, 128, 0).ToArgb(), 0.0);
            return style;
        }

        /// <summary>
        /// Same as CreateOliveLeftCell except that Alignment8.General replaces Alignment8.Left.
        /// </summary>
        internal static CellFormat7 CreateOliveGeneralCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmkp().tig(Color.White);
            style.bmjm(Alignment8.General);
            style.bmjm((BorderStyle4)1);
            style.bmjl(Color.FromArgb(128, 128, 0));
            style.bmjm(0, StringPool.Lookup(-187703450), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            return style;
        }

        /// <summary>
        /// Key -187867351 with black for first argument 0, after tip(true) and left alignment.
        /// </summary>
        internal static CellFormat7 CreateLeftBlackCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmjm(Alignment8.Left);
            style.bmjm(0, StringPool.Lookup(-187867351), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            return style;
        }

        /// <summary>
        /// Same as CreateLeftBlackCell but with Alignment8.General.
        /// </summary>
        internal static CellFormat7 CreateGeneralBlackCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmjm(Alignment8.General);
            style.bmjm(0, StringPool.Lookup(-187867351), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            return style;
        }

        /// <summary>
        /// Olive tig and left alignment only.
        /// </summary>
        internal static CellFormat7 CreateOliveLeftAltCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tig(Color.FromArgb(128, 128, 0));
            style.bmjm(Alignment8.Left);
            return style;
        }

        /// <summary>
        /// Olive appears twice: as a Color for tig, and as -8355840 for bmjm with first argument 4.
        /// </summary>
        internal static CellFormat7 CreateOliveSimpleCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tig(Color.FromArgb(128, 128, 0));
            style.bmjm(4, StringPool.Lookup(-187936089), (ColorModel)2, Color.FromArgb(128, 128, 0).ToArgb(), 0.0);
            return style;
        }

        internal static CellFormat7 CreateBoldWhiteFontCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmkp().tip(true);
            style.bmkp().tit(11);
            style.bmkp().tig(Color.White);
            style.bmjm((BorderStyle4)1);
            style.bmjl(Color.Black);
            style.bmjm(3, StringPool.Lookup(-187703450), (ColorModel)2, Color.Black.ToArgb(), 0.0);
            return style;
        }

        /// <summary>
        /// A single bmjm call, with first argument 3, key -187867528 and olive packed to -8355840.
        /// </summary>
        internal static CellFormat7 CreateOliveSheetCell(Workbook3 workbook)
        {
            CellFormat7 style = new CellFormat7(workbook);
            style.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)2, Color.FromArgb(128, 128, 0).ToArgb(), 0.0);
            return style;
        }
    }
