/*
 * Static helpers for chart rendering: they measure label text, build strokes and brushes for
 * frames and data points, attach finished shapes to a group, and format numbers and dates for
 * labels. Text measures go through ApplyStyleMetrics, which calls ebar with a style on the text's
 * run format and then asks the context for a FontRun, using the context's default text style
 * unless one is passed. Stroke and brush builders fall back to the ColorFormat's result for an
 * index when the line or fill gives none, and ApplyFillOrLabel adds the styled shape to a group,
 * with effects when any apply.
 */
using ZenbeMex;
using ZenbeMex.Drawing.Charts;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text.RegularExpressions;

internal static class ChartRenderHelper
{
    /// <summary>
    /// Splits text in TruncateToWidth and MeasureLinesWidth; both call Split with a startat of 1,
    /// so the search for separators begins at the second character.
    /// </summary>
    internal static readonly Regex WordSplitRegex = new Regex(StringTable.cgza(1247105432));
    /// <summary>
    /// Finds the escape sequences that DecodeHexEscapes reads, taking the characters between each
    /// match's first and last as a hexadecimal code.
    /// </summary>
    private static readonly Regex HexEscapeRegex = new Regex(StringTable.cgza(1247163773));
    /// <summary>
    /// Finds the part of a number pattern whose commas FormatSection turns into a division by 1000
    /// per comma.
    /// </summary>
    private static readonly Regex ThousandsScaleRegex = new Regex(StringTable.cgza(1247163758));
    /// <summary>
    /// StripMarkup replaces every match with a fixed string-table value.
    /// </summary>
    private static readonly Regex MarkupRegex = new Regex(StringTable.cgza(1247163748));
    /// <summary>
    /// When a date pattern matches, FormatDateWithCulture shortens month names to one letter and
    /// rewrites the matched part.
    /// </summary>
    private static readonly Regex MonthLetterRegex = new Regex(StringTable.cgza(1247163729));

    /// <summary>
    /// Returns the GetSize value of the FontRun that ResolveFontMetrics builds from the context's
    /// default text style; the next three measures read other values from the same FontRun.
    /// </summary>
    internal static float MeasureAscent(ShapeTextContent text, ChartContext context)
    {
        return ResolveFontMetrics(text, context).GetSize();
    }

    internal static float MeasureDescent(ShapeTextContent text, ChartContext context)
    {
        return ResolveFontMetrics(text, context).GetAscent();
    }

    internal static float MeasureLeading(ShapeTextContent text, ChartContext context)
    {
        return ResolveFontMetrics(text, context).GetDescent();
    }

    internal static float MeasureWidth(ShapeTextContent text, ChartContext context)
    {
        return ResolveFontMetrics(text, context).GetLineHeight();
    }

    /// <summary>
    /// Measures the given string, not the text content's own text; the content only supplies the
    /// style.
    /// </summary>
    internal static float MeasureTextWidth(string value, ShapeTextContent text, ChartContext context)
    {
        return ResolveFontMetrics(text, context).GetTextWidth(value);
    }

    /// <summary>
    /// Adds 91440 twice to the measured width, so a string measured at 500000 yields 682880;
    /// MeasureLinesWidth relies on this padded width.
    /// </summary>
    internal static float MeasureTextWidthWithMargins(string value, ShapeTextContent text, ChartContext context)
    {
        return ChartRenderHelper.MeasureTextWidth(value, text, context) + 91440.0F + 91440.0F;
    }

    /// <summary>
    /// Same as MeasureTextWidth, but merges the given style instead of the context's default text
    /// style.
    /// </summary>
    internal static float MeasureTextWidthInStyle(string value, ShapeTextContent text, BorderSet6 style, ChartContext context)
    {
        return ChartRenderHelper.ApplyStyleMetrics(text, style, context).GetTextWidth(value);
    }

    /// <summary>
    /// Uses the default text style from context.bmem().dccq().bjlx(), the same style
    /// ResolveFillColor and ResolveTextColor merge in.
    /// </summary>
    internal static FontRun ResolveFontMetrics(ShapeTextContent text, ChartContext context)
    {
        BorderSet6 style = context.bmem().dccq().bjlx();
        return ChartRenderHelper.ApplyStyleMetrics(text, style, context);
    }

    /// <summary>
    /// ebar is called on the run format before baxn, so the FontRun the context returns reflects
    /// the merged style; every text measure in this class ends here.
    /// </summary>
    internal static FontRun ApplyStyleMetrics(ShapeTextContent text, BorderSet6 style, ChartContext context)
    {
        text.GetTextRunFormat().ebar(style);
        return context.bmeo().baxn(text.GetTextRunFormat());
    }

    /// <summary>
    /// Starts from the title style for ForceFlag.Title and the default text style otherwise. When
    /// bmeq().dypa() is true, the entry stored for this kind replaces that style if its bdsp() is
    /// set, and if the entry's fill has a ciut() for which aemu() is false, ebas is called with the
    /// fill's dtvo() on the object returned by style.ebar(). The chosen style is finally passed to
    /// ebar on a new BorderSet6, which is what gets returned.
    /// </summary>
    internal static BorderSet6 BuildStyleForKind(ChartContext context, ForceFlag kind)
    {
        BorderSet6 result = new BorderSet6();
        BorderSet6 style = kind == ForceFlag.Title ? context.bmem().dccq().bjlz() : context.bmem().dccq().bjlx();
        if (context.bmeq().dypa())
        {
            fbb entry = context.bmeq().dyox()[kind];
            style = ((entry != null && entry.bdsp() != null) ? entry.bdsp() : style);
            rre fill = (entry != null) ? entry.bdsn() : null;
            if (fill != null && fill.ciut() != null && !fill.ciut().aemu())
            {
                style = style.ebar();
                style.ebas(fill.dtvo());
            }
        }
        result.ebar(style);
        return result;
    }

    /// <summary>
    /// A null text is treated as a new empty BorderSet6 before the default style is merged; the
    /// color comes from ebbs() with dccr().bshx() as the fallback.
    /// </summary>
    internal static ColorValue ResolveFillColor(ShapeTextContent text, ChartContext context)
    {
        BorderSet6 style = (text != null) ? text.GetTextRunFormat() : new BorderSet6();
        style.ebar(context.bmem().dccq().bjlx());
        return style.ebbs().GetColorOrDefault(context.bmem().dccr().bshx());
    }

    internal static float MeasureStyleSize(BorderSet6 style, ChartContext context)
    {
        return context.bmeo().baxn(style).GetFullAscent();
    }

    internal static float MeasureHeight(ShapeTextContent text, ChartContext context)
    {
        return ChartRenderHelper.ResolveFontMetrics(text, context).GetFullAscent();
    }

    /// <summary>
    /// Returns ColorValue.azgt unless both ebbt() and its Format() are present, in which case that
    /// Format's color is used with dccr().bshx() as the fallback.
    /// </summary>
    internal static ColorValue ResolveTextColor(ShapeTextContent text, ChartContext context)
    {
        BorderSet6 style = (text != null) ? text.GetTextRunFormat() : new BorderSet6();
        style.ebar(context.bmem().dccq().bjlx());
        ColorValue result = ColorValue.azgt;
        if (style.ebbt() != null && style.ebbt().Format() != null)
        {
            result = style.ebbt().Format().GetColorOrDefault(context.bmem().dccr().bshx());
        }
        return result;
    }

    internal static StrokeStyle BuildSegment(ChartFrame frame, ColorFormat format, int index)
    {
        return ChartRenderHelper.BuildPointSegment(frame.esgy(), format, index);
    }

    internal static StrokeStyle BuildPointSegment(ShapeLineFormat line, ColorFormat format, int index)
    {
        return ChartRenderHelper.BuildSegmentWithRefresh(line, format, index, false);
    }

    /// <summary>
    /// Never returns null. A line with at least one property is cloned, the clone goes to
    /// format.bshs with the index, fbbh(null) is called on bshx(), and the clone builds the stroke;
    /// otherwise the ColorFormat supplies the stroke for the index. If either path yields null, a
    /// zero-width azgt stroke is returned.
    /// </summary>
    internal static StrokeStyle BuildSegmentWithRefresh(ShapeLineFormat line, ColorFormat format, int index, bool refresh)
    {
        StrokeStyle stroke;
        if (line != null && line.PropertyCount() > 0)
        {
            // bshs receives the clone rather than the caller's line.
            line = line.Clone();
            format.bshs(line, index);
            format.bshx().fbbh(null);
            stroke = line.CreateStroke(format.bshx(), refresh);
        }
        else
        {
            stroke = format.bshs(index);
        }
        if (stroke == null)
        {
            stroke = new StrokeStyle(ColorValue.azgt, 0.0F);
        }
        return stroke;
    }

    /// <summary>
    /// Null returns false; bar, stock and kind-0 groups return true; a bubble group returns true
    /// only when evtg() is 0; every other group returns false. BuildCappedSegment adds a round end
    /// cap only when this is false.
    /// </summary>
    internal static bool IsHiddenSeries(ChartGroupBase group)
    {
        if (group == null)
        {
            return false;
        }
        if (group.IsBarType() || group.GetChartKind() == 0 || group.IsStockType())
        {
            return true;
        }
        if (!group.IsBubbleType())
        {
            return false;
        }
        wrv bubbleGroup = group as wrv;
        return bubbleGroup.evtg() == 0;
    }

    internal static AnchorResult BuildShapeFill(ChartFrame frame, ColorFormat format, int index, LayoutNode2 node)
    {
        return ChartRenderHelper.BuildShapeWithLine(frame.esgx(), format, index, node);
    }

    /// <summary>
    /// With an entry, returns its Layout(); otherwise builds a frame whose fill uses
    /// ColorValue.azgn and whose line format uses ColorValue.azbo.
    /// </summary>
    internal static ChartFrame CreateDefaultFormat(DocumentEntry entry)
    {
        if (entry != null)
        {
            return entry.Layout();
        }
        ChartFrame frame = new ChartFrame();
        ColorSource foreColor = ColorSource.cajk(ColorValue.azgn);
        ColorSource lineColor = ColorSource.cajk(ColorValue.azbo);
        FormulaNode fill = new FormulaNode(foreColor);
        frame.esgw(fill);
        frame.esgy().Format(new FormulaNode(lineColor));
        return frame;
    }

    /// <summary>
    /// Starts from the ColorFormat's brush for the index and node; any fill kind other than
    /// Automatic replaces it with the fill's own GetDefaultValue, after fbbh(null) is called on
    /// bshx(). The result, which may be null, then goes through ApplyPatternOffset with
    /// bshx().fbbk() as the bounds.
    /// </summary>
    internal static AnchorResult BuildShapeWithLine(FillFormat2 fill, ColorFormat format, int index, LayoutNode2 node)
    {
        AnchorResult result = format.bshs(index, node);
        if (fill.FillKind() != TextRunKind.Automatic)
        {
            format.bshx().fbbh(null);
            result = fill.GetDefaultValue(format.bshx());
        }
        ChartRenderHelper.ApplyPatternOffset(result, format.bshx().fbbk());
        return result;
    }

    /// <summary>
    /// Only pattern brushes are touched: the bounds' X and Y go to cdov on the texture's ecdp()
    /// with MatrixOrder.Append, which places the change after any transform already there.
    /// </summary>
    private static void ApplyPatternOffset(AnchorResult brush, RectangleF bounds)
    {
        if (brush != null && brush.dfzd() == ShapeKind5.Pattern)
        {
            TextureBrush texture = (TextureBrush)(object)brush;
            texture.ecdp().cdov(bounds.X, bounds.Y, MatrixOrder.Append);
        }
    }

    /// <summary>
    /// Acts only when the shape has a GetFill() stroke whose eiam() brush reports cezx() and a
    /// GetStroke() brush exists; that brush is then given to the stroke, and the stroke's join is
    /// set to Bevel.
    /// </summary>
    internal static void ApplyLineJoin(DrawingShape shape)
    {
        if (shape.GetFill() != null && shape.GetFill().eiam().cezx() && shape.GetStroke() != null)
        {
            shape.GetFill().eiae(shape.GetStroke());
            shape.GetFill().eiae(LineJoin.Bevel);
        }
    }

    internal static void ApplyPointFormat(DrawingShape shape, ChartDataPoint point, ColorFormat format, int index)
    {
        ChartRenderHelper.ApplyPointFormatInternal(shape, point, format, true, index);
    }

    /// <summary>
    /// When applyFill is true, SetStroke receives the brush built from the point frame's fill after
    /// ApplyDataTableFill with the point's table. For bubble charts the line width is scaled by
    /// about 0.35 when Explosion is 0, else by 0.3661·e^(−0.004·Explosion): Explosion 25 gives
    /// about 0.331, so width 2 becomes about 0.66. Other chart kinds use BuildCappedSegment on the
    /// frame's own line.
    /// </summary>
    internal static void ApplyPointFormatInternal(DrawingShape shape, ChartDataPoint point, ColorFormat format, bool applyFill, int index)
    {
        if (applyFill)
        {
            shape.SetStroke(ChartRenderHelper.BuildShapeWithLine(ChartRenderHelper.ApplyDataTableFill(point.fdue().esgx(), point.fduf()), format, index, shape));
        }
        ShapeLineFormat line = point.fdue().esgy();
        if (point.fduh().GetChartKind() == ChartTypeCode.Bubble)
        {
            // The width is changed on the clone only, and the stroke is built with refresh set to
            // true.
            line = point.fdue().esgy().Clone();
            line.Width(line.Width() * (point.Explosion == 0 ? 0.3499999940395355 : 0.36610001325607300 * Math.Exp(-0.004 * point.Explosion)));
            shape.SetFill(ChartRenderHelper.BuildSegmentWithRefresh(line, format, index, true));
            return;
        }
        shape.SetFill(ChartRenderHelper.BuildCappedSegment(line, point.fduh(), format, index));
    }

    /// <summary>
    /// When the line has no EndCap and IsHiddenSeries rejects the group, a round cap is set on the
    /// caller's line just for the BuildPointSegment call; when there was no cap before, the
    /// property is cleared afterwards, so the line ends with the same EndCap state it started with.
    /// </summary>
    internal static StrokeStyle BuildCappedSegment(ShapeLineFormat line, ChartGroupBase group, ColorFormat format, int index)
    {
        bool hasCap = line.HasProperty(ShapeKind4.EndCap);
        if (!hasCap && !ChartRenderHelper.IsHiddenSeries(group))
        {
            line.EndCap(ZenbeMex.Drawing.EndCap.Round);
        }
        StrokeStyle result = ChartRenderHelper.BuildPointSegment(line, format, index);
        if (!hasCap)
        {
            line.ClearProperty(ShapeKind4.EndCap);
        }
        return result;
    }

    /// <summary>
    /// Same as ApplyPointFormatInternal with applyFill set, but takes the frame and table directly
    /// and never applies bubble widths or end caps.
    /// </summary>
    internal static void ApplyCategoryFormat(DrawingShape shape, ChartFrame frame, ChartDataTable table, ColorFormat format, int index)
    {
        shape.SetStroke(ChartRenderHelper.BuildShapeWithLine(ChartRenderHelper.ApplyDataTableFill(frame.esgx(), table), format, index, shape));
        shape.SetFill(ChartRenderHelper.BuildPointSegment(frame.esgy(), format, index));
    }

    internal static void ApplyDataLabel(DrawingShape shape, GroupShape4 group, ChartDataPoint point, ColorFormat format, int index)
    {
        ChartRenderHelper.ApplyDataLabelInternal(shape, group, point, format, true, index);
    }

    /// <summary>
    /// Styles the shape first, then hands it to ApplyFillOrLabel with the point's frame, so the
    /// brushes HasTransparency checks are already set when effects are chosen.
    /// </summary>
    internal static void ApplyDataLabelInternal(DrawingShape shape, GroupShape4 group, ChartDataPoint point, ColorFormat format, bool applyFill, int index)
    {
        ChartRenderHelper.ApplyPointFormatInternal(shape, point, format, applyFill, index);
        ChartRenderHelper.ApplyFillOrLabel(shape, group, point.fdue(), format);
    }

    /// <summary>
    /// Empty shapes are dropped. The shape is appended to the group as is when no effect elements
    /// apply or the page measures in Spacing mode; otherwise the effects, shape, group and page go
    /// to LayoutPipeline.dmmg together with a fixed 12700 value and whether any of the shape's
    /// brushes is transparent.
    /// </summary>
    internal static void ApplyFillOrLabel(DrawingShape shape, GroupShape4 group, ChartFrame frame, ColorFormat format)
    {
        if (shape.IsEmpty())
        {
            return;
        }
        Element2 effects = ChartRenderHelper.GetEffectElements(frame, format);
        IPageContext page = format.bsib().bmen();
        bool spacing = page.GetDrawing().byrg() == MeasureMode.Spacing;
        if ((effects == null || effects.ctoy() == 0) | spacing)
        {
            group.AppendChild(shape);
        }
        else
        {
            bool enableAlpha = ChartRenderHelper.HasTransparency(shape);
            LayoutPipeline.dmmg(effects, shape, group, page, (ConfigurationSource)12700, null, enableAlpha);
        }
    }

    /// <summary>
    /// The frame's own elements win when they hold at least one item (ctoy() above 0); otherwise
    /// the ColorFormat's bsht().dgdw() is used, which may be null or empty, and then
    /// ApplyFillOrLabel appends the shape directly.
    /// </summary>
    private static Element2 GetEffectElements(ChartFrame frame, ColorFormat format)
    {
        Element2 own = frame.eshc();
        Element2 inherited = (format.bsht() != null) ? format.bsht().dgdw() : null;
        if (!(own == null ? true : own.ctoy() == 0))
        {
            return own;
        }
        return inherited;
    }

    /// <summary>
    /// An absent GetStroke() brush counts as transparent, since IsTransparent(null) returns true;
    /// an absent GetFill() stroke only makes the first half false.
    /// </summary>
    private static bool HasTransparency(DrawingShape shape)
    {
        return (shape.GetFill() != null && ChartRenderHelper.IsTransparent(shape.GetFill().eiam())) || ChartRenderHelper.IsTransparent(shape.GetStroke());
    }

    /// <summary>
    /// Null is transparent. A solid brush is transparent when its color's azgy() is below 255, e.g.
    /// 128; a linear, radial or path gradient is transparent when any stop's color has azgy() below
    /// 255; every other brush kind is not.
    /// </summary>
    private static bool IsTransparent(AnchorResult brush)
    {
        if (brush == null)
        {
            return true;
        }
        switch (brush.dfzd())
        {
            case ShapeKind5.Solid:
                return ((ShadingEffect) brush).cezw().azgy() < 255;
            case ShapeKind5.LinearGradient:
            case ShapeKind5.RadialGradient:
            case ShapeKind5.PathGradient:
                foreach (GradientStop2 stop in ((FillResult) brush).etyw())
                {
                    if (stop.bobv().azgy() < 255)
                    {
                        return true;
                    }
                }
                break;
            default:
                return false;
        }
        return false;
    }

    /// <summary>
    /// True when the GetStroke() brush exists and does not report cezx(), or when the GetFill()
    /// stroke has such a brush.
    /// </summary>
    internal static bool HasVisibleLineOrFill(DrawingShape shape)
    {
        return ChartRenderHelper.IsVisibleBrush(shape.GetStroke()) || ChartRenderHelper.IsVisibleStroke(shape.GetFill());
    }

    private static bool IsVisibleBrush(AnchorResult brush)
    {
        return brush != null && !brush.cezx();
    }

    private static bool IsVisibleStroke(StrokeStyle stroke)
    {
        return stroke != null && ChartRenderHelper.IsVisibleBrush(stroke.eiam());
    }

    /// <summary>
    /// A null line, a line with no Format, or a NoFill format counts as empty.
    /// </summary>
    internal static bool IsEmptySegment(ShapeLineFormat line)
    {
        return line == null || line.Format() == null || line.Format().FillKind() == TextRunKind.NoFill;
    }

    /// <summary>
    /// Without a table, or when Copy() does not give a ChildNode4, the fill is returned as passed.
    /// Otherwise the copy gets a TiledImageFill for the Stack and StackScale picture formats and a
    /// CustomPattern for every other one, and the copy is returned.
    /// </summary>
    private static FillFormat2 ApplyDataTableFill(FillFormat2 fill, ChartDataTable table)
    {
        if (table == null)
        {
            return fill;
        }
        ChildNode4 copy = fill.Copy() as ChildNode4;
        if (copy == null)
        {
            return fill;
        }
        nox pictureFormat = table.bnab();
        if (pictureFormat != nox.Stack && pictureFormat != nox.StackScale)
        {
            copy.fajj(new CustomPattern());
        }
        else
        {
            copy.fajj(new TiledImageFill());
        }
        return copy;
    }

    /// <summary>
    /// Reads ranges as (start, count) pairs: points of length 8 with ranges {0, 3, 5, 2} give two
    /// arrays, points 0 to 2 and points 5 to 6. An odd-length ranges array throws
    /// ArgumentException, and a pair reaching past the end of points makes Array.Copy throw.
    /// </summary>
    internal static IList<PointF[]> SplitPointRanges(PointF[] points, int[] ranges)
    {
        if (ranges.Length % 2 > 0)
        {
            throw new ArgumentException(StringTable.cgza(1247163725));
        }
        List<PointF[]> list = new List<PointF[]>();
        for (int i = 0; i < ranges.Length; i += 2)
        {
            int start = ranges[i];
            int count = ranges[i + 1];
            PointF[] segment = new PointF[count];
            Array.Copy(points, start, segment, 0, count);
            list.Add(segment);
        }
        return list;
    }

    /// <summary>
    /// Sums absolute values per point index across all series, counting points that DataPoint.aamj
    /// accepts as 0, so values 3 and −2 at index 0 give 5. The array length is the group's
    /// GetMaxPointCount(), and any total that MathUtil.adyp accepts is set to 1.0.
    /// </summary>
    internal static double[] GetSeriesTotals(ChartGroupBase group)
    {
        double[] totals = new double[group.GetMaxPointCount()];
        foreach (ZenbeMex.Drawing.Charts.ChartSeries chartSeries in group.GetSeries2())
        {
            for (int i = 0; i < totals.Length; i++)
            {
                DataPoint point = chartSeries.fedx().cflj().desc(i);
                totals[i] += Math.Abs(DataPoint.aamj(point) ? 0.0 : point.aamt());
            }
        }
        for (int j = 0; j < totals.Length; j++)
        {
            if (MathUtil.adyp(totals[j]))
            {
                totals[j] = 1.0;
            }
        }
        return totals;
    }

    internal static int CalculateGridCount(float step, ShapeTextContent text, ChartContext context)
    {
        FontRun font = ChartRenderHelper.ResolveFontMetrics(text, context);
        return ChartRenderHelper.CountIntervals(step, font.GetAscent());
    }

    /// <summary>
    /// Returns 1 when MathUtil.adyg accepts step and length; otherwise length / step + 1 cut to an
    /// int, so step 10 and length 35 give 4.
    /// </summary>
    internal static int CountIntervals(float step, float length)
    {
        if (MathUtil.adyg(step, length))
        {
            return 1;
        }
        return (int)(length / step + 1f);
    }

    /// <summary>
    /// The culture comes from eucd on the whole format, while the pattern passes through euce and
    /// then eucb before it is matched and used.
    /// </summary>
    internal static string FormatDateWithCulture(DateTime date, string format)
    {
        CultureInfo cultureInfo = NameNormalizer.eucd(format);
        string text = NameNormalizer.euce(format);
        text = NameNormalizer.eucb(text);
        if (ChartRenderHelper.MonthLetterRegex.IsMatch(text))
        {
            // CultureInfo.Clone returns a writable copy, so the month arrays can be set even if
            // the culture from eucd is read-only, and that culture keeps its own names.
            cultureInfo = (cultureInfo.Clone() as CultureInfo);
            string[] monthNames = ChartRenderHelper.FirstLetterMonthNames(cultureInfo.DateTimeFormat.AbbreviatedMonthNames);
            // Only the abbreviated month names, plain and genitive, are replaced. The rest of the
            // source culture's date format is kept.
            cultureInfo.DateTimeFormat.AbbreviatedMonthNames = monthNames;
            cultureInfo.DateTimeFormat.AbbreviatedMonthGenitiveNames = ChartRenderHelper.FirstLetterMonthNames(cultureInfo.DateTimeFormat.AbbreviatedMonthGenitiveNames);
            // The matched part of the pattern is rewritten with a string-table value after the
            // names are shortened.
            text = ChartRenderHelper.MonthLetterRegex.Replace(text, StringTable.cgza(1247086833));
        }
        return date.ToString(text, cultureInfo);
    }

    /// <summary>
    /// Always returns 13 entries, the length DateTimeFormatInfo month-name arrays require. Each
    /// non-empty name is cut to its first character, so a three-letter name becomes one letter;
    /// null or empty names are kept, and entries past names.Length stay null.
    /// </summary>
    private static string[] FirstLetterMonthNames(string[] names)
    {
        string[] array = new string[13];
        for (int i = 0; i < names.Length; i++)
        {
            array[i] = (string.IsNullOrEmpty(names[i]) ? names[i] : names[i].Substring(0, 1));
        }
        return array;
    }

    /// <summary>
    /// Splits the pattern from eucc on ';' into sections. When there is one section but eucg gives
    /// at least two affixes, a string-table default section is used and the result is wrapped as
    /// affixes[0], formatted value, affixes[1]. With more than one section, a negative value is
    /// made positive unless eucf accepts the chosen section, so −2.5 with sections "0.0;(0.0)" is
    /// formatted with the second section as 2.5 when eucf rejects it.
    /// </summary>
    internal static string FormatNumberWithSections(double value, string format)
    {
        CultureInfo cultureInfo = NameNormalizer.eucd(format);
        string text = NameNormalizer.eucc(format);
        string[] sections = text.Split(';');
        string[] affixes = NameNormalizer.eucg(format);
        bool wrap = sections.Length <= 1 && affixes.Length > 1;
        text = ChartRenderHelper.SelectFormatSection(value, wrap, sections);
        text = NameNormalizer.euch(text);
        value = ((value < 0.0 && sections.Length > 1 && !NameNormalizer.eucf(text)) ? Math.Abs(value) : value);
        string formatted = ChartRenderHelper.FormatSection(value, text, cultureInfo);
        if (!wrap)
        {
            return formatted;
        }
        return string.Format(StringTable.cgza(1247179131), affixes[0], formatted, affixes[1]);
    }

    /// <summary>
    /// Positive values take section 0; negative ones take section 1 when there are at least two;
    /// zero takes section 2 when there are at least three; otherwise section 0. NaN fails both
    /// comparisons and is treated as zero, so with sections "a;b;c" it picks "c".
    /// </summary>
    private static string SelectFormatSection(double value, bool useDefault, string[] sections)
    {
        if (useDefault)
        {
            return StringTable.cgza(1247165576);
        }
        int index;
        if (value > 0.0)
        {
            index = 0;
        }
        else if (value < 0.0)
        {
            index = ((sections.Length > 1) ? 1 : 0);
        }
        else
        {
            index = ((sections.Length > 2) ? 2 : 0);
        }
        return sections[index];
    }

    /// <summary>
    /// When the ThousandsScaleRegex match passes StringHelper.dwlf, the value is divided by 1000
    /// once per comma in the match, so a match with two commas turns 5000000 into 5. Every match is
    /// then replaced with a string-table value. A pattern that still passes dwlf and eucf goes to
    /// FormatNumberAuto; an empty pattern gives an empty string; anything else is formatted with
    /// the culture.
    /// </summary>
    private static string FormatSection(double value, string pattern, CultureInfo culture)
    {
        Match match = ChartRenderHelper.ThousandsScaleRegex.Match(pattern);
        if (StringHelper.dwlf(match.Value))
        {
            int groups = match.Value.Split(',').Length - 1;
            double divisor = Math.Pow(1000.0, groups);
            value /= divisor;
        }
        pattern = ChartRenderHelper.ThousandsScaleRegex.Replace(pattern, StringTable.cgza(1247081335));
        string result;
        if (StringHelper.dwlf(pattern) && NameNormalizer.eucf(pattern))
        {
            result = ChartRenderHelper.FormatNumberAuto(value);
        }
        else
        {
            result = (string.IsNullOrEmpty(pattern) ? string.Empty : FormatHelper.FormatDoubleWithCulture(value, pattern, culture));
        }
        return result;
    }

    /// <summary>
    /// Uses exponent form when the magnitude is below 1E-07 or above 9.9999999999E+08 and
    /// MathUtil.adyp rejects the value, so 1.5E+09 goes to exponent form and 12345 to nine-place
    /// form.
    /// </summary>
    internal static string FormatNumberAuto(double value)
    {
        if ((Math.Abs(value) < 1E-07 || Math.Abs(value) > 9.9999999999E+08) && !MathUtil.adyp(value))
        {
            return FormatHelper.FormatDoubleExponent(value);
        }
        return FormatHelper.FormatDoubleNinePlaces(value);
    }

    /// <summary>
    /// Months moves back to day 1 of the same month and keeps the time of day, so day 17 goes back
    /// 16 days; Years returns midnight on the first day of the same year with Kind Unspecified;
    /// other units return the date unchanged.
    /// </summary>
    internal static DateTime TruncateToTimeUnit(DateTime date, AxisTimeUnit unit)
    {
        switch (unit)
        {
            case AxisTimeUnit.Months:
                return date.AddDays((double)(-(double)date.Day + 1));
            case AxisTimeUnit.Years:
                return new DateTime(date.Year, 1, 1);
            default:
                return date;
        }
    }

    /// <summary>
    /// Returns bounds unchanged only when layout is null or cwcd() is true; otherwise the result
    /// ignores bounds and is built from fractions of the bmep() size, each flag choosing between
    /// its fraction and 0.
    /// </summary>
    internal static RectangleF ApplyPlotInsets(RectangleF bounds, ChartLayoutData layout, ChartContext context)
    {
        if (layout == null || layout.cwcd())
        {
            return bounds;
        }
        float left = (float)((double)context.bmep().Width * (layout.cwce() ? layout.cwbz() : 0.0));
        float top = (float)((double)context.bmep().Height * (layout.cwcf() ? layout.cwcb() : 0.0));
        float width = (float)((double)context.bmep().Width * (layout.cwcg() ? layout.cwbx() : 0.0));
        float height = (float)((double)context.bmep().Height * (layout.cwch() ? layout.cwbu() : 0.0));
        // When cwby() is 0 the width fraction acts as a right edge: size width 1000, left fraction
        // 0.1 and width fraction 0.8 give left 100 and width 700. The height follows the same rule
        // with cwbv().
        if (layout.cwby() == 0)
        {
            width -= left;
        }
        if (layout.cwbv() == 0)
        {
            height -= top;
        }
        // A width or height that MathUtil.adyf accepts against 0 is replaced by the space left
        // after the left or top offset.
        if (MathUtil.adyf(width, 0f))
        {
            width = context.bmep().Width - left;
        }
        if (MathUtil.adyf(height, 0f))
        {
            height = context.bmep().Height - top;
        }
        return new RectangleF(left, top, width, height);
    }

    /// <summary>
    /// Splits only on CR LF and drops empty pieces, so each non-empty line becomes its own
    /// paragraph; null or empty text gives a body with no paragraphs.
    /// </summary>
    internal static ShapeContent BuildTextFromLines(string text)
    {
        ShapeContent content = ChartRenderHelper.CreateEmptyBody();
        if (string.IsNullOrEmpty(text))
        {
            return content;
        }
        foreach (string line in text.Split(new string[]
        {
            ControlChar.CrLf
        }, StringSplitOptions.RemoveEmptyEntries))
        {
            ChartRenderHelper.AppendLine(content, line);
        }
        return content;
    }

    /// <summary>
    /// Unlike BuildTextFromLines, empty or null entries are not skipped; each still adds a
    /// paragraph, which then has no run.
    /// </summary>
    internal static ShapeContent BuildTextFromEnumerable(IEnumerable<string> lines)
    {
        ShapeContent content = ChartRenderHelper.CreateEmptyBody();
        foreach (string line in lines)
        {
            ChartRenderHelper.AppendLine(content, line);
        }
        return content;
    }

    internal static ShapeContent CreateEmptyBody()
    {
        ShapeContent result = new ShapeContent();
        result.SetDrawing(new ContainerNode2());
        return result;
    }

    /// <summary>
    /// The single value is 0.0, not NaN, so ebas(0.0) is called on the new run's egim().
    /// </summary>
    internal static void AppendLine(ShapeContent content, string line)
    {
        ChartRenderHelper.AppendLinesWithValues(content, new string[]
        {
            line
        }, new double[1]);
    }

    /// <summary>
    /// Adds one paragraph even if every line is empty, then one run per non-empty line with its
    /// escapes decoded. A line whose index has a non-NaN entry in values passes that number to ebas
    /// on the run's egim(); lines past the end of values get none.
    /// </summary>
    internal static void AppendLinesWithValues(ShapeContent content, string[] lines, double[] values)
    {
        Paragraph3 paragraph = new Paragraph3();
        content.GetDrawing().dhjy(paragraph);
        for (int i = 0; i < lines.Length; i++)
        {
            string value = lines[i];
            if (!string.IsNullOrEmpty(value))
            {
                ListLevel5 run = new ListLevel5();
                run.covq(ChartRenderHelper.DecodeHexEscapes(value));
                if (i < values.Length)
                {
                    double size = values[i];
                    if (!double.IsNaN(size))
                    {
                        run.egim().ebas(size);
                    }
                }
                paragraph.AddChild(run);
            }
        }
    }

    /// <summary>
    /// Each match loses its first and last characters, the rest is prefixed with a string-table
    /// value and parsed in base 16, and CharAppender.bnck turns the number into the replacement;
    /// Convert.ToInt32 throws FormatException if that text is not valid hexadecimal. The match text
    /// serves as the Regex.Replace pattern, so all its occurrences are replaced at once.
    /// </summary>
    internal static string DecodeHexEscapes(string text)
    {
        if (!ChartRenderHelper.HexEscapeRegex.IsMatch(text))
        {
            return text;
        }
        foreach (Match match in ChartRenderHelper.HexEscapeRegex.Matches(text))
        {
            string replacement = CharAppender.bnck(Convert.ToInt32(StringTable.cgza(1247081335) + match.Value.Substring(1, match.Value.Length - 2), 16));
            text = Regex.Replace(text, match.Value, replacement);
        }
        return text;
    }

    /// <summary>
    /// Returns an empty string when DataPoint.aamk accepts the point or its aamr() text is null or
    /// empty.
    /// </summary>
    internal static string TruncateCellText(DataPoint point, int width)
    {
        if (DataPoint.aamk(point) || string.IsNullOrEmpty(point.aamr()))
        {
            return string.Empty;
        }
        return ChartRenderHelper.TruncateToWidth(point.aamr(), width);
    }

    /// <summary>
    /// Null or empty text comes back as is. The decoded text is returned whole when MathUtil.adyf
    /// accepts width against 0 or the length against width, or when every word is shorter than
    /// width. Otherwise it is cut to the smallest of width, the longest word and the first word:
    /// width 5 with words "Revenue" and "by" cuts at 5, and TruncateAt puts the first five
    /// characters into its template.
    /// </summary>
    internal static string TruncateToWidth(string text, int width)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        string decoded = ChartRenderHelper.DecodeHexEscapes(text);
        if (MathUtil.adyf((float)width, 0f) || MathUtil.adyf((float)decoded.Length, (float)width))
        {
            return decoded;
        }
        string[] words = ChartRenderHelper.WordSplitRegex.Split(decoded, 0, 1);
        int longest = 0;
        foreach (string word in words)
        {
            longest = Math.Max(longest, word.Length);
        }
        int length = Math.Min(Math.Min(width, longest), words[0].Length);
        if (longest < width)
        {
            return decoded;
        }
        return ChartRenderHelper.TruncateAt(decoded, length);
    }

    /// <summary>
    /// Loops while MathUtil.adyf accepts maxHeight against the font's height and more than one
    /// character is kept. Each pass cuts at the last space when one exists after index 0, else
    /// drops one character, then builds a new FontInstance from the cut text; the font passed in is
    /// returned when the first check fails.
    /// </summary>
    internal static FontInstance FitTextToHeight(string text, float maxHeight, FontInstance font, RenderContext5 renderContext, ChartContext context, bool flag)
    {
        int length = text.Length;
        while (MathUtil.adyf(maxHeight, font.dygz().Height) && length > 1)
        {
            int lastSpace = text.LastIndexOf(' ');
            length = ((lastSpace > 0) ? lastSpace : (length - 1));
            text = ChartRenderHelper.TruncateAt(text, length);
            font = FontInstance.dygw(ChartRenderHelper.BuildTextFromLines(text), renderContext, context, flag);
        }
        return font;
    }

    /// <summary>
    /// Puts the first length characters into a string-table template; Substring throws
    /// ArgumentOutOfRangeException when length exceeds the text.
    /// </summary>
    internal static string TruncateAt(string text, int length)
    {
        return string.Format(StringTable.cgza(1247162736), text.Substring(0, length));
    }

    internal static string StripMarkup(string text)
    {
        return ChartRenderHelper.MarkupRegex.Replace(text, StringTable.cgza(1247163665));
    }

    internal static float MeasureMaxLineWidth(string text, ShapeTextContent content, ChartContext context)
    {
        return ChartRenderHelper.MeasureLinesWidth(text, content, context, ChartRenderHelper.WordSplitRegex);
    }

    /// <summary>
    /// Returns the largest padded width among the parts produced by splitter, each including the
    /// 91440 added on both sides; null or empty text gives 0.
    /// </summary>
    internal static float MeasureLinesWidth(string text, ShapeTextContent content, ChartContext context, Regex splitter)
    {
        float width = 0f;
        if (string.IsNullOrEmpty(text))
        {
            return width;
        }
        string[] parts = splitter.Split(text, 0, 1);
        foreach (string part in parts)
        {
            width = Math.Max(width, ChartRenderHelper.MeasureTextWidthWithMargins(part, content, context));
        }
        return width;
    }

    /// <summary>
    /// Returns 0 for groups that are not category based. Otherwise width / (slots + offset/100) ×
    /// percent/100 × (1 + gapWidth/100): width 600, 2 slots, offset 0, percent 50 and gap 50 give
    /// 600 / 2 × 0.5 × 1.5 = 225.
    /// </summary>
    internal static float CalculateBarWidth(ChartGroupBase group, float width, int percent)
    {
        if (!group.IsCategoryBased())
        {
            return 0f;
        }
        int slots = ChartRenderHelper.GetBarSlotCount(group);
        int offset = (int)group.GetPropertyBag().afjo(PropertyKey.LabelOffset);
        int gapWidth = (int)group.GetPropertyBag().afjo(PropertyKey.LabelGapWidth);
        return width / (float)(slots + (float)offset / 100f) * ((float)percent / 100f) * (1f + (float)gapWidth / 100f);
    }

    /// <summary>
    /// Clustered bar groups use buot() of their series; stacked bars, columns and lines that are
    /// neither stacked nor percent use 2; every other group uses 1.
    /// </summary>
    private static int GetBarSlotCount(ChartGroupBase group)
    {
        SectionState grouping = group.GetPropertyBag().afjr();
        if (group.GetChartKind() == ChartTypeCode.Bar && grouping == SectionState.Clustered)
        {
            return group.GetSeries2().buot();
        }
        if (((group.GetChartKind() == ChartTypeCode.Bar && grouping == SectionState.Stacked) | group.GetChartKind() == ChartTypeCode.Column | (group.GetChartKind() == ChartTypeCode.Line && !group.IsStackedOrPercent())))
        {
            return 2;
        }
        return 1;
    }

    /// <summary>
    /// When MathUtil.adye treats the X values as equal, the result takes end.Y; otherwise y follows
    /// the line through both points, also outside them, so (0,0) to (10,20) at x 2.5 gives 5.
    /// </summary>
    internal static PointF InterpolateYAt(PointF start, PointF end, double x)
    {
        if (MathUtil.adye(start.X, end.X))
        {
            return new PointF((float)x, start.Y + (end.Y - start.Y));
        }
        double y = (end.Y - start.Y) / (end.X - start.X) * (x - start.X) + start.Y;
        return new PointF((float)x, (float)y);
    }

    /// <summary>
    /// The bmej(Line2DChartSeries) result goes to bmek before drawing and the parameterless bmej()
    /// is called after, so the line and markers sit between those two calls. offset is passed on so
    /// markers read series points by series-wide index.
    /// </summary>
    internal static void DrawLineSeries(PointF[] points, int offset, ChartContext context, ZenbeMex.Drawing.Charts.ChartSeries series, bool flag, bool drawMarkers, bool drawLine)
    {
        context.bmek(context.bmej(ChartElementKind.Line2DChartSeries));
        if (drawLine)
        {
            luz.crms(points, true, context, series, flag, series.Smooth);
        }
        if (drawMarkers)
        {
            ChartRenderHelper.DrawSeriesMarkers(points, offset, context, series);
        }
        context.bmej();
    }

    /// <summary>
    /// offset grows by each segment's length, so with segments of 3 and 2 points the second
    /// segment's markers read series points 3 and 4.
    /// </summary>
    internal static void DrawLineSegments(IList<PointF[]> segments, ChartContext context, ZenbeMex.Drawing.Charts.ChartSeries series, bool flag, bool drawMarkers, bool drawLine)
    {
        int offset = 0;
        foreach (PointF[] points in segments)
        {
            ChartRenderHelper.DrawLineSeries(points, offset, context, series, flag, drawMarkers, drawLine);
            offset += points.Length;
        }
    }

    /// <summary>
    /// Draws a marker at points[i] for series point offset + i only when DataPoint.aamj accepts
    /// that point or its aamq() is true, into the parent chosen by SelectMarkerStyle.
    /// </summary>
    internal static void DrawSeriesMarkers(PointF[] points, int offset, ChartContext context, ZenbeMex.Drawing.Charts.ChartSeries series)
    {
        CompositeNode4 parent = ChartRenderHelper.SelectMarkerStyle(context, series);
        for (int i = 0; i < points.Length; i++)
        {
            DataPoint point = series.fedx().cfli(offset + i);
            if (DataPoint.aamj(point) || point.aamq())
            {
                MarkerRenderer.aoaw(points[i], series.fedn(offset + i).Marker, series.fedl(), context, parent);
            }
        }
    }

    /// <summary>
    /// Uses bmej(ForegroundMarkers) only for non-surface groups whose MarkerForeground frame
    /// exists, has eshb() false and eshf() true; all others use bmel().
    /// </summary>
    internal static CompositeNode4 SelectMarkerStyle(ChartContext context, ZenbeMex.Drawing.Charts.ChartSeries series)
    {
        ChartFrame frame = (ChartFrame)series.fedj().fdug().cqyg(FieldState.MarkerForeground);
        if (!series.feeg().IsSurfaceType() && frame != null && !frame.eshb() && frame.eshf())
        {
            return context.bmej(ChartElementKind.ForegroundMarkers);
        }
        return context.bmel();
    }

    /// <summary>
    /// Requires axis.fdpl(), and then the value must be negative or accepted by MathUtil.adyp.
    /// </summary>
    internal static bool ShouldShowAxisLabel(ZenbeMex.Drawing.Charts.ChartAxis axis, double value)
    {
        return axis.fdpl() && (value < 0.0 || MathUtil.adyp(value));
    }

    /// <summary>
    /// The angle goes through MathUtil.adyh first and is then compared with 90 and 270 through
    /// MathUtil.adye.
    /// </summary>
    internal static bool IsVerticalAngle(double angle)
    {
        double normalized = MathUtil.adyh(angle);
        return MathUtil.adye(normalized, 90.0) || MathUtil.adye(normalized, 270.0);
    }

    /// <summary>
    /// Rounds down to a multiple of 635: 2000 gives 1905 and −100 gives −635, since Math.Floor
    /// moves toward negative infinity.
    /// </summary>
    internal static double SnapToUnit(double value)
    {
        return Math.Floor(value / 635.0) * 635.0;
    }
}
