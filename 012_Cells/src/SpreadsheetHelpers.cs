/// <summary>
/// Holds static helpers that a cell-rendering layer uses to turn workbook formatting into drawing
/// and markup values: sheet limits, hatch styles, alignment and color choices, column and row
/// extents, text and indent measurements, font fallback and picture streams. The text measurers
/// build a TextElement from a FontSpec, and those that convert to pixels divide the extent by 72
/// and multiply by the dpi captured once by the static constructor. Column and row queries delegate
/// to the worksheet's metric objects, and the two index finders walk sizes against a remaining
/// budget. Picture streams are memoized in a caller-owned Hashtable keyed by picture index. The
/// code-point table built at type initialization is read only by IsFontAvailable.
/// </summary>
internal sealed class SpreadsheetHelpers
{
    /// <summary>
    /// Read once during type initialization, so a DPI change after the type loads is not seen by
    /// any measurement here.
    /// </summary>
    private static float dpi;
    /// <summary>
    /// Built once from a pooled pattern string during type initialization and shared through
    /// internal access.
    /// </summary>
    internal static System.Text.RegularExpressions.Regex PatternMatcher;
    /// <summary>
    /// Maps code points to alternative code points that IsFontAvailable tries when a hinted font
    /// lacks the original glyph. Keys and values are boxed ints, so lookups must box an int; a
    /// boxed long or short never matches.
    /// </summary>
    private static readonly System.Collections.Hashtable unicodeToCodePage1252;
    /// <summary>
    /// Runs once before first use and fills all shared state. The table is written only here and
    /// afterwards only read.
    /// </summary>
    static SpreadsheetHelpers() {
        SpreadsheetHelpers.dpi = DpiHelper.GetDpi();
        SpreadsheetHelpers.PatternMatcher = new System.Text.RegularExpressions.Regex(StringPool.Lookup(-188083803));
        SpreadsheetHelpers.unicodeToCodePage1252 = new System.Collections.Hashtable();
        SpreadsheetHelpers.unicodeToCodePage1252[(object)8364] = (object)128;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)8218] = (object)130;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)402] = (object)131;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)8222] = (object)132;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)8230] = (object)133;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)8224] = (object)134;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)8225] = (object)135;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)710] = (object)136;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)8240] = (object)137;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)352] = (object)138;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)8249] = (object)139;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)338] = (object)140;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)381] = (object)142;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)8216] = (object)145;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)8217] = (object)146;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)8220] = (object)147;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)8221] = (object)148;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)8226] = (object)149;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)8211] = (object)150;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)8212] = (object)151;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)732] = (object)152;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)8482] = (object)153;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)353] = (object)154;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)8250] = (object)155;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)339] = (object)156;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)382] = (object)158;
        SpreadsheetHelpers.unicodeToCodePage1252[(object)376] = (object)159;
    }
    /// <summary>
    /// Depends only on the workbook's IsLegacyCompatibility flag; no sheet content is consulted.
    /// </summary>
    internal static int GetMaxRowCount(Workbook workbook) {
        if (workbook.IsLegacyCompatibility()) {
            return 1048575;
        }
        return 65535;
    }
    internal static int GetMaxColumnCount(Workbook workbook) {
        if (workbook.IsLegacyCompatibility()) {
            return 16383;
        }
        return 255;
    }
    /// <summary>
    /// Any pattern without a case here, including undefined enum values, falls through to
    /// HatchStyle.Horizontal.
    /// </summary>
    internal static System.Drawing.Drawing2D.HatchStyle ToHatchStyle(BorderStyle4 pattern) {
        switch (pattern) {
        case BorderStyle4.DiagonalCrosshatch:
            return System.Drawing.Drawing2D.HatchStyle.SmallCheckerBoard;
        case BorderStyle4.DiagonalStripe:
            return System.Drawing.Drawing2D.HatchStyle.DarkUpwardDiagonal;
        case BorderStyle4.Gray6:
            return System.Drawing.Drawing2D.HatchStyle.Percent10;
        case BorderStyle4.Gray12:
            return System.Drawing.Drawing2D.HatchStyle.Percent20;
        case BorderStyle4.Gray25:
            return System.Drawing.Drawing2D.HatchStyle.Percent25;
        case BorderStyle4.Gray50:
            return System.Drawing.Drawing2D.HatchStyle.Percent50;
        case BorderStyle4.Gray75:
            return System.Drawing.Drawing2D.HatchStyle.Percent70;
        case BorderStyle4.HorizontalStripe:
            return System.Drawing.Drawing2D.HatchStyle.DarkHorizontal;
        case BorderStyle4.ReverseDiagonalStripe:
            return System.Drawing.Drawing2D.HatchStyle.DarkDownwardDiagonal;
        case BorderStyle4.ThickDiagonalCrosshatch:
            return System.Drawing.Drawing2D.HatchStyle.Trellis;
        case BorderStyle4.ThinDiagonalCrosshatch:
            return System.Drawing.Drawing2D.HatchStyle.Percent30;
        case BorderStyle4.ThinDiagonalStripe:
            return System.Drawing.Drawing2D.HatchStyle.LightUpwardDiagonal;
        case BorderStyle4.ThinHorizontalCrosshatch:
            return System.Drawing.Drawing2D.HatchStyle.SmallGrid;
        case BorderStyle4.ThinHorizontalStripe:
            return System.Drawing.Drawing2D.HatchStyle.LightHorizontal;
        case BorderStyle4.ThinReverseDiagonalStripe:
            return System.Drawing.Drawing2D.HatchStyle.LightDownwardDiagonal;
        case BorderStyle4.ThinVerticalStripe:
            return System.Drawing.Drawing2D.HatchStyle.LightVertical;
        case BorderStyle4.VerticalStripe:
            return System.Drawing.Drawing2D.HatchStyle.DarkVertical;
        }
        return System.Drawing.Drawing2D.HatchStyle.Horizontal;
    }
    /// <summary>
    /// Tests whether a label layout overlaps a cell range on a given sheet. The layout bounds are
    /// inclusive, and a layout is rejected early if it belongs to another sheet, has inverted
    /// bounds or has a source with zero drawable area.
    /// </summary>
    internal static bool IntersectsCellRange(LabelLayout layout, CellRange8 range, int sheetIndex) {
        if (sheetIndex != layout.GetSource().GetDocument().GetSheetIndex()) {
            return false;
        }
        // An end bound below its start bound means an empty span. Without this check, the width or
        // height built below would be zero or negative.
        if (layout.GetColumnCount() > layout.GetLabelRow() || layout.GetRowCount() > layout.GetPlotColumn()) {
            return false;
        }
        // Non-ViewBinding sources are sized by their own bounds, and ViewBinding sources by the
        // owner of their target value. A zero product on either path means nothing is drawn, so
        // there is nothing to intersect.
        if (!(layout.GetSource() is ViewBinding)) {
            System.Drawing.RectangleF bounds = layout.GetSource().GetBounds();
            if (bounds.Width * bounds.Height == 0f) {
                return false;
            }
        }
        if (layout.GetSource() is ViewBinding) {
            ViewBinding binding = (ViewBinding)layout.GetSource();
            if (binding.TargetValue().GetOwner().GetWidthPixels() * binding.TargetValue().GetOwner().GetHeightPixels() == 0) {
                return false;
            }
        }
        // Inclusive bounds become extents by adding 1. For example, a range covering columns 2 to
        // 4 of row 1 becomes Rectangle(2, 1, 3, 1). Because IntersectsWith needs a positive
        // overlap, sharing a single cell counts as intersecting, but merely touching edges does
        // not.
        System.Drawing.Rectangle layoutRect = new System.Drawing.Rectangle(layout.GetRowCount(), layout.GetColumnCount(), layout.GetPlotColumn() - layout.GetRowCount() + 1, layout.GetLabelRow() - layout.GetColumnCount() + 1);
        System.Drawing.Rectangle rangeRect = new System.Drawing.Rectangle(range.Column, range.Row, range.ColumnEnd - range.Column + 1, range.RowEnd - range.Row + 1);
        return layoutRect.IntersectsWith(rangeRect);
    }
    /// <summary>
    /// Looks for fill characters in the fourth semicolon-separated section of the custom format and
    /// returns them as a Repeat run, or returns null. The repeat flag reports whether a '*' was
    /// met. Null results come from an empty format, a format containing '/', fewer than four
    /// sections or no collected characters.
    /// </summary>
    internal static TextRun2 ParseWildcardFilter(int width, CellFormat7 format, FontSpec font, out bool repeat) {
        repeat = false;
        if (!string.IsNullOrEmpty(format.GetCustomFormat())) {
            if (format.GetCustomFormat().IndexOf('/') != -1) {
                return null;
            }
            char[] chars = null;
            // Split keeps empty sections, so "a;;;b" still has four sections and index 3 is "b".
            string[] sections = format.GetCustomFormat().Split(new char[] { ';' });
            if (sections.Length >= 4) {
                chars = sections[3].ToCharArray();
            }
            else {
                return null;
            }
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // Scans backward from the last character down to index 1. Each '?' is collected, each
            // character preceded by '_' is collected along with skipping that '_', and any other
            // pair ends the scan by setting i to 0.
            for (int i = chars.Length - 1; i > 0; i--) {
                if (chars[i] == '?') {
                    builder.Append(chars[i]);
                }
                else {
                    char previous = chars[i - 1];
                    // Worked case: for "a_x", i = 2 sees 'x' preceded by '_', so 'x' is appended,
                    // i-- skips the '_' and the loop's own i-- ends the scan. The text is "x".
                    if (previous != '*') {
                        if (previous != '_') {
                            i = 0;
                            continue;
                        }
                        builder.Append(chars[i--]);
                        continue;
                    }
                    // On '*', anything collected so far is discarded and the prefix before the '*'
                    // is rescanned forward. For "?*x" the prefix is "?", so the builder holds "?",
                    // and the backward scan then stops at the '*' preceded by '?'.
                    repeat = true;
                    builder = new System.Text.StringBuilder();
                    for (int j = 0; j < i - 1; j++) {
                        switch (chars[j]) {
                        case '?':
                            builder.Append(chars[j]);
                            continue;
                        case '_':
                            // Appends the underscore itself, and the j++ skips the character after
                            // it. Any character other than '?' or '_' sets j to i and ends the
                            // forward scan.
                            builder.Append(chars[j++]);
                            continue;
                        }
                        j = i;
                    }
                }
            }
            // Only a non-empty collection produces a run. The run kind is Repeat whether or not
            // repeat was set.
            if (builder.Length != 0) {
                return new TextRun2() {Font = font, Text = builder.ToString(), Kind = RunKind.Repeat};
            }
        }
        return null;
    }
    /// <summary>
    /// Converts a value at the given resolution to points, rounded to two decimals. For example,
    /// 100 at 96 gives 100 / 96 * 72 = 75.0. A resolution of 0 yields infinity or NaN rather than
    /// an exception.
    /// </summary>
    internal static double ConvertToPoints(double resolution, double value) {
        double amount = value;
        return System.Math.Round(amount / resolution * 72, 2);
    }
    /// <summary>
    /// Integer division floors the count, so a width of 50 with a character 7 wide yields 7
    /// characters and leaves 1 unit unfilled. MeasureTextWidthWithPadding adds 1 to its result,
    /// which keeps the divisor at least 1 for non-negative extents.
    /// </summary>
    internal static string RepeatCharToWidth(int width, char fill, FontSpec font) {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        int charWidth = SpreadsheetHelpers.MeasureTextWidthWithPadding(fill.ToString(), font, 1);
        for (int count = width / charWidth, i = 0; i < count; i++) {
            builder.Append(fill);
        }
        return builder.ToString();
    }
    /// <summary>
    /// Fills pixel and point widths for columns first to last inclusive. Both arrays must be
    /// indexable up to last. Points are the pixels scaled by 72 / resolution, so at 96 a width of
    /// 64 becomes 48 points.
    /// </summary>
    internal static void FillColumnWidths(double[] points, int[] pixels, int first, int last, IStatisticsProvider provider, double resolution) {
        double factor = 72 / resolution;
        double previous = -1;
        for (int i = first; i <= last; i++) {
            double current = provider.GetIndex(i);
            // Consecutive equal sizes reuse the values already computed for the previous column
            // instead of recomputing them.
            if (current == previous) {
                pixels[i] = pixels[i - 1];
                points[i] = points[i - 1];
                continue;
            }
            previous = current;
            // A size of 0 stays exactly 0 in both arrays.
            if (current == 0) {
                pixels[i] = 0;
                points[i] = 0;
                continue;
            }
            pixels[i] = (int)current;
            points[i] = pixels[i] * factor;
        }
    }
    /// <summary>
    /// Derives a column width in pixels from the bearing values of the digits 0 to 9 at the font's
    /// size. The result is a multiple of 8.
    /// </summary>
    internal static int MeasureColumnWidth(FontSpec font) {
        int[] digitWidths = new int[10];
        TextMeasurer4 measurer = FontCatalog2.GetInstance().GetFontByName(font.GetName(), font.GetStyle(), false);
        for (int digit = 0; digit < 10; digit++) {
            digitWidths[digit] = (int)measurer.GetGlyphBearing(digit.ToString()[0], (float)font.GetSize());
        }
        int total = 0;
        int current = 0;
        int widest = 0;
        widest = digitWidths[0];
        for (int i = 0; i < 10; i++) {
            current = digitWidths[i];
            total += current;
            if (widest < current) {
                widest = current;
            }
        }
        // Averages the ten values, rounding up, and raises widest to at least that average.
        int average = (total + 9) / 10;
        if (widest < average) {
            widest = average;
        }
        // Worked case: if every digit gives 7, then average = 7, widest = 7 and padding = (7 + 3 +
        // 3) / 4 = 3.
        int padding = (average + 3 + widest % 4) / 4;
        // Since & binds looser than +, this is (widest * 8 + padding * 2 + 8) & 65528, which
        // clears the low three bits. With the numbers above, 56 + 6 + 8 = 70 becomes 64.
        return widest * 8 + padding * 2 + 7 + 1 & 65528;
    }
    /// <summary>
    /// Measures the height of a fixed pooled sample string in the font. The height is returned as
    /// MeasureString reports it, without any dpi conversion.
    /// </summary>
    internal static int MeasureTextHeight(FontSpec font) {
        return TextMeasurer4.MeasureString(font.GetName(), (float)font.GetSize(), StringPool.Lookup(-187699752), font.GetStyle()).Height;
    }
    /// <summary>
    /// Replaces each of eight characters with '_'. For example, "Q1 sales?" becomes "Q1_sales_".
    /// </summary>
    private static string SanitizeFileName(string name) {
        return name.Replace('%', '_').Replace('+', '_').Replace(' ', '_').Replace('?', '_').Replace('/', '_').Replace('#', '_').Replace('&', '_').Replace('=', '_');
    }
    /// <summary>
    /// Returns a pooled suffix for five known formats and null for any other. ImageFormat.Equals
    /// compares the format identifiers, not object references.
    /// </summary>
    private static string GetFormatSuffix(System.Drawing.Imaging.ImageFormat format) {
        if (format.Equals(System.Drawing.Imaging.ImageFormat.Jpeg)) {
            return StringPool.Lookup(-187704887);
        }
        if (format.Equals(System.Drawing.Imaging.ImageFormat.Png)) {
            return StringPool.Lookup(-187705033);
        }
        if (format.Equals(System.Drawing.Imaging.ImageFormat.Emf)) {
            return StringPool.Lookup(-187704994);
        }
        if (format.Equals(System.Drawing.Imaging.ImageFormat.Wmf)) {
            return StringPool.Lookup(-187705032);
        }
        if (format.Equals(System.Drawing.Imaging.ImageFormat.Bmp)) {
            return StringPool.Lookup(-187705003);
        }
        return null;
    }
    /// <summary>
    /// Builds the key as the sanitized name, a pooled separator, the index and the format suffix.
    /// An unknown format adds nothing, because concatenating a null string contributes an empty
    /// string.
    /// </summary>
    internal static string BuildImageCacheKey(string name, int index, System.Drawing.Imaging.ImageFormat format) {
        return SpreadsheetHelpers.SanitizeFileName(name) + StringPool.Lookup(-188083811) + index + SpreadsheetHelpers.GetFormatSuffix(format);
    }
    /// <summary>
    /// Returns false for a null format. Otherwise it reports a difference when the background
    /// colors differ in ARGB, when format has any pattern, or when format has any bordered side.
    /// Only the background color is read from other, and other must not be null.
    /// </summary>
    internal static bool CellFormatsDiffer(CellFormat7 format, CellFormat7 other) {
        if (format == null) {
            return false;
        }
        System.Drawing.Color color = format.GetBackgroundColor();
        int argb = color.ToArgb();
        color = other.GetBackgroundColor();
        if (argb != color.ToArgb() || format.GetPattern() != 0) {
            return true;
        }
        // PeekBorders is checked first, so GetBorders is called only when PeekBorders returns a
        // value. Any of the four sides with a non-zero line style counts.
        return format.PeekBorders() != null && (format.GetBorders()[BorderSide.TopBorder].GetLineStyle() != 0 || format.GetBorders()[BorderSide.BottomBorder].GetLineStyle() != 0 || format.GetBorders()[BorderSide.LeftBorder].GetLineStyle() != 0 || format.GetBorders()[BorderSide.RightBorder].GetLineStyle() != 0);
    }
    /// <summary>
    /// Compares by reference only, so two separate formats with identical settings are reported as
    /// different.
    /// </summary>
    internal static bool IsSameCellFormat(CellFormat7 format, CellFormat7 other) {
        if ((object)format == (object)other) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// A null border counts as style None with Color.Empty. Colors are compared on their RGB bits
    /// only, so alpha is ignored.
    /// </summary>
    internal static bool BordersEqual(BorderLine first, BorderLine second) {
        BorderStyle2 firstStyle = first == null ? BorderStyle2.None : first.GetLineStyle();
        System.Drawing.Color firstColor = first == null ? System.Drawing.Color.Empty : first.GetColor();
        BorderStyle2 secondStyle = second == null ? BorderStyle2.None : second.GetLineStyle();
        System.Drawing.Color secondColor = second == null ? System.Drawing.Color.Empty : second.GetColor();
        if (firstStyle != secondStyle) {
            return false;
        }
        // Masking with 16777215 keeps the low 24 bits. For example, Color.Empty (ARGB 0) and
        // opaque black (0xFF000000) both mask to 0, so a null border equals a black border of
        // style None.
        if ((firstColor.ToArgb() & 16777215) != (secondColor.ToArgb() & 16777215)) {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Converts each merged area into a range, marking whole-row or whole-column spans with -1
    /// bounds. Returns null, not an empty list, when the sheet has no merged areas.
    /// </summary>
    internal static System.Collections.ArrayList CollectRowEntries(Worksheet3 sheet) {
        CellRange4[] areas = sheet.GetCells().GetMergedAreas(false);
        if (areas == null) {
            return null;
        }
        System.Collections.ArrayList result = new System.Collections.ArrayList();
        CultureData settings = sheet.workbook.GetInnerWorkbook().GetSettings();
        int maxRow = settings.GetMaxRow();
        int maxColumn = settings.GetMaxColumn();
        int i;
        for (i = 0; i < areas.Length; i++) {
            int unset;
            CellRange6 area = areas[i].Area();
            // Column coverage is tested first, so an area covering the whole sheet only gets its
            // column bounds cleared.
            if (area.CoversAllColumns(maxColumn)) {
                area.EndColumn = unset = -1;
                area.StartColumn = unset;
            }
            else if (area.CoversAllRows(maxRow)) {
                area.EndRow = unset = -1;
                area.StartRow = unset;
            }
            result.Add(area);
        }
        return result;
    }
    /// <summary>
    /// Starting at index, consumes sizes from length until the budget is used up or index reaches
    /// 255, and returns where it stopped. If the first size alone exceeds length, index is returned
    /// unchanged.
    /// </summary>
    internal static int FindIndexWithinLength(IStatisticsProvider provider, int index, int length, bool stepBack) {
        int size = provider.GetIndex(index);
        if (size > length) {
            return index;
        }
        length -= size;
        // Worked case: with every size 64, index 0 and length 150, the budget goes 86, then 22,
        // then -42 at index 2. The result is 2, or 1 with stepBack, which is the last index that
        // fits entirely.
        if (index < 255) {
            index++;
        }
        while (index < 255) {
            size = provider.GetIndex(index);
            length -= size;
            if (length <= 0) {
                break;
            }
            index++;
        }
        // A budget landing on exactly 0 keeps the index even with stepBack, because only a
        // negative remainder steps back.
        if (length < 0 & stepBack) {
            index--;
        }
        return index;
    }
    /// <summary>
    /// Works like FindIndexWithinLength, except that sizes are weights scaled by 72 * scale in
    /// points and the upper bound is the caller's limit.
    /// </summary>
    internal static int FindIndexWithinPoints(IStatisticsProvider provider, int index, double points, double scale, int limit, bool stepBack) {
        double size = provider.GetWeight(index) * 72 * scale;
        if (size > points) {
            return index;
        }
        points -= size;
        if (index < limit) {
            index++;
        }
        while (index < limit) {
            size = provider.GetWeight(index) * 72 * scale;
            points -= size;
            // Written as !(points > 0) so that a NaN budget also stops the walk.
            if (!(points > 0)) {
                break;
            }
            index++;
        }
        if (points < 0 & stepBack) {
            index--;
        }
        return index;
    }
    /// <summary>
    /// Returns the text's pixel width, or its pixel height when the rotation is ±90. The font size
    /// is multiplied by scale with a floor of 0.1. The style bits match System.Drawing.FontStyle:
    /// Bold 1, Italic 2, Underline 4, Strikeout 8.
    /// </summary>
    internal static int MeasureTextWidthPixels(string text, FontSpec font, double scale, int rotation) {
        TextRun2 run = new TextRun2();
        run.Text = text;
        run.Font = font;
        float size = System.Math.Max(0.1f, (float)(run.Font.GetSize() * scale));
        System.Drawing.FontStyle style = (System.Drawing.FontStyle)((run.Font.IsBold() ? 1 : 0) | (run.Font.IsItalic() ? 2 : 0) | (run.Font.IsStrikeout() ? 8 : 0) | (run.Font.GetUnderline() != 0 ? 4 : 0));
        TextElement element = new TextElement(FontHandle.CreateFont(run.Font.GetName(), size, style), System.Drawing.Color.Black, new System.Drawing.PointF(0, 0), run.Text, run.Font.IsSuperscript(), run.Font.IsSubscript());
        // Treats the extent as points and rounds the pixel value nearly up. At 96 dpi, 36 points
        // gives 48 pixels, while 36.1 points gives 48.13 + 0.999, which truncates to 49.
        if (System.Math.Abs(rotation) == 90) {
            return (int)(element.GetExtent().Height / 72f * SpreadsheetHelpers.dpi + 0.999f);
        }
        return (int)(element.GetExtent().Width / 72f * SpreadsheetHelpers.dpi + 0.999f);
    }
    /// <summary>
    /// Returns the layout size, not converted to pixels. A rotation of ±90 uses the height, and 0
    /// or 255 use the plain width.
    /// </summary>
    internal static double MeasureRotatedTextWidth(string text, FontSpec font, double scale, int rotation) {
        TextRun2 run = new TextRun2();
        run.Text = text;
        run.Font = font;
        float size = System.Math.Max(0.1f, TextLayoutBase.MeasureWidth(font.GetSize(), (float)scale));
        System.Drawing.FontStyle style = font.GetStyle();
        TextElement element = new TextElement(FontHandle.CreateFont(run.Font.GetName(), size, style), System.Drawing.Color.Black, new System.Drawing.PointF(0, 0), run.Text, run.Font.IsSuperscript(), run.Font.IsSubscript());
        System.Drawing.SizeF measured;
        if (System.Math.Abs(rotation) == 90) {
            measured = element.GetLayoutSize();
            return measured.Height;
        }
        switch (rotation) {
        case 0:
        case 255:
            measured = element.GetLayoutSize();
            return measured.Width;
        }
        measured = element.GetLayoutSize();
        // Any other angle projects the width by the cosine of the angle in degrees, using 3.14 for
        // pi. For example, a width of 100 at rotation 60 gives about 50.0.
        return measured.Width * System.Math.Cos(System.Math.Abs(rotation) / 180f * 3.14f);
    }
    /// <summary>
    /// Converts the extent width to pixels at the cached dpi, multiplies by scale, rounds half up
    /// and adds 1. At scale 1 and 96 dpi, 30 points gives 40 + 1 = 41.
    /// </summary>
    internal static int MeasureTextWidthWithPadding(string text, FontSpec font, double scale) {
        TextRun2 run = new TextRun2();
        run.Text = text;
        run.Font = font;
        float size = System.Math.Max(0.1f, (float)(run.Font.GetSize() * scale));
        System.Drawing.FontStyle style = font.GetStyle();
        return (int)(new TextElement(FontHandle.CreateFont(run.Font.GetName(), size, style), System.Drawing.Color.Black, new System.Drawing.PointF(0, 0), run.Text, run.Font.IsSuperscript(), run.Font.IsSubscript()).GetExtent().Width / 72f * SpreadsheetHelpers.dpi * scale + 0.5) + 1;
    }
    /// <summary>
    /// Returns the raw extent of the text at the scaled font size, with no dpi conversion.
    /// </summary>
    internal static System.Drawing.SizeF MeasureTextSize(string text, FontSpec font, double scale) {
        TextRun2 run = new TextRun2();
        run.Text = text;
        run.Font = font;
        float size = System.Math.Max(0.1f, (float)(run.Font.GetSize() * scale));
        System.Drawing.FontStyle style = font.GetStyle();
        return new TextElement(FontHandle.CreateFont(run.Font.GetName(), size, style), System.Drawing.Color.Black, new System.Drawing.PointF(0, 0), run.Text, run.Font.IsSuperscript(), run.Font.IsSubscript()).GetExtent();
    }
    /// <summary>
    /// Sizes the font through TextLayoutBase.MeasureWidth and returns the layout width multiplied
    /// by dpi / 72.
    /// </summary>
    internal static float MeasureTextWidthPoints(string text, FontSpec font, double scale) {
        TextRun2 run = new TextRun2();
        run.Text = text;
        run.Font = font;
        float size = System.Math.Max(0.1f, TextLayoutBase.MeasureWidth(font.GetSize(), (float)scale));
        // Subscript and superscript text is shrunk by ScriptSizeRatio before measuring.
        if (font.IsSubscript() || font.IsSuperscript()) {
            size *= TextLayoutBase.ScriptSizeRatio;
        }
        System.Drawing.FontStyle style = font.GetStyle();
        return new TextElement(FontHandle.CreateFont(run.Font.GetName(), size, style), System.Drawing.Color.Black, new System.Drawing.PointF(0, 0), run.Text, run.Font.IsSuperscript(), run.Font.IsSubscript()).GetLayoutSize().Width / 72f * SpreadsheetHelpers.dpi;
    }
    /// <summary>
    /// Returns the layout size at the size given by MeasureWidth, with the style built from the
    /// font's flags instead of from GetStyle.
    /// </summary>
    public static System.Drawing.SizeF MeasureTextBounds(string text, FontSpec font, float scale) {
        float size = System.Math.Max(0.1f, TextLayoutBase.MeasureWidth(font.GetSize(), scale));
        System.Drawing.FontStyle style = (System.Drawing.FontStyle)((font.IsBold() ? 1 : 0) | (font.IsItalic() ? 2 : 0) | (font.IsStrikeout() ? 8 : 0) | (font.GetUnderline() != 0 ? 4 : 0));
        System.Drawing.SizeF measured = new TextElement(FontHandle.CreateFont(font.GetName(), size, style), System.Drawing.Color.Black, new System.Drawing.PointF(0, 0), text, font.IsSuperscript(), font.IsSubscript()).GetLayoutSize();
        return measured;
    }
    /// <summary>
    /// A null or empty section returns the fallback. The match is case-insensitive through ToLower,
    /// and the first pooled token is tested first, so a section containing both tokens yields red.
    /// </summary>
    private static System.Drawing.Color ColorForSection(string section, System.Drawing.Color fallback) {
        if (section == null || section.Length == 0) {
            return fallback;
        }
        section = section.ToLower();
        if (section.IndexOf(StringPool.Lookup(-188084122)) >= 0) {
            return System.Drawing.Color.Red;
        }
        if (section.IndexOf(StringPool.Lookup(-188084118)) >= 0) {
            return System.Drawing.Color.Green;
        }
        return fallback;
    }
    /// <summary>
    /// Chooses the format section by sign: positive values use section 0, negative values use
    /// section 1 and values near zero use section 2. The fallback applies whenever the needed
    /// section is absent.
    /// </summary>
    internal static System.Drawing.Color ColorForNumberSection(double value, string format, System.Drawing.Color fallback) {
        string[] sections = format.Split(new char[] {';'});
        if (sections.Length >= 1) {
            if (value > 0) {
                return SpreadsheetHelpers.ColorForSection(sections[0], fallback);
            }
            if (value < 0 && sections.Length >= 2) {
                return SpreadsheetHelpers.ColorForSection(sections[1], fallback);
            }
            // Zero is matched within 1e-14. A tiny positive value is caught by the value > 0 test
            // first and uses section 0. For the format "a;b", a value of -5 reads section "b",
            // while a value of 0 gets the fallback.
            if (System.Math.Abs(value) < 1e-14 && sections.Length >= 3) {
                return SpreadsheetHelpers.ColorForSection(sections[2], fallback);
            }
        }
        return fallback;
    }
    /// <summary>
    /// Only numeric cells can change color, so a null or non-numeric cell always gets the font
    /// color. The format is read only when the cell holds a number.
    /// </summary>
    internal static System.Drawing.Color GetCellTextColor(CellFormat7 format, FontSpec font, CellEditor cell) {
        if (cell == null || cell.GetValueType() != CellKind3.Number) {
            return font.GetColor();
        }
        // Index 0 takes its colors from the custom format's sections, and the four indices listed
        // below turn negative values red. Any other index keeps the font color.
        switch (format.GetNumberFormatIndex()) {
        case 0:
            string custom = format.GetCustomFormat();
            if (custom == null || custom == string.Empty) {
                return font.GetColor();
            }
            return SpreadsheetHelpers.ColorForNumberSection(cell.GetDouble(), format.GetCustomFormat(), font.GetColor());
        case 6:
        case 8:
        case 38:
        case 40:
            // Written as !(value < 0), so a NaN value keeps the font color.
            if (!(cell.GetDouble() < 0)) {
                return font.GetColor();
            }
            return System.Drawing.Color.Red;
        default:
            return font.GetColor();
        }
    }
    /// <summary>
    /// A pattern of 0 means no fill and yields Color.Empty regardless of the stored background
    /// color.
    /// </summary>
    internal static System.Drawing.Color GetCellFillColor(CellFormat7 format) {
        if (format.GetPattern() == 0) {
            return System.Drawing.Color.Empty;
        }
        return format.GetBackgroundColor();
    }
    /// <summary>
    /// Resets all three outputs first, so every path returns defined values. Padding is set only
    /// for explicit Right or Left alignment, and centerAcross only for CenterAcross.
    /// </summary>
    internal static void GetAlignmentStyle(CellEditor cell, CellFormat7 format, out string textAlign, out string padding, out bool centerAcross) {
        textAlign = StringPool.Lookup(-187872060);
        padding = string.Empty;
        centerAcross = false;
        // With no format or General alignment, the value type decides. The cell is read only on
        // this path, so it may be null only when an explicit alignment is present.
        if (format == null || format.GetHorizontalAlignment() == Alignment8.General) {
            CellKind3 kind = cell.GetValueType();
            switch (kind) {
            case CellKind3.Number:
            case CellKind3.DateTime:
                // Uses the same pooled value as explicit Right alignment. General numbers and
                // dates therefore align like Right, but get no padding.
                textAlign = StringPool.Lookup(-187872036);
                return;
            case CellKind3.String:
                textAlign = StringPool.Lookup(-187872060);
                return;
            case CellKind3.Boolean:
                textAlign = StringPool.Lookup(-187872055);
                return;
            default:
                return;
            }
        }
        else {
            Alignment8 alignment = format.GetHorizontalAlignment();
            switch (alignment) {
            case Alignment8.Right:
                textAlign = StringPool.Lookup(-187872036);
                padding = StringPool.Lookup(-188084104);
                return;
            case Alignment8.Left:
                textAlign = StringPool.Lookup(-187872060);
                padding = StringPool.Lookup(-188084139);
                return;
            case Alignment8.Fill:
                textAlign = StringPool.Lookup(-188084185);
                return;
            case Alignment8.Center:
                textAlign = StringPool.Lookup(-187872055);
                return;
            case Alignment8.Justify:
                textAlign = StringPool.Lookup(-188077010);
                return;
            case Alignment8.CenterAcross:
                textAlign = StringPool.Lookup(-187872055);
                centerAcross = true;
                return;
            default:
                return;
            }
        }
    }
    /// <summary>
    /// Top and any unlisted alignment share one value, and Center and Distributed share the center
    /// value used for horizontal alignment.
    /// </summary>
    internal static string GetVerticalAlignmentName(Alignment8 alignment) {
        switch (alignment) {
        case Alignment8.Top:
            return StringPool.Lookup(-187873905);
        case Alignment8.Bottom:
            return StringPool.Lookup(-188076996);
        case Alignment8.Center:
        case Alignment8.Distributed:
            return StringPool.Lookup(-187872055);
        default:
            return StringPool.Lookup(-187873905);
        }
    }
    /// <summary>
    /// Splits total into three widths. Each part whose text is null is halved and capped at 30, and
    /// the rest is spread evenly over the parts that have text. When all three texts are null, each
    /// part stays at an exact third.
    /// </summary>
    internal static void DistributeColumnWidths(double total, string leftText, string centerText, string rightText, out double leftWidth, out double centerWidth, out double rightWidth) {
        int missing = 0;
        double third = System.Math.Round(total / 3, 2);
        rightWidth = third;
        centerWidth = third;
        leftWidth = third;
        double extra = 0;
        if (leftText != null || centerText != null || rightText != null) {
            if (leftText == null) {
                leftWidth = System.Math.Round(leftWidth / 2, 2);
                missing++;
                // Worked case: for a total of 300 with only left text null, left becomes 100 / 2 =
                // 50, capped to 30. Then extra = (300 - 30 - 200) / 2 = 35, giving center and
                // right 135 each.
                if (leftWidth > 30) {
                    leftWidth = 30;
                }
            }
            if (centerText == null) {
                centerWidth = System.Math.Round(centerWidth / 2, 2);
                missing++;
                if (centerWidth > 30) {
                    centerWidth = 30;
                }
            }
            if (rightText == null) {
                rightWidth = System.Math.Round(rightWidth / 2, 2);
                missing++;
                if (rightWidth > 30) {
                    rightWidth = 30;
                }
            }
            // missing can be 3 only if all texts are null, which the enclosing test rules out. The
            // guard keeps the divisor non-zero.
            if (missing != 3) {
                extra = (total - leftWidth - centerWidth - rightWidth) / (3 - missing);
            }
            // A part still equal to third was not halved, so it receives the extra share. When
            // total is 0 every part equals third, but extra is then 0.
            if (leftWidth == third) {
                leftWidth = System.Math.Round(leftWidth + extra, 2);
            }
            if (centerWidth == third) {
                centerWidth = System.Math.Round(centerWidth + extra, 2);
            }
            if (rightWidth == third) {
                rightWidth = System.Math.Round(rightWidth + extra, 2);
            }
        }
    }
    /// <summary>
    /// Overwrites format with the cell's style, or with null when the cell has no value. It updates
    /// textAlign and padding only for the explicit alignments listed below; otherwise the caller's
    /// values are left in place.
    /// </summary>
    internal static void ResolveAlignment(CellEditor cell, ref CellFormat7 format, ref string textAlign, ref string padding) {
        if (cell.HasValue()) {
            format = cell.GetCellStyle();
        } else {
            format = null;
        }
        if (format != null) {
            switch (format.GetHorizontalAlignment()) {
            case Alignment8.Right:
                textAlign = StringPool.Lookup(-187872036);
                padding = StringPool.Lookup(-188084104);
                return;
            case Alignment8.Left:
                textAlign = StringPool.Lookup(-187872060);
                padding = StringPool.Lookup(-188084139);
                return;
            case Alignment8.Fill:
                textAlign = StringPool.Lookup(-188084185);
                return;
            case Alignment8.Center:
                textAlign = StringPool.Lookup(-187872055);
                return;
            case Alignment8.Justify:
                textAlign = StringPool.Lookup(-188077010);
                return;
            // Sets center text only. Unlike GetAlignmentStyle, this method has no output that
            // reports centering across cells.
            case Alignment8.CenterAcross:
                textAlign = StringPool.Lookup(-187872055);
                return;
            default:
                return;
            }
        }
    }
    /// <summary>
    /// Center and CenterAcross share a value, and any unlisted alignment falls back to the left
    /// value.
    /// </summary>
    internal static string GetHorizontalAlignmentName(Alignment8 alignment) {
        switch (alignment) {
        case Alignment8.Center:
        case Alignment8.CenterAcross:
            return StringPool.Lookup(-187872055);
        case Alignment8.Right:
            return StringPool.Lookup(-187872036);
        case Alignment8.Left:
            return StringPool.Lookup(-187872060);
        case Alignment8.Fill:
            return StringPool.Lookup(-188084185);
        case Alignment8.Justify:
            return StringPool.Lookup(-188077010);
        default:
            return StringPool.Lookup(-187872060);
        }
    }
    /// <summary>
    /// The indent is three space widths per level, measured at the unscaled font size and then
    /// multiplied by scale. For example, a space of 2.5 points at level 2 and scale 1 gives 15.
    /// </summary>
    internal static float MeasureIndentByLevel(int level, FontSpec font, double scale) {
        if (level == 0) {
            return 0;
        }
        return FontCatalog2.GetInstance().GetFontByName(font.GetName(), font.GetStyle(), false).GetGlyphWidthInPoints(32, (float)font.GetSize()) * 3 * level * (float)scale;
    }
    /// <summary>
    /// Same three-spaces-per-level rule, but the font size is scaled through MeasureWidth and the
    /// result is not multiplied by scale again.
    /// </summary>
    internal static float MeasureIndentByFlag(int level, FontSpec font, double scale) {
        if (level == 0) {
            return 0;
        }
        TextMeasurer4 measurer = FontCatalog2.GetInstance().GetFontByName(font.GetName(), font.GetStyle(), false);
        float size = TextLayoutBase.MeasureWidth(font.GetSize(), (float)scale);
        return measurer.GetGlyphWidthInPoints(32, size) * 3 * level;
    }
    /// <summary>
    /// Returns one space width at the scaled size plus 9 * scale when enabled, and 0 otherwise.
    /// </summary>
    internal static float MeasureFlagOffset(bool enabled, FontSpec font, double scale) {
        if (!enabled) {
            return 0;
        }
        TextMeasurer4 measurer = FontCatalog2.GetInstance().GetFontByName(font.GetName(), font.GetStyle(), false);
        float size = TextLayoutBase.MeasureWidth(font.GetSize(), (float)scale);
        return measurer.GetGlyphWidthInPoints(32, size) + 9 * (float)scale;
    }
    /// <summary>
    /// Numbers below 999 are measured with a fixed pooled label, and larger ones with their own
    /// digits. Two digit widths plus 1 are added to the text width.
    /// </summary>
    internal static System.Drawing.SizeF MeasureCellLabel(int number, FontSpec font) {
        string label = number < 999 ? StringPool.Lookup(-188084175) : number.ToString();
        float size = (float)font.GetSize();
        System.Drawing.FontStyle style = font.GetStyle();
        TextMeasurer4 measurer = FontCatalog2.GetInstance().GetFontByName(font.GetName(), style, false);
        float width = measurer.MeasureTextWidth(label, size) + 2 * FontMetricsBase.MeasureDigitWidth(font.GetName(), size, style) + 1;
        // Scales the sample string's measured height by 72 / dpi.
        float height = TextMeasurer4.MeasureString(font.GetName(), size, StringPool.Lookup(-187699752), style).Height * 72 / SpreadsheetHelpers.dpi;
        System.Drawing.SizeF result = new System.Drawing.SizeF(width, height);
        return result;
    }
    /// <summary>
    /// Linear scan that matches GetColumnCount against column and GetRowCount against row,
    /// returning on the first hit.
    /// </summary>
    internal static bool ContainsCellAt(System.Collections.ArrayList layouts, int column, int row) {
        LabelLayout layout = default(LabelLayout);
        foreach (LabelLayout item in layouts) {
            layout = item;
            if (layout.GetColumnCount() != column) {
                continue;
            }
            if (layout.GetRowCount() == row) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Expects regions ordered by ascending Row. The scan stops at the first region starting below
    /// the requested row, so an unordered list can miss a containing region.
    /// </summary>
    internal static bool TryFindRegionAt(int row, int column, System.Collections.ArrayList regions, out CellRange8 found) {
        CellRange8 region = default(CellRange8);
        // Assigned before the scan so the out parameter is set on every path, including when
        // nothing is found.
        found = new CellRange8(1, 1, 0, 0);
        foreach (CellRange8 item in regions) {
            region = item;
            if (row < region.Row) {
                break;
            }
            if (row >= region.Row && row <= region.RowEnd && column >= region.Column && column <= region.ColumnEnd) {
                found = region;
                return true;
            }
        }
        return false;
    }
    internal static double GetColumnWidthPoints(Worksheet2 sheet, int column) {
        return sheet.GetColumnLayout().Widths.GetPoints(column);
    }
    internal static int GetColumnPixelWidth(Worksheet2 sheet, int column) {
        return sheet.GetColumnLayout().Widths.GetPixels(column);
    }
    /// <summary>
    /// Each range query returns 0 when first is greater than last, without calling the layout.
    /// </summary>
    internal static double GetColumnRangeWidth(Worksheet2 sheet, int first, int last) {
        if (first > last) {
            return 0;
        }
        return sheet.GetColumnLayout().Widths.GetPoints(first, last);
    }
    internal static int GetColumnRangePixels(Worksheet2 sheet, int first, int last) {
        if (first > last) {
            return 0;
        }
        return sheet.GetColumnLayout().Widths.GetPixels(first, last);
    }
    /// <summary>
    /// Row values come from the sheet's RowMetrics weights multiplied by 72.
    /// </summary>
    internal static double GetRowHeight(Worksheet2 sheet, int row) {
        return sheet.RowMetrics.GetWeight(row) * 72;
    }
    internal static double GetRowRangeHeight(Worksheet2 sheet, int first, int last) {
        if (first > last) {
            return 0;
        }
        return sheet.RowMetrics.AverageRange(first, last) * 72;
    }
    internal static int GetRowSize(Worksheet2 sheet, int row) {
        return sheet.RowMetrics.GetIndex(row);
    }
    internal static int GetRowRangeSize(Worksheet2 sheet, int first, int last) {
        if (first > last) {
            return 0;
        }
        return sheet.RowMetrics.SumRange(first, last);
    }
    /// <summary>
    /// Ensures every run has a font that covers its text. Symbols are expanded first, then each run
    /// that is not fully covered gets a copy of its font with a new name. A fallback from the
    /// render context is preferred, otherwise a catalog font chosen for the first code point is
    /// used, and if neither is found the run keeps its font.
    /// </summary>
    internal static void ResolveCellFonts(System.Collections.ArrayList runs, Workbook workbook, bool strict, RenderContext4 context) {
        TextLayoutBase.ExpandSymbols(runs);
        foreach (TextRun2 item in runs) {
            TextRun2 run = item;
            if (FontCatalog2.GetInstance().ContainsAllCharacters(run.Font.GetName(), run.Font.GetStyle(), run.Text, strict)) {
                continue;
            }
            // Works on a fresh FontSpec, so the FontSpec object the run held before is not renamed
            // by this method.
            FontSpec replacement = new FontSpec(workbook.GetWorksheets(), null, false);
            replacement.CopyFrom(run.Font, (CopyContext)null);
            replacement.SetSize(run.Font.GetSize());
            string fallback = context.FindFallbackFont(run.Font.GetName(), run.Font.GetStyle(), strict, run.Text);
            if (fallback != null) {
                replacement.SetName(fallback, true, LinkTarget.None);
                run.Font = replacement;
                continue;
            }
            // An empty run text yields no code points and leaves the run's font unchanged.
            IndexRange2[] codePoints = CharMapper.GetInstance().ToCodePoints(run.Text);
            if (codePoints.Length != 0) {
                TextMeasurer4 font = FontCatalog2.GetInstance().GetFontBySize(run.Font.GetStyle(), codePoints[0].Start);
                if (font != null) {
                    replacement.SetName(font.FamilyName(), true, LinkTarget.None);
                    run.Font = replacement;
                }
            }
        }
    }
    internal static bool IsExcludedKind(CellKind6 kind) {
        if (kind == CellKind6.Chart || kind == CellKind6.Picture) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns true when the catalog font for the run's RawName exists, satisfies the bold
    /// requirement and has a glyph for every code point except 10 and 13.
    /// </summary>
    internal static bool IsFontAvailable(TextRun2 run, bool requireBold) {
        FontProvider provider = FontCatalog2.GetInstance();
        System.Drawing.FontStyle style = run.Font.GetStyle();
        TextMeasurer4 font = provider.GetFont(run.Font.RawName, style, false);
        if (font == null) {
            return false;
        }
        // Fails only when bold is both required and requested but the resolved font is not bold.
        if (requireBold && (style & System.Drawing.FontStyle.Bold) != 0 && (font.Style() & System.Drawing.FontStyle.Bold) == 0) {
            return false;
        }
        IndexRange2[] codePoints = CharMapper.GetInstance().ToCodePoints(run.Text);
        for (int i = 0; i < codePoints.Length; i++) {
            int code = codePoints[i].Start;
            switch (code) {
            case 10:
            case 13:
                continue;
            }
            if (!font.Glyphs().HasGlyph(code)) {
                // For hinted fonts, a missing glyph is retried under the mapped code point from
                // the table. On success the run's text is rewritten with that code point, so this
                // check changes run.Text as a side effect.
                if (font.IsHinted() && SpreadsheetHelpers.unicodeToCodePage1252.Contains((object)code)) {
                    code = (int)SpreadsheetHelpers.unicodeToCodePage1252[(object)code];
                    if (font.Glyphs().HasGlyph(code)) {
                        codePoints[i] = new IndexRange2(code, codePoints[i].End);
                        // codePoints keeps earlier substitutions, so each rebuild of the text
                        // carries all replacements made so far.
                        run.Text = CharMapper.GetInstance().FromCodePoints(codePoints);
                        continue;
                    }
                }
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Returns a rewound stream holding the picture at index. The result is cached per index in
    /// cache and reused on later calls. Out-of-range indices, missing picture bytes and metafiles
    /// are not cached.
    /// </summary>
    internal static System.IO.MemoryStream RenderPictureStream(AttributeSet3 pictures, CellData shape, int index, IPositionSetter sizeSink, System.Collections.Hashtable cache) {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        // A cached entry skips all decoding and is returned from the bottom of the method, rewound
        // to position 0.
        if (cache[(object)index] == null) {
            // An out-of-range index can still be served from a linked picture's source stream.
            // Otherwise an empty stream is returned.
            if (index < 0 || index >= pictures.Count) {
                if (shape.GetKind() == ShapeKind4.Picture) {
                    AnnotationField field = (AnnotationField)shape;
                    if (field.IsLinked()) {
                        if (field.GetSourcePath() != null) {
                            using (System.IO.Stream source = field.OpenLinkedStream()) {
                                if (source != null) {
                                    StreamHelper.CopyStreamTo(source, (System.IO.Stream)stream);
                                    stream.Seek(0, System.IO.SeekOrigin.Begin);
                                    return stream;
                                }
                            }
                        }
                    }
                }
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                return stream;
            }
            // If the picture holds no bytes, control drops to the cache lookup below, which
            // returns the empty stream.
            PictureData data = PictureDataReader.Read(pictures[index]);
            if (data.GetBytes() != null) {
                ProfileState adjustments = shape.GetShadowFormat();
                double rawC = adjustments.ReadRawC();
                double rawD = adjustments.ReadRawD();
                double rawA = adjustments.ReadRawA();
                double rawB = adjustments.ReadRawB();
                // Brightness and contrast are applied by re-rendering only when all four raw
                // values sum to 0 and an offset or gain is set. The adjusted image is written to
                // the stream as PNG in place of the stored bytes.
                if (rawC + rawD + rawA + rawB == 0 && (adjustments.GetOffsetPercent() != 0 || adjustments.GetGain() != 0)) {
                    System.Drawing.Image adjusted = ExportHelper.LoadImageFromSource((AnnotationField)shape);
                    if (adjustments.GetOffsetPercent() != 0) {
                        System.Drawing.Image previous = adjusted;
                        adjusted = ExportHelper.ApplyBrightness(adjusted, adjusted.Width, adjusted.Height, adjustments.GetOffsetPercent());
                        // Each helper may return its input unchanged, so the previous image is
                        // disposed only when a new one was produced.
                        if (!object.ReferenceEquals(previous, adjusted)) {
                            previous.Dispose();
                        }
                    }
                    if (adjustments.GetGain() != 0) {
                        System.Drawing.Image previous = adjusted;
                        adjusted = ExportHelper.ApplyContrast(adjusted, adjusted.Width, adjusted.Height, adjustments.GetGain());
                        if (!object.ReferenceEquals(previous, adjusted)) {
                            previous.Dispose();
                        }
                    }
                    adjusted.Save((System.IO.Stream)stream, System.Drawing.Imaging.ImageFormat.Png);
                    adjusted.Dispose();
                }
                else if (BiffStreamReader.IsCompressed(data.GetFormatId())) {
                    byte[] bytes = BiffStreamReader.Decompress(data.GetBytes(), data.GetFormatId());
                    stream.Write(bytes, 0, bytes.Length);
                }
                else {
                    stream.Write(data.GetBytes(), 0, data.GetBytes().Length);
                }
                // Rewinds before detecting the format and decoding, because the writes above leave
                // the position at the end.
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                ImageFormatCode format = BiffStreamReader.DetectFormat((System.IO.Stream)stream);
                // EMF and WMF data are returned as written, without re-encoding and without
                // caching.
                if (format == ImageFormatCode.Emf || format == ImageFormatCode.Wmf) {
                    return stream;
                }
                System.Drawing.Image image = null;
                bool converted = false;
                // Decoding SVG counts as a conversion, which forces PNG output below.
                if (format == ImageFormatCode.Svg) {
                    ImageDecoder decoder = new ImageDecoder();
                    image = decoder.Decode((System.IO.Stream)stream);
                    converted = true;
                }
                else {
                    // Image.FromStream needs its stream kept open while the image is in use, so
                    // stream stays open until after the image is disposed.
                    image = System.Drawing.Image.FromStream((System.IO.Stream)stream);
                }
                // When FlagOne is set, the image is copied into a Bitmap and passed through
                // CopyBitmap. If that throws, the Bitmap copy is used instead.
                if (shape.GetShadowFormat().GetFlagOne()) {
                    System.Drawing.Bitmap copy = new System.Drawing.Bitmap(image);
                    try {
                        image.Dispose();
                        image = ExportHelper.CopyBitmap(copy);
                        converted = true;
                        if (!object.ReferenceEquals(image, copy)) {
                            copy.Dispose();
                        }
                    }
                    catch {
                        image = copy;
                    }
                }
                // Reports the decoded pixel size to the optional sink before any re-encoding.
                if (sizeSink != null) {
                    sizeSink.SetPosition(image.Width, image.Height);
                }
                System.IO.MemoryStream output = new System.IO.MemoryStream();
                // Images under 8 pixels on either side are always saved as BMP, ahead of every
                // other rule.
                if (image.Width < 8 || image.Height < 8) {
                    ImageUtilities.SaveAsBmp(image, (System.IO.Stream)output);
                }
                else if (converted) {
                    ImageUtilities.SaveAsPng(image, (System.IO.Stream)output);
                }
                else {
                    // Unconverted images are encoded by pixel format: 32bppRgb becomes JPEG at
                    // quality 75, 24bppRgb keeps the bytes already in stream unchanged, and every
                    // other format becomes PNG.
                    switch (image.PixelFormat) {
                    case System.Drawing.Imaging.PixelFormat.Format32bppRgb:
                        ImageUtilities.SaveAsJpeg(image, (System.IO.Stream)output, 75);
                        break;
                    case System.Drawing.Imaging.PixelFormat.Format24bppRgb:
                        stream.Seek(0, System.IO.SeekOrigin.Begin);
                        StreamHelper.CopyStreamTo((System.IO.Stream)stream, (System.IO.Stream)output);
                        break;
                    case System.Drawing.Imaging.PixelFormat.Format32bppArgb:
                        ImageUtilities.SaveAsPng(image, (System.IO.Stream)output);
                        break;
                    default:
                        ImageUtilities.SaveAsPng(image, (System.IO.Stream)output);
                        break;
                    }
                }
                image.Dispose();
                output.Seek(0, System.IO.SeekOrigin.Begin);
                // Only the re-encoded output is cached, and later calls return this same
                // MemoryStream instance after rewinding it.
                cache[(object)index] = output;
                return output;
            }
        }
        System.IO.MemoryStream cached = (System.IO.MemoryStream)cache[(object)index];
        if (cached == null) {
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            return stream;
        }
        cached.Seek(0, System.IO.SeekOrigin.Begin);
        return cached;
    }
}
