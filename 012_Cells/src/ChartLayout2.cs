/*
 * Lays out and draws a chart legend. Measuring helpers size the entry texts, series titles and
 * category labels; the size methods turn those measurements into a legend box for the panel's
 * position, and the placement methods put the box into the chart and shrink the plot rectangle
 * passed by ref. The draw methods then set out the visible entries either in one row or in a grid
 * of columns, and draw a key shape plus text for each. MeasureEntriesTotal fills panel.EntrySizes,
 * which FitsInColumns later reads, so it must run first in a layout pass. Sizing can also record
 * on the owner whether everything fits in one row and how many entries fit vertically.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Holds no instance state: both fields and every method are static, so the struct is only a
/// container for the legend layout routines.
/// </summary>
internal struct ChartLayout2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static int DefaultColumnCount = 4;

    /// <summary>
    /// Width-to-height ratio used for point legend keys and as the base marker size in
    /// DrawPointKey. It is static and writable, so changing it affects every later layout.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static float BarWidthRatio = 0.4f;

    /// <summary>
    /// Returns the largest width and the largest height found among the page titles, each measured
    /// in the owner's font. The two maxima may come from different titles. With no pages it returns
    /// (0, 0), which GetLegendKeySize treats as "no titles".
    /// </summary>
    private static SizeF MeasureMaxTitleSize(Canvas canvas, ChartPanel panel) {
        IPageCollection pages = panel.GetOwner().GetChartArea().GetPages();
        SizeF result = new SizeF(0f, 0f);
        for (int i = 0; i < pages.Count; i++) {
            IPageModel page = pages[i];
            SizeF sizeF = canvas.MeasureString(page.GetTitle(), panel.GetOwner().GetFont());
            if (result.Width < sizeF.Width) {
                result.Width = sizeF.Width;
            }
            if (result.Height < sizeF.Height) {
                result.Height = sizeF.Height;
            }
        }
        return result;
    }

    /// <summary>
    /// Unlike MeasureMaxTitleSize, widths are summed as if all titles sat side by side in one row,
    /// while the height is still the tallest title.
    /// </summary>
    internal static SizeF MeasureTotalTitleSize(Canvas canvas, ChartPanel panel) {
        IPageCollection pages = panel.GetOwner().GetChartArea().GetPages();
        SizeF result = new SizeF(0f, 0f);
        for (int i = 0; i < pages.Count; i++) {
            IPageModel page = pages[i];
            SizeF sizeF = canvas.MeasureString(page.GetTitle(), panel.GetOwner().GetFont());
            result.Width += sizeF.Width;
            if (result.Height < sizeF.Height) {
                result.Height = sizeF.Height;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns true at the first series that is both a line type and has a visible line style; an
    /// empty list gives false.
    /// </summary>
    private static bool HasLineSeries(SeriesCollection seriesList) {
        bool result = false;
        for (int i = 0; i < seriesList.Count; i++) {
            Series series = seriesList.GetItem(i);
            if (series.GetLineStyle().IsVisible() && series.IsLineType()) {
                result = true;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// The key is as tall as the tallest title and MarkerSizeRatio times that height wide. When any
    /// visible line series exists, the width becomes LineKeyWidth so a line segment has room. For
    /// example, a title height of 15 and no line series gives a key of (15 × MarkerSizeRatio) × 15.
    /// </summary>
    internal static SizeF GetLegendKeySize(Canvas canvas, ChartPanel panel) {
        SizeF titleSize = MeasureMaxTitleSize(canvas, panel);
        bool hasLines = HasLineSeries(panel.GetOwner().GetChartArea().GetSeriesList());
        // A zero width means no page title produced any text, so the panel's default key width and
        // line height are used instead.
        if (titleSize.Width == 0f) {
            if (hasLines) {
                return new SizeF(LegendMetrics.LineKeyWidth, panel.GetLineHeight());
            }
            return new SizeF(panel.GetKeyWidth(), panel.GetLineHeight());
        }
        float width = titleSize.Height * LegendMetrics.MarkerSizeRatio;
        float height = titleSize.Height;
        if (hasLines) {
            width = LegendMetrics.LineKeyWidth;
        }
        return new SizeF(width, height);
    }

    /// <summary>
    /// Only Left and Right positions move the frame: its Y is set so the frame is centred
    /// vertically in bounds. For example, bounds.Y 40, bounds height 300 and frame height 100 give
    /// Y = 40 + 100 = 140. The other named positions, and any unlisted value, leave the frame
    /// unchanged.
    /// </summary>
    internal static void CenterVertically(ChartPanel panel, Rectangle bounds) {
        Size size = panel.GetOwner().Frame.Size;
        int height = bounds.Height;
        switch (panel.GetPosition()) {
            default:
                return;
            case Alignment2.Bottom:
            case Alignment2.Corner:
            case Alignment2.Custom:
            case Alignment2.Top:
                break;
            case Alignment2.Left:
            case Alignment2.Right:
                if (panel.GetOwner().GetChartArea().GetSubtitle().IsOverlay()) {
                    panel.GetOwner().Frame.Y = bounds.Y + (height - size.Height) / 2;
                    break;
                }
                panel.GetOwner().Frame.Y = bounds.Y + (height - size.Height) / 2;
                break;
        }
    }

    /// <summary>
    /// Draws the key for a whole series in one of three shapes: a circle for circular series, a
    /// filled square for other non-line series, or a horizontal line with an optional centred
    /// marker for line series.
    /// </summary>
    internal static void DrawSeriesKey(Canvas canvas, RectangleF bounds, Series series) {
        series.GetChartType();
        // The width cap is applied to the clone returned by Clone, not to the style object the
        // series returns.
        ChartLineStyle lineStyle = (ChartLineStyle)series.GetLineStyle().Clone();
        int lineWidth = (int)lineStyle.GetWidth();
        // Pen width is capped at 2 so a thick series line still fits inside a small key.
        if (lineWidth > 2) {
            lineWidth = 2;
        }
        lineStyle.GetPen().SetWidth(lineWidth);
        if (series.IsCircular()) {
            // The circle's diameter is the key width, centred vertically in bounds. With a width
            // of 10 and a height of 16, the circle starts 3 units below bounds.Y.
            float size = bounds.Width;
            RectangleF circle = new RectangleF(bounds.X, bounds.Y + (bounds.Height - size) / 2f, size, size);
            // The path is disposed once fill and outline have been drawn, because these two calls
            // are its only uses.
            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.AddEllipse(circle);
            series.GetArea().Fill(graphicsPath);
            lineStyle.Draw(graphicsPath);
            graphicsPath.Dispose();
            return;
        }
        if (!series.IsLineType()) {
            float size = bounds.Width;
            // The square uses the width for both sides, centred vertically, and is rounded before
            // filling so edges land on whole units.
            RectangleF square = new RectangleF(bounds.X, bounds.Y + (bounds.Height - size) / 2f, size, size);
            square = ExportHelper.RoundRectangle(square);
            series.GetArea().Fill(square);
            lineStyle.Draw(square);
            return;
        }
        if (series.GetLineStyle().IsVisible()) {
            lineStyle.Draw(new PointF(bounds.X, bounds.Y + bounds.Height / 2f), new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height / 2f));
        }
        if (series.GetMarker().IsVisible()) {
            float centerX = bounds.X + bounds.Width / 2f;
            float centerY = bounds.Y + bounds.Height / 2f;
            // The marker may not exceed MarkerSizeRatio times the key height, whatever size the
            // series requests.
            float maxSize = bounds.Height * LegendMetrics.MarkerSizeRatio;
            float markerSize = series.GetMarker().GetSize();
            if (markerSize > maxSize) {
                markerSize = maxSize;
            }
            series.GetMarker().DrawAt(centerX, centerY, markerSize);
        }
    }

    /// <summary>
    /// Chooses a default marker shape from a series index. -1 maps to Diamond, and Type12 series
    /// always get Circle. Otherwise index modulo 9 selects one of nine shapes in a fixed order: 0
    /// is Square, 1 is Diamond, and so on up to 8, which is Plus. For example, index 10 gives 10 %
    /// 9 = 1, the switch value is 3, and the result is Diamond.
    /// </summary>
    internal static MarkerShape GetMarkerShape(Series series, int index) {
        if (index == -1) {
            return MarkerShape.Diamond;
        }
        if (series.GetChartType() == ChartType2.Type12) {
            return MarkerShape.Circle;
        }
        // C# % keeps the sign of a negative index. For example, -3 becomes -3, the switch value is
        // -1, and the default branch returns None.
        index %= 9;
        switch (index + 2) {
            default:
                return MarkerShape.None;
            case 2:
                return MarkerShape.Square;
            case 3:
                return MarkerShape.Diamond;
            case 4:
                return MarkerShape.Triangle;
            case 5:
                return MarkerShape.Cross;
            case 6:
                return MarkerShape.Star;
            case 7:
                return MarkerShape.Circle;
            case 8:
                return MarkerShape.Dash;
            case 9:
                return MarkerShape.Dot;
            case 10:
                return MarkerShape.Plus;
        }
    }

    /// <summary>
    /// Decides whether the legend lists individual data points instead of series. Type77 and Type76
    /// areas always do. Otherwise the area must hold exactly one series whose chart type is in the
    /// list below, and that series must vary colours, hit the gradient case, or have points that
    /// differ in appearance.
    /// </summary>
    internal static bool UsesPointLegend(ChartArea area) {
        if (area.GetChartType() == ChartType2.Type77 || area.GetChartType() == ChartType2.Type76) {
            return true;
        }
        if (area.GetSeriesList().Count != 1) {
            return false;
        }
        Series series = area.GetSeriesList().GetItem(0);
        ChartType2[] types = new ChartType2[] {
            ChartType2.Type14,
            ChartType2.Type16,
            ChartType2.Type17,
            ChartType2.Type20,
            ChartType2.Type18,
            ChartType2.Type19,
            ChartType2.Type15,
            ChartType2.Type6,
            ChartType2.Type8,
            ChartType2.Type11,
            ChartType2.Type9,
            ChartType2.Type7,
            ChartType2.Type37,
            ChartType2.Type39,
            ChartType2.Type42,
            ChartType2.Type43,
            ChartType2.Type38,
            ChartType2.Type41,
            ChartType2.Type40,
            ChartType2.Type60,
            ChartType2.Type61,
            ChartType2.Type62,
            ChartType2.Type63,
            ChartType2.Type64,
            ChartType2.Type57,
            ChartType2.Type59,
            ChartType2.Type58,
            ChartType2.Type12,
            ChartType2.Type13,
            ChartType2.Type28,
            ChartType2.Type30,
            ChartType2.Type31,
            ChartType2.Type33,
            ChartType2.Type32,
            ChartType2.Type34,
            ChartType2.Type29,
            ChartType2.Type21,
            ChartType2.Type23,
            ChartType2.Type22,
            ChartType2.Type24,
            ChartType2.Type26,
            ChartType2.Type25,
            ChartType2.Type27,
            ChartType2.Type50,
            ChartType2.Type52,
            ChartType2.Type53,
            ChartType2.Type55,
            ChartType2.Type54,
            ChartType2.Type56,
            ChartType2.Type51
        };
        // Linear search of the type list. When the loop runs off the end, index equals
        // types.Length, which signals that the type was not found.
        int index = 0;
        while (index < types.Length) {
            if (series.GetChartType() != types[index]) {
                index++;
                continue;
            }
            break;
        }
        if (index == types.Length) {
            return false;
        }
        DataPointCollection points = series.GetPoints();
        series.GetChartType();
        if (series.IsVaryColors()) {
            return true;
        }
        // Gradient-filled value sources in a single-series Type15 area with more than five points
        // also take the per-point legend.
        if (series.GetValues().GetSource() is ValueSource && ((ValueSource)series.GetValues().GetSource()).GetFillStyle() == FillStyle4.Gradient && area.GetChartType() == ChartType2.Type15 && area.GetSeriesList().Count == 1 && series.GetPoints().Count > 5) {
            return true;
        }
        // Points that differ in frame, text frame or fill would otherwise be hidden behind one
        // series key. An empty point list falls through to false.
        if (points.Count > 0 && !ArePointsUniform(points)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Compares every point with point 0 on three formats. Zero or one point is uniform, because
    /// the loop body never runs.
    /// </summary>
    private static bool ArePointsUniform(DataPointCollection points) {
        for (int i = 1; i < points.Count; i++) {
            if (!points.GetPoint(0).GetFrame().IsSameAs(points.GetPoint(i).GetFrame()) || !points.GetPoint(0).GetTextFrame().IsSameAs(points.GetPoint(i).GetTextFrame()) || !points.GetPoint(0).GetFillFormat().IsSameAs(points.GetPoint(i).GetFillFormat())) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Draws a per-point legend for one series inside the owner's bounds. It first chooses columns,
    /// rows and gaps, then walks the entries left to right, wrapping into rows. The owner must
    /// already be sized and placed, because width and height are read from its Bounds.
    /// </summary>
    internal static void DrawPointLegend(Canvas canvas, ChartPanel panel, Series series) {
        panel.GetOwner().UpdateBounds();
        panel.GetEntries();
        int count = panel.GetEntries().GetVisibleCount();
        DocumentHost host = panel.GetOwner().GetChartArea();
        panel.GetOwner().EnsureLayout();
        // Text in a grid cell may wrap to at most a third of the host's pixel height.
        float maxTextHeight = host.PixelHeight / 3f;
        SizeF keySize = GetKeySize(canvas, panel);
        int padding = panel.GetPadding();
        int textSpacing = panel.GetTextSpacing();
        float minRowGap = panel.GetMinRowGap();
        panel.GetMultiLineRowGap();
        int lineCount = 1;
        int width = panel.GetOwner().Bounds.Width;
        int height = panel.GetOwner().Bounds.Height;
        float columnGap = 0f;
        float rowGap = 0f;
        SizeF entrySize = SizeF.Empty;
        int entryWidth = 0;
        SizeF textArea = SizeF.Empty;
        // Measures every visible entry as it would sit on one unwrapped line. This call also
        // refreshes panel.EntrySizes, which FitsInColumns reads further down.
        SizeF totalSize = MeasureEntriesTotal(canvas, panel, new SizeF(host.PixelWidth, host.PixelHeight));
        int totalWidth = (int)(keySize.Width * count + totalSize.Width);
        bool extraPadding = false;
        bool singleRow = false;
        int columns;
        int rows;
        // Single-row case: every visible entry gets its own column, and the spare width is split
        // into one gap per column. For example, a width of 400, padding 10 and total width 300
        // with 4 entries give a gap of 90 / 4 = 22.5.
        if (totalWidth <= width - padding) {
            columns = count;
            rows = 1;
            columnGap = (float)(width - padding - totalWidth) / (float)columns;
            rowGap = (height - panel.GetLineHeight() * rows) / rows;
            singleRow = true;
            // When the gap exceeds the column count and the panel allows it, padding is taken from
            // both sides. In the example, 22.5 > 4 gives (400 − 20 − 300) / 4 = 20, and the start
            // x later gains a second padding.
            if (columnGap > columns && panel.AllowsExtraPadding()) {
                columnGap = (float)(width - 2 * padding - totalWidth) / (float)columns;
                extraPadding = true;
            }
        } else {
            // Grid case: each entry is sized from the widest wrapped text plus the key width, and
            // as many columns as fit across are used. For example, 390 available and an entry
            // width of 100 give 3 columns; 7 entries then need 3 rows.
            int available = width - padding;
            int textWidth = available - (int)keySize.Width;
            textArea = new SizeF(textWidth, maxTextHeight);
            entrySize = MeasureMaxEntrySize(canvas, panel, textArea);
            entryWidth = (int)(keySize.Width + entrySize.Width);
            columns = ExportHelper.FloorToInt((float)available / (float)entryWidth);
            if (columns < 1) {
                columns = 1;
            }
            // An auto-sized owner with a stored row count keeps that count when only one column
            // fits.
            if (panel.GetOwner().IsAutoSize() && panel.GetRowCount() > 0 && columns == 1) {
                rows = panel.GetRowCount();
            } else {
                rows = ExportHelper.CeilingToInt((float)count / (float)columns);
            }
            // For a fixed-size legend whose rows overflow the height (negative row gap), one more
            // column is tried, provided every row still fits the width according to FitsInColumns.
            if (!panel.GetOwner().IsAutoSize()) {
                rowGap = (height - entrySize.Height * rows) / rows;
                int limit = width - padding;
                if (columns < count && rowGap < 0f && FitsInColumns(panel, limit, columns + 1, keySize.Width)) {
                    columns++;
                    rows = ExportHelper.CeilingToInt((float)count / (float)columns);
                }
            }
            // Balances the grid when there are more columns than rows. For example, 5 entries in 4
            // columns need 2 rows, so ceil(5 / 2) = 3 columns are enough and the last row is not
            // left nearly empty.
            if (rows > 1 && columns > rows) {
                int neededColumns = (int)Math.Ceiling((float)count / (float)rows);
                if (neededColumns < columns) {
                    columns = neededColumns;
                }
            }
            // maxRows lets a row that overflows the height be kept when the overflow is within 15
            // % of the rows that fit. A height of 115 and an entry height of 30 give fitRows 3 and
            // maxRows floor(3.83 + 0.45) = 4. When no row fits at all, one row is still used.
            int fitRows = ExportHelper.FloorToInt(height / entrySize.Height);
            int maxRows = ExportHelper.FloorToInt(height / entrySize.Height + fitRows * 0.15f);
            if (maxRows == 0) {
                rows = 1;
            } else if (rows > maxRows) {
                rows = maxRows;
            }
            // Gaps are recomputed from the final column and row counts. Negative column gaps are
            // clamped to zero after the branch.
            columnGap = (float)(available - entryWidth * columns) / (float)columns;
            rowGap = (height - entrySize.Height * rows) / rows;
            // Number of text lines in the tallest entry. The minimum row gap below is enforced
            // only when entries are single-line.
            lineCount = ExportHelper.CeilingToInt(entrySize.Height / panel.GetLineHeight());
        }
        if (columnGap < 0f) {
            columnGap = 0f;
        }
        if (lineCount <= 1 && rowGap < minRowGap) {
            rowGap = minRowGap;
        }
        // The first entry starts after the padding (doubled in the extra-padding case) and half a
        // column gap. It also starts half a row gap down, which moves it up when the gap is
        // negative.
        float x = panel.GetOwner().Bounds.X;
        float y = panel.GetOwner().Bounds.Y;
        x += padding;
        if (extraPadding) {
            x += padding;
        }
        x += columnGap / 2f;
        if (rowGap > 0f) {
            y += rowGap / 2f;
        } else {
            y += rowGap / 2f;
        }
        // Graphics state is saved so that the clip to the owner's bounds is undone by Restore at
        // the end.
        GraphicsState state = canvas.Save();
        canvas.ResetClip();
        canvas.SetClip(panel.GetOwner().Bounds);
        StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
        int drawn = 0;
        // drawn counts only visible entries, so row wrapping follows visible positions even when
        // hidden entries sit between them.
        for (int i = 0; i < panel.GetEntries().Count; i++) {
            ChartElement2 entry = panel.GetEntries()[i];
            if (entry.IsHidden()) {
                continue;
            }
            // Stops once the pen has moved below the legend, because anything further would be
            // clipped anyway.
            if (y > panel.GetOwner().Bounds.Bottom) {
                break;
            }
            RectangleF keyRect = new RectangleF(x, y, keySize.Width, keySize.Height);
            DrawPointKey(canvas, keyRect, series, entry.GetIndex());
            string text = entry.GetText();
            PointF textPoint = new PointF(x + keySize.Width + textSpacing, y);
            // The numeric check and the text runs feed DrawRichText. When SplitTextIntoRuns yields
            // no runs, the text is drawn as a plain or rotated string instead.
            bool isNumber = ExportHelper.IsStrictNumber(text);
            ArrayList runs = ExportHelper.SplitTextIntoRuns(text, panel.GetTextDirection(), panel.GetTextFormat().GetFontSpec(), false);
            ItemList6 richText = null;
            if (runs.Count > 0) {
                richText = new ItemList6();
                ExportHelper.DrawRuns(runs, richText, entry.GetFont(), entry.GetColor(), new CellStyleData());
            }
            // In a single row, x advances by the key, the measured text width, two text spacings
            // and the column gap, so entries are packed by their actual widths.
            if (singleRow) {
                Size areaSize = panel.GetOwner().Bounds.Size;
                if (richText != null) {
                    DrawRichText(canvas, new RectangleF(textPoint.X, textPoint.Y, areaSize.Width, areaSize.Height), richText, panel.GetRotation(), entry.GetFont(), isNumber, panel.GetTextFormat().GetFontSpec() as FormattedItem, host.GetWorkbook().GetDeviceSettings(), host.IsPaused());
                } else if (panel.GetRotation() == 0) {
                    canvas.DrawString(text, entry.GetFont(), new SolidBrush(entry.GetColor()), textPoint.X, textPoint.Y, stringFormat);
                } else {
                    Size textBounds = TextLayoutHelper.MeasureTextBounds(canvas, text, panel.GetRotation(), entry.GetFont(), areaSize, TextAlignment2.Near, TextAlignment2.Near, 0, host.IsPaused());
                    TextLayoutHelper.DrawTextInBounds(canvas, new RectangleF(textPoint.X, textPoint.Y, textBounds.Width, textBounds.Height), text, panel.GetRotation(), entry.GetFont(), entry.GetColor(), TextAlignment2.Near, TextAlignment2.Near, 0, TextDirection2.Context);
                }
                // The measuring box is at least one line height plus one tall, so a very flat
                // legend still measures its text on one line.
                if (areaSize.Height < panel.GetLineHeight()) {
                    areaSize.Height = ExportHelper.RoundToInt(panel.GetLineHeight() + 1f);
                }
                SizeF textSize = ExportHelper.MeasureTextWithBounds(canvas, host.IsPaused(), text, entry.GetFont(), ImageTextHelper.ToSizeF(areaSize));
                x += keySize.Width + textSize.Width + 2 * textSpacing;
                x += columnGap;
            } else {
                // In the grid, text is boxed to the rounded-up text area, so long entries wrap
                // inside their column.
                float boxWidth = ExportHelper.CeilingToInt(textArea.Width);
                float boxHeight = ExportHelper.CeilingToInt(textArea.Height);
                RectangleF textRect = new RectangleF(textPoint.X, textPoint.Y, boxWidth, boxHeight);
                if (richText != null) {
                    DrawRichText(canvas, textRect, richText, panel.GetRotation(), entry.GetFont(), isNumber, panel.GetTextFormat().GetFontSpec() as FormattedItem, host.GetWorkbook().GetDeviceSettings(), host.IsPaused());
                } else {
                    using (SolidBrush brush = new SolidBrush(entry.GetColor())) {
                        canvas.DrawString(text, entry.GetFont(), brush, textRect, stringFormat);
                    }
                }
                x += entryWidth;
                x += columnGap;
                // After every columns-th visible entry, x returns to the left start and y moves
                // down one entry height plus the row gap.
                if (++drawn % columns == 0) {
                    x = panel.GetOwner().Bounds.X + padding + columnGap / 2f;
                    y += entrySize.Height;
                    y += rowGap;
                }
                // Stops when the next row would be more than half hidden below the legend's bottom
                // edge.
                if (y + entrySize.Height / 2f > panel.GetOwner().Bounds.Bottom) {
                    break;
                }
            }
        }
        canvas.Restore(state);
    }

    /// <summary>
    /// Renders styled text runs in bounds. For a nonzero rotation, the box is moved around the
    /// origin with width and height swapped, and the canvas is translated to the original centre
    /// and rotated by −rotation. The box therefore turns about its own centre, and the state is
    /// restored afterwards.
    /// </summary>
    private static void DrawRichText(Canvas canvas, RectangleF bounds, ITextStyleCollection styles, int rotation, Font font, bool isNumber, FormattedItem item, DeviceSettings settings, bool paused) {
        GraphicsState state = canvas.Save();
        if (rotation != 0) {
            float centerX = bounds.X + bounds.Width / 2f;
            float centerY = bounds.Y + bounds.Height / 2f;
            bounds = new RectangleF(-bounds.Height / 2f, -bounds.Width / 2f, bounds.Height, bounds.Width);
            canvas.TranslateTransform(centerX, centerY);
            canvas.RotateTransform(-rotation);
        }
        TextAlignmentSettings alignment = new TextAlignmentSettings();
        alignment.HorizontalAlignment(StringAlignment.Near);
        alignment.VerticalAlignment(StringAlignment.Near);
        new TextLayoutEngine3(bounds, alignment, styles, font, isNumber, true) {
            styleSource = item,
            fontUsageSink = settings
        }.Render(canvas, paused);
        canvas.Restore(state);
    }

    /// <summary>
    /// Draws the key for one data point, using its index in the series. It falls back to the series
    /// default point when no point has that index, and draws nothing if that is also null. The
    /// shape follows the series kind, as in DrawSeriesKey, but colours come from the point's own
    /// formats.
    /// </summary>
    internal static void DrawPointKey(Canvas canvas, RectangleF bounds, Series series, int index) {
        series.GetChartType();
        ShapeNode3 point = series.GetPoints().GetPoint(index);
        if (point == null) {
            point = series.GetDefaultPoint();
            if (point == null) {
                return;
            }
        }
        if (series.IsCircular()) {
            // The circle diameter is the legend key width from the series' chart area, not the
            // width of the passed bounds.
            float size = series.GetChartArea().GetLegend().GetKeyWidth();
            RectangleF circle = new RectangleF(bounds.X, bounds.Y + (bounds.Height - size) / 2f, size, size);
            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.AddEllipse(circle);
            point.GetFrame().Fill(graphicsPath);
            point.GetTextFrame().Draw(graphicsPath);
            return;
        }
        if (!series.IsLineType()) {
            float keyWidth = bounds.Width;
            float keyHeight = bounds.Width;
            RectangleF square = new RectangleF(bounds.X, bounds.Y + bounds.Height / 2f - keyHeight / 2f, keyWidth, keyHeight);
            square = ExportHelper.RoundRectangle(square);
            point.GetFrame().Fill(square);
            point.GetTextFrame().Draw(square);
            return;
        }
        if (series.GetLineStyle().IsVisible()) {
            point.GetTextFrame().Draw(bounds.X, bounds.Y + bounds.Height / 2f, bounds.X + bounds.Width, bounds.Y + bounds.Height / 2f);
        }
        if (point.GetFillFormat().IsVisible()) {
            float centerX = bounds.X + bounds.Width / 2f;
            float centerY = bounds.Y + bounds.Height / 2f;
            float markerSize;
            // Marker size depends on the size the series requests. Zero gives 0.4 × the key
            // height. A size up to that value is used as is. A larger size grows the base by its
            // ratio to the page height, capped at twice the base. For example, a key height of 20
            // gives 8; a request of 10 with a page height of 400 gives 8 × 1.025 = 8.2.
            if (series.GetMarker().GetSize() == 0f) {
                markerSize = bounds.Height * BarWidthRatio;
            } else if (series.GetMarker().GetSize() <= bounds.Height * BarWidthRatio) {
                markerSize = series.GetMarker().GetSize();
            } else {
                float ratio = series.GetMarker().GetSize() / series.GetChartArea().GetPage().GetHeight();
                if (ratio > 1f) {
                    ratio = 1f;
                }
                markerSize = bounds.Height * BarWidthRatio * (1f + ratio);
            }
            point.GetFillFormat().DrawAt(centerX, centerY, markerSize);
        }
    }

    /// <summary>
    /// Finds the largest width and height among the category labels for the points of a series. It
    /// uses the primary or secondary category list according to the series axis group. A point with
    /// no matching category is measured as the pooled string, and without any categories the labels
    /// are the numbers 1 to N.
    /// </summary>
    internal static SizeF MeasureMaxCategorySize(Canvas canvas, ChartPanel panel, Series series) {
        DataPointCollection points = series.GetPoints();
        SizeF sizeF = new SizeF(0f, 0f);
        ChartArea area = panel.GetOwner().GetChartArea();
        ArrayList categories;
        if (series.GetAxisGroup() == AxisGroup.Primary) {
            categories = area.GetSeriesList().GetCategoryValues();
        } else {
            categories = area.GetSeriesList().GetSecondaryCategoryValues();
        }
        if (categories.Count > 0) {
            for (int i = 0; i < points.Count; i++) {
                SizeF textSize;
                if (categories.Count > i) {
                    DataPoint category = (DataPoint)categories[i];
                    string text = GetCategoryText(area, category, area.IsDate1904());
                    textSize = canvas.MeasureString(text, panel.GetOwner().GetFont());
                } else {
                    textSize = canvas.MeasureString(StringPool.Lookup(-187746057), panel.GetOwner().GetFont());
                }
                if (sizeF.Width < textSize.Width) {
                    sizeF.Width = textSize.Width;
                }
                if (sizeF.Height < textSize.Height) {
                    sizeF.Height = textSize.Height;
                }
            }
        } else {
            for (int j = 1; j <= points.Count; j++) {
                SizeF textSize = canvas.MeasureString(j.ToString(), panel.GetOwner().GetFont());
                if (sizeF.Width < textSize.Width) {
                    sizeF.Width = textSize.Width;
                }
                if (sizeF.Height < textSize.Height) {
                    sizeF.Height = textSize.Height;
                }
            }
        }
        // When nothing has width (no points), a zero-width, one-line-high size is returned.
        // GetPointKeySize treats this as "use defaults".
        if (sizeF.Width == 0f) {
            return new SizeF(0f, panel.GetLineHeight());
        }
        return sizeF;
    }

    /// <summary>
    /// Builds the label for a category and any parent categories. The text of each parent is
    /// prepended with the pooled separator string between levels; for example, a value "Q1" under a
    /// parent "North" yields "North", then the separator, then "Q1". A DataPoint with children
    /// whose own text is empty returns the empty text without walking up.
    /// </summary>
    internal static string GetCategoryText(ChartArea area, ValueHolderBase value, bool date1904) {
        string text = FormatCategoryValue(area, value, date1904);
        if (string.IsNullOrEmpty(text) && value is DataPoint && ((DataPoint)value).GetChildCount() > 0) {
            return text;
        }
        while (value.GetParent() != null) {
            value = value.GetParent();
            text = FormatCategoryValue(area, value, date1904) + StringPool.Lookup(-187746057) + text;
        }
        return text;
    }

    /// <summary>
    /// Locked values are read as serial date numbers. They are converted to DateTime using the 1904
    /// flag and formatted with the caption as the format. A value that cannot be converted to
    /// double is returned as its plain ToString. Other values are formatted directly.
    /// </summary>
    private static string FormatCategoryValue(ChartArea area, ValueHolderBase value, bool date1904) {
        string caption = value.GetCaption();
        if (value.GetLocked()) {
            double number;
            try {
                number = Convert.ToDouble(value.GetValue());
            } catch {
                return value.GetValue().ToString();
            }
            DateTime date = ExportHelper.ToDateTimeFromSerial(number, date1904);
            return NumberFormatter.Format(area.GetCulture(), date, caption, date1904);
        }
        return NumberFormatter.Format(area.GetCulture(), value.GetValue(), caption);
    }

    /// <summary>
    /// Sums the category label widths as if laid out in one row, and keeps the tallest height. It
    /// uses the same category source as MeasureMaxCategorySize. When there are fewer categories
    /// than points, every category is measured as the pooled string.
    /// </summary>
    internal static SizeF MeasureTotalCategorySize(Canvas canvas, ChartPanel panel, Series series) {
        ChartArea area = panel.GetOwner().GetChartArea();
        DataPointCollection points = series.GetPoints();
        SizeF result = new SizeF(0f, 0f);
        ArrayList categories;
        if (series.GetAxisGroup() == AxisGroup.Primary) {
            categories = area.GetSeriesList().GetCategoryValues();
        } else {
            categories = area.GetSeriesList().GetSecondaryCategoryValues();
        }
        if (categories.Count > 0) {
            for (int j = 0; j < categories.Count; j++) {
                SizeF textSize;
                if (categories.Count >= points.Count) {
                    DataPoint category = (DataPoint)categories[j];
                    string text = GetCategoryText(area, category, area.IsDate1904());
                    textSize = canvas.MeasureString(text, panel.GetOwner().GetFont());
                } else {
                    textSize = canvas.MeasureString(StringPool.Lookup(-187746057), panel.GetOwner().GetFont());
                }
                result.Width += textSize.Width;
                if (result.Height < textSize.Height) {
                    result.Height = textSize.Height;
                }
            }
        } else {
            for (int k = 1; k <= points.Count; k++) {
                SizeF textSize = canvas.MeasureString(k.ToString(), panel.GetOwner().GetFont());
                result.Width += textSize.Width;
                if (result.Height < textSize.Height) {
                    result.Height = textSize.Height;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// The key height matches the tallest category label, and its width is BarWidthRatio times that
    /// height; a height of 15 gives a 6 × 15 key. Without labels, the panel's key width and line
    /// height are used.
    /// </summary>
    internal static SizeF GetPointKeySize(Canvas canvas, ChartPanel panel, Series series) {
        SizeF sizeF = MeasureMaxCategorySize(canvas, panel, series);
        if (sizeF.Width == 0f) {
            return new SizeF(panel.GetKeyWidth(), panel.GetLineHeight());
        }
        float width = sizeF.Height * BarWidthRatio;
        float height = sizeF.Height;
        return new SizeF(width, height);
    }

    /// <summary>
    /// Computes the legend box size for a per-point legend. A fixed-size owner returns its custom
    /// size when allowFixedSize is set. Top and bottom legends are sized to one row or a grid
    /// across 90 % of the chart width. Side legends are one column, limited to a third of the width
    /// and 90 % of the plot height plus 20.
    /// </summary>
    internal static Size ComputePointLegendSize(Canvas canvas, ChartPanel panel, Series series, Rectangle plotArea, bool allowFixedSize) {
        if (!panel.GetOwner().IsAutoSize() && allowFixedSize) {
            return panel.GetOwner().GetCustomSize();
        }
        ChartArea area = series.GetChartArea();
        int count = panel.GetEntries().GetVisibleCount();
        int padding = panel.GetPadding();
        int rowSpacing = panel.GetRowSpacing();
        int width;
        int height;
        if (panel.GetPosition() == Alignment2.Top || panel.GetPosition() == Alignment2.Bottom) {
            SizeF keySize = GetKeySize(canvas, panel);
            // Text may use 90 % of the area width, minus the key and two text spacings, and up to
            // half the page height less 10. For example, an area width of 500 gives a maxWidth of
            // 450; with a key of 20 and spacing of 4, text may be 422 wide.
            SizeF limit = new SizeF(panel.GetOwner().GetChartArea().Width * 0.9f, panel.GetOwner().GetChartArea().GetPage().GetHeight() / 2 - 10);
            int maxWidth = ExportHelper.CeilingToInt(limit.Width);
            limit.Width -= 2 * panel.GetTextSpacing();
            limit.Width -= keySize.Width;
            SizeF maxEntrySize = MeasureMaxEntrySize(canvas, panel, limit);
            int entryWidth = (int)(keySize.Width + maxEntrySize.Width) + 1;
            // Integer division. An entry width of 101 in 450 gives 4 columns, and a single entry
            // wider than the limit still gets 1 column.
            int columns = maxWidth / entryWidth;
            if (columns == 0) {
                columns = 1;
            }
            SizeF totalSize = MeasureEntriesTotal(canvas, panel, limit);
            int totalWidth = (int)(keySize.Width * count + totalSize.Width) + 1;
            // Everything fits in one row. Each entry gets padding on both sides, and the owner is
            // flagged so the drawing code can use the one-row layout.
            if (totalWidth <= maxWidth) {
                width = totalWidth + padding * count * 2;
                panel.GetOwner().SetFitsInOneRow(true);
                height = (int)totalSize.Height + 2 * padding;
            } else {
                // Grid: the rows needed for the columns, then the fewest columns that still fill
                // those rows. For example, 9 entries in 4 columns need 3 rows, so 3 columns are
                // used.
                int rows = ExportHelper.CeilingToInt((double)count / (double)columns);
                int usedColumns = ExportHelper.CeilingToInt((double)count / (double)rows);
                width = padding + usedColumns * entryWidth;
                height = rows * (int)totalSize.Height + 2 * padding;
            }
            if (height > panel.GetOwner().GetChartArea().GetPage().GetHeight() - 20) {
                height = panel.GetOwner().GetChartArea().GetPage().GetHeight() - 20;
            }
        } else {
            SizeF keySize = GetKeySize(canvas, panel);
            // A side legend may be at most 90 % of the plot height plus 20, and its text a third
            // of the area width minus the padding and key.
            int maxHeight = (int)((plotArea.Height + 20) * 0.9f);
            int textWidth = ExportHelper.FloorToInt(area.Width / 3 - panel.GetPadding() - keySize.Width);
            SizeF limit = new SizeF(textWidth, maxHeight);
            SizeF maxEntrySize = MeasureMaxEntrySize(canvas, panel, limit);
            width = (int)(padding + keySize.Width + maxEntrySize.Width) + 1;
            float rowHeight = maxEntrySize.Height + rowSpacing;
            height = (int)(count * rowHeight);
            if (width > panel.GetOwner().GetChartArea().Width) {
                width = panel.GetOwner().GetChartArea().Width;
            }
            // Too tall: the number of entries that fit is stored on the owner, and the height
            // shrinks to what those entries use plus the padding, clamped to the limit.
            if (height > maxHeight) {
                int usedHeight = 0;
                int fittingCount = CountFittingEntries(canvas, panel, limit, maxHeight - 2 * padding, ref usedHeight);
                panel.GetOwner().SetVisibleEntryCount(fittingCount);
                height = usedHeight + 2 * padding;
                if (height > maxHeight) {
                    height = maxHeight;
                }
            }
        }
        return new Size(width, height);
    }

    /// <summary>
    /// Sizes the per-point legend, without the fixed-size shortcut, and positions it for the
    /// panel's position, shrinking the plot rectangle (by ref) and the area's PlotBounds to make
    /// room. Margin 10 separates the legend from the chart edge, and gap 8 separates it from the
    /// plot. It returns the frame's top-left corner.
    /// </summary>
    internal static Point PlacePointLegend(Canvas canvas, ChartPanel panel, Series series, ref Rectangle plotArea) {
        ChartArea area = panel.GetOwner().GetChartArea();
        float x = 0f;
        float y = 0f;
        Rectangle chartBounds;
        Size size = ComputePointLegendSize(canvas, panel, series, plotArea, false);
        int margin = 10;
        int gap = 8;
        panel.GetOwner().Frame.Size = size;
        switch (panel.GetPosition()) {
            default:
                break;
            case Alignment2.Bottom:
                x = (area.Width - size.Width) / 2f;
                chartBounds = area.GetChartBounds();
                y = chartBounds.Bottom - margin - size.Height;
                // The plot loses the legend height plus the gap from its bottom. If the updated
                // legend bounds still start above the plot's bottom, the plot is cut off at the
                // legend's top.
                plotArea.Height -= size.Height + gap;
                area.PlotBounds.Height = plotArea.Bottom - area.PlotBounds.Y;
                panel.GetOwner().UpdateBounds();
                if (panel.GetOwner().Bounds.Y > 0) {
                    if (plotArea.Bottom > panel.GetOwner().Bounds.Y) {
                        plotArea.Height = panel.GetOwner().Bounds.Y - plotArea.Y;
                    }
                }
                break;
            case Alignment2.Corner:
                chartBounds = area.GetChartBounds();
                x = chartBounds.Right - margin - size.Width;
                if (panel.GetOwner().GetChartArea().GetTitle().IsVisible()) {
                    chartBounds = area.GetChartBounds();
                    y = chartBounds.Y + margin + panel.GetOwner().GetChartArea().GetTitle().GetElement().Frame.Height + gap;
                } else {
                    chartBounds = area.GetChartBounds();
                    y = chartBounds.Y + margin;
                }
                // A corner legend takes only width from the plot; its y sits below the title when
                // the title is visible.
                plotArea.Width -= size.Width + gap;
                break;
            case Alignment2.Left:
                chartBounds = area.GetChartBounds();
                x = chartBounds.X + margin;
                // With a visible, non-overlay title, the legend is centred in the plot rectangle
                // (less the gap) instead of the whole area height.
                if (area.GetTitle().IsVisible() && !area.GetTitle().IsOverlay()) {
                    y = plotArea.Y + (plotArea.Height - gap - size.Height) / 2;
                } else {
                    y = (area.Height - size.Height) / 2f;
                }
                // The plot moves right by the legend width plus the gap. PlotBounds is narrowed by
                // the same amount when its left edge lies more than a gap to the left of the new
                // plot start.
                plotArea.X += size.Width + gap;
                plotArea.Width -= size.Width + gap;
                if (plotArea.X - gap - area.PlotBounds.X > 0) {
                    area.PlotBounds.Width -= plotArea.X - gap - area.PlotBounds.X;
                    area.PlotBounds.X = plotArea.X - gap;
                }
                break;
            case Alignment2.Right:
                chartBounds = area.GetChartBounds();
                x = chartBounds.Right - margin - size.Width;
                if (area.GetTitle().IsVisible() && !area.GetTitle().IsOverlay()) {
                    y = plotArea.Y + (plotArea.Height - gap - size.Height) / 2;
                } else {
                    y = (area.Height - size.Height) / 2f;
                }
                plotArea.Width -= size.Width + gap;
                area.PlotBounds.Width = plotArea.Right - area.PlotBounds.X;
                break;
            case Alignment2.Top:
                margin = area.Settings.Margins.Top;
                x = (area.Width - size.Width) / 2f;
                chartBounds = area.GetChartBounds();
                y = chartBounds.Y + margin + panel.GetOwner().GetChartArea().GetTitle().GetElement().Frame.Height + gap;
                plotArea.Y += size.Height + gap;
                plotArea.Height -= size.Height + gap;
                if (plotArea.Y - gap - area.PlotBounds.Y > 0) {
                    area.PlotBounds.Height -= plotArea.Y - gap - area.PlotBounds.Y;
                    area.PlotBounds.Y = plotArea.Y - gap;
                }
                break;
            // Custom positions are stored in units of 1/4000 of the chart bounds. For example,
            // relativeX 2000 on a 600-wide chart gives x = 300. The plot rectangle is left
            // unchanged.
            case Alignment2.Custom: {
                int relativeX = panel.GetOwner().GetRelativeX();
                chartBounds = area.GetChartBounds();
                x = relativeX * chartBounds.Width / 4000f;
                int relativeY = panel.GetOwner().GetRelativeY();
                chartBounds = area.GetChartBounds();
                y = relativeY * chartBounds.Height / 4000f;
                panel.GetOwner().Frame.X = (int)x;
                panel.GetOwner().Frame.Y = (int)y;
                panel.GetOwner().Frame.Size = size;
                return new Point(panel.GetOwner().Frame.X, panel.GetOwner().Frame.Y);
            }
        }
        panel.GetOwner().Frame.X = (int)x;
        panel.GetOwner().Frame.Y = (int)y;
        panel.GetOwner().Frame.Size = size;
        return new Point(panel.GetOwner().Frame.X, panel.GetOwner().Frame.Y);
    }

    /// <summary>
    /// Sizes and places a series legend for the panel's position. The plot is adjusted as in
    /// PlacePointLegend, but coordinates are relative to the area's own width and height. An
    /// overlay panel gets its position but leaves the plot and PlotBounds untouched.
    /// </summary>
    internal static Point PlaceLegend(Canvas canvas, ChartPanel panel, ref Rectangle plotArea) {
        float x = 0f;
        float y = 0f;
        Size size = ComputeLegendSize(canvas, panel, plotArea);
        int areaHeight = panel.GetOwner().GetChartArea().Height;
        int areaWidth = panel.GetOwner().GetChartArea().Width;
        int margin = 10;
        int gap = 8;
        ChartArea area = panel.GetOwner().GetChartArea();
        switch (panel.GetPosition()) {
            default:
                break;
            case Alignment2.Bottom: {
                x = (areaWidth - size.Width) / 2f;
                y = areaHeight - margin - size.Height;
                if (panel.IsOverlay()) {
                    break;
                }
                plotArea.Height -= size.Height + gap;
                area.PlotBounds.Height = plotArea.Bottom - area.PlotBounds.Y;
                panel.GetOwner().UpdateBounds();
                Rectangle bounds = panel.GetOwner().Bounds;
                // If the legend still overlaps the plot's bottom by less than its own height, the
                // plot is trimmed again. When more than 50 units of plot would remain above that
                // line, 40 % of the legend height is removed; otherwise the plot is cut at the
                // legend's top.
                int limit = plotArea.Bottom - bounds.Height;
                if (plotArea.Bottom > bounds.Y && bounds.Y > limit) {
                    if (limit > 50) {
                        plotArea.Height -= (int)(size.Height * 0.4f);
                    } else {
                        plotArea.Height = bounds.Y - plotArea.Y;
                    }
                }
                break;
            }
            case Alignment2.Corner:
                x = areaWidth - margin - size.Width;
                if (panel.GetOwner().GetChartArea().GetTitle().IsVisible()) {
                    y = margin + panel.GetOwner().GetChartArea().GetTitle().GetElement().Frame.Height + gap;
                } else {
                    y = margin;
                }
                if (panel.IsOverlay()) {
                    break;
                }
                plotArea.Width -= size.Width + gap;
                // The plot top is pushed below the corner legend only when the plot is more than
                // three legend heights tall, so short plots keep their full height.
                if (plotArea.Height > size.Height * 3) {
                    plotArea.Y += size.Height + gap;
                    plotArea.Height -= size.Height + gap;
                }
                break;
            case Alignment2.Left:
                x = margin;
                if (area.GetTitle().IsVisible() && !area.GetTitle().IsOverlay()) {
                    y = plotArea.Y + (plotArea.Height - gap - size.Height) / 2;
                } else {
                    y = (areaHeight - size.Height) / 2f;
                }
                if (panel.IsOverlay()) {
                    break;
                }
                plotArea.X += size.Width + gap;
                plotArea.Width -= size.Width + gap;
                if (plotArea.X - gap - area.PlotBounds.X > 0) {
                    area.PlotBounds.Width -= plotArea.X - gap - area.PlotBounds.X;
                    area.PlotBounds.X = plotArea.X - gap;
                }
                break;
            case Alignment2.Right:
                x = areaWidth - margin - size.Width;
                if (area.GetTitle().IsVisible() && !area.GetTitle().IsOverlay()) {
                    y = plotArea.Y + (plotArea.Height - gap - size.Height) / 2;
                } else {
                    y = (areaHeight - size.Height) / 2f;
                }
                if (panel.IsOverlay()) {
                    break;
                }
                plotArea.Width -= size.Width + gap;
                area.PlotBounds.Width = plotArea.Right - area.PlotBounds.X;
                break;
            case Alignment2.Top:
                x = (areaWidth - size.Width) / 2f;
                // A zero-height title frame means no title space, so the legend sits at the top
                // margin.
                if (panel.GetOwner().GetChartArea().GetTitle().GetElement().Frame.Height == 0) {
                    y = margin;
                } else {
                    y = margin + panel.GetOwner().GetChartArea().GetTitle().GetElement().Frame.Height + gap;
                }
                if (panel.IsOverlay()) {
                    break;
                }
                plotArea.Y += size.Height + gap;
                plotArea.Height -= size.Height + gap;
                if (plotArea.Y - gap - area.PlotBounds.Y > 0) {
                    area.PlotBounds.Height -= plotArea.Y - gap - area.PlotBounds.Y;
                    area.PlotBounds.Y = plotArea.Y - gap;
                }
                break;
            case Alignment2.Custom:
                // Custom legends use the owner's stored left and top directly, and the plot is
                // left as is.
                x = panel.GetOwner().GetLeft();
                y = panel.GetOwner().GetTop();
                panel.GetOwner().Frame.X = (int)x;
                panel.GetOwner().Frame.Y = (int)y;
                panel.GetOwner().Frame.Size = size;
                return new Point(panel.GetOwner().Frame.X, panel.GetOwner().Frame.Y);
        }
        panel.GetOwner().Frame.X = (int)x;
        panel.GetOwner().Frame.Y = (int)y;
        panel.GetOwner().Frame.Size = size;
        return new Point(panel.GetOwner().Frame.X, panel.GetOwner().Frame.Y);
    }

    /// <summary>
    /// Computes the series legend box. Top, bottom and unplaced custom positions use the horizontal
    /// rules, with a one-row or grid layout within 90 % of the width and half the page height. Left
    /// and right use one column limited to a third of the width. Visible-entry counts may be
    /// recorded on the owner along the way.
    /// </summary>
    private static Size ComputeLegendSize(Canvas canvas, ChartPanel panel, Rectangle plotArea) {
        SizeF keySize = GetKeySize(canvas, panel);
        ChartArea area = panel.GetOwner().GetChartArea();
        panel.GetOwner();
        int padding = panel.GetPadding();
        int textSpacing = panel.GetTextSpacing();
        int rowSpacing = panel.GetRowSpacing();
        panel.GetOwner().GetChartArea().GetSeriesList();
        int count = panel.GetEntries().GetVisibleCount();
        int width;
        int height;
        // A Custom position without a stored custom placement is sized like a top or bottom
        // legend.
        if (panel.GetPosition() == Alignment2.Top || panel.GetPosition() == Alignment2.Bottom || (panel.GetPosition() == Alignment2.Custom && !panel.HasCustomPosition())) {
            SizeF limit = new SizeF(panel.GetOwner().GetChartArea().Width * 0.9f, panel.GetOwner().GetChartArea().GetPage().GetHeight() / 2 - 10);
            int maxWidth = ExportHelper.CeilingToInt(limit.Width);
            limit.Width -= 2 * panel.GetTextSpacing();
            limit.Width -= keySize.Width;
            SizeF maxEntrySize = MeasureMaxEntrySize(canvas, panel, limit);
            int entryWidth = ExportHelper.CeilingToInt(keySize.Width + maxEntrySize.Width);
            int columns = maxWidth / entryWidth;
            if (columns == 0) {
                columns = 1;
            }
            SizeF totalSize = MeasureEntriesTotal(canvas, panel, limit);
            int totalWidth = ExportHelper.CeilingToInt(keySize.Width * count + totalSize.Width);
            // The one-row test here is strict (<). Each entry gets padding and text spacing on
            // both sides, and the width is capped at maxWidth.
            if (totalWidth < maxWidth) {
                width = totalWidth + (padding + textSpacing) * count * 2;
                // With a data table, each entry gets 3 more units plus a third of the longest
                // entry's character count. A border adds 2. For example, 4 entries and a longest
                // text of 12 characters add 4 × (3 + 4) = 28.
                if (panel.GetEntries().HasDataTable()) {
                    int extra = GetLongestEntryTextLength(canvas, panel) / 3;
                    width += count * (3 + extra);
                    if (panel.HasBorder()) {
                        width += 2;
                    }
                }
                panel.GetOwner().SetFitsInOneRow(true);
                if (width > maxWidth) {
                    width = maxWidth;
                }
                height = ExportHelper.CeilingToInt(totalSize.Height + 2 * padding);
            } else {
                // Grid height is the row count times the rounded entry height plus spacing, plus
                // padding above and below.
                width = padding + columns * entryWidth + textSpacing;
                height = ExportHelper.CeilingToInt((float)count / (float)columns) * (ExportHelper.CeilingToInt(maxEntrySize.Height) + textSpacing) + 2 * padding;
                int maxHeight = area.GetPage().GetHeight() / 2 - 10;
                // Too tall: whole rows are added, one row of columns at a time, until the limit is
                // passed. For example, with 3 columns, a row height of 20, padding 5, a limit of
                // 70 and 20 entries, the loop reaches 90 and backs off one row, giving 70.
                if (height > maxHeight) {
                    int rowsHeight = 0;
                    int shown = 0;
                    while (rowsHeight <= maxHeight && shown <= count) {
                        rowsHeight = ExportHelper.CeilingToInt((float)shown / (float)columns) * (ExportHelper.CeilingToInt(maxEntrySize.Height) + textSpacing) + 2 * padding;
                        shown += columns;
                    }
                    // A height that lands exactly on the limit, or that covers all entries, is
                    // kept as is.
                    if (shown >= count || rowsHeight == maxHeight) {
                        height = rowsHeight;
                    } else if (rowsHeight > maxHeight) {
                        height = rowsHeight - (ExportHelper.CeilingToInt(maxEntrySize.Height) + textSpacing);
                    }
                }
            }
            // The height never exceeds the page height less 20.
            if (height > area.GetPage().GetHeight() - 20) {
                height = area.GetPage().GetHeight() - 20;
            }
        } else {
            int maxHeight = (int)((plotArea.Height + 20) * 0.9f);
            int maxWidth = area.Width / 3;
            int textWidth = ExportHelper.FloorToInt(maxWidth - padding - keySize.Width);
            SizeF limit = new SizeF(textWidth, maxHeight);
            SizeF maxEntrySize = MeasureMaxEntrySize(canvas, panel, limit);
            width = ExportHelper.CeilingToInt(padding + keySize.Width + maxEntrySize.Width);
            float rowHeight = maxEntrySize.Height + rowSpacing;
            height = ExportHelper.CeilingToInt(count * rowHeight);
            if (width > maxWidth) {
                width = maxWidth;
            }
            // As in ComputePointLegendSize, an overly tall side legend records how many entries
            // fit and shrinks to their measured height plus padding.
            if (height > maxHeight) {
                int usedHeight = 0;
                int fittingCount = CountFittingEntries(canvas, panel, limit, maxHeight - 2 * padding, ref usedHeight);
                panel.GetOwner().SetVisibleEntryCount(fittingCount);
                height = usedHeight + 2 * padding;
                if (height > maxHeight) {
                    height = maxHeight;
                }
            }
        }
        return new Size(width, height);
    }

    /// <summary>
    /// Measures each visible entry within limit, adding a text spacing on each side. It returns the
    /// summed width and the tallest height. Each call replaces panel.EntrySizes with the widths and
    /// heights of the visible entries in order; FitsInColumns reads that list later.
    /// </summary>
    internal static SizeF MeasureEntriesTotal(Canvas canvas, ChartPanel panel, SizeF limit) {
        ChartArea area = panel.GetOwner().GetChartArea();
        ElementList2 entries = panel.GetEntries();
        SizeF result = new SizeF(0f, 0f);
        int spacing = panel.GetTextSpacing();
        panel.EntrySizes = new ArrayList();
        for (int i = 0; i < entries.Count; i++) {
            string text = entries[i].GetText();
            if (entries[i].IsHidden()) {
                continue;
            }
            SizeF entrySize = ExportHelper.MeasureTextWithBounds(canvas, area.IsPaused(), text, entries[i].GetFont(), limit);
            entrySize.Width += 2 * spacing;
            panel.EntrySizes.Add(new SizeF(entrySize.Width, entrySize.Height));
            result.Width += entrySize.Width;
            if (result.Height < entrySize.Height) {
                result.Height = entrySize.Height;
            }
        }
        return result;
    }

    /// <summary>
    /// Legends with a data table use the panel's own key size; others use the key width by one line
    /// height.
    /// </summary>
    internal static SizeF GetKeySize(Canvas canvas, ChartPanel panel) {
        if (!panel.GetEntries().HasDataTable()) {
            return new SizeF(panel.GetKeyWidth(), panel.GetLineHeight());
        }
        return panel.GetKeySize();
    }

    /// <summary>
    /// Returns the widest and tallest visible entry when each is wrapped within limit, adding two
    /// text spacings to each width. Entries with styled items are laid out by the text engine. Text
    /// containing CJK characters is laid out as a single style when the chosen format's font
    /// supports it. Everything else is measured as plain text.
    /// </summary>
    internal static SizeF MeasureMaxEntrySize(Canvas canvas, ChartPanel panel, SizeF limit) {
        ChartArea area = panel.GetOwner().GetChartArea();
        limit = new SizeF(limit.Width, limit.Height);
        ElementList2 entries = panel.GetEntries();
        SizeF result = new SizeF(0f, 0f);
        int spacing = panel.GetTextSpacing();
        CellCollection2 cells = area.GetSource().GetSheet().GetCells();
        for (int i = 0; i < entries.Count; i++) {
            ChartElement2 entry = entries[i];
            string text = entry.GetText();
            if (entry.IsHidden()) {
                continue;
            }
            SizeF entrySize;
            if (entry.HasItems()) {
                TextAlignmentSettings alignment = new TextAlignmentSettings();
                alignment.HorizontalAlignment(StringAlignment.Near);
                alignment.VerticalAlignment(StringAlignment.Near);
                entrySize = new TextLayoutEngine3(new RectangleF(0f, 0f, limit.Width, limit.Height), alignment, entry.GetItems(), entry.GetFont(), entry.IsVisible(), true) {
                    styleSource = entry.GetPattern() as FormattedItem,
                    fontUsageSink = area.GetWorkbook().GetDeviceSettings()
                }.Layout(canvas, area.IsPaused()).Size;
            } else {
                // The format starts as the sheet default and is replaced by the font spec of the
                // cell found under the entry's index i, when such a cell and spec exist.
                FormattedItem item = area.GetSource().GetSheet().GetDefaultFormat() as FormattedItem;
                if (cells != null && cells.FindItem(i) != null) {
                    FontSpec fontSpec = cells.FindItem(i).GetFontSpec();
                    if (fontSpec != null) {
                        item = fontSpec as FormattedItem;
                    }
                }
                if (item != null && TextLayoutEngine3.ContainsCjk(entry.GetText()) && FontCatalog2.GetInstance().SupportsText(item.GetSecondaryLabel(), entry.GetFont().Style, entry.GetText())) {
                    TextAlignmentSettings alignment = new TextAlignmentSettings();
                    alignment.HorizontalAlignment(StringAlignment.Near);
                    alignment.VerticalAlignment(StringAlignment.Near);
                    RectangleF rect = new RectangleF(0f, 0f, limit.Width, limit.Height);
                    ItemList6 styles = new ItemList6();
                    styles.CreateStyle(entry.GetText(), entry.GetFont(), entry.GetColor(), entry.GetFlags(), RangeMode.Full, item.GetSecondNumber());
                    entrySize = new TextLayoutEngine3(rect, alignment, styles, entry.GetFont(), entry.IsVisible(), true) {
                        styleSource = item,
                        fontUsageSink = area.GetWorkbook().GetDeviceSettings(),
                        allowBaselineAdjust = false
                    }.Layout(canvas, area.IsPaused()).Size;
                } else {
                    entrySize = ExportHelper.MeasureTextWithBounds(canvas, area.IsPaused(), text, entry.GetFont(), limit);
                }
            }
            entrySize.Width += 2 * spacing;
            if (result.Width < entrySize.Width) {
                result.Width = entrySize.Width;
            }
            if (result.Height < entrySize.Height) {
                result.Height = entrySize.Height;
            }
        }
        return result;
    }

    /// <summary>
    /// Counts the visible entries that fit in maxHeight, stacked one per row. Each row adds the
    /// rounded entry height plus row spacing to usedHeight, which is passed by ref. The first entry
    /// that does not fit is still counted when it overshoots by less than 2, the limit is above
    /// 150, and the count is still below the entry total. For example, a limit of 200 reached at
    /// 201 counts that entry and stops.
    /// </summary>
    private static int CountFittingEntries(Canvas canvas, ChartPanel panel, SizeF limit, int maxHeight, ref int usedHeight) {
        ChartArea area = panel.GetOwner().GetChartArea();
        SizeF bounds = new SizeF(limit.Width, limit.Height);
        ElementList2 entries = panel.GetEntries();
        int rowSpacing = panel.GetRowSpacing();
        int fitting = 0;
        usedHeight = 0;
        for (int i = 0; i < entries.Count; i++) {
            ChartElement2 entry = entries[i];
            string text = entry.GetText();
            if (entry.IsHidden()) {
                continue;
            }
            // Entries with styled items are measured a second time by the layout engine, and that
            // result replaces the plain text size.
            SizeF entrySize = ExportHelper.MeasureTextWithBounds(canvas, area.IsPaused(), text, entries[i].GetFont(), bounds);
            if (entry.HasItems()) {
                TextAlignmentSettings alignment = new TextAlignmentSettings();
                alignment.HorizontalAlignment(StringAlignment.Near);
                alignment.VerticalAlignment(StringAlignment.Near);
                entrySize = new TextLayoutEngine3(new RectangleF(0f, 0f, bounds.Width, bounds.Height), alignment, entry.GetItems(), entry.GetFont(), entry.IsVisible(), true) {
                    styleSource = entry.GetPattern() as FormattedItem,
                    fontUsageSink = area.GetWorkbook().GetDeviceSettings()
                }.Layout(canvas, area.IsPaused()).Size;
            }
            // usedHeight includes the entry that ends the loop even when it is not counted, so
            // callers clamp the resulting height afterwards.
            usedHeight += ExportHelper.CeilingToInt(entrySize.Height + rowSpacing);
            if (maxHeight - usedHeight > 0) {
                fitting++;
                continue;
            }
            if (fitting >= entries.Count || maxHeight <= 150 || usedHeight - maxHeight >= 2) {
                break;
            }
            fitting++;
            break;
        }
        return fitting;
    }

    /// <summary>
    /// Returns the length in characters, not pixels, of the longest visible entry text;
    /// ComputeLegendSize turns it into extra width per entry.
    /// </summary>
    internal static int GetLongestEntryTextLength(Canvas canvas, ChartPanel panel) {
        panel.GetOwner().GetChartArea();
        ElementList2 entries = panel.GetEntries();
        int longest = 0;
        for (int i = 0; i < entries.Count; i++) {
            ChartElement2 entry = entries[i];
            string text = entry.GetText();
            if (!entry.IsHidden() && text.Length > longest) {
                longest = text.Length;
            }
        }
        return longest;
    }

    /// <summary>
    /// Draws a series legend inside the owner's bounds. The flow matches DrawPointLegend, with
    /// extra tuning: the width is clamped to the area's MaxWidth, multi-line single rows are
    /// allowed, there is a small width tolerance, gaps are spread evenly, and rows that overrun are
    /// dropped. Here the loop visits every list entry and wraps rows by list position.
    /// </summary>
    internal static void DrawLegend(Canvas canvas, ChartPanel panel, bool refresh, Series series, bool useFirstPoint) {
        panel.GetOwner().UpdateBounds();
        ElementList2 entries = panel.GetEntries();
        int count = entries.Count;
        ChartArea area = panel.GetOwner().GetChartArea();
        panel.GetOwner().EnsureLayout();
        float maxTextHeight = area.Height / 3f;
        SizeF keySize = GetKeySize(canvas, panel);
        int padding = panel.GetPadding();
        int textSpacing = panel.GetTextSpacing();
        float minRowGap = panel.GetMinRowGap();
        panel.GetMultiLineRowGap();
        int lineCount = 1;
        int width = panel.GetOwner().Bounds.Width;
        int height = panel.GetOwner().Bounds.Height;
        if (width > panel.GetOwner().GetChartArea().MaxWidth) {
            width = panel.GetOwner().GetChartArea().MaxWidth;
        }
        float columnGap = 0f;
        float rowGap = 0f;
        SizeF entrySize = SizeF.Empty;
        int entryWidth = 0;
        SizeF textArea = SizeF.Empty;
        SizeF totalSize = MeasureEntriesTotal(canvas, panel, new SizeF(area.Width, area.Height));
        int totalWidth = (int)(keySize.Width * count + totalSize.Width);
        // Estimates how many lines the tallest entry takes; subtracting 0.1 keeps a small
        // overshoot from adding a line. For example, a height of 31 with a line height of 15 gives
        // round(1.97) = 2 rows.
        int textLines = (int)Math.Round((double)(totalSize.Height / panel.GetLineHeight() - 0.1f));
        bool singleRow = false;
        bool extraPadding = false;
        int columns;
        int rows;
        // Up to 3 units of overflow are tolerated before falling back to the grid.
        if (totalWidth - 3 <= width - padding) {
            columns = count;
            rows = 1;
            if (textLines > 1) {
                rows = textLines;
            }
            columnGap = (float)(width - padding - totalWidth) / (float)columns;
            rowGap = (height - panel.GetLineHeight() * rows) / rows;
            singleRow = true;
            if (columnGap > columns && panel.AllowsExtraPadding()) {
                columnGap = (float)(width - 2 * padding - totalWidth) / (float)columns;
                extraPadding = true;
            }
            // With at least two entries in a row, the spare width is split into columns + 1 equal
            // gaps: before, between and after the entries. For example, 400 − 300 across 4 entries
            // gives gaps of 20, and x starts one full gap in.
            if (columns >= 2) {
                columnGap = (float)(width - totalWidth) / (float)(columns + 1);
            }
        } else {
            int available = width - padding;
            int textWidth = available - (int)keySize.Width - textSpacing;
            textArea = new SizeF(textWidth, maxTextHeight);
            entrySize = MeasureMaxEntrySize(canvas, panel, textArea);
            entryWidth = (int)(keySize.Width + entrySize.Width);
            columns = ExportHelper.FloorToInt((float)available / (float)entryWidth);
            if (columns < 1) {
                columns = 1;
            }
            if (panel.GetOwner().IsAutoSize() && panel.GetRowCount() > 0 && columns == 1) {
                rows = panel.GetRowCount();
            } else {
                rows = ExportHelper.CeilingToInt((float)count / (float)columns);
            }
            if (!panel.GetOwner().IsAutoSize()) {
                rowGap = (height - entrySize.Height * rows) / rows;
                int limit = width - padding;
                if (columns < count && rowGap < 0f && FitsInColumns(panel, limit, columns + 1, keySize.Width)) {
                    columns++;
                    rows = ExportHelper.CeilingToInt((float)count / (float)columns);
                    // Adding a column can leave everything in one row, which then uses the
                    // single-row drawing path.
                    if (rows == 1) {
                        singleRow = true;
                    }
                }
            }
            if (rows > 1 && columns > rows) {
                int neededColumns = (int)Math.Ceiling((float)count / (float)rows);
                if (neededColumns < columns) {
                    columns = neededColumns;
                }
            }
            // fitRows rounds to the nearest whole row, and maxRows may add up to 15 % of that but
            // never less than fitRows. For example, a height of 100 and an entry height of 30 give
            // 3 rows.
            int fitRows = ExportHelper.FloorToInt(height / entrySize.Height + 0.5f);
            int maxRows = ExportHelper.FloorToInt(height / entrySize.Height + fitRows * 0.15f);
            if (maxRows < fitRows) {
                maxRows = fitRows;
            }
            if (maxRows == 0) {
                rows = 1;
            } else if (rows > maxRows) {
                rows = maxRows;
            }
            columnGap = (float)(available - entryWidth * columns) / (float)columns;
            rowGap = (height - entrySize.Height * rows) / rows;
            // If rows overrun by more than a quarter line, one row is dropped. For example, a
            // height of 100, 4 rows of 30 and a line height of 15 give a gap of −5, which is below
            // −3.75, so 3 rows with a gap of 3.33 are used.
            if (rows > 1 && rowGap < -panel.GetLineHeight() / 4f) {
                rows--;
                rowGap = (height - entrySize.Height * rows) / rows;
            }
            lineCount = ExportHelper.CeilingToInt(entrySize.Height / panel.GetLineHeight());
        }
        if (columnGap < 0f) {
            columnGap = 0f;
        }
        if (lineCount <= 1 && rowGap < minRowGap) {
            rowGap = minRowGap;
        }
        float x = panel.GetOwner().Bounds.X;
        float y = panel.GetOwner().Bounds.Y;
        if (singleRow && columns >= 2) {
            x += padding;
            x += columnGap;
        } else {
            x += padding;
            if (extraPadding) {
                x += padding;
            }
            x += columnGap / 2f;
        }
        // A positive gap starts half a gap down, less half a unit. With a zero or negative gap,
        // the start also rises half a unit if the first line would pass the area's bottom.
        if (rowGap > 0f) {
            y += rowGap / 2f - 0.5f;
        } else {
            y += rowGap / 2f;
            if (y + panel.GetLineHeight() > panel.GetOwner().GetChartArea().Height) {
                y -= 0.5f;
            }
        }
        GraphicsState state = canvas.Save();
        canvas.ResetClip();
        canvas.SetClip(panel.GetOwner().Bounds);
        StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
        area.GetSource().GetSheet().GetCells();
        for (int i = 0; i < entries.Count; i++) {
            ChartElement2 entry = entries[i];
            if (y > panel.GetOwner().Bounds.Bottom) {
                break;
            }
            RectangleF keyRect = new RectangleF(x, y, keySize.Width, keySize.Height);
            DrawEntryKey(canvas, panel, keyRect, entry, useFirstPoint);
            string text = entry.GetText();
            PointF textPoint = new PointF(x + keySize.Width + textSpacing, y);
            // Entries whose flags are locked or selected are moved so their baseline matches that
            // of the entry's base font, then raised by the flag's scale percentage of the base
            // font height. For example, a base height of 16 with an ascent of 12 and line spacing
            // of 18 puts the baseline at Y + 11. A text ascent of 7.5 gives a top at Y + 2.5, and
            // a scale of 30 lifts it by 4.8.
            if (entry.GetFlags().IsLocked() || entry.GetFlags().IsSelected()) {
                Font baseFont = entry.ResolveFont();
                float baseHeight = (float)Math.Ceiling((double)canvas.GetDevice().GetFontHeight(baseFont));
                float baseAscent = baseHeight * baseFont.FontFamily.GetCellAscent(baseFont.Style) / baseFont.FontFamily.GetEmHeight(baseFont.Style);
                float baseLineSpacing = baseHeight * baseFont.FontFamily.GetLineSpacing(baseFont.Style) / baseFont.FontFamily.GetEmHeight(baseFont.Style);
                float baseline = textPoint.Y - (baseLineSpacing - baseHeight) / 2f + baseAscent;
                Font textFont = entry.GetFont();
                float textHeight = (float)Math.Ceiling((double)canvas.GetDevice().GetFontHeight(textFont));
                float textAscent = textHeight * textFont.FontFamily.GetCellAscent(textFont.Style) / textFont.FontFamily.GetEmHeight(textFont.Style);
                float top = baseline - textAscent - 1f;
                textPoint.Y = top - (float)(entry.GetFlags().GetScale() / 100.0 * baseHeight);
            }
            if (singleRow) {
                if (entry.HasItems()) {
                    TextAlignmentSettings alignment = new TextAlignmentSettings();
                    alignment.HorizontalAlignment(StringAlignment.Near);
                    alignment.VerticalAlignment(StringAlignment.Near);
                    // In the single-row path, text is laid out in an effectively unbounded box so
                    // it never wraps.
                    new TextLayoutEngine3(new RectangleF(textPoint.X, textPoint.Y, int.MaxValue, int.MaxValue), alignment, entry.GetItems(), entry.GetFont(), entry.IsVisible(), true) {
                        styleSource = entry.GetPattern() as FormattedItem,
                        fontUsageSink = area.GetWorkbook().GetDeviceSettings()
                    }.Render(canvas, area.IsPaused());
                } else {
                    FormattedItem item = entry.GetPattern() as FormattedItem;
                    if (item != null && TextLayoutEngine3.ContainsCjk(entry.GetText()) && FontCatalog2.GetInstance().SupportsText(item.GetSecondaryLabel(), entry.GetFont().Style, entry.GetText())) {
                        TextAlignmentSettings alignment = new TextAlignmentSettings();
                        alignment.HorizontalAlignment(StringAlignment.Near);
                        alignment.VerticalAlignment(StringAlignment.Near);
                        RectangleF rect = new RectangleF(textPoint.X, textPoint.Y, int.MaxValue, int.MaxValue);
                        ItemList6 styles = new ItemList6();
                        styles.CreateStyle(entry.GetText(), entry.GetFont(), entry.GetColor(), entry.GetFlags(), RangeMode.Full, item.GetSecondNumber());
                        new TextLayoutEngine3(rect, alignment, styles, entry.GetFont(), entry.IsVisible(), true) {
                            styleSource = item,
                            fontUsageSink = area.GetWorkbook().GetDeviceSettings(),
                            allowBaselineAdjust = false
                        }.Render(canvas, area.IsPaused());
                    } else {
                        canvas.DrawString(entry.GetText(), entry.GetFont(), new SolidBrush(entry.GetColor()), textPoint.X, textPoint.Y, stringFormat);
                    }
                }
                // x advances by the text's measured width, with the measuring box at least one
                // line height plus one tall, as in DrawPointLegend.
                Size areaSize = panel.GetOwner().Bounds.Size;
                if (areaSize.Height < panel.GetLineHeight()) {
                    areaSize.Height = ExportHelper.RoundToInt(panel.GetLineHeight() + 1f);
                }
                SizeF textSize = ExportHelper.MeasureTextWithBounds(canvas, area.IsPaused(), text, entry.GetFont(), ImageTextHelper.ToSizeF(areaSize));
                x += keySize.Width + textSize.Width + 2 * textSpacing;
                x += columnGap;
                continue;
            }
            // Grid text is boxed to the rounded-up text width and a third of the area height, so
            // long entries wrap within their column.
            float boxWidth = ExportHelper.CeilingToInt(textArea.Width);
            float boxHeight = textArea.Height;
            RectangleF textRect = new RectangleF(textPoint.X, textPoint.Y, boxWidth, boxHeight);
            if (entry.HasItems()) {
                TextAlignmentSettings alignment = new TextAlignmentSettings();
                alignment.HorizontalAlignment(StringAlignment.Near);
                alignment.VerticalAlignment(StringAlignment.Near);
                new TextLayoutEngine3(textRect, alignment, entry.GetItems(), entry.GetFont(), entry.IsVisible(), true) {
                    styleSource = entry.GetPattern() as FormattedItem,
                    fontUsageSink = area.GetWorkbook().GetDeviceSettings()
                }.Render(canvas, area.IsPaused());
            } else {
                string entryText = entry.GetText();
                Font font = entry.GetFont();
                FormattedItem item = entry.GetPattern() as FormattedItem;
                if (item != null && TextLayoutEngine3.ContainsCjk(entryText) && FontCatalog2.GetInstance().SupportsText(item.GetSecondaryLabel(), font.Style, entryText)) {
                    TextAlignmentSettings alignment = new TextAlignmentSettings();
                    alignment.HorizontalAlignment(StringAlignment.Near);
                    alignment.VerticalAlignment(StringAlignment.Near);
                    ItemList6 styles = new ItemList6();
                    styles.CreateStyle(entryText, font, entry.GetColor(), entry.GetFlags(), RangeMode.Full, item.GetSecondNumber());
                    new TextLayoutEngine3(textRect, alignment, styles, font, entry.IsVisible(), true) {
                        styleSource = item,
                        fontUsageSink = area.GetWorkbook().GetDeviceSettings(),
                        allowBaselineAdjust = false
                    }.Render(canvas, area.IsPaused());
                } else {
                    using (SolidBrush brush = new SolidBrush(entry.GetColor())) {
                        canvas.DrawString(entryText, font, brush, textRect, stringFormat);
                    }
                }
            }
            x += entryWidth;
            x += columnGap;
            // Rows wrap on list position (i + 1), counting every entry in the list.
            if ((i + 1) % columns == 0) {
                x = panel.GetOwner().Bounds.X + padding + columnGap / 2f;
                y += entrySize.Height;
                y += rowGap;
            }
            if (y + entrySize.Height / 2f > panel.GetOwner().Bounds.Bottom) {
                break;
            }
        }
        canvas.Restore(state);
    }

    /// <summary>
    /// Draws the key for one legend entry. Trendline entries get a horizontal line through the
    /// middle of bounds. Series entries get a circle, a line with an optional marker, or a filled
    /// square, depending on the series kind. Entries of any other kind draw nothing. Line widths
    /// are capped by the entry font size through GetMaxLineWidth.
    /// </summary>
    internal static void DrawEntryKey(Canvas canvas, ChartPanel panel, RectangleF bounds, ChartElement2 entry, bool useFirstPoint) {
        Series series;
        int maxLineWidth = GetMaxLineWidth(entry.ResolveFont());
        if (entry.GetKind() == ElementFlag.Trendline) {
            PointF start = new PointF(bounds.X, bounds.Y + bounds.Height / 2f);
            PointF end = new PointF(bounds.Right, bounds.Y + bounds.Height / 2f);
            ChartLineStyle borderStyle = (ChartLineStyle)entry.GetBorder().GetLineStyle().Clone();
            if (borderStyle.GetWidth() > maxLineWidth) {
                borderStyle.GetPen().SetWidth(maxLineWidth);
            }
            borderStyle.Draw(start, end);
            return;
        }
        if (entry.GetKind() == ElementFlag.Series) {
            series = entry.GetAnchor();
            ChartLineStyle lineStyle = (ChartLineStyle)series.GetLineStyle().Clone();
            if (lineStyle.GetWidth() > maxLineWidth) {
                lineStyle.GetPen().SetWidth(maxLineWidth);
            }
            if (series.IsCircular()) {
                // The circle diameter is the panel key width, centred vertically in bounds.
                float size = panel.GetKeyWidth();
                RectangleF circle = new RectangleF(bounds.X, bounds.Y + (bounds.Height - size) / 2f, size, size);
                GraphicsPath graphicsPath = new GraphicsPath();
                graphicsPath.AddEllipse(circle);
                series.GetArea().Fill(graphicsPath);
                lineStyle.Draw(graphicsPath);
                return;
            }
            if (series.IsLineType()) {
                if (lineStyle.IsVisible()) {
                    lineStyle.Draw(bounds.X, bounds.Y + bounds.Height / 2f, bounds.X + bounds.Width, bounds.Y + bounds.Height / 2f);
                }
                if (series.GetMarker().GetStyle() != MarkerShape.None) {
                    float centerX = bounds.X + bounds.Width / 2f;
                    float centerY = bounds.Y + bounds.Height / 2f;
                    float markerSize;
                    // A marker size of zero, or one larger than MarkerSizeRatio × key height, is
                    // drawn at that maximum; smaller sizes are kept.
                    if (series.GetMarker().GetSize() == 0f) {
                        markerSize = bounds.Height * LegendMetrics.MarkerSizeRatio;
                    } else if (series.GetMarker().GetSize() <= bounds.Height * LegendMetrics.MarkerSizeRatio) {
                        markerSize = series.GetMarker().GetSize();
                    } else {
                        markerSize = bounds.Height * LegendMetrics.MarkerSizeRatio;
                    }
                    series.GetMarker().DrawAt(centerX, centerY, markerSize);
                }
            } else {
                float keyWidth = bounds.Width;
                // The square is bounds.Width wide, the panel key width tall, and centred
                // vertically.
                float keyHeight = panel.GetKeyWidth();
                RectangleF square = new RectangleF(bounds.X, bounds.Y + bounds.Height / 2f - keyHeight / 2f, keyWidth, keyHeight);
                square = ExportHelper.RoundRectangle(square);
                // useFirstPoint fills the square with the first point's frame instead of the
                // series area.
                if (!useFirstPoint) {
                    series.GetArea().Fill(square);
                } else {
                    series.GetPoints().GetPoint(0).GetFrame().Fill(square);
                }
                lineStyle.Draw(square);
            }
        }
    }

    /// <summary>
    /// Maps the font size to the thickest key line allowed: 1 at 4 or below, stepping up to 8 at
    /// 15. Above 15 the cap is the size minus 8, truncated; a 20-point font gives 12.
    /// </summary>
    private static int GetMaxLineWidth(Font font) {
        float size = font.Size;
        if (size <= 4f) {
            return 1;
        }
        if (size <= 6f) {
            return 2;
        }
        if (size <= 8f) {
            return 3;
        }
        if (size <= 9f) {
            return 4;
        }
        if (size <= 10f) {
            return 5;
        }
        if (size <= 12f) {
            return 6;
        }
        if (size <= 13f) {
            return 7;
        }
        if (size <= 15f) {
            return 8;
        }
        return (int)(size - 8f);
    }

    /// <summary>
    /// Checks whether the cached entry sizes fit when laid out in rows of the given column count.
    /// Every column except the last in a row is assumed to be as wide as the widest entry, and the
    /// last uses its own width; each entry also adds the key width. For example, widths 50, 80 and
    /// 60 in 2 columns with a key of 10 give rows of 180 and 90. An available width of 170
    /// therefore fails.
    /// </summary>
    private static bool FitsInColumns(ChartPanel panel, int availableWidth, int columns, float keyWidth) {
        float widest = 0f;
        // Widths are truncated to whole units before the maximum is taken. The list must already
        // have been filled by MeasureEntriesTotal.
        for (int i = 0; i < panel.EntrySizes.Count; i++) {
            SizeF sizeF = (SizeF)panel.EntrySizes[i];
            if ((int)sizeF.Width > widest) {
                widest = (int)sizeF.Width;
            }
        }
        for (int j = 0; j < panel.EntrySizes.Count; j += columns) {
            float rowWidth = 0f;
            int column = 0;
            while (column < columns && j + column < panel.EntrySizes.Count) {
                rowWidth += keyWidth;
                if (column < columns - 1) {
                    rowWidth += widest;
                } else {
                    SizeF lastSize = (SizeF)panel.EntrySizes[j + column];
                    rowWidth += lastSize.Width;
                }
                column++;
            }
            if (rowWidth > availableWidth) {
                return false;
            }
        }
        return true;
    }
}
