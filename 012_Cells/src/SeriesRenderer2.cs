/*
 * Lays out and paints horizontal bar charts, both flat 2D bars and projected 3D bars, and collects
 * the positions their data labels need. The 2D collectors handle clustered, stacked and
 * percent-stacked series on the plot rectangle. They turn each point's value into a pixel
 * rectangle using the value axis range and a per-category slot height, clip it to the plot and
 * paint it through DrawBarPoint. They return object arrays {seriesIndex, pointIndex, bar,
 * isPositive}, which DrawBarLabels later turns into labels. The 3D collectors position bars
 * through PlotMetrics and ArcRenderer corner projection and draw them as boxes or cylinders via
 * Draw3DBar. Their items feed DrawLabelBoxes (clustered) or DrawLeaderLines (stacked). Every
 * public entry point switches to a date-axis twin when the category axis is of date kind.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Carries no state; every member is static. Results travel between collectors and painters as
/// untyped ArrayLists of object arrays read back by slot position, so a change to the slot order
/// where items are built must be matched where they are cast back.
/// </summary>
internal struct SeriesRenderer2
{
    /// <summary>
    /// Builds one clustered 2D bar series: for each point it computes the bar rectangle, paints it
    /// at once and records a label item. zeroX is the pixel where bars start, and crossValue is the
    /// axis value at that pixel. Lengths are measured from crossValue, so both arguments must
    /// describe the same place. categoryCount decides how many slots the plot height is divided
    /// into.
    /// </summary>
    internal static ArrayList CollectBarSegments(Canvas canvas, ChartArea area, Series series, Rectangle plotArea, float zeroX, double crossValue, int categoryCount)
    {
        AxisGroup group = series.GetAxisGroup();
        ChartType2 chartType = ChartType2.Bar;
        SeriesCollection seriesCollection = area.GetSeriesCollection();
        ValueAxis categoryAxis;
        ValueAxis valueAxis;
        // barCount is the number of series of this chart type in the same axis group; it fixes how
        // many bars share one category slot.
        int barCount = SelectAxes(area, group, chartType, out categoryAxis, out valueAxis);
        // Date category axes place bars by date slot rather than by point index, so the whole
        // layout is handed to the date twin.
        if (categoryAxis.GetAxisKind() == AxisKind3.Date)
        {
            return CollectBarSegmentsByDate(canvas, area, series, plotArea, zeroX, crossValue);
        }
        // On a log axis, max, min, the major unit and the cross value are all moved into log
        // space, so the one linear pixel formula below serves both scales.
        double max = valueAxis.IsLogScale() ? valueAxis.ToLogValue(valueAxis.GetMaxValue()) : valueAxis.GetMaxValue();
        double min = valueAxis.IsLogScale() ? valueAxis.ToLogValue(valueAxis.GetMinValue()) : valueAxis.GetMinValue();
        double majorUnit = valueAxis.IsLogScale() ? ExportHelper.SafeLog10(valueAxis.GetMajorUnit()) : valueAxis.GetMajorUnit();
        crossValue = valueAxis.IsLogScale() ? valueAxis.ToLogValue(crossValue) : crossValue;
        // Overlap and gap width arrive as percentages; dividing by 100 gives fractions of one bar
        // height. For example, a gap width of 150 becomes 1.5 bar heights of empty space per slot.
        float overlap = series.GetOverlap() / 100f;
        float gapWidth = series.GetGapWidth() / 100f;
        ArrayList result = new ArrayList();
        // Each category gets an equal share of the plot height. For example, a height of 240 with
        // 4 slots gives 60 pixels per slot.
        double slotHeight = (double)plotArea.Height / (double)GetSlotCount(area, categoryAxis, categoryCount);
        // Position of this series among the series of the same type and group, used to offset it
        // inside the slot. A series not found there yields no bars and no labels.
        int seriesPosition = seriesCollection.IndexOfType(series, group, chartType);
        if (seriesPosition == -1)
        {
            return new ArrayList();
        }
        int seriesIndex = series.GetIndex();
        DataPointCollection points = series.GetPoints();
        for (int i = 0; i < points.Count; i++)
        {
            ShapeNode3 point = points.GetPoint(i);
            // Splits the slot so that all bars, less their overlaps, plus one gap fill it exactly.
            // With slot 60, 2 series, no overlap and gap 1.5: 60 / (2 + 1.5) = 17.14 per bar. That
            // gives a gap of 25.71, and 2 × 17.14 + 25.71 = 60. With 3 series, overlap 0.5 and no
            // gap: 60 / (3 - 1) = 30, and each series steps by 15.
            float barHeight = (float)slotHeight / (barCount - overlap * (barCount - 1) + gapWidth);
            float overlapHeight = barHeight * overlap;
            float gapHeight = barHeight * gapWidth;
            // Each earlier series pushes this bar by one bar height less the overlapped part.
            float offset = seriesPosition * (barHeight - overlapHeight);
            float barY = GetBarY(area, categoryAxis, plotArea, slotHeight, i, barHeight, gapHeight, offset);
            // Null and read-only points draw nothing, but their slot position has already been
            // worked out, so the neighbouring bars keep their places.
            if (point != null && !point.GetIsReadOnly())
            {
                double value = point.GetOpacity();
                // The length is signed as (cross - value). With cross 0, max 100, min 0 and width
                // 400, a value of 30 gives -120. Values above the cross value therefore come out
                // negative. SnapShortLength then widens sub-pixel lengths to one pixel so tiny
                // values stay visible.
                float barLength = SnapShortLength((float)((crossValue - value) / (max - min) * plotArea.Width), majorUnit, value);
                // Zero is tested after snapping, so only lengths that the snap forced to 0 or that
                // were exactly 0 count as empty.
                bool isZero = barLength == 0f;
                // The error bar is placed with the still-signed length, before the sign is folded
                // into position and width below.
                PlaceClusteredErrorBar(series, valueAxis, point, value, i, categoryCount, new PointF(zeroX, barY + barHeight / 2f), barLength, plotArea, max, min);
                float barX = zeroX;
                // Turns the signed length into a left edge and a positive width. On a normal axis
                // a negative length (value above cross) grows rightwards from zeroX, and a
                // positive one grows leftwards. On a reversed axis the directions swap.
                if (valueAxis.IsReversed())
                {
                    if (barLength < 0f)
                    {
                        barLength = -barLength;
                        barX -= barLength;
                    }
                }
                else if (barLength < 0f)
                {
                    barLength = -barLength;
                }
                else
                {
                    barX -= barLength;
                }
                RectangleF bar = new RectangleF(barX, barY, barLength, barHeight);
                RectangleF original = bar;
                // A bar is kept only if it still overlaps the plot vertically and, after clipping,
                // keeps roughly a third of its height. For a 19 pixel bar the clipped height must
                // be at least 5, since 5 + 1 ≥ (19 - 1) / 3.
                if (ClipHorizontalFirst(ref bar, plotArea) && bar.Height + 1f >= (barHeight - 1f) / 3f)
                {
                    // Zero-length bars are not painted, but they still produce a label item below.
                    if (!isZero)
                    {
                        DrawBarPoint(canvas, point, bar, zeroX, valueAxis, plotArea);
                    }
                    bool isPositive;
                    // A bar counts as negative when its unclipped centre lies left of zeroX and it
                    // has width. Otherwise any non-zero value is positive, and a zero value
                    // follows the axis direction. Label placement flips on this flag.
                    if (original.X + barLength / 2f < zeroX && bar.Width > 0f)
                    {
                        isPositive = false;
                    }
                    else if (value != 0d)
                    {
                        isPositive = true;
                    }
                    else
                    {
                        isPositive = !valueAxis.IsReversed();
                    }
                    bool inRange = true;
                    // Points whose value lies outside an axis range entirely above or below zero
                    // get no label. The small tolerance keeps values sitting on the boundary in
                    // range.
                    if (min > 0d && value + 9.999999974752427E-07 < min || max < 0d && value - 9.999999974752427E-07 > max)
                    {
                        inRange = false;
                    }
                    if (inRange)
                    {
                        // Slot layout read back by DrawBarLabels: series index, point index,
                        // clipped bar rectangle and the isPositive flag.
                        result.Add(new object[] { seriesIndex, i, bar, isPositive });
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Paints one 2D bar inside the plot area. The drawing state is saved first and restored at the
    /// end, so the clip set here does not leak into later drawing.
    /// </summary>
    private static void DrawBarPoint(Canvas canvas, ShapeNode3 point, RectangleF bar, float zeroX, ValueAxis valueAxis, Rectangle plotArea)
    {
        // The clip is the plot rectangle grown by one pixel on every side, so outlines lying
        // exactly on the plot edge are not cut off.
        Rectangle clip = new Rectangle(plotArea.X, plotArea.Y, plotArea.Width, plotArea.Height);
        clip.Inflate(1, 1);
        GraphicsState state = canvas.Save();
        canvas.SetClip(clip);
        // The bar rectangle is stored on the point only when it has a non-zero fill type or a
        // visible text frame.
        if (point.GetFrame().GetFillType() != 0 || point.GetTextFrame().IsVisible())
        {
            point.SetBounds(new RectangleF(bar.X, bar.Y, bar.Width, bar.Height));
        }
        ArcRenderer.ApplyPointFill(point);
        if (point.GetFrame().GetFillType() != 0)
        {
            // For gradient fills the number from GetOpacity is handed to the fill settings, with
            // opacity use switched on.
            if (point.GetFrame().HasFillFormat() && point.GetFrame().GetFillFormat().GetFillStyle() == FillStyle4.Gradient)
            {
                point.GetFrame().GetFillFormat().GetSettings().SetUseOpacity(true);
                point.GetFrame().GetFillFormat().GetSettings().SetOpacityValue(point.GetOpacity());
            }
            // Bars narrower than a tenth of a pixel skip the fill, but the text frame is still
            // drawn around them.
            if (bar.Width > 0.1f)
            {
                point.GetFrame().Fill(bar);
            }
        }
        point.GetTextFrame().Draw(bar);
        canvas.Restore(state);
    }

    /// <summary>
    /// Second pass over the items returned by the 2D collectors; it places and paints one data
    /// label per item. An empty plot area draws nothing.
    /// </summary>
    internal static void DrawBarLabels(Canvas canvas, ChartArea area, Rectangle plotArea, ArrayList items)
    {
        if (ExportHelper.IsEmptyRect(plotArea))
        {
            return;
        }
        SeriesCollection seriesCollection = area.GetSeriesCollection();
        for (int i = 0; i < items.Count; i++)
        {
            object[] item = (object[])items[i];
            int seriesIndex = (int)item[0];
            int pointIndex = (int)item[1];
            RectangleF bar = (RectangleF)item[2];
            bool isPositive = (bool)item[3];
            // Primary-group series measure against the primary category axis, and all others
            // against the secondary one.
            ValueAxis axis = seriesCollection.GetSeries(seriesIndex).GetAxisGroup() == AxisGroup.Primary ? area.GetCategoryAxis() : area.GetSecondaryCategoryAxis();
            // Each label's cell format is reset before DrawBarLabel measures it, so its size
            // reflects this point alone.
            CellRenderer3.ResetCellFormat(area, seriesIndex, pointIndex);
            DrawBarLabel(canvas, axis, seriesCollection, seriesIndex, pointIndex, bar, isPositive, plotArea.Width);
        }
    }

    /// <summary>
    /// Positions a single 2D bar label from its LabelPosition and the bar's sign, applies any
    /// manual layout, and paints it unless its far corner falls outside the chart. Label width is
    /// limited to maxWidth, which the caller passes as the plot width.
    /// </summary>
    private static void DrawBarLabel(Canvas canvas, ValueAxis axis, SeriesCollection seriesCollection, int seriesIndex, int pointIndex, RectangleF bar, bool isPositive, int maxWidth)
    {
        Series series = seriesCollection.GetSeries(seriesIndex);
        ShapeNode3 point = seriesCollection.GetSeries(seriesIndex).GetPoints().GetPoint(pointIndex);
        DataLabel2 label = point.GetLineFormat();
        SizeF size = CellRenderer3.MeasureCell(canvas, axis, seriesCollection, seriesIndex, pointIndex, maxWidth);
        float labelX = 0f;
        // Every position keeps the label vertically centred on the bar; only X varies between
        // cases.
        float labelY = bar.Y + (bar.Height - size.Height) / 2f;
        LabelPosition position = label.GetPosition();
        // Auto is resolved into a concrete position from the series' chart type.
        if (position == LabelPosition.Auto)
        {
            position = CellRenderer3.GetCellKind(seriesCollection.GetSeries(seriesIndex).GetChartType());
        }
        bool ignoreBounds = false;
        switch (position)
        {
            // Center puts the label's midpoint on the bar's midpoint.
            case LabelPosition.Center:
                labelX = bar.X + bar.Width / 2f - size.Width / 2f;
                break;
            // Inside base hugs the end at zeroX: 5 pixels in from the left edge for positive bars,
            // or flush with the right edge for negative ones.
            case LabelPosition.InsideBase:
                if (isPositive)
                {
                    labelX = bar.X + 5;
                }
                else
                {
                    labelX = bar.X + bar.Width - size.Width;
                }
                break;
            // Inside end hugs the far end: 1 pixel in from the right edge for positive bars and 6
            // pixels from the left for negative ones. A zero-width, non-stacked positive bar
            // instead uses 6 pixels past its X.
            case LabelPosition.InsideEnd:
                if (isPositive)
                {
                    if (bar.Width == 0f && !series.IsStacked() && !series.IsPercentStacked())
                    {
                        labelX = bar.X + 6;
                    }
                    else
                    {
                        labelX = bar.X + bar.Width - size.Width - 1;
                    }
                }
                else
                {
                    labelX = bar.X + 6;
                }
                // For non-stacked bars with width, the label is pushed back so it stays Padding
                // away from the base edge. Example: bar X 100, width 20, label width 30 gives
                // labelX 89. Since 89 - Padding < 100, the label shifts to 100 + Padding.
                if (bar.Width != 0f && !series.IsStacked() && !series.IsPercentStacked())
                {
                    if (isPositive)
                    {
                        if (labelX - CellRenderer3.Padding < bar.X)
                        {
                            labelX += bar.X - (labelX - CellRenderer3.Padding);
                        }
                    }
                    else if (labelX + CellRenderer3.Padding + size.Width > bar.Right)
                    {
                        labelX -= labelX + CellRenderer3.Padding + size.Width - bar.Right;
                    }
                }
                break;
            // Any other position is treated as outside end: 5 pixels beyond the far end on the
            // bar's side.
            default:
                // When the point's value does not exceed the cross axis maximum, the chart-bounds
                // check below is skipped and the label is always painted.
                if (point.GetOpacity() <= axis.GetCrossAxis().GetMaxValue())
                {
                    ignoreBounds = true;
                }
                if (isPositive)
                {
                    labelX = bar.X + bar.Width + 5;
                }
                else
                {
                    labelX = bar.X - size.Width - 5;
                }
                break;
        }
        // Manual layout offsets are applied last, on top of the automatic position.
        ApplyManualLayout(label, axis, isPositive, ref labelX, ref labelY);
        // The anchor sits one label width in from the bar's outer end, at the bar's vertical
        // middle.
        float anchorX = isPositive ? bar.Right - size.Width : bar.X + size.Width;
        label.AnchorPoint = new PointF(anchorX, bar.Y + bar.Height / 2f);
        // The position is rounded and the size ceilinged so the integer box never cuts off
        // measured text.
        label.GetBox().Bounds = new Rectangle(ExportHelper.RoundToInt(labelX), ExportHelper.RoundToInt(labelY), ExportHelper.CeilingToInt(size.Width), ExportHelper.CeilingToInt(size.Height));
        label.GetBox().SetIsPositive(isPositive);
        label.GetBox().Arrange();
        bool outside = false;
        Rectangle bounds = label.GetBox().ActualBounds;
        PointF corner = new PointF((float)(bounds.X + bounds.Width), (float)(bounds.Y + bounds.Height));
        // Only the bottom-right corner of the arranged box is tested against the chart size; a
        // label whose corner lies outside is not painted.
        if (!ignoreBounds)
        {
            if (corner.X < 0f || corner.X > axis.GetChart().Width || corner.Y < 0f || corner.Y > axis.GetChart().Height)
            {
                outside = true;
            }
        }
        if (!outside)
        {
            CellRenderer3.PaintCell(canvas, axis, seriesCollection, seriesIndex, pointIndex, bounds);
        }
    }

    /// <summary>
    /// Moves a label by its manual layout offsets, but only for a layout whose version is 2007.
    /// Absolute axes replace the coordinate. Relative X offsets are mirrored for negative bars, so
    /// a positive offset always points away from the bar.
    /// </summary>
    private static void ApplyManualLayout(DataLabel2 label, ValueAxis axis, bool isPositive, ref float x, ref float y)
    {
        if (label.GetLayout() == null || label.GetLayout().GetVersion() != 2007)
        {
            return;
        }
        if (label.GetLayout().IsXAbsolute())
        {
            x = label.GetBox().GetOffsetX();
        }
        else
        {
            // Example: an offset of 10 moves a positive bar's label 10 pixels right and a negative
            // bar's label 10 pixels left.
            x += (isPositive ? 1 : -1) * label.GetBox().GetOffsetX();
        }
        if (label.GetLayout().IsYAbsolute())
        {
            y = label.GetBox().GetOffsetY();
        }
        else
        {
            // The relative Y offset is inverted when the axis cross mode is 2, or cross mode 3 on
            // a reversed axis; otherwise it is added as given.
            int direction = 1;
            if (axis.CrossMode == 2)
            {
                direction = -1;
            }
            else if (axis.CrossMode == 3 && axis.IsReversed())
            {
                direction = -1;
            }
            y += direction * label.GetBox().GetOffsetY();
        }
    }

    /// <summary>
    /// Date-axis twin of the clustered layout. Each point is placed in the slot for its category
    /// value, counted in base date units from the axis minimum, so gaps between dates become empty
    /// slots. The point count comes from the category values rather than from the series' points.
    /// </summary>
    private static ArrayList CollectBarSegmentsByDate(Canvas canvas, ChartArea area, Series series, Rectangle plotArea, float zeroX, double crossValue)
    {
        AxisGroup group = series.GetAxisGroup();
        ChartType2 chartType = ChartType2.Bar;
        SeriesCollection seriesCollection = area.GetSeriesCollection();
        ValueAxis categoryAxis;
        ValueAxis valueAxis;
        int barCount = SelectAxes(area, group, chartType, out categoryAxis, out valueAxis);
        // Integer category values for this group's category data, indexed in point order.
        IntList categories = GetCategoryValues(area, group);
        double max = valueAxis.IsLogScale() ? valueAxis.ToLogValue(valueAxis.GetMaxValue()) : valueAxis.GetMaxValue();
        double min = valueAxis.IsLogScale() ? valueAxis.ToLogValue(valueAxis.GetMinValue()) : valueAxis.GetMinValue();
        double majorUnit = valueAxis.IsLogScale() ? ExportHelper.SafeLog10(valueAxis.GetMajorUnit()) : valueAxis.GetMajorUnit();
        crossValue = valueAxis.IsLogScale() ? valueAxis.ToLogValue(crossValue) : crossValue;
        float overlap = series.GetOverlap() / 100f;
        float gapWidth = series.GetGapWidth() / 100f;
        ArrayList result = new ArrayList();
        int pointCount = categories.GetCount();
        DateUnit baseUnit = categoryAxis.GetBaseUnit();
        int minCategory = (int)categoryAxis.GetMinValue();
        int maxCategory = (int)categoryAxis.GetMaxValue();
        // Slot count follows the date span of the axis, not the number of points, so sparse dates
        // leave empty rows.
        double slotHeight = (double)plotArea.Height / (double)GetDateSlotCount(area, categoryAxis, baseUnit, maxCategory, minCategory);
        for (int i = 0; i < pointCount; i++)
        {
            ShapeNode3 point = series.GetPoints().GetPoint(i);
            float barHeight = (float)(slotHeight / (barCount - overlap * (barCount - 1) + gapWidth));
            float overlapHeight = barHeight * overlap;
            float gapHeight = barHeight * gapWidth;
            // GetDateBarY takes no series offset, so the series shift is applied to barY
            // separately below.
            float barY = GetDateBarY(area, categoryAxis, baseUnit, categories[i], minCategory, slotHeight, barHeight, gapHeight, plotArea);
            // The position does not change between iterations, so a -1 is met on the first pass
            // before anything has been collected.
            int seriesPosition = seriesCollection.IndexOfType(series, group, chartType);
            if (seriesPosition == -1)
            {
                return new ArrayList();
            }
            int seriesIndex = series.GetIndex();
            // On a reversed category axis later series move down the screen; otherwise they move
            // up.
            if (categoryAxis.IsReversed())
            {
                barY += seriesPosition * (barHeight - overlapHeight);
            }
            else
            {
                barY -= seriesPosition * (barHeight - overlapHeight);
            }
            if (point != null && !point.GetIsReadOnly())
            {
                double value = point.GetOpacity();
                // Same signed length, snap, error bar and orientation steps as the category-axis
                // version.
                float barLength = SnapShortLength((float)((crossValue - value) / (max - min) * plotArea.Width), majorUnit, value);
                bool isZero = barLength == 0f;
                PlaceClusteredErrorBar(series, valueAxis, point, value, i, pointCount, new PointF(zeroX, barY + barHeight / 2f), barLength, plotArea, max, min);
                float barX = zeroX;
                if (!valueAxis.IsReversed())
                {
                    if (barLength < 0f)
                    {
                        barLength = -barLength;
                    }
                    else
                    {
                        barX -= barLength;
                    }
                }
                else if (barLength < 0f)
                {
                    barLength = -barLength;
                    barX -= barLength;
                }
                RectangleF bar = new RectangleF(barX, barY, barLength, barHeight);
                // The date layout clips the vertical extent first and then requires horizontal
                // overlap. The category-axis version does the reverse.
                if (ClipVerticalFirst(ref bar, plotArea) && bar.Height + 1f >= (barHeight - 1f) / 3f)
                {
                    if (!isZero)
                    {
                        DrawBarPoint(canvas, point, bar, zeroX, valueAxis, plotArea);
                    }
                    bool isPositive;
                    // Here the sign test uses the clipped bar's left edge rather than the
                    // unclipped centre.
                    if (bar.X < zeroX)
                    {
                        isPositive = false;
                    }
                    else if (value != 0d)
                    {
                        isPositive = true;
                    }
                    else
                    {
                        isPositive = !valueAxis.IsReversed();
                    }
                    bool inRange = true;
                    // Unlike the category-axis version, this range test uses no tolerance.
                    if (min > 0d && value < min || max < 0d && value > max)
                    {
                        inRange = false;
                    }
                    if (inRange)
                    {
                        result.Add(new object[] { seriesIndex, i, bar, isPositive });
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Lays out one stacked 2D bar series. Each point's bar starts where the same-signed values of
    /// earlier series at that category end. Series lines are drawn between consecutive categories
    /// as the loop goes. zeroX is derived here from the value axis range, not passed in.
    /// </summary>
    internal static ArrayList CollectStackedSegments(Canvas canvas, ChartArea area, Series series, Rectangle plotArea, int categoryCount)
    {
        AxisGroup group = series.GetAxisGroup();
        ChartType2 chartType = ChartType2.BarStacked;
        SeriesCollection seriesCollection = area.GetSeriesCollection();
        ValueAxis categoryAxis;
        ValueAxis valueAxis;
        int barCount = SelectAxes(area, group, chartType, out categoryAxis, out valueAxis);
        float zeroX = GetZeroPosition(valueAxis, plotArea);
        if (categoryAxis.GetAxisKind() == AxisKind3.Date)
        {
            return CollectStackedSegmentsByDate(canvas, area, series, plotArea, zeroX);
        }
        float overlap = series.GetOverlap() / 100f;
        float gapWidth = series.GetGapWidth() / 100f;
        ArrayList result = new ArrayList();
        double slotHeight = (double)plotArea.Height / (double)GetSlotCount(area, categoryAxis, categoryCount);
        // Every series of the stacked type in this group, in stacking order; SumStackBelow reads
        // earlier entries of it.
        IList seriesOfType = seriesCollection.GetSeriesOfType(group, chartType);
        int seriesPosition = seriesCollection.IndexOfType(series, group, chartType);
        if (seriesPosition == -1)
        {
            return new ArrayList();
        }
        int seriesIndex = series.GetIndex();
        DataPointCollection points = series.GetPoints();
        // Holds the last bar that took part in series lines, as {rectangle, isPositive};
        // DrawSeriesLine replaces it.
        ArrayList previousLine = new ArrayList();
        for (int i = 0; i < points.Count; i++)
        {
            ShapeNode3 point = points.GetPoint(i);
            float barHeight = (float)slotHeight / (barCount - overlap * (barCount - 1) + gapWidth);
            float overlapHeight = barHeight * overlap;
            float gapHeight = barHeight * gapWidth;
            float offset = seriesPosition * (barHeight - overlapHeight);
            float barY = GetBarY(area, categoryAxis, plotArea, slotHeight, i, barHeight, gapHeight, offset);
            ArrayList linePoints = new ArrayList();
            if (point != null)
            {
                double value = point.GetOpacity();
                // Returns this value plus every same-signed value of earlier series at this point,
                // i.e. the far end of this bar's stack.
                double stackTotal = SumStackBelow(seriesOfType, seriesPosition, i, value);
                // A divisor of 1 keeps raw values. The point count is the error-bar count, and
                // true selects horizontal-first clipping.
                AddFlatStackedBar(canvas, series, point, valueAxis, plotArea, value, stackTotal, 1d, series.GetPoints().Count, zeroX, barY, barHeight, true, seriesIndex, i, result, linePoints);
            }
            // Called for every category, even empty ones. An empty linePoints leaves previousLine
            // unchanged, so the line bridges over missing bars.
            DrawSeriesLine(canvas, series, ref previousLine, linePoints);
        }
        return result;
    }

    /// <summary>
    /// Decides whether a stacked bar gets a label, using its unclipped rectangle. Auto text and
    /// inside-base labels always show. Any bar reaching right of the plot's left edge shows.
    /// Otherwise only a zero-length bar sitting exactly on the left edge shows.
    /// </summary>
    private static bool IsLabelVisible(RectangleF bar, Rectangle plotArea, DataLabel2 label, bool isZero)
    {
        if (label.GetBox().GetTextFormat().IsAutoText())
        {
            return true;
        }
        if (label.GetPosition() == LabelPosition.InsideBase)
        {
            return true;
        }
        if (bar.Right > plotArea.Left)
        {
            return true;
        }
        return bar.X == plotArea.Left & isZero;
    }

    /// <summary>
    /// Draws a series line from the previous category's bar to the current one, meeting each bar at
    /// its outer end (right for positive, left for negative). previous and current each hold
    /// {rectangle, isPositive}.
    /// </summary>
    private static void DrawSeriesLine(Canvas canvas, Series series, ref ArrayList previous, ArrayList current)
    {
        if (previous.Count > 0 && current.Count > 0 && series.HasSeriesLines())
        {
            RectangleF previousBar = (RectangleF)previous[0];
            bool previousPositive = (bool)previous[1];
            RectangleF currentBar = (RectangleF)current[0];
            bool currentPositive = (bool)current[1];
            PointF start;
            PointF end;
            // When the previous bar is higher on screen, the line runs from its bottom to the
            // current bar's top; otherwise from its top to the current bar's bottom.
            if (previousBar.Y < currentBar.Y)
            {
                start = new PointF(previousPositive ? previousBar.Right : previousBar.Left, previousBar.Bottom);
                end = new PointF(currentPositive ? currentBar.Right : currentBar.Left, currentBar.Top);
            }
            else
            {
                start = new PointF(previousPositive ? previousBar.Right : previousBar.Left, previousBar.Top);
                end = new PointF(currentPositive ? currentBar.Right : currentBar.Left, currentBar.Bottom);
            }
            series.GetSeriesLines().Draw(start, end);
        }
        // Only a non-empty current list replaces previous, so categories without a recorded bar
        // are skipped.
        if (current.Count > 0)
        {
            previous = current;
        }
    }

    /// <summary>
    /// Date-axis twin of the stacked layout. It combines the date slotting of
    /// CollectBarSegmentsByDate with the stacking of CollectStackedSegments, and uses
    /// vertical-first clipping.
    /// </summary>
    private static ArrayList CollectStackedSegmentsByDate(Canvas canvas, ChartArea area, Series series, Rectangle plotArea, float zeroX)
    {
        AxisGroup group = series.GetAxisGroup();
        ChartType2 chartType = ChartType2.BarStacked;
        SeriesCollection seriesCollection = area.GetSeriesCollection();
        ValueAxis categoryAxis;
        ValueAxis valueAxis;
        int barCount = SelectAxes(area, group, chartType, out categoryAxis, out valueAxis);
        IntList categories = GetCategoryValues(area, group);
        float overlap = series.GetOverlap() / 100f;
        float gapWidth = series.GetGapWidth() / 100f;
        ArrayList result = new ArrayList();
        int pointCount = categories.GetCount();
        DateUnit baseUnit = categoryAxis.GetBaseUnit();
        int minCategory = (int)categoryAxis.GetMinValue();
        int maxCategory = (int)categoryAxis.GetMaxValue();
        double slotHeight = (double)plotArea.Height / (double)GetDateSlotCount(area, categoryAxis, baseUnit, maxCategory, minCategory);
        ArrayList previousLine = new ArrayList();
        for (int i = 0; i < pointCount; i++)
        {
            ShapeNode3 point = series.GetPoints().GetPoint(i);
            float barHeight = (float)(slotHeight / (barCount - overlap * (barCount - 1) + gapWidth));
            float overlapHeight = barHeight * overlap;
            float gapHeight = barHeight * gapWidth;
            float barY = GetDateBarY(area, categoryAxis, baseUnit, categories[i], minCategory, slotHeight, barHeight, gapHeight, plotArea);
            // The series list and position are loop-invariant but re-read each iteration; a -1
            // returns empty on the first pass.
            IList seriesOfType = seriesCollection.GetSeriesOfType(group, chartType);
            int seriesPosition = seriesCollection.IndexOfType(series, group, chartType);
            if (seriesPosition == -1)
            {
                return new ArrayList();
            }
            int seriesIndex = series.GetIndex();
            if (categoryAxis.IsReversed())
            {
                barY += seriesPosition * (barHeight - overlapHeight);
            }
            else
            {
                barY -= seriesPosition * (barHeight - overlapHeight);
            }
            ArrayList linePoints = new ArrayList();
            if (point != null)
            {
                double value = point.GetOpacity();
                double stackTotal = SumStackBelow(seriesOfType, seriesPosition, i, value);
                // The date variant passes the category-value count as the error-bar count and
                // false for vertical-first clipping.
                AddFlatStackedBar(canvas, series, point, valueAxis, plotArea, value, stackTotal, 1d, pointCount, zeroX, barY, barHeight, false, seriesIndex, i, result, linePoints);
            }
            DrawSeriesLine(canvas, series, ref previousLine, linePoints);
        }
        return result;
    }

    /// <summary>
    /// Lays out one percent-stacked 2D bar series. Each bar is a stacked bar whose value and stack
    /// end are divided by the absolute total of the category, so all stacks share the same full
    /// length.
    /// </summary>
    internal static ArrayList CollectPercentSegments(Canvas canvas, ChartArea area, Series series, Rectangle plotArea, int categoryCount)
    {
        AxisGroup group = series.GetAxisGroup();
        ChartType2 chartType = ChartType2.BarPercentStacked;
        SeriesCollection seriesCollection = area.GetSeriesCollection();
        ValueAxis categoryAxis;
        ValueAxis valueAxis;
        int barCount = SelectAxes(area, group, chartType, out categoryAxis, out valueAxis);
        float zeroX = GetZeroPosition(valueAxis, plotArea);
        if (categoryAxis.GetAxisKind() == AxisKind3.Date)
        {
            return CollectPercentSegmentsByDate(canvas, area, series, plotArea, zeroX);
        }
        float overlap = series.GetOverlap() / 100f;
        float gapWidth = series.GetGapWidth() / 100f;
        ArrayList result = new ArrayList();
        double slotHeight = (double)plotArea.Height / (double)GetSlotCount(area, categoryAxis, categoryCount);
        IList seriesOfType = seriesCollection.GetSeriesOfType(group, chartType);
        int seriesPosition = seriesCollection.IndexOfType(series, group, chartType);
        if (seriesPosition == -1)
        {
            return new ArrayList();
        }
        int seriesIndex = series.GetIndex();
        DataPointCollection points = series.GetPoints();
        ArrayList previousLine = new ArrayList();
        for (int i = 0; i < points.Count; i++)
        {
            ShapeNode3 point = points.GetPoint(i);
            float barHeight = (float)slotHeight / (barCount - overlap * (barCount - 1) + gapWidth);
            float overlapHeight = barHeight * overlap;
            float gapHeight = barHeight * gapWidth;
            float offset = seriesPosition * (barHeight - overlapHeight);
            float barY = GetBarY(area, categoryAxis, plotArea, slotHeight, i, barHeight, gapHeight, offset);
            ArrayList linePoints = new ArrayList();
            if (point != null)
            {
                double value = point.GetOpacity();
                double stackTotal = SumStackBelow(seriesOfType, seriesPosition, i, value);
                // Sum of absolute values of every series of this type at this point. It is the
                // divisor for lengths and error bars.
                double total = SumAbsolute(seriesOfType, i);
                // A category whose values are all zero is skipped entirely, including the
                // series-line call, so no line runs through it.
                if (total == 0d)
                {
                    continue;
                }
                // Unlike the stacked layout, the error-bar count here is categoryCount rather than
                // the series' point count.
                AddFlatStackedBar(canvas, series, point, valueAxis, plotArea, value, stackTotal, total, categoryCount, zeroX, barY, barHeight, true, seriesIndex, i, result, linePoints);
            }
            DrawSeriesLine(canvas, series, ref previousLine, linePoints);
        }
        return result;
    }

    /// <summary>
    /// Date-axis twin of the percent-stacked layout, following the same date slotting and
    /// vertical-first clipping as the other date variants.
    /// </summary>
    private static ArrayList CollectPercentSegmentsByDate(Canvas canvas, ChartArea area, Series series, Rectangle plotArea, float zeroX)
    {
        AxisGroup group = series.GetAxisGroup();
        ChartType2 chartType = ChartType2.BarPercentStacked;
        SeriesCollection seriesCollection = area.GetSeriesCollection();
        ValueAxis categoryAxis;
        ValueAxis valueAxis;
        int barCount = SelectAxes(area, group, chartType, out categoryAxis, out valueAxis);
        IntList categories = GetCategoryValues(area, group);
        float overlap = series.GetOverlap() / 100f;
        float gapWidth = series.GetGapWidth() / 100f;
        ArrayList result = new ArrayList();
        int pointCount = categories.GetCount();
        DateUnit baseUnit = categoryAxis.GetBaseUnit();
        int minCategory = (int)categoryAxis.GetMinValue();
        int maxCategory = (int)categoryAxis.GetMaxValue();
        double slotHeight = (double)plotArea.Height / (double)GetDateSlotCount(area, categoryAxis, baseUnit, maxCategory, minCategory);
        ArrayList previousLine = new ArrayList();
        for (int i = 0; i < pointCount; i++)
        {
            ShapeNode3 point = series.GetPoints().GetPoint(i);
            float barHeight = (float)(slotHeight / (barCount - overlap * (barCount - 1) + gapWidth));
            float overlapHeight = barHeight * overlap;
            float gapHeight = barHeight * gapWidth;
            float barY = GetDateBarY(area, categoryAxis, baseUnit, categories[i], minCategory, slotHeight, barHeight, gapHeight, plotArea);
            IList seriesOfType = seriesCollection.GetSeriesOfType(group, chartType);
            int seriesPosition = seriesCollection.IndexOfType(series, group, chartType);
            if (seriesPosition == -1)
            {
                return new ArrayList();
            }
            int seriesIndex = series.GetIndex();
            if (categoryAxis.IsReversed())
            {
                barY += seriesPosition * (barHeight - overlapHeight);
            }
            else
            {
                barY -= seriesPosition * (barHeight - overlapHeight);
            }
            ArrayList linePoints = new ArrayList();
            if (point != null)
            {
                double value = point.GetOpacity();
                double stackTotal = SumStackBelow(seriesOfType, seriesPosition, i, value);
                // All-zero categories are skipped as in the category-axis version.
                double total = SumAbsolute(seriesOfType, i);
                if (total == 0d)
                {
                    continue;
                }
                AddFlatStackedBar(canvas, series, point, valueAxis, plotArea, value, stackTotal, total, pointCount, zeroX, barY, barHeight, false, seriesIndex, i, result, linePoints);
            }
            DrawSeriesLine(canvas, series, ref previousLine, linePoints);
        }
        return result;
    }

    /// <summary>
    /// Picks the primary or secondary category and value axes for the group. It returns how many
    /// series of the given type share that group, which is the number of bars per slot.
    /// </summary>
    private static int SelectAxes(ChartArea area, AxisGroup group, ChartType2 chartType, out ValueAxis categoryAxis, out ValueAxis valueAxis)
    {
        SeriesCollection seriesCollection = area.GetSeriesCollection();
        if (group == AxisGroup.Primary)
        {
            categoryAxis = area.GetCategoryAxis();
            valueAxis = area.GetValueAxis();
            return seriesCollection.CountOfType(AxisGroup.Primary, chartType);
        }
        categoryAxis = area.GetSecondaryCategoryAxis();
        valueAxis = area.GetSecondaryValueAxis();
        return seriesCollection.CountOfType(AxisGroup.Secondary, chartType);
    }

    /// <summary>
    /// Category values for the group's category data, as produced by
    /// AxisLabelLayout.MeasureAllLabels with the chart's 1904 date flag.
    /// </summary>
    private static IntList GetCategoryValues(ChartArea area, AxisGroup group)
    {
        if (group == AxisGroup.Primary)
        {
            return AxisLabelLayout.MeasureAllLabels(area.GetSeriesCollection().GetCategoryData(), area.IsDate1904());
        }
        return AxisLabelLayout.MeasureAllLabels(area.GetSeriesCollection().GetSecondaryCategoryData(), area.IsDate1904());
    }

    /// <summary>
    /// Slot count for a category axis. Between-categories layout gives one slot per category.
    /// Otherwise bars centre on tick marks, so one fewer slot is used. Example: 5 categories give 4
    /// slots, with half a slot hanging past each end. A single category still gets 1 slot, avoiding
    /// division by zero.
    /// </summary>
    private static int GetSlotCount(ChartArea area, ValueAxis categoryAxis, int categoryCount)
    {
        if (categoryAxis.IsBetweenCategories() || area.IsCrossBetween())
        {
            return categoryCount;
        }
        int slotCount = categoryCount - 1;
        if (slotCount == 0)
        {
            slotCount = 1;
        }
        return slotCount;
    }

    /// <summary>
    /// Date-axis slot count from the DiffUnits result between the axis max and min.
    /// Between-categories adds one; otherwise the result is used as is, and 0 becomes 1. Example: a
    /// result of 5 gives 6 slots between categories, or 5 on ticks.
    /// </summary>
    private static int GetDateSlotCount(ChartArea area, ValueAxis categoryAxis, DateUnit baseUnit, int maxCategory, int minCategory)
    {
        if (categoryAxis.IsBetweenCategories() || area.IsCrossBetween())
        {
            return AxisGridPainter.DiffUnits(baseUnit, maxCategory, minCategory, area.IsDate1904()) + 1;
        }
        int slotCount = AxisGridPainter.DiffUnits(baseUnit, maxCategory, minCategory, area.IsDate1904());
        if (slotCount == 0)
        {
            slotCount = 1;
        }
        return slotCount;
    }

    /// <summary>
    /// Slot index of a category value: the value is first aligned to the start of its base unit,
    /// then counted in base units from the axis minimum.
    /// </summary>
    private static int GetDateSlot(ChartArea area, DateUnit baseUnit, int category, int minCategory)
    {
        category = AxisGridPainter.StartOf(baseUnit, category, area.IsDate1904());
        return AxisGridPainter.DiffUnits(baseUnit, category, minCategory, area.IsDate1904());
    }

    /// <summary>
    /// Screen Y of a bar's top edge. The offset within the plot is slot × index + half a gap +
    /// series offset, less half a slot when bars sit on ticks. Non-reversed axes measure this from
    /// the bottom. Example: Y 10, height 240, slot 60, index 1, gap 25.71, bar 17.14, offset 0
    /// gives 72.86 from the bottom, so the top is 10 + 240 - 72.86 - 17.14 = 160.
    /// </summary>
    private static float GetBarY(ChartArea area, ValueAxis categoryAxis, Rectangle plotArea, double slotHeight, int index, float barHeight, float gapHeight, float offset)
    {
        float barY = (float)slotHeight * index + gapHeight / 2f + offset;
        if (!categoryAxis.IsBetweenCategories() && !area.IsCrossBetween())
        {
            barY -= (float)(slotHeight / 2d);
        }
        if (!categoryAxis.IsReversed())
        {
            return plotArea.Y + plotArea.Height - barY - barHeight;
        }
        return plotArea.Y + barY;
    }

    /// <summary>
    /// Screen Y of a date-axis bar's top edge for the first series; the caller adds the series
    /// offset. It follows the same half-slot and bottom-up rules as GetBarY.
    /// </summary>
    private static float GetDateBarY(ChartArea area, ValueAxis categoryAxis, DateUnit baseUnit, int category, int minCategory, double slotHeight, float barHeight, float gapHeight, Rectangle plotArea)
    {
        int slot = GetDateSlot(area, baseUnit, category, minCategory);
        float slotOffset = (float)(slotHeight * slot);
        if (!categoryAxis.IsBetweenCategories() && !area.IsCrossBetween())
        {
            slotOffset -= (float)(slotHeight / 2d);
        }
        if (categoryAxis.IsReversed())
        {
            return (float)(plotArea.Y + slotOffset + gapHeight / 2f);
        }
        return plotArea.Y + plotArea.Height - barHeight - slotOffset - gapHeight / 2f;
    }

    /// <summary>
    /// Pixel where value zero sits on the value axis. Example: min -50, max 150, plot X 0, width
    /// 400. Not reversed: 400 - 150/200 × 400 = 100. Reversed: 0 + 300 = 300.
    /// </summary>
    private static float GetZeroPosition(ValueAxis valueAxis, Rectangle plotArea)
    {
        if (valueAxis.IsReversed())
        {
            return plotArea.X + (float)valueAxis.GetMaxValue() / (float)(valueAxis.GetMaxValue() - valueAxis.GetMinValue()) * plotArea.Width;
        }
        return plotArea.Right - (float)valueAxis.GetMaxValue() / (float)(valueAxis.GetMaxValue() - valueAxis.GetMinValue()) * plotArea.Width;
    }

    /// <summary>
    /// Widens bar lengths strictly between -1 and 1 pixel to a full pixel, keeping their sign, so
    /// small non-zero values remain visible. Example: -0.4 becomes -1.
    /// </summary>
    private static float SnapShortLength(float length, double majorUnit, double value)
    {
        if (length < 0f && length > -1f)
        {
            // A length under 0.1 pixel collapses to 0 instead, but only when the major unit
            // exceeds the value by more than 1e8 times. Positive lengths use a 1e7 limit.
            if (Math.Abs(length) < 0.1 && majorUnit / Math.Abs(value) > 1e+08)
            {
                return 0f;
            }
            return -1f;
        }
        if (length > 0f && length < 1f)
        {
            if (Math.Abs(length) < 0.1 && majorUnit / Math.Abs(value) > 1e+07)
            {
                return 0f;
            }
            return 1f;
        }
        return length;
    }

    /// <summary>
    /// Places the series error bar at one clustered bar's end, converting the value error range
    /// into pixel lengths on the same scale as the bar. The error bar is always updated when
    /// present, with zero lengths when its display type is None or the point's GetIsEnabled is
    /// true.
    /// </summary>
    private static void PlaceClusteredErrorBar(Series series, ValueAxis valueAxis, ShapeNode3 point, double value, int pointIndex, int count, PointF origin, float barLength, Rectangle plotArea, double max, double min)
    {
        DataLabel errorBar = series.GetErrorBar();
        double minus = 0d;
        double plus = 0d;
        float minusLength = 0f;
        float plusLength = 0f;
        if (errorBar != null && errorBar.GetDisplayType() != LabelMode2.None && !point.GetIsEnabled())
        {
            ErrorBarRenderer.ComputeErrorRange(valueAxis, errorBar, value, pointIndex, series.GetPoints(), count, ref minus, ref plus);
            // On a linear axis the minus and plus amounts scale directly by width over span.
            // Example: span 100, width 400, minus 5 gives 20 pixels.
            if (!valueAxis.IsLogScale())
            {
                minusLength = (float)minus / (float)(max - min) * plotArea.Width;
                plusLength = (float)plus / (float)(max - min) * plotArea.Width;
            }
            else
            {
                // On a log axis the returned bounds are turned into pixel distances from the
                // value's own pixel position.
                float valueLength = (float)value / (float)(max - min) * plotArea.Width;
                minusLength = valueLength - (float)minus / (float)(max - min) * plotArea.Width;
                plusLength = (float)plus / (float)(max - min) * plotArea.Width - valueLength;
            }
            // origin is a local copy of the struct, so this shift moves it to the bar's end for
            // SetPosition only. Because barLength is (cross - value), subtracting it moves right
            // for values above the cross on a normal axis.
            if (!valueAxis.IsReversed())
            {
                origin.X -= barLength;
            }
            else
            {
                origin.X += barLength;
            }
        }
        if (errorBar != null)
        {
            errorBar.SetPosition(origin, minusLength, plusLength);
        }
    }

    /// <summary>
    /// Stacked counterpart of PlaceClusteredErrorBar. The error range is divided by the same
    /// divisor as the bar (the category total for percent stacks), and the origin moves to the end
    /// of this bar's stack.
    /// </summary>
    private static void PlaceStackedErrorBar(Series series, ValueAxis valueAxis, ShapeNode3 point, double value, int pointIndex, int count, double divisor, PointF origin, float stackLength, int plotWidth)
    {
        DataLabel errorBar = series.GetErrorBar();
        double minus = 0d;
        double plus = 0d;
        float minusLength = 0f;
        float plusLength = 0f;
        if (errorBar != null && errorBar.GetDisplayType() != LabelMode2.None && !point.GetIsEnabled())
        {
            ErrorBarRenderer.ComputeErrorRange(valueAxis, errorBar, value, pointIndex, series.GetPoints(), count, ref minus, ref plus);
            plus /= divisor;
            minus /= divisor;
            minusLength = (float)minus / (float)(valueAxis.GetMaxValue() - valueAxis.GetMinValue()) * plotWidth;
            plusLength = (float)plus / (float)(valueAxis.GetMaxValue() - valueAxis.GetMinValue()) * plotWidth;
            // The origin moves away from zeroX by the stack length: right for positive values on a
            // normal axis and left on a reversed one, with zero or negative values going the other
            // way.
            if (!valueAxis.IsReversed())
            {
                if (value <= 0d)
                {
                    origin.X -= stackLength;
                }
                else
                {
                    origin.X += stackLength;
                }
            }
            else if (value <= 0d)
            {
                origin.X += stackLength;
            }
            else
            {
                origin.X -= stackLength;
            }
        }
        if (errorBar != null)
        {
            errorBar.SetPosition(origin, minusLength, plusLength);
        }
    }

    /// <summary>
    /// Returns value plus the same-signed values of the first count series at pointIndex. Zero
    /// counts with the negatives. Example: earlier series 10 and -5, own value 20: 20 + 10 = 30,
    /// skipping -5. An own value of -3 gives -3 + -5 = -8. Null points are skipped.
    /// </summary>
    private static double SumStackBelow(IList seriesOfType, int count, int pointIndex, double value)
    {
        double total = value;
        if (value >= 0d)
        {
            for (int j = 0; j < count; j++)
            {
                ShapeNode3 other = ((Series)seriesOfType[j]).GetPoints().GetPoint(pointIndex);
                if (other != null)
                {
                    double otherValue = other.GetOpacity();
                    if (otherValue > 0d)
                    {
                        total += otherValue;
                    }
                }
            }
        }
        else
        {
            for (int j = 0; j < count; j++)
            {
                ShapeNode3 other = ((Series)seriesOfType[j]).GetPoints().GetPoint(pointIndex);
                if (other != null)
                {
                    double otherValue = other.GetOpacity();
                    if (otherValue <= 0d)
                    {
                        total += otherValue;
                    }
                }
            }
        }
        return total;
    }

    /// <summary>
    /// Sum of absolute values of all listed series at pointIndex, skipping null points. Example:
    /// 10, -5 and 20 give 35.
    /// </summary>
    private static double SumAbsolute(IList seriesOfType, int pointIndex)
    {
        double total = 0d;
        for (int j = 0; j < seriesOfType.Count; j++)
        {
            ShapeNode3 other = ((Series)seriesOfType[j]).GetPoints().GetPoint(pointIndex);
            if (other != null)
            {
                total += Math.Abs(other.GetOpacity());
            }
        }
        return total;
    }

    /// <summary>
    /// Left edge of a stacked bar. On a normal axis a positive bar ends at zeroX + stackLength, so
    /// its left edge is that minus its own length. A negative bar begins at zeroX - stackLength.
    /// Example: zeroX 100, stack 120, bar 80 gives a positive bar from 140 to 220. A reversed axis
    /// mirrors this.
    /// </summary>
    private static float GetStackedBarX(ValueAxis valueAxis, double value, float zeroX, float stackLength, float barLength)
    {
        if (!valueAxis.IsReversed())
        {
            return value >= 0d ? zeroX + stackLength - barLength : zeroX - stackLength;
        }
        return value >= 0d ? zeroX - stackLength : zeroX + stackLength - barLength;
    }

    /// <summary>
    /// Shared body of the 2D stacked and percent collectors. It sizes and positions one bar from
    /// its value and stack end, places the error bar, clips and paints it, then appends a label
    /// item to result and, when the series has lines, {bar, isPositive} to linePoints.
    /// </summary>
    private static void AddFlatStackedBar(Canvas canvas, Series series, ShapeNode3 point, ValueAxis valueAxis, Rectangle plotArea, double value, double stackTotal, double divisor, int errorCount, float zeroX, float barY, float barHeight, bool clipHorizontalFirst, int seriesIndex, int pointIndex, ArrayList result, ArrayList linePoints)
    {
        double span = valueAxis.GetMaxValue() - valueAxis.GetMinValue();
        // Lengths use absolute values, so sign only affects direction via GetStackedBarX. Example:
        // value 20, stack end 30, divisor 1, span 100, width 400 gives bar 80 and stack 120.
        float barLength = (float)(Math.Abs(value) / divisor / span * plotArea.Width);
        float stackLength = (float)(Math.Abs(stackTotal) / divisor / span * plotArea.Width);
        bool isZero = barLength == 0f;
        PlaceStackedErrorBar(series, valueAxis, point, value, pointIndex, errorCount, divisor, new PointF(zeroX, barY + barHeight / 2f), stackLength, plotArea.Width);
        RectangleF bar = new RectangleF(GetStackedBarX(valueAxis, value, zeroX, stackLength, barLength), barY, barLength, barHeight);
        RectangleF original = bar;
        // The flag picks the clipping order; the same height threshold as the clustered layout
        // then discards bars that are mostly clipped away.
        bool visible = clipHorizontalFirst ? ClipHorizontalFirst(ref bar, plotArea) : ClipVerticalFirst(ref bar, plotArea);
        if (!visible || !(bar.Height + 1f >= (barHeight - 1f) / 3f))
        {
            return;
        }
        if (!isZero)
        {
            DrawBarPoint(canvas, point, bar, zeroX, valueAxis, plotArea);
        }
        bool isPositive;
        // The sign test uses the clipped bar's centre relative to zeroX, then falls back to the
        // value and the axis direction.
        if (bar.X + bar.Width / 2f < zeroX)
        {
            isPositive = false;
        }
        else if (value != 0d)
        {
            isPositive = true;
        }
        else
        {
            isPositive = !valueAxis.IsReversed();
        }
        object[] item = new object[] { seriesIndex, pointIndex, bar, isPositive };
        // Label visibility is judged on the unclipped rectangle, and read-only points never get a
        // label even though their bar was painted.
        if (!point.GetIsReadOnly() && IsLabelVisible(original, plotArea, point.GetLineFormat(), isZero))
        {
            result.Add(item);
        }
        // Series lines use the clipped rectangle, so lines meet bars at their visible ends.
        if (series.HasSeriesLines())
        {
            linePoints.Add(bar);
            linePoints.Add(isPositive);
        }
    }

    /// <summary>
    /// Clips a bar to the plot, horizontally first, and returns false when it has no vertical
    /// overlap at all. A bar overshooting the right edge by at most 1 pixel is left alone; beyond
    /// that it is cut to the edge exactly. Only one of top or bottom is clipped, since the else
    /// branch is skipped once the top has been trimmed.
    /// </summary>
    private static bool ClipHorizontalFirst(ref RectangleF bar, Rectangle plotArea)
    {
        if (bar.X < plotArea.X)
        {
            bar.Width -= plotArea.X - bar.X;
            bar.X = plotArea.X;
        }
        if (bar.Right > plotArea.Right + 1)
        {
            bar.Width -= bar.Right - plotArea.Right;
        }
        // Touching edges count as overlap, so a bar whose bottom equals the plot top is kept with
        // zero or near-zero height.
        if (!(bar.Bottom >= plotArea.Y && bar.Y <= plotArea.Bottom))
        {
            return false;
        }
        if (bar.Y < plotArea.Y)
        {
            bar.Height -= plotArea.Y - bar.Y;
            bar.Y = plotArea.Y;
        }
        else if (bar.Bottom > plotArea.Bottom)
        {
            bar.Height -= bar.Bottom - plotArea.Bottom;
        }
        return true;
    }

    /// <summary>
    /// Mirror of ClipHorizontalFirst: clips the vertical extent first, with the same one-pixel
    /// allowance at the bottom, and rejects bars with no horizontal overlap.
    /// </summary>
    private static bool ClipVerticalFirst(ref RectangleF bar, Rectangle plotArea)
    {
        if (bar.Y < plotArea.Y)
        {
            bar.Height -= plotArea.Y - bar.Y;
            bar.Y = plotArea.Y;
        }
        if (bar.Bottom > plotArea.Bottom + 1)
        {
            bar.Height -= bar.Bottom - plotArea.Bottom;
        }
        if (!(bar.Right >= plotArea.X && bar.Left <= plotArea.Right))
        {
            return false;
        }
        if (bar.X < plotArea.X)
        {
            bar.Width -= plotArea.X - bar.X;
            bar.X = plotArea.X;
        }
        else if (bar.Right > plotArea.Right)
        {
            bar.Width -= bar.Right - plotArea.Right;
        }
        return true;
    }

    /// <summary>
    /// Lays out 3D clustered bars for every visible series at once, drawing each through
    /// AddClusteredBar. It returns label items {seriesIndex, pointIndex, labelPoint, isPositive,
    /// labelPoint} for DrawLabelBoxes. Slots come from the plot metrics height divided by
    /// categoryCount, with no between-categories adjustment.
    /// </summary>
    internal static ArrayList CollectLineMarkers(Canvas canvas, ChartArea area, float zeroX, double crossValue, int categoryCount)
    {
        SeriesCollection seriesCollection = area.GetSeriesCollection();
        int seriesCount = seriesCollection.Count;
        ValueAxis valueAxis = area.GetValueAxis();
        ValueAxis categoryAxis = area.GetCategoryAxis();
        if (categoryAxis.GetAxisKind() == AxisKind3.Date)
        {
            return CollectLineMarkersByDate(canvas, area, zeroX, crossValue);
        }
        ArrayList result = new ArrayList();
        PlotMetrics metrics = area.GetPlotMetrics();
        float slotHeight = metrics.GetHeight() / categoryCount;
        double max = valueAxis.IsLogScale() ? valueAxis.ToLogValue(valueAxis.GetMaxValue()) : valueAxis.GetMaxValue();
        double min = valueAxis.IsLogScale() ? valueAxis.ToLogValue(valueAxis.GetMinValue()) : valueAxis.GetMinValue();
        crossValue = valueAxis.IsLogScale() ? valueAxis.ToLogValue(crossValue) : crossValue;
        // Bar width comes from the plot metrics for this category and series count; the gap is a
        // percentage of one bar width.
        float barWidth = metrics.GetBarWidth(true, categoryCount, seriesCount);
        float depth = metrics.GetDepth();
        float gap = barWidth * area.GetGapWidth() / 100f;
        for (int category = 0; category < categoryCount; category++)
        {
            // On a reversed category axis the series order is flipped, so that stacking inside the
            // slot follows the reversed direction.
            ArrayList visibleSeries = seriesCollection.GetVisibleSeries();
            if (categoryAxis.IsReversed())
            {
                visibleSeries.Reverse();
            }
            for (int j = 0; j < visibleSeries.Count; j++)
            {
                Series series = (Series)visibleSeries[j];
                int seriesIndex = series.GetIndex();
                // barY is the bar's lower edge; each series rises by one bar width. Example:
                // bottom 300, slot 50, category 2, gap 10, width 15, j 1: 300 - (100 + 5 + 15) =
                // 180.
                float barY = metrics.GetBottom() - (slotHeight * category + gap / 2f + j * barWidth);
                // Slots are filled bottom-up by loop position, but points are read from the other
                // end when the category axis is reversed.
                int pointIndex = categoryAxis.IsReversed() ? categoryCount - 1 - category : category;
                ShapeNode3 point = series.GetPoints().GetPoint(pointIndex);
                if (point != null && !point.GetIsReadOnly())
                {
                    AddClusteredBar(canvas, area, point, valueAxis, crossValue, max - min, barY, barWidth, depth, zeroX, seriesIndex, pointIndex, result);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Date-axis twin of CollectLineMarkers. Categories are placed in date slots counted from the
    /// axis minimum, the slot count is always the unit span plus one, and the series order is not
    /// reversed.
    /// </summary>
    private static ArrayList CollectLineMarkersByDate(Canvas canvas, ChartArea area, float zeroX, double crossValue)
    {
        SeriesCollection seriesCollection = area.GetSeriesCollection();
        PlotMetrics metrics = area.GetPlotMetrics();
        int seriesCount = seriesCollection.Count;
        ValueAxis valueAxis = area.GetValueAxis();
        ValueAxis categoryAxis = area.GetCategoryAxis();
        ArrayList result = new ArrayList();
        int maxCategory = (int)categoryAxis.GetMaxValue();
        int minCategory = (int)categoryAxis.GetMinValue();
        DateUnit baseUnit = categoryAxis.GetBaseUnit();
        int slotCount = AxisGridPainter.DiffUnits(baseUnit, maxCategory, minCategory, area.IsDate1904()) + 1;
        float slotHeight = metrics.GetHeight() / slotCount;
        double max = valueAxis.IsLogScale() ? valueAxis.ToLogValue(valueAxis.GetMaxValue()) : valueAxis.GetMaxValue();
        double min = valueAxis.IsLogScale() ? valueAxis.ToLogValue(valueAxis.GetMinValue()) : valueAxis.GetMinValue();
        crossValue = valueAxis.IsLogScale() ? valueAxis.ToLogValue(crossValue) : crossValue;
        float barWidth = area.GetPlotMetrics().GetBarWidth(true, slotCount, seriesCount);
        float depth = area.GetPlotMetrics().GetDepth();
        float gap = barWidth * area.GetGapWidth() / 100f;
        IntList categories = AxisLabelLayout.MeasureAllLabels(area.GetSeriesCollection().GetCategoryData(), area.IsDate1904());
        int categoryCount = categories.GetCount();
        for (int i = 0; i < categoryCount; i++)
        {
            int slot = GetDateSlot(area, baseUnit, categories[i], (int)categoryAxis.GetMinValue());
            // barY starts one bar width below the slot's base because each series subtracts a
            // width before use, so the first series lands on the base.
            float barY = area.GetPlotMetrics().GetBottom() - (slotHeight * slot + gap / 2f) + barWidth;
            ArrayList visibleSeries = seriesCollection.GetVisibleSeries();
            for (int j = 0; j < visibleSeries.Count; j++)
            {
                Series series = (Series)visibleSeries[j];
                int seriesIndex = series.GetIndex();
                barY -= barWidth;
                int pointIndex = categoryAxis.IsReversed() ? categoryCount - 1 - i : i;
                ShapeNode3 point = series.GetPoints().GetPoint(pointIndex);
                if (point != null && !point.GetIsReadOnly())
                {
                    AddClusteredBar(canvas, area, point, valueAxis, crossValue, max - min, barY, barWidth, depth, zeroX, seriesIndex, pointIndex, result);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Draws one 3D clustered bar from crossValue to the point's value and appends its label item.
    /// The label point is the projected front point at the bar's far end and vertical middle. It is
    /// stored twice, as the label anchor and as the leader-line start.
    /// </summary>
    private static void AddClusteredBar(Canvas canvas, ChartArea area, ShapeNode3 point, ValueAxis valueAxis, double crossValue, double span, float barY, float barWidth, float depth, float zeroX, int seriesIndex, int pointIndex, ArrayList result)
    {
        // Length in pixels from the cross value, measured on the plot metrics width. A reversed
        // axis negates it so the bar grows the other way.
        float length = (float)((valueAxis.ToAxisValue(point.GetOpacity()) - crossValue) / span * area.GetPlotMetrics().GetWidth());
        if (valueAxis.IsReversed())
        {
            length = -length;
        }
        // NaN for stackEnd marks an unstacked bar; the tapering shapes take their non-stacked
        // branches here.
        Draw3DBar(canvas, point, area, barY, barWidth, depth, zeroX, length, double.NaN);
        bool isPositive = true;
        if (ExportHelper.SubtractPrecise(length, 0d) < 0d)
        {
            isPositive = false;
        }
        PointF labelPoint = GetFrontPoint(area, barY - barWidth / 2f, depth, zeroX + length);
        result.Add(new object[] { seriesIndex, pointIndex, labelPoint, isPositive, labelPoint });
    }

    /// <summary>
    /// Lays out 3D stacked bars for all visible series. Each category is one shared row: segments
    /// are collected, sorted by end position and drawn after the category's series are all handled.
    /// The returned items {seriesIndex, pointIndex, center, top, bottom} feed DrawLeaderLines.
    /// </summary>
    internal static ArrayList CollectPointLabels(Canvas canvas, ChartArea area, double crossValue, int categoryCount)
    {
        SeriesCollection seriesCollection = area.GetSeriesCollection();
        ValueAxis valueAxis = area.GetValueAxis();
        ValueAxis categoryAxis = area.GetCategoryAxis();
        ArrayList visibleSeries = seriesCollection.GetVisibleSeries();
        PlotMetrics metrics = area.GetPlotMetrics();
        // When the sign pattern is 1 the base is the axis minimum, and when it is 2 the base is
        // the maximum; otherwise it is zero.
        int signPattern = AxisLabelLayout.GetSignPattern(visibleSeries);
        double baseValue = 0d;
        if (signPattern == 1)
        {
            baseValue = valueAxis.GetMinValue();
        }
        else if (signPattern == 2)
        {
            baseValue = valueAxis.GetMaxValue();
        }
        float zeroX;
        // zeroX sits at the base value's position across the plot width. Example: min -20, max 80,
        // base 0 and not reversed gives 20/100 of the width from the left. With base equal to the
        // minimum it is the left edge.
        if (area.GetValueAxis().IsReversed())
        {
            zeroX = metrics.GetLeft() + (float)Math.Abs((valueAxis.GetMaxValue() - baseValue) / (float)(valueAxis.GetMaxValue() - valueAxis.GetMinValue())) * metrics.GetWidth();
        }
        else
        {
            zeroX = metrics.GetLeft() + (float)Math.Abs((valueAxis.GetMinValue() - baseValue) / (float)(valueAxis.GetMaxValue() - valueAxis.GetMinValue())) * metrics.GetWidth();
        }
        if (categoryAxis.GetAxisKind() == AxisKind3.Date)
        {
            return CollectPointLabelsByDate(canvas, area, zeroX, crossValue, signPattern, baseValue);
        }
        ArrayList result = new ArrayList();
        float slotHeight = metrics.GetHeight() / categoryCount;
        double max = valueAxis.IsLogScale() ? valueAxis.ToLogValue(valueAxis.GetMaxValue()) : valueAxis.GetMaxValue();
        double min = valueAxis.IsLogScale() ? valueAxis.ToLogValue(valueAxis.GetMinValue()) : valueAxis.GetMinValue();
        // Stacked segments share one bar per category, so the width is computed for a single
        // series.
        float barWidth = metrics.GetBarWidth(true, categoryCount, 1);
        float depth = metrics.GetDepth();
        float gap = barWidth * area.GetGapWidth() / 100f;
        for (int category = 0; category < categoryCount; category++)
        {
            // Segments for this category wait here until all series are handled, so they can be
            // drawn in end-position order.
            ArrayList pending = new ArrayList();
            for (int j = 0; j < visibleSeries.Count; j++)
            {
                Series series = (Series)visibleSeries[j];
                int seriesIndex = series.GetIndex();
                // All series at one category share the same row, unlike the clustered layout.
                float barY = metrics.GetBottom() - (slotHeight * category + gap / 2f);
                int pointIndex = categoryAxis.IsReversed() ? categoryCount - 1 - category : category;
                ShapeNode3 point = series.GetPoints().GetPoint(pointIndex);
                if (point != null && !point.GetIsReadOnly())
                {
                    double value = point.GetOpacity();
                    double stackEnd;
                    // ClampStackedValues may adjust value and yields the stack end; a false result
                    // leaves the point out of both drawing and labels.
                    if (ChartGeometry.ClampStackedValues(ref value, out stackEnd, visibleSeries, j, pointIndex, valueAxis.GetMaxValue(), valueAxis.GetMinValue()))
                    {
                        // The first visible series is measured from the base value rather than
                        // zero; both sign patterns apply the same subtraction.
                        if (signPattern == 1 && j == 0)
                        {
                            value -= baseValue;
                        }
                        else if (signPattern == 2 && j == 0)
                        {
                            value -= baseValue;
                        }
                        AddStackedSegment(area, point, series, valueAxis, value, stackEnd, baseValue, 1d, max - min, zeroX, barY, barWidth, depth, seriesIndex, pointIndex, pending, result);
                    }
                }
            }
            // Draws the category's segments in sorted order, then empties the list for the next
            // category.
            DrawPendingSegments(canvas, area, pending, barWidth, depth);
        }
        return result;
    }

    /// <summary>
    /// Date-axis twin of CollectPointLabels, with rows placed by date slot and the same
    /// sign-pattern base handling.
    /// </summary>
    private static ArrayList CollectPointLabelsByDate(Canvas canvas, ChartArea area, float zeroX, double crossValue, int signPattern, double baseValue)
    {
        SeriesCollection seriesCollection = area.GetSeriesCollection();
        ValueAxis valueAxis = area.GetValueAxis();
        ValueAxis categoryAxis = area.GetCategoryAxis();
        PlotMetrics metrics = area.GetPlotMetrics();
        ArrayList result = new ArrayList();
        int maxCategory = (int)categoryAxis.GetMaxValue();
        int minCategory = (int)categoryAxis.GetMinValue();
        DateUnit baseUnit = categoryAxis.GetBaseUnit();
        int slotCount = AxisGridPainter.DiffUnits(baseUnit, maxCategory, minCategory, area.IsDate1904()) + 1;
        float slotHeight = metrics.GetHeight() / slotCount;
        double max = valueAxis.IsLogScale() ? valueAxis.ToLogValue(valueAxis.GetMaxValue()) : valueAxis.GetMaxValue();
        double min = valueAxis.IsLogScale() ? valueAxis.ToLogValue(valueAxis.GetMinValue()) : valueAxis.GetMinValue();
        float barWidth = metrics.GetBarWidth(true, slotCount, 1);
        float depth = metrics.GetDepth();
        float gap = barWidth * area.GetGapWidth() / 100f;
        IntList categories = AxisLabelLayout.MeasureAllLabels(area.GetSeriesCollection().GetCategoryData(), area.IsDate1904());
        int categoryCount = categories.GetCount();
        for (int i = 0; i < categoryCount; i++)
        {
            ArrayList pending = new ArrayList();
            int slot = GetDateSlot(area, baseUnit, categories[i], (int)categoryAxis.GetMinValue());
            float barY = metrics.GetBottom() - (slotHeight * slot + gap / 2f);
            ArrayList visibleSeries = seriesCollection.GetVisibleSeries();
            for (int j = 0; j < visibleSeries.Count; j++)
            {
                Series series = (Series)visibleSeries[j];
                int seriesIndex = series.GetIndex();
                int pointIndex = categoryAxis.IsReversed() ? categoryCount - 1 - i : i;
                ShapeNode3 point = series.GetPoints().GetPoint(pointIndex);
                if (point != null && !point.GetIsReadOnly())
                {
                    double value = point.GetOpacity();
                    double stackEnd;
                    if (ChartGeometry.ClampStackedValues(ref value, out stackEnd, visibleSeries, j, pointIndex, valueAxis.GetMaxValue(), valueAxis.GetMinValue()))
                    {
                        if (signPattern == 1 && j == 0)
                        {
                            value -= baseValue;
                        }
                        else if (signPattern == 2 && j == 0)
                        {
                            value -= baseValue;
                        }
                        AddStackedSegment(area, point, series, valueAxis, value, stackEnd, baseValue, 1d, max - min, zeroX, barY, barWidth, depth, seriesIndex, pointIndex, pending, result);
                    }
                }
            }
            DrawPendingSegments(canvas, area, pending, barWidth, depth);
        }
        return result;
    }

    /// <summary>
    /// Lays out 3D percent-stacked bars: each point is scaled by the absolute total of its category
    /// before stacking. zeroX here is derived from the axis max alone, without a sign-pattern base.
    /// </summary>
    internal static ArrayList CollectPercentPointLabels(Canvas canvas, ChartArea area, double crossValue, int categoryCount)
    {
        SeriesCollection seriesCollection = area.GetSeriesCollection();
        ValueAxis valueAxis = area.GetValueAxis();
        ValueAxis categoryAxis = area.GetCategoryAxis();
        PlotMetrics metrics = area.GetPlotMetrics();
        float zeroX;
        // Example: min 0, max 100 gives zeroX at the left on a normal axis (width - width) and at
        // the right on a reversed one.
        if (area.GetValueAxis().IsReversed())
        {
            zeroX = metrics.GetLeft() + (float)Math.Abs(valueAxis.GetMaxValue() / (float)(valueAxis.GetMaxValue() - valueAxis.GetMinValue())) * metrics.GetWidth();
        }
        else
        {
            zeroX = metrics.GetLeft() + metrics.GetWidth() - (float)Math.Abs(valueAxis.GetMaxValue() / (float)(valueAxis.GetMaxValue() - valueAxis.GetMinValue())) * metrics.GetWidth();
        }
        if (categoryAxis.GetAxisKind() == AxisKind3.Date)
        {
            return CollectPercentPointLabelsByDate(canvas, area, zeroX, crossValue);
        }
        ArrayList result = new ArrayList();
        float slotHeight = metrics.GetHeight() / categoryCount;
        double max = valueAxis.IsLogScale() ? valueAxis.ToLogValue(valueAxis.GetMaxValue()) : valueAxis.GetMaxValue();
        double min = valueAxis.IsLogScale() ? valueAxis.ToLogValue(valueAxis.GetMinValue()) : valueAxis.GetMinValue();
        float barWidth = metrics.GetBarWidth(true, categoryCount, 1);
        float depth = metrics.GetDepth();
        float gap = barWidth * area.GetGapWidth() / 100f;
        for (int category = 0; category < categoryCount; category++)
        {
            ArrayList pending = new ArrayList();
            ArrayList visibleSeries = seriesCollection.GetVisibleSeries();
            for (int j = 0; j < visibleSeries.Count; j++)
            {
                Series series = (Series)visibleSeries[j];
                int seriesIndex = series.GetIndex();
                float barY = metrics.GetBottom() - (slotHeight * category + gap / 2f);
                int pointIndex = categoryAxis.IsReversed() ? categoryCount - 1 - category : category;
                ShapeNode3 point = series.GetPoints().GetPoint(pointIndex);
                if (point != null && !point.GetIsReadOnly())
                {
                    // Categories whose absolute total is zero are skipped, avoiding division by
                    // zero in the segment lengths.
                    double total = ChartGeometry.SumAbsoluteValues(visibleSeries, pointIndex);
                    if (total != 0d)
                    {
                        double value = point.GetOpacity();
                        double stackEnd;
                        // The scaled clamp receives the total and the axis settings; the segment
                        // is then drawn with base 0 and the total as divisor.
                        if (ChartGeometry.ClampStackedValuesScaled(ref value, out stackEnd, visibleSeries, j, pointIndex, (AxisSettings)valueAxis, total))
                        {
                            AddStackedSegment(area, point, series, valueAxis, value, stackEnd, 0d, total, max - min, zeroX, barY, barWidth, depth, seriesIndex, pointIndex, pending, result);
                        }
                    }
                }
            }
            DrawPendingSegments(canvas, area, pending, barWidth, depth);
        }
        return result;
    }

    /// <summary>
    /// Date-axis twin of CollectPercentPointLabels, placing each category row in its date slot.
    /// </summary>
    private static ArrayList CollectPercentPointLabelsByDate(Canvas canvas, ChartArea area, float zeroX, double crossValue)
    {
        SeriesCollection seriesCollection = area.GetSeriesCollection();
        ValueAxis valueAxis = area.GetValueAxis();
        ValueAxis categoryAxis = area.GetCategoryAxis();
        PlotMetrics metrics = area.GetPlotMetrics();
        ArrayList result = new ArrayList();
        int maxCategory = (int)categoryAxis.GetMaxValue();
        int minCategory = (int)categoryAxis.GetMinValue();
        DateUnit baseUnit = categoryAxis.GetBaseUnit();
        int slotCount = AxisGridPainter.DiffUnits(baseUnit, maxCategory, minCategory, area.IsDate1904()) + 1;
        float slotHeight = metrics.GetHeight() / slotCount;
        double max = valueAxis.IsLogScale() ? valueAxis.ToLogValue(valueAxis.GetMaxValue()) : valueAxis.GetMaxValue();
        double min = valueAxis.IsLogScale() ? valueAxis.ToLogValue(valueAxis.GetMinValue()) : valueAxis.GetMinValue();
        float barWidth = metrics.GetBarWidth(true, slotCount, 1);
        float depth = metrics.GetDepth();
        float gap = barWidth * area.GetGapWidth() / 100f;
        IntList categories = AxisLabelLayout.MeasureAllLabels(area.GetSeriesCollection().GetCategoryData(), area.IsDate1904());
        int categoryCount = categories.GetCount();
        for (int i = 0; i < categoryCount; i++)
        {
            ArrayList pending = new ArrayList();
            int slot = GetDateSlot(area, baseUnit, categories[i], (int)categoryAxis.GetMinValue());
            float barY = metrics.GetBottom() - (slotHeight * slot + gap / 2f);
            ArrayList visibleSeries = seriesCollection.GetVisibleSeries();
            for (int j = 0; j < visibleSeries.Count; j++)
            {
                Series series = (Series)visibleSeries[j];
                int seriesIndex = series.GetIndex();
                int pointIndex = categoryAxis.IsReversed() ? categoryCount - 1 - i : i;
                ShapeNode3 point = series.GetPoints().GetPoint(pointIndex);
                if (point != null && !point.GetIsReadOnly())
                {
                    double total = ChartGeometry.SumAbsoluteValues(visibleSeries, pointIndex);
                    if (total != 0d)
                    {
                        double value = point.GetOpacity();
                        double stackEnd;
                        if (ChartGeometry.ClampStackedValuesScaled(ref value, out stackEnd, visibleSeries, j, pointIndex, (AxisSettings)valueAxis, total))
                        {
                            AddStackedSegment(area, point, series, valueAxis, value, stackEnd, 0d, total, max - min, zeroX, barY, barWidth, depth, seriesIndex, pointIndex, pending, result);
                        }
                    }
                }
            }
            DrawPendingSegments(canvas, area, pending, barWidth, depth);
        }
        return result;
    }

    /// <summary>
    /// Turns one stacked value into a 3D segment. The segment ends at the stack end, is clamped to
    /// the plot, is queued in pending in end-position order, and gets a label item with its centre
    /// plus top and bottom front points.
    /// </summary>
    private static void AddStackedSegment(ChartArea area, ShapeNode3 point, Series series, ValueAxis valueAxis, double value, double stackEnd, double baseValue, double divisor, double span, float zeroX, float barY, float barWidth, float depth, int seriesIndex, int pointIndex, ArrayList pending, ArrayList result)
    {
        PlotMetrics metrics = area.GetPlotMetrics();
        // Example: zeroX 100, width 400, span 100, divisor 1, base 0, value 20, stack end 30.
        // length = 80 and end = 120, so the segment starts at 100 + 40 = 140 and finishes at 220.
        float length = (float)(value / divisor / span * metrics.GetWidth());
        float end = (float)((stackEnd - baseValue) / divisor / span * metrics.GetWidth());
        float start;
        if (valueAxis.IsReversed())
        {
            // A reversed axis mirrors the start about zeroX and negates the length, so the segment
            // extends leftwards.
            start = zeroX - (end - length);
            length = -length;
        }
        else
        {
            start = zeroX + (end - length);
        }
        float finish = start + length;
        float left = metrics.GetLeft();
        float right = metrics.GetLeft() + metrics.GetWidth();
        // Start and finish are clamped separately to the plot's horizontal range, and the length
        // is recomputed; a segment wholly outside becomes zero length at the edge.
        if (start < left)
        {
            start = left;
        }
        if (start > right)
        {
            start = right;
        }
        if (finish < left)
        {
            finish = left;
        }
        if (finish > right)
        {
            finish = right;
        }
        length = finish - start;
        // Pending entries hold {point, barY, start, length, stackEnd}; DrawPendingSegments casts
        // them back in this order.
        InsertOrdered(value, new object[] { point, barY, start, length, stackEnd }, pending, valueAxis);
        PointF center = GetSegmentCenterPoint(area, barY, barWidth, depth, start, length);
        float labelDepth = depth;
        // Flat series take their top and bottom points at zero depth, so leader lines attach to
        // the front face.
        if (series.IsFlat())
        {
            labelDepth = 0f;
        }
        PointF top = GetFrontPoint(area, barY - barWidth, labelDepth, start + length / 2f);
        PointF bottom = GetFrontPoint(area, barY, labelDepth, start + length / 2f);
        result.Add(new object[] { seriesIndex, pointIndex, center, top, bottom });
    }

    /// <summary>
    /// Draws every queued segment of one category in list order, so later entries paint over
    /// earlier ones, then clears the list.
    /// </summary>
    private static void DrawPendingSegments(Canvas canvas, ChartArea area, ArrayList pending, float barWidth, float depth)
    {
        for (int k = 0; k < pending.Count; k++)
        {
            object[] segment = (object[])pending[k];
            ShapeNode3 point = (ShapeNode3)segment[0];
            Draw3DBar(canvas, point, area, (float)segment[1], barWidth, depth, (float)segment[2], (float)segment[3], (double)segment[4]);
        }
        pending.Clear();
    }

    /// <summary>
    /// Inserts a segment so that pending stays sorted by end position (start + length), smallest
    /// first. On equal ends, a normal axis puts negative values before the matched entry and others
    /// after it. A reversed axis puts positive values before.
    /// </summary>
    private static void InsertOrdered(double value, object[] segment, ArrayList segments, ValueAxis valueAxis)
    {
        float segmentEnd = (float)segment[2] + (float)segment[3];
        if (segments.Count == 0)
        {
            segments.Add(segment);
            return;
        }
        for (int i = 0; i < segments.Count; i++)
        {
            object[] other = (object[])segments[i];
            float otherEnd = (float)other[2] + (float)other[3];
            if (segmentEnd < otherEnd)
            {
                segments.Insert(i, segment);
                return;
            }
            // A tie is settled against the first entry with the same end only; the loop returns
            // there.
            if (segmentEnd == otherEnd)
            {
                if (valueAxis.IsReversed())
                {
                    if (value > 0d)
                    {
                        segments.Insert(i, segment);
                        return;
                    }
                    segments.Insert(i + 1, segment);
                    return;
                }
                if (value < 0d)
                {
                    segments.Insert(i, segment);
                    return;
                }
                segments.Insert(i + 1, segment);
                return;
            }
            // Past the last entry without finding a larger end, the segment is appended.
            if (i == segments.Count - 1)
            {
                segments.Add(segment);
                return;
            }
        }
    }

    /// <summary>
    /// Projects plot X and row Y into a front 3D point. The distance from the plot's centre X is
    /// doubled and passed with corner 0 for the left half or 1 for the right half.
    /// </summary>
    private static PointF GetFrontPoint(ChartArea area, float y, float depth, float x)
    {
        float centerX = area.GetPlotMetrics().GetCenterX();
        if (x <= centerX)
        {
            return ArcRenderer.GetCornerPoint(area, y, 2f * (centerX - x), depth, 0);
        }
        return ArcRenderer.GetCornerPoint(area, y, 2f * (x - centerX), depth, 1);
    }

    /// <summary>
    /// Same projection as GetFrontPoint, taken at the segment's horizontal midpoint and the bar's
    /// vertical middle.
    /// </summary>
    private static PointF GetSegmentCenterPoint(ChartArea area, float barY, float barWidth, float depth, float start, float length)
    {
        start += length / 2f;
        float centerX = area.GetPlotMetrics().GetCenterX();
        if (start <= centerX)
        {
            return ArcRenderer.GetCornerPoint(area, barY - barWidth / 2f, 2f * (centerX - start), depth, 0);
        }
        return ArcRenderer.GetCornerPoint(area, barY - barWidth / 2f, 2f * (start - centerX), depth, 1);
    }

    /// <summary>
    /// Paints the labels of 3D clustered bars from CollectLineMarkers items. Each label is centred
    /// vertically on its anchor and set 4 pixels beyond it on the bar's side. Manual layout is
    /// applied, and a leader line is drawn when the series has them and the label left its default
    /// spot.
    /// </summary>
    internal static void DrawLabelBoxes(Canvas canvas, ChartArea area, ArrayList items)
    {
        SeriesCollection seriesCollection = area.GetSeriesCollection();
        for (int i = 0; i < items.Count; i++)
        {
            object[] item = (object[])items[i];
            int seriesIndex = (int)item[0];
            int pointIndex = (int)item[1];
            PointF anchor = (PointF)item[2];
            bool isPositive = (bool)item[3];
            PointF leaderStart = (PointF)item[4];
            Series series = seriesCollection.GetSeries(seriesIndex);
            DataLabel2 label = series.GetPoints().GetPoint(pointIndex).GetLineFormat();
            CellRenderer3.ResetCellFormat(area, seriesIndex, pointIndex);
            // Labels are measured against the primary category axis with the plot metrics width as
            // their limit.
            SizeF size = CellRenderer3.MeasureCell(canvas, area.GetCategoryAxis(), seriesCollection, seriesIndex, pointIndex, (int)area.GetPlotMetrics().GetWidth());
            float labelY = anchor.Y - size.Height / 2f;
            float spacing = 4f;
            float labelX;
            if (isPositive)
            {
                labelX = anchor.X + spacing;
            }
            else
            {
                labelX = anchor.X - size.Width - spacing;
            }
            ApplyManualLayout(label, area.GetCategoryAxis(), isPositive, ref labelX, ref labelY);
            label.GetBox().Bounds = new Rectangle(ExportHelper.RoundToInt(labelX), ExportHelper.RoundToInt(labelY), ExportHelper.CeilingToInt(size.Width), ExportHelper.CeilingToInt(size.Height));
            label.GetBox().Arrange();
            CellRenderer3.PaintCell(canvas, area.GetCategoryAxis(), seriesCollection, seriesIndex, pointIndex, label.GetBox().ActualBounds);
            // Leader lines appear only for labels whose X or Y position is no longer the default.
            bool isDefaultPosition = label.GetBox().IsDefaultX() && label.GetBox().IsDefaultY();
            if (series.HasLeaderLines() && !isDefaultPosition)
            {
                CellRenderer3.DrawConnector(canvas, series.GetLeaderLines(), label.GetBox().ActualBounds, leaderStart, 4f, RectangleF.Empty);
            }
        }
    }

    /// <summary>
    /// Paints the labels of 3D stacked segments from their items, centring each on its segment
    /// centre. When the series has leader lines and the label was moved, a connector runs from the
    /// segment's top or bottom front point.
    /// </summary>
    internal static void DrawLeaderLines(Canvas canvas, ChartArea area, ArrayList items)
    {
        SeriesCollection seriesCollection = area.GetSeriesCollection();
        for (int i = 0; i < items.Count; i++)
        {
            object[] item = (object[])items[i];
            int seriesIndex = (int)item[0];
            int pointIndex = (int)item[1];
            PointF center = (PointF)item[2];
            PointF top = (PointF)item[3];
            PointF bottom = (PointF)item[4];
            Series series = seriesCollection.GetSeries(seriesIndex);
            DataLabel2 label = series.GetPoints().GetPoint(pointIndex).GetLineFormat();
            CellRenderer3.ResetCellFormat(area, seriesIndex, pointIndex);
            SizeF size = CellRenderer3.MeasureCell(canvas, area.GetCategoryAxis(), seriesCollection, seriesIndex, pointIndex, (int)area.GetPlotMetrics().GetWidth());
            label.GetBox().Bounds = new Rectangle(ExportHelper.RoundToInt(center.X - size.Width / 2f), ExportHelper.RoundToInt(center.Y - size.Height / 2f), ExportHelper.CeilingToInt(size.Width), ExportHelper.CeilingToInt(size.Height));
            label.GetBox().Arrange();
            CellRenderer3.PaintCell(canvas, area.GetCategoryAxis(), seriesCollection, seriesIndex, pointIndex, label.GetBox().ActualBounds);
            bool isDefaultPosition = label.GetBox().IsDefaultX() && label.GetBox().IsDefaultY();
            if (series.HasLeaderLines() && !isDefaultPosition)
            {
                float labelCenterY = label.GetBox().ActualBounds.Y + label.GetBox().ActualBounds.Height / 2f;
                // Labels whose centre lies below the midpoint of top and bottom connect to the
                // bottom point; others connect to the top.
                float middleY = (top.Y + bottom.Y) / 2f;
                PointF leaderStart = new PointF(top.X, top.Y);
                if (labelCenterY > middleY)
                {
                    leaderStart.Y = bottom.Y;
                }
                CellRenderer3.DrawConnector(canvas, series.GetLeaderLines(), label.GetBox().ActualBounds, leaderStart, 4f, RectangleF.Empty);
            }
        }
    }

    /// <summary>
    /// Picks the drawing routine for one 3D bar by the series' bar shape. Boxes and cylinders keep
    /// full scale at both ends. "To point" shapes taper to nothing, or by stack share when stacked.
    /// "To max" shapes scale by the maximum. Unknown shapes draw nothing.
    /// </summary>
    private static void Draw3DBar(Canvas canvas, ShapeNode3 point, ChartArea area, float barY, float barWidth, float depth, float start, float length, double stackEnd)
    {
        double endScale = 1d;
        double startScale = 1d;
        Series series = point.GetOwner().GetSeries();
        switch (series.GetBarShape())
        {
            case ArcStyle.Box:
                DrawBox(canvas, point, area, barY, barWidth, depth, start, length, (float)endScale, (float)startScale);
                return;
            case ArcStyle.PyramidToPoint:
                // Stacked and percent-stacked series taper each segment by its share of the
                // category total, so the stack together forms one pyramid.
                if (series.IsStacked() || series.IsPercentStacked())
                {
                    ComputeSumScales(series, point, stackEnd, ref endScale, ref startScale);
                }
                else
                {
                    // A non-stacked pointed shape keeps full size at the start and shrinks to zero
                    // at the far end.
                    endScale = 0d;
                }
                DrawBox(canvas, point, area, barY, barWidth, depth, start, length, (float)endScale, (float)startScale);
                return;
            case ArcStyle.PyramidToMax:
                ComputeMaxScales(series, point, stackEnd, ref endScale, ref startScale);
                DrawBox(canvas, point, area, barY, barWidth, depth, start, length, (float)endScale, (float)startScale);
                return;
            case ArcStyle.Cylinder:
                DrawCylinder(canvas, point, area, barY, barWidth, depth, start, length, (float)endScale, (float)startScale);
                return;
            case ArcStyle.ConeToPoint:
                if (series.IsStacked() || series.IsPercentStacked())
                {
                    ComputeSumScales(series, point, stackEnd, ref endScale, ref startScale);
                }
                else
                {
                    endScale = 0d;
                }
                DrawCylinder(canvas, point, area, barY, barWidth, depth, start, length, (float)endScale, (float)startScale);
                return;
            case ArcStyle.ConeToMax:
                ComputeMaxScales(series, point, stackEnd, ref endScale, ref startScale);
                DrawCylinder(canvas, point, area, barY, barWidth, depth, start, length, (float)endScale, (float)startScale);
                return;
            default:
                return;
        }
    }

    /// <summary>
    /// Gets the positive and negative totals at this point's index across the series collection,
    /// then sets both end scales from them.
    /// </summary>
    private static void ComputeSumScales(Series series, ShapeNode3 point, double stackEnd, ref double endScale, ref double startScale)
    {
        double positiveTotal;
        double negativeTotal;
        ArcRenderer.SumPositiveNegative(series.GetCollection(), point.IndexInOwner(), out positiveTotal, out negativeTotal);
        ApplyTaper(positiveTotal, negativeTotal, point, stackEnd, ref endScale, ref startScale);
    }

    /// <summary>
    /// Picks the taper reference: extremes for stacked series, totals for percent-stacked ones.
    /// Other series use a deviation ratio for the far end and full size at the start.
    /// </summary>
    private static void ComputeMaxScales(Series series, ShapeNode3 point, double stackEnd, ref double endScale, ref double startScale)
    {
        if (series.IsStacked())
        {
            double positiveTotal;
            double negativeTotal;
            ArcRenderer.FindExtremes(series.GetCollection(), point.IndexInOwner(), out positiveTotal, out negativeTotal);
            ApplyTaper(positiveTotal, negativeTotal, point, stackEnd, ref endScale, ref startScale);
        }
        else if (series.IsPercentStacked())
        {
            ComputeSumScales(series, point, stackEnd, ref endScale, ref startScale);
        }
        else
        {
            endScale = (float)ArcRenderer.CalculateDeviationRatio(point);
            startScale = 1d;
        }
    }

    /// <summary>
    /// Scales each end by how much of the total remains beyond it. Example: total 60, stack end 40,
    /// value 15 gives end scale 20/60 = 0.333 and start scale (60 - 25)/60 = 0.583. A zero total
    /// keeps both at 1.
    /// </summary>
    private static void ApplyTaper(double positiveTotal, double negativeTotal, ShapeNode3 point, double stackEnd, ref double endScale, ref double startScale)
    {
        double total = point.GetOpacity() > 0d ? positiveTotal : negativeTotal;
        endScale = total == 0d ? 1d : (total - stackEnd) / total;
        startScale = total == 0d ? 1d : (total - (stackEnd - point.GetOpacity())) / total;
    }

    /// <summary>
    /// Draws a 3D box segment from eight projected corners. Corners 0 and 3 are the near and far
    /// points of the start face, and 1 and 2 those of the end face. Indices 4 to 7 are the same
    /// points raised by the face height. Side, top and one end face are filled with different shade
    /// factors and then outlined.
    /// </summary>
    private static void DrawBox(Canvas canvas, ShapeNode3 point, ChartArea area, float barY, float barWidth, float depth, float start, float length, float endScale, float startScale)
    {
        BrushSet frame = point.GetFrame();
        ChartLineStyle outline = point.GetTextFrame();
        PointF[] corners = new PointF[8];
        ExportHelper.ClearPoints(corners);
        float centerX = area.GetPlotMetrics().GetCenterX();
        float position = start;
        int opposite = 3;
        // Start-face size follows startScale; faceTop centres the shrunken face inside the full
        // bar height.
        float faceDepth = depth * startScale;
        float faceHeight = barWidth * startScale;
        float faceTop = barY - barWidth * (1f - startScale) / 2f;
        // The first pass builds the start face at start and the second the end face at start +
        // length. Corner selection follows which half of the plot the face lies in.
        for (int i = 0; i < 2; i++)
        {
            float offset;
            if (position <= centerX)
            {
                offset = 2f * (centerX - position);
                corners[i] = ArcRenderer.GetCornerPoint(area, faceTop, offset, faceDepth, 0);
                corners[i + 4].X = corners[i].X;
                corners[i + 4].Y = corners[i].Y - faceHeight;
                corners[i + opposite] = ArcRenderer.GetCornerPoint(area, faceTop, offset, faceDepth, 3);
                corners[i + opposite + 4].X = corners[i + opposite].X;
                corners[i + opposite + 4].Y = corners[i + opposite].Y - faceHeight;
            }
            else
            {
                offset = 2f * (position - centerX);
                corners[i] = ArcRenderer.GetCornerPoint(area, faceTop, offset, faceDepth, 1);
                corners[i + 4].X = corners[i].X;
                corners[i + 4].Y = corners[i].Y - faceHeight;
                corners[i + opposite] = ArcRenderer.GetCornerPoint(area, faceTop, offset, faceDepth, 2);
                corners[i + opposite + 4].X = corners[i + opposite].X;
                corners[i + opposite + 4].Y = corners[i + opposite].Y - faceHeight;
            }
            // Switches to the end face: its far corner lands at index 2, and position, depth and
            // height move to the end scale.
            opposite = 1;
            position += length;
            faceTop = barY - barWidth * (1f - endScale) / 2f;
            faceDepth = depth * endScale;
            faceHeight = barWidth * endScale;
        }
        // The four lower corners are stored as links and the four upper ones as anchors on the
        // point.
        for (int i = 0; i < 4; i++)
        {
            point.GetLinks().Add(corners[i]);
        }
        for (int i = 4; i < 8; i++)
        {
            point.GetAnchors().Add(corners[i]);
        }
        // Zero-length boxes get no side or top, only the flat face drawn at the end.
        if (length != 0f)
        {
            GraphicsPath side = new GraphicsPath();
            side.AddPolygon(new PointF[] { corners[0], corners[1], corners[5], corners[4] });
            frame.Fill(side);
            GraphicsPath top = new GraphicsPath();
            top.AddPolygon(new PointF[] { corners[4], corners[5], corners[6], corners[7] });
            frame.Fill(top, 0.6666667f);
            outline.Draw(side);
            outline.Draw(top);
            side.Dispose();
            top.Dispose();
        }
        // Positive lengths show the end face and negative lengths the start face; exactly one cap
        // is drawn before returning.
        if (length > 0f)
        {
            GraphicsPath endFace = new GraphicsPath();
            endFace.AddPolygon(new PointF[] { corners[1], corners[2], corners[6], corners[5] });
            frame.Fill(endFace, 0.5f);
            outline.Draw(endFace);
            endFace.Dispose();
            return;
        }
        if (length < 0f)
        {
            GraphicsPath startFace = new GraphicsPath();
            startFace.AddPolygon(new PointF[] { corners[0], corners[3], corners[7], corners[4] });
            frame.Fill(startFace, 0f);
            outline.Draw(startFace);
            startFace.Dispose();
            return;
        }
        GraphicsPath flatFace = new GraphicsPath();
        flatFace.AddPolygon(new PointF[] { corners[0], corners[3], corners[7], corners[4] });
        frame.Fill(flatFace, 0.5f);
        outline.Draw(flatFace);
        flatFace.Dispose();
    }

    /// <summary>
    /// Draws a 3D cylinder or cone segment. Elliptical rings of points are built at the start and
    /// end, keyed by angle 0 to 360 and scaled by their end scales. The visible side is shaded band
    /// by band, and the caps and silhouette lines are drawn on top.
    /// </summary>
    private static void DrawCylinder(Canvas canvas, ShapeNode3 point, ChartArea area, float barY, float barWidth, float depth, float start, float length, float endScale, float startScale)
    {
        BrushSet frame = point.GetFrame();
        float centerX = area.GetPlotMetrics().GetCenterX();
        Hashtable startRing = new Hashtable();
        Hashtable endRing = new Hashtable();
        float middle = barY - barWidth / 2f;
        // Each angle 0 to 90 yields four mirrored ring points, and duplicates are dropped, so each
        // ring ends up with 361 keys, 0 to 360.
        for (int angle = 0; angle <= 90; angle++)
        {
            double radians = angle * 3.141592653589793 / 180d;
            AddRingPoints(startRing, area, angle, radians, middle, barWidth * startScale, (float)(depth * startScale * Math.Cos(radians)), start, centerX);
            AddRingPoints(endRing, area, angle, radians, middle, barWidth * endScale, (float)(depth * endScale * Math.Cos(radians)), start + length, centerX);
        }
        // Keys 0 to 359 are copied to the point's anchors (start ring) and links (end ring).
        for (int i = 0; i < 360; i++)
        {
            point.GetAnchors().Add(startRing[i]);
            point.GetLinks().Add(endRing[i]);
        }
        PointF startMax;
        PointF startMin;
        int startMaxAngle;
        int startMinAngle;
        // The points with the largest and smallest Y on each ring bound the visible side.
        FindExtremePoints(startRing, out startMax, out startMin, out startMaxAngle, out startMinAngle);
        PointF endMax;
        PointF endMin;
        int endMaxAngle;
        int endMinAngle;
        FindExtremePoints(endRing, out endMax, out endMin, out endMaxAngle, out endMinAngle);
        if (length != 0f)
        {
            // The visible side runs from 90 to 270 degrees shifted by the chart rotation and is
            // walked in 7.5 degree steps.
            int firstAngle = 90;
            int lastAngle = 270;
            int rotation = area.GetRotation();
            float step = 7.5f;
            float angle = firstAngle - rotation;
            while (angle <= lastAngle - rotation)
            {
                int fromKey = (int)(angle % 360f);
                PointF startFrom = (PointF)startRing[fromKey];
                PointF endFrom = (PointF)endRing[fromKey];
                // The first band starts exactly at the rings' extreme points, so the side meets
                // the silhouette.
                if (angle == firstAngle - rotation)
                {
                    startFrom = startMin;
                    endFrom = endMin;
                }
                float span = step;
                // Steps are doubled at fixed offsets from the first angle (30 at low rotation, 75,
                // and 120 at higher rotation), giving wider bands there.
                if (angle - firstAngle == 30f && rotation <= 30 || (angle - firstAngle == 75f || angle - firstAngle == 120f && rotation > 30))
                {
                    span = 2f * step;
                }
                // When the rotation is not a multiple of 7.5, the first band is shortened to the
                // remainder so later bands fall on the step grid. Example: rotation 20 gives a
                // first band of 5.
                if (angle == firstAngle - rotation && rotation % step != 0f)
                {
                    span = rotation % step;
                }
                // A step that would pass the last angle is cut off there, and that band then ends
                // at the extreme points.
                int toKey = angle + span > lastAngle - rotation ? (lastAngle - rotation) % 360 : (int)((angle + span) % 360f);
                PointF startTo = (PointF)startRing[toKey];
                PointF endTo = (PointF)endRing[toKey];
                if (angle + span >= lastAngle - rotation)
                {
                    startTo = startMax;
                    endTo = endMax;
                }
                GraphicsPath band = new GraphicsPath();
                band.AddLine(startFrom, startTo);
                band.AddLine(startTo, endTo);
                band.AddLine(endTo, endFrom);
                band.AddLine(endFrom, startFrom);
                float shade;
                // Shade rises then falls linearly with the offset from the first angle; the turn
                // is at 30 for rotations 0 to 30 and at 120 otherwise. Example, rotation 20:
                // offset -20 gives 0.9166667 - 0.0556 = 0.861, and offset 30 gives exactly 1.
                if (rotation >= 0 && rotation <= 30)
                {
                    if (angle - firstAngle <= 30f)
                    {
                        shade = 0.9166667f + 0.5f * ((angle - firstAngle) / 180f);
                    }
                    else
                    {
                        shade = 1.0833334f - 0.5f * ((angle - firstAngle) / 180f);
                    }
                }
                else if (angle - firstAngle <= 120f)
                {
                    shade = 0.6666666f + 0.5f * ((angle - firstAngle) / 180f);
                }
                else
                {
                    shade = 1.3333334f - 0.5f * ((angle - firstAngle) / 180f);
                }
                // A shade of exactly 1 is moved just below it before use.
                if (shade == 1f)
                {
                    shade -= 0.011111111f;
                }
                // Each band's edges are stroked in the band's own shade colour before it is
                // filled, so neighbouring bands show no seams.
                OutlinePen pen = new OutlinePen(frame.GetShadeColor(band, shade));
                canvas.DrawLine(pen, startFrom, endFrom);
                canvas.DrawLine(pen, startTo, endTo);
                canvas.DrawLine(pen, endTo, endFrom);
                canvas.DrawLine(pen, startFrom, startTo);
                pen.Dispose();
                frame.Fill(band, shade);
                band.Dispose();
                angle += span;
            }
        }
        ChartLineStyle outline = point.GetTextFrame();
        PointF[] startCurve = new PointF[startRing.Count];
        PointF[] endCurve = new PointF[endRing.Count];
        ExportHelper.ClearPoints(startCurve);
        ExportHelper.ClearPoints(endCurve);
        // Copies keys 0 to 360 in order so the cap curves trace each ring around its full circle.
        for (int i = 0; i <= 360; i++)
        {
            startCurve[i] = (PointF)startRing[i];
            endCurve[i] = (PointF)endRing[i];
        }
        GraphicsPath startPath = new GraphicsPath();
        startPath.AddCurve(startCurve);
        GraphicsPath endPath = new GraphicsPath();
        endPath.AddCurve(endCurve);
        // With perspective, the visible cap is filled and outlined: the end ring for positive
        // lengths, the start ring otherwise. A partial curve is then drawn on the opposite ring
        // between its extreme angles.
        if (area.GetPerspective() != 0)
        {
            if (length > 0f)
            {
                frame.Fill(endPath, 0.7f);
                outline.Draw(endPath);
                ArcRenderer.DrawCurveSegment(canvas, point, startMaxAngle, startMinAngle, startRing);
            }
            else if (length < 0f)
            {
                frame.Fill(startPath, 0f);
                outline.Draw(startPath);
                ArcRenderer.DrawCurveSegment(canvas, point, endMaxAngle, endMinAngle, endRing);
            }
            else
            {
                frame.Fill(startPath, 0.7f);
                outline.Draw(startPath);
            }
        }
        else
        {
            // Without perspective, each cap is drawn as a straight line between its ring's extreme
            // points.
            outline.Draw(startMin.X, startMin.Y, startMax.X, startMax.Y);
            outline.Draw(endMin.X, endMin.Y, endMax.X, endMax.Y);
        }
        // Silhouette lines join the matching extreme points of the two rings, unless the segment
        // has no length.
        if (length != 0f)
        {
            outline.Draw(startMin.X, startMin.Y, endMin.X, endMin.Y);
            outline.Draw(startMax.X, startMax.Y, endMax.X, endMax.Y);
        }
        startPath.Dispose();
        endPath.Dispose();
    }

    /// <summary>
    /// Adds the four ring points for one angle. Y is spread by the sine of the angle around the
    /// middle, and depth shrinks with the cosine passed in by the caller. Points on the 90 to 270
    /// side use the near corner and the rest use the far corner, chosen by which half of the plot
    /// the ring lies in.
    /// </summary>
    private static void AddRingPoints(Hashtable ring, ChartArea area, int angle, double radians, float middle, float height, float ringDepth, float position, float centerX)
    {
        float upper = (float)(middle - height / 2f * Math.Sin(radians));
        float lower = (float)(middle + height / 2f * Math.Sin(radians));
        float offset;
        int nearCorner;
        int farCorner;
        if (position <= centerX)
        {
            offset = 2f * (centerX - position);
            nearCorner = 0;
            farCorner = 3;
        }
        else
        {
            offset = 2f * (position - centerX);
            nearCorner = 1;
            farCorner = 2;
        }
        // Example: angle 30 fills keys 150, 210, 30 and 330. Angle 0 gives 180 twice, so only one
        // is kept.
        AddRingPoint(ring, 180 - angle, area, upper, offset, ringDepth, nearCorner);
        AddRingPoint(ring, 180 + angle, area, lower, offset, ringDepth, nearCorner);
        AddRingPoint(ring, angle, area, upper, offset, ringDepth, farCorner);
        AddRingPoint(ring, 360 - angle, area, lower, offset, ringDepth, farCorner);
    }

    /// <summary>
    /// The first point stored for a key wins, and later duplicates are ignored.
    /// </summary>
    private static void AddRingPoint(Hashtable ring, int key, ChartArea area, float y, float offset, float ringDepth, int corner)
    {
        if (!ring.ContainsKey(key))
        {
            ring.Add(key, ArcRenderer.GetCornerPoint(area, y, offset, ringDepth, corner));
        }
    }

    /// <summary>
    /// Scans all ring points for the largest and smallest Y and returns them with their angle keys.
    /// Hashtable order is not fixed, so among equal Y values whichever entry is reached first is
    /// kept.
    /// </summary>
    private static void FindExtremePoints(Hashtable ring, out PointF maxPoint, out PointF minPoint, out int maxAngle, out int minAngle)
    {
        maxPoint = PointF.Empty;
        minPoint = PointF.Empty;
        maxAngle = 0;
        minAngle = 0;
        foreach (DictionaryEntry entry in ring)
        {
            PointF value = (PointF)entry.Value;
            if (maxPoint == PointF.Empty || value.Y > maxPoint.Y)
            {
                maxPoint = value;
                maxAngle = (int)entry.Key;
            }
            if (minPoint == PointF.Empty || value.Y < minPoint.Y)
            {
                minPoint = value;
                minAngle = (int)entry.Key;
            }
        }
    }
}
