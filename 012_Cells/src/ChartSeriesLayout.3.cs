/*
 * Lays out and paints stacked line series and 100%-stacked column series on a Canvas, returning
 * per-point label records for a later labeling step. Each routine picks primary or secondary axes
 * from the series' axis group, derives the screen Y of the value zero from the value axis range,
 * and divides the plot width into category slots. On date category axes, slot positions come from
 * AxisPainter date differences between each category and the axis minimum. Stack heights come from
 * summing the values of series that precede the target series in its group at the same category.
 * Painting happens during layout, and LayoutColumns2 hands date category axes on to
 * LayoutClusteredColumns.
 */
using System;
using System.Collections;
using System.Drawing;

#region ChartRenderRegion
internal partial struct ChartSeriesLayout
{

    /// <summary>
    /// Lays out the given series as a stacked line on a date-based category axis and paints it,
    /// along with its drop lines, high-low lines, up/down bars and markers. dropLineBottom is the
    /// lower end of every drop line. Returns label records of the form {series index, category
    /// index, PointF, category axis}, only for non-empty, in-range points of this series.
    /// </summary>
    private static ArrayList LayoutBarSeries(Canvas canvas, ChartSeries3 series, Rectangle bounds, float dropLineBottom)
    {
        Axis2 valueAxis;
        Axis2 categoryAxis;
        ArrayList categories;
        ArrayList labels = new ArrayList();
        ChartContext chart = series.GetContext();
        // Only series of these two stacked line types take part in stack sums and in the high-low
        // and up/down pass.
        ChartType2[] types = new ChartType2[2];
        types[0] = ChartType2.LineStacked;
        types[1] = ChartType2.LineStackedWithMarkers;
        AxisGroup group = series.GetAxisGroup();
        SeriesCollection3 allSeries = chart.GetSeries();
        int seriesCount = allSeries.Count;
        // Gap width is stored as a percentage, so 150 becomes 1.5; it later narrows up/down bars
        // relative to the major unit span.
        float gapRatio = series.GetGapWidth() / 100f;
        if (group == AxisGroup.Primary)
        {
            categoryAxis = chart.GetCategoryAxis();
            valueAxis = chart.GetValueAxis();
            // Category values are collected as date serials in the workbook's date system. Each
            // entry is later parsed back with int.Parse, which throws unless its text is an
            // integer.
            categories = AxisScaleHelper.CollectLabelExtents((IList)chart.GetSeries().GetCategoryData(), series.GetContext().IsDate1904());
        }
        else
        {
            categoryAxis = chart.GetSecondaryCategoryAxis();
            valueAxis = chart.GetSecondaryValueAxis();
            categories = AxisScaleHelper.CollectLabelExtents((IList)chart.GetSeries().GetSecondaryCategoryData(), series.GetContext().IsDate1904());
        }
        // Screen Y of the value zero. With max 100, min -50, bounds.Y 10 and height 300, it is 10
        // + 100/150*300 = 210. On a reversed value axis it is measured up from bounds.Bottom
        // instead, giving Bottom - 200.
        float zeroY = 0f;
        if (!valueAxis.IsReversed())
        {
            zeroY = bounds.Y + (float)valueAxis.GetMaxValue() / (float)(valueAxis.GetMaxValue() - valueAxis.GetMinValue()) * bounds.Height;
        }
        else
        {
            zeroY = bounds.Bottom - (float)valueAxis.GetMaxValue() / (float)(valueAxis.GetMaxValue() - valueAxis.GetMinValue()) * bounds.Height;
        }
        double minValue = valueAxis.GetMinValue();
        double maxValue = valueAxis.GetMaxValue();
        bool hasDropLines = series.HasDropLines();
        BrushStyle2 dropLineStyle = series.GetDropLineStyle();
        BrushStyle2 highLowStyle = series.GetHighLowLineStyle();
        CellFormat3 upBarFormat = series.GetUpBarFormat();
        CellFormat3 downBarFormat = series.GetDownBarFormat();
        int categoryCount = categories.Count;
        // The minimum and maximum of the category axis are date serials truncated to int. The base
        // unit decides how DateDifference counts the periods between them.
        DateUnit baseUnit = categoryAxis.GetBaseUnit();
        int minCategory = (int)categoryAxis.GetMinValue();
        int maxCategory = (int)categoryAxis.GetMaxValue();
        int slotCount = 0;
        // Between-categories mode gives each date its own slot, so the span needs one more slot
        // than the count of periods. On-tick mode uses the period count, with a floor of one to
        // avoid dividing by zero. Example: days 10 to 14 on a day unit give 5 slots between
        // categories and 4 on ticks.
        if (categoryAxis.IsBetweenCategories() || chart.ForcesBetweenCategories())
        {
            slotCount = AxisPainter.DateDifference(baseUnit, maxCategory, minCategory, series.GetContext().IsDate1904()) + 1;
        }
        else
        {
            slotCount = AxisPainter.DateDifference(baseUnit, maxCategory, minCategory, series.GetContext().IsDate1904());
            if (slotCount == 0)
            {
                slotCount = 1;
            }
        }
        double slotWidth = (double)bounds.Width / (double)slotCount;
        // Width in pixels of one major unit step. It is reassigned for every non-null point, so
        // the up/down bars use the value from the last point handled.
        float majorSpan = 0f;
        // seriesPoints holds one list of screen points per processed series, in processing order.
        // markerPoints holds one entry per category for the target series only, with null where no
        // marker is drawn.
        ArrayList seriesPoints = new ArrayList();
        ArrayList markerPoints = new ArrayList();
        IList groupSeries = allSeries.GetSeriesInGroup(group, types);
        for (int seriesIndex = 0; seriesIndex < groupSeries.Count; seriesIndex++)
        {
            ChartSeries3 current = (ChartSeries3)groupSeries[seriesIndex];
            // The target series is always processed. Other series in the group are processed only
            // outside single-series mode, and only when high-low lines or up/down bars need their
            // positions. Their lines are not drawn here.
            if (!chart.IsSingleSeriesMode() || current.Equals(series))
            {
                if (series.HasUpDownBars() || series.HasHighLowLines() || current.Equals(series))
                {
                    // Position of the series among the stacked line series of its group; only
                    // series before it contribute to its stacked value.
                    int stackIndex = allSeries.IndexOfSeries(current, group, types);
                    int currentIndex = current.GetIndex();
                    ArrayList points = new ArrayList();
                    IntList pointIndexes = new IntList();
                    for (int t = 0; t < categoryCount; t++)
                    {
                        DataPoint2 point = current.GetPoints().GetItem(t);
                        if (point != null)
                        {
                            // The category date is snapped to the start of its base-unit period,
                            // then turned into a slot offset from the axis minimum. Example: with
                            // slotWidth 20 and offset 3, the point sits 60 pixels in, plus 10 more
                            // in between-categories mode.
                            int category = int.Parse(categories[t].ToString());
                            category = AxisPainter.GetPeriodStart(baseUnit, category, series.GetContext().IsDate1904());
                            int offset = AxisPainter.DateDifference(baseUnit, category, minCategory, series.GetContext().IsDate1904());
                            float position = (float)(slotWidth * offset);
                            // Advances the category by one major unit, measures that distance in
                            // base units and multiplies it by slotWidth.
                            majorSpan = (float)(slotWidth * AxisPainter.DateDifference(baseUnit, AxisPainter.AddPeriods(categoryAxis.GetBaseUnit(), categoryAxis.GetMajorUnitScale(), (int)categoryAxis.GetMajorUnit(), category, series.GetContext().IsDate1904()), category, series.GetContext().IsDate1904()));
                            if (categoryAxis.IsBetweenCategories() || chart.ForcesBetweenCategories())
                            {
                                position += (float)(slotWidth / 2d);
                            }
                            float x = 0f;
                            // A reversed category axis mirrors positions from the right edge of
                            // the bounds.
                            if (categoryAxis.IsReversed())
                            {
                                x = bounds.X + bounds.Width - position;
                            }
                            else
                            {
                                x = bounds.X + position;
                            }
                            double value = point.GetValue();
                            // The stacked value is the point's own value plus the values of every
                            // earlier series in the group at the same category index; a missing
                            // earlier point adds nothing. Both sign branches sum in the same way.
                            double stacked = value;
                            if (value >= 0d)
                            {
                                for (int i = 0; i < stackIndex; i++)
                                {
                                    DataPoint2 below = ((ChartSeries3)groupSeries[i]).GetPoints().GetItem(t);
                                    if (below != null)
                                    {
                                        double belowValue = below.GetValue();
                                        stacked += belowValue;
                                    }
                                }
                            }
                            else
                            {
                                for (int i = 0; i < stackIndex; i++)
                                {
                                    DataPoint2 below = ((ChartSeries3)groupSeries[i]).GetPoints().GetItem(t);
                                    if (below != null)
                                    {
                                        double belowValue = below.GetValue();
                                        stacked += belowValue;
                                    }
                                }
                            }
                            // Pixel distance of the stacked value from the zero line; the sign of
                            // stacked picks the direction further down. Example: stacked 60 on a
                            // 150 range with height 300 gives 120 pixels.
                            float pointY = (float)(Math.Abs(stacked) / (valueAxis.GetMaxValue() - valueAxis.GetMinValue()) * bounds.Height);
                            DataLabel3 errorBar = series.GetErrorBar();
                            // Error bars with the PercentValue display type are not positioned
                            // here. The anchor starts on the zero line at the point's x and moves
                            // by the stacked distance. Plus and minus amounts are converted to
                            // pixels with the same scale as the values.
                            if (errorBar != null && errorBar.GetDisplayType() != LabelMode2.PercentValue)
                            {
                                PointF location = new PointF(x, zeroY);
                                double plus = 0d;
                                double minus = 0d;
                                float plusHeight = 0f;
                                float minusHeight = 0f;
                                if (errorBar != null && !point.IsEmpty())
                                {
                                    switch (errorBar.GetValueMode())
                                    {
                                        // FixedValue uses the same amount in both directions.
                                        // Percentage takes that percentage of the point's own
                                        // value, not the stacked value. Custom reads the t-th plus
                                        // and minus entries and falls back to zero when a list is
                                        // shorter.
                                        case ValueMode.FixedValue:
                                            plus = errorBar.GetAmount();
                                            minus = plus;
                                            break;
                                        case ValueMode.Percentage:
                                            plus = errorBar.GetAmount() * value / 100d;
                                            minus = plus;
                                            break;
                                        case ValueMode.Custom:
                                            plus = errorBar.GetPlusValues().Count > t ? errorBar.ToDouble(errorBar.GetPlusValues()[t]) : 0d;
                                            minus = errorBar.GetMinusValues().Count > t ? errorBar.ToDouble(errorBar.GetMinusValues()[t]) : 0d;
                                            break;
                                    }
                                    plusHeight = (float)plus / (float)(valueAxis.GetMaxValue() - valueAxis.GetMinValue()) * bounds.Height;
                                    minusHeight = (float)minus / (float)(valueAxis.GetMaxValue() - valueAxis.GetMinValue()) * bounds.Height;
                                    if (!valueAxis.IsReversed())
                                    {
                                        if (stacked < 0d)
                                        {
                                            location.Y += pointY;
                                        }
                                        else
                                        {
                                            location.Y -= pointY;
                                        }
                                    }
                                    else if (stacked < 0d)
                                    {
                                        location.Y -= pointY;
                                    }
                                    else
                                    {
                                        location.Y += pointY;
                                    }
                                }
                                // Only the target series' error bar receives the position, and
                                // only for non-empty points; other series pass through this block
                                // without effect.
                                if (current.Equals(series) && !point.IsEmpty())
                                {
                                    errorBar.SetPosition(location, plusHeight, minusHeight);
                                }
                            }
                            // On a normal value axis larger values sit higher on screen, so a
                            // positive stack moves up from zeroY and a negative one moves down. A
                            // reversed axis flips both directions.
                            if (!valueAxis.IsReversed())
                            {
                                if (stacked < 0d)
                                {
                                    pointY = zeroY + pointY;
                                }
                                else
                                {
                                    pointY = zeroY - pointY;
                                }
                            }
                            else if (stacked < 0d)
                            {
                                pointY = zeroY - pointY;
                            }
                            else
                            {
                                pointY = zeroY + pointY;
                            }
                            PointF screenPoint = new PointF(x, pointY);
                            // Adds the point to this series' list together with its category
                            // index. The helper receives the reversal flag so the ordering matches
                            // the axis direction.
                            ChartGeometry.InsertPointOrdered(screenPoint, points, pointIndexes, t, categoryAxis.IsReversed());
                            if (current.Equals(series))
                            {
                                if (hasDropLines)
                                {
                                    // Drop lines run vertically from the point down to
                                    // dropLineBottom and are painted immediately with the drop
                                    // line style.
                                    ShapeDrawing2.FillRegion(canvas, x, pointY, x, dropLineBottom, dropLineStyle);
                                }
                                if (!point.IsEmpty())
                                {
                                    markerPoints.Add(screenPoint);
                                }
                                else
                                {
                                    markerPoints.Add(null);
                                }
                                // Empty points and values outside the axis range get no label
                                // record, although the point still joins the line's point list.
                                if (!point.IsEmpty() && IsValueInRange(point, maxValue, minValue))
                                {
                                    object[] label = new object[4];
                                    label[0] = currentIndex;
                                    label[1] = t;
                                    label[2] = screenPoint;
                                    label[3] = categoryAxis;
                                    labels.Add(label);
                                }
                            }
                        }
                        else
                        {
                            // A missing point still takes a null entry with its category index. It
                            // is inserted at the front for a reversed axis and appended otherwise.
                            if (categoryAxis.IsReversed())
                            {
                                points.Insert(0, null);
                                pointIndexes.Insert(0, t);
                            }
                            else
                            {
                                points.Add(null);
                                pointIndexes.Add(t);
                            }
                            if (current.Equals(series))
                            {
                                markerPoints.Add(null);
                            }
                        }
                    }
                    // Only the target series' line is stroked. The pen is created from its line
                    // style and disposed once the lines are drawn.
                    if (current.Equals(series))
                    {
                        OutlinePen pen = ShapeDrawing2.CreatePen(current.GetLineStyle());
                        DrawSeriesLines(canvas, current, points, pointIndexes, pen, bounds);
                        pen.Dispose();
                    }
                    // Every processed series adds its list, so the second pass can compare
                    // positions across series for each category.
                    seriesPoints.Add(points);
                }
            }
        }
        // Second pass, per category: gathers the screen Y of each processed series. It draws a
        // high-low line between the extreme positions and an up/down bar between the first and
        // last series.
        for (int category = 0; category < categoryCount; category++)
        {
            bool hasMax = false;
            bool hasMin = false;
            float maxY = 0f;
            float minY = 0f;
            float lineX = 0f;
            bool hasFirst = false;
            bool hasLast = false;
            float firstY = 0f;
            float lastY = 0f;
            // seriesPoints[i] is matched with groupSeries[i] to look up the hidden and excluded
            // flags. Hidden or excluded points are left out of both the extremes and the
            // first/last values.
            for (int i = 0; i < seriesPoints.Count; i++)
            {
                ArrayList points = (ArrayList)seriesPoints[i];
                DataPoint2 point = ((ChartSeries3)groupSeries[i]).GetPoints().GetItem(category);
                if (point == null || !point.IsHidden() && !point.IsExcluded())
                {
                    // The lists are indexed by category here, so an entry is used only when the
                    // list reaches that index and holds a point.
                    if (points.Count > category && points[category] != null)
                    {
                        PointF screenPoint = (PointF)points[category];
                        lineX = screenPoint.X;
                        // maxY ends as the largest screen Y (lowest on screen) and minY as the
                        // smallest. The first point seeds maxY, the second decides which of the
                        // two is larger, and later points only widen the range. Example: Y values
                        // 80, 50, 120 give maxY 120 and minY 50.
                        if (!hasMax)
                        {
                            maxY = screenPoint.Y;
                            hasMax = true;
                        }
                        else if (!hasMin)
                        {
                            if (maxY < screenPoint.Y)
                            {
                                minY = maxY;
                                maxY = screenPoint.Y;
                                hasMin = true;
                            }
                            else
                            {
                                minY = screenPoint.Y;
                                hasMin = true;
                            }
                        }
                        else
                        {
                            if (maxY < screenPoint.Y)
                            {
                                maxY = screenPoint.Y;
                            }
                            if (minY > screenPoint.Y)
                            {
                                minY = screenPoint.Y;
                            }
                        }
                        // Only index 0 sets firstY and only the last index sets lastY. An up/down
                        // bar therefore needs at least two processed series, with points at this
                        // category in the first and last of them.
                        if (i == 0)
                        {
                            firstY = screenPoint.Y;
                            hasFirst = true;
                        }
                        else if (i == seriesPoints.Count - 1)
                        {
                            lastY = screenPoint.Y;
                            hasLast = true;
                        }
                    }
                }
            }
            // A high-low line needs two or more contributing points. FitLabelWithinBounds gets
            // both ends by reference and must return true for the vertical line at lineX to be
            // painted.
            if (series.HasHighLowLines() & hasMax & hasMin && FitLabelWithinBounds(valueAxis.GetRotation(), bounds, ref lineX, ref maxY, ref lineX, ref minY))
            {
                ShapeDrawing2.FillRegion(canvas, lineX, maxY, lineX, minY, highLowStyle);
            }
            if (series.HasUpDownBars() && hasFirst & hasLast)
            {
                // Bar width is the major span divided by one plus the gap ratio. Example:
                // majorSpan 60 and gap width 150 give 60 / 2.5 = 24 pixels, centred on lineX.
                int barWidth = (int)(majorSpan / (1f + gapRatio));
                RectangleF bar = default(RectangleF);
                // When the first series' point is at or above the last one on screen, the bar uses
                // the down-bar format and spans firstY to lastY. Otherwise it uses the up-bar
                // format, from lastY to firstY.
                if (firstY <= lastY)
                {
                    bar.Width = barWidth;
                    bar.Height = lastY - firstY;
                    bar.X = lineX - bar.Width / 2f;
                    bar.Y = firstY;
                    PaintLabelBackground(canvas, downBarFormat, bar);
                }
                else
                {
                    bar.Width = barWidth;
                    bar.Height = firstY - lastY;
                    bar.X = lineX - bar.Width / 2f;
                    bar.Y = lastY;
                    PaintLabelBackground(canvas, upBarFormat, bar);
                }
            }
        }
        // Markers are drawn after the lines, bars and high-low lines, from the per-category list
        // built for the target series.
        DrawSeriesMarkers(canvas, series, markerPoints, bounds);
        return labels;
    }

    /// <summary>
    /// Lays out one 100%-stacked column series on a text category axis. Each bar's height is its
    /// share of the category's absolute total across the group, stacked on earlier series of the
    /// same sign. Paints the bars, positions the error bar and draws series connectors. Returns
    /// label records {series index, category index, clipped RectangleF, category axis, above flag}.
    /// categoryCount sets the slots unless the category axis maximum is fixed.
    /// </summary>
    internal static ArrayList LayoutColumns2(Canvas canvas, ChartSeries3 series, Rectangle bounds, int categoryCount)
    {
        Axis2 valueAxis;
        Axis2 categoryAxis;
        int seriesInGroup;
        ChartContext chart = series.GetContext();
        AxisGroup group = series.GetAxisGroup();
        ChartType2 type = ChartType2.Column100PercentStacked;
        SeriesCollection3 allSeries = chart.GetSeries();
        _ = allSeries.Count;
        if (group == AxisGroup.Primary)
        {
            categoryAxis = chart.GetCategoryAxis();
            valueAxis = chart.GetValueAxis();
            // seriesInGroup counts the 100%-stacked column series in this axis group and drives
            // the bar width formula below.
            seriesInGroup = allSeries.CountSeries(AxisGroup.Primary, type);
        }
        else
        {
            categoryAxis = chart.GetSecondaryCategoryAxis();
            valueAxis = chart.GetSecondaryValueAxis();
            seriesInGroup = allSeries.CountSeries(AxisGroup.Secondary, type);
        }
        if (categoryAxis.GetKind() == AxisKind3.Date)
        {
            return LayoutClusteredColumns(canvas, series, bounds);
        }
        float zeroY = 0f;
        if (!valueAxis.IsReversed())
        {
            zeroY = bounds.Y + (float)valueAxis.GetMaxValue() / (float)(valueAxis.GetMaxValue() - valueAxis.GetMinValue()) * bounds.Height;
        }
        else
        {
            zeroY = bounds.Bottom - (float)valueAxis.GetMaxValue() / (float)(valueAxis.GetMaxValue() - valueAxis.GetMinValue()) * bounds.Height;
        }
        float overlap = series.GetOverlap() / 100f;
        float gapWidth = series.GetGapWidth() / 100f;
        ArrayList labels = new ArrayList();
        int slotCount = 0;
        int categories = categoryCount;
        // A fixed axis maximum replaces the category count, so the slot width follows the axis
        // rather than the number of data points.
        if (categoryAxis.MaxIsFixed)
        {
            categories = (int)categoryAxis.GetMaxValue();
        }
        // Between categories, each category gets a full slot; on ticks there is one slot fewer,
        // with a floor of one. Example: 5 categories on 500 pixels give 100-pixel slots between
        // categories and 125-pixel slots on ticks.
        if (categoryAxis.IsBetweenCategories() || chart.ForcesBetweenCategories())
        {
            slotCount = categories;
        }
        else
        {
            slotCount = categories - 1;
            if (slotCount == 0)
            {
                slotCount = 1;
            }
        }
        double slotWidth = (double)bounds.Width / (double)slotCount;
        float shift = 0f;
        IList groupSeries = allSeries.GetSeriesByType(group, type);
        // A series not found among the group's 100%-stacked columns yields an empty label list and
        // draws nothing.
        int stackIndex = allSeries.IndexOfSeries(series, group, type);
        if (stackIndex == -1)
        {
            return labels;
        }
        int seriesIndex = series.GetIndex();
        ItemCollection7 points = series.GetPoints();
        ArrayList connectors = new ArrayList();
        for (int t = 0; t < points.Count; t++)
        {
            DataPoint2 point = points.GetItem(t);
            // Bar width divides the slot among the series, less their overlap, plus one gap.
            // Example: slot 100, three series, gap width 150 and overlap 100 give 100 / (3 - 2 +
            // 1.5) = 40. With full overlap the shift is zero for every stackIndex, so the stacks
            // share one horizontal position.
            float barWidth = (float)slotWidth / (seriesInGroup - overlap * (seriesInGroup - 1) + gapWidth);
            float overlapWidth = barWidth * overlap;
            float gapSize = barWidth * gapWidth;
            shift = stackIndex * (barWidth - overlapWidth);
            // Bars start half a gap into the slot; on ticks the slot is centred on the tick, hence
            // the half-slot shift to the left. A reversed axis mirrors the left edge and subtracts
            // the bar width, so the bar stays inside its mirrored slot.
            float x = (float)slotWidth * t + gapSize / 2f + shift;
            if (!categoryAxis.IsBetweenCategories() && !chart.ForcesBetweenCategories())
            {
                x -= (float)(slotWidth / 2d);
            }
            if (categoryAxis.IsReversed())
            {
                x = bounds.X + bounds.Width - x - barWidth;
            }
            else
            {
                x = bounds.X + x;
            }
            ArrayList connectorPoints = new ArrayList();
            double value = point.GetValue();
            // Positive values stack only on earlier positive values, and negative values only on
            // earlier zero or negative values. The two signs therefore build separate stacks from
            // the zero line.
            double stacked = value;
            double total = 0d;
            if (value >= 0d)
            {
                for (int i = 0; i < stackIndex; i++)
                {
                    DataPoint2 other = ((ChartSeries3)groupSeries[i]).GetPoints().GetItem(t);
                    if (other != null)
                    {
                        double otherValue = other.GetValue();
                        if (otherValue > 0d)
                        {
                            stacked += otherValue;
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < stackIndex; i++)
                {
                    DataPoint2 other = ((ChartSeries3)groupSeries[i]).GetPoints().GetItem(t);
                    if (other != null)
                    {
                        double otherValue = other.GetValue();
                        if (otherValue <= 0d)
                        {
                            stacked += otherValue;
                        }
                    }
                }
            }
            // total is the sum of the absolute values of all series in the group at this category,
            // including later ones, so each stack is measured against the same 100 percent.
            for (int i = 0; i < groupSeries.Count; i++)
            {
                DataPoint2 other = ((ChartSeries3)groupSeries[i]).GetPoints().GetItem(t);
                if (other != null)
                {
                    double otherValue = other.GetValue();
                    total += Math.Abs(otherValue);
                }
            }
            // A category whose values are all zero or missing draws nothing and adds no label or
            // connector.
            if (total != 0d)
            {
                // Heights are percentages of the total, scaled to the value axis range. Example:
                // earlier series 10, current series 30, axis 0 to 100 and height 200 give
                // valueHeight 30*100/40/100*200 = 150 and stackedY 40*100/40/100*200 = 200.
                float valueHeight = (float)(Math.Abs(value) * 100d / total / (valueAxis.GetMaxValue() - valueAxis.GetMinValue()) * bounds.Height);
                float stackedY = (float)(Math.Abs(stacked) * 100d / total / (valueAxis.GetMaxValue() - valueAxis.GetMinValue()) * bounds.Height);
                // A zero-height bar is not painted but can still produce a label record.
                bool isZero = false;
                if (valueHeight == 0f)
                {
                    isZero = true;
                }
                DataLabel3 errorBar = series.GetErrorBar();
                PointF location;
                // Error bars are placed at the horizontal centre of the bar, starting from the
                // zero line. Their amounts are first converted to percentages of the total so they
                // match the 100% scale. The PercentValue display type is skipped.
                if (errorBar != null && errorBar.GetDisplayType() != LabelMode2.PercentValue)
                {
                    location = new PointF(x + barWidth / 2f, zeroY);
                    double plus = 0d;
                    double minus = 0d;
                    float plusHeight = 0f;
                    float minusHeight = 0f;
                    if (errorBar != null)
                    {
                        switch (errorBar.GetValueMode())
                        {
                            case ValueMode.FixedValue:
                                plus = errorBar.GetAmount();
                                minus = plus;
                                break;
                            case ValueMode.Percentage:
                                plus = errorBar.GetAmount() * value / 100d;
                                minus = plus;
                                break;
                            case ValueMode.Custom:
                                plus = errorBar.GetPlusValues().Count > t ? errorBar.ToDouble(errorBar.GetPlusValues()[t]) : 0d;
                                minus = errorBar.GetMinusValues().Count > t ? errorBar.ToDouble(errorBar.GetMinusValues()[t]) : 0d;
                                break;
                        }
                        // Example: a fixed amount of 4 with a total of 40 becomes 10 percent,
                        // which is 20 pixels on a 0 to 100 axis with height 200.
                        minus = minus * 100d / total;
                        plus = plus * 100d / total;
                        plusHeight = (float)plus / (float)(valueAxis.GetMaxValue() - valueAxis.GetMinValue()) * bounds.Height;
                        minusHeight = (float)minus / (float)(valueAxis.GetMaxValue() - valueAxis.GetMinValue()) * bounds.Height;
                        if (!valueAxis.IsReversed())
                        {
                            if (value < 0d)
                            {
                                location.Y += stackedY;
                            }
                            else
                            {
                                location.Y -= stackedY;
                            }
                        }
                        else if (value < 0d)
                        {
                            location.Y -= stackedY;
                        }
                        else
                        {
                            location.Y += stackedY;
                        }
                    }
                    errorBar.SetPosition(location, plusHeight, minusHeight);
                }
                // For positive values the stack end is the top edge. For negative values the stack
                // end is the bottom edge, so the bar's height is subtracted to get its top.
                // Continuing the example, the top is zeroY - 200.
                if (!valueAxis.IsReversed())
                {
                    if (value < 0d)
                    {
                        stackedY = zeroY + stackedY - valueHeight;
                    }
                    else
                    {
                        stackedY = zeroY - stackedY;
                    }
                }
                else if (value < 0d)
                {
                    stackedY = zeroY - stackedY;
                }
                else
                {
                    stackedY = zeroY + stackedY - valueHeight;
                }
                // With a visible border the bar is one pixel shorter, so after the +1 below its
                // height equals valueHeight; without a border it is valueHeight + 1.
                if (point.GetBorder().IsVisible())
                {
                    valueHeight--;
                }
                RectangleF rectf = new RectangleF(x, stackedY, barWidth, valueHeight + 1f);
                // The unclipped rectangle is kept so label placement can be decided from the bar's
                // true centre.
                RectangleF empty = new RectangleF(rectf.X, rectf.Y, rectf.Width, rectf.Height);
                // Vertical clipping cuts the top to bounds.Y. The bottom is cut to bounds.Bottom
                // only when it overhangs by more than one pixel.
                if (rectf.Y < bounds.Y)
                {
                    rectf.Height -= bounds.Y - rectf.Y;
                    rectf.Y = bounds.Y;
                }
                if (rectf.Bottom > bounds.Bottom + 1)
                {
                    rectf.Height -= rectf.Bottom - bounds.Bottom;
                }
                // Bars entirely outside the horizontal bounds are skipped; otherwise only the side
                // that sticks out is trimmed.
                if (rectf.Right >= bounds.X && rectf.Left <= bounds.Right)
                {
                    if (rectf.X < bounds.X)
                    {
                        rectf.Width -= bounds.X - rectf.X;
                        rectf.X = bounds.X;
                    }
                    else if (rectf.Right > bounds.Right)
                    {
                        rectf.Width -= rectf.Right - bounds.Right;
                    }
                    // A clipped bar is kept when its width plus one is at least a third of
                    // barWidth minus one. Example: a barWidth of 40 needs a clipped width of at
                    // least 12.
                    if (rectf.Width + 1f >= (barWidth - 1f) / 3f && rectf.Height >= 0f)
                    {
                        if (!isZero)
                        {
                            DrawLabelBox(canvas, point, rectf, chart.GetColorScheme(series.GetStyle()).GetSeriesColor(seriesIndex), zeroY, valueAxis);
                        }
                        object[] label = new object[5];
                        bool above;
                        // above is true when the unclipped bar's centre lies above the zero line.
                        // A non-zero value whose centre is not above it gives false. A zero value
                        // counts as above unless the value axis is reversed.
                        if (empty.Y + empty.Height / 2f < zeroY)
                        {
                            above = true;
                        }
                        else if (value != 0d)
                        {
                            above = false;
                        }
                        else if (valueAxis.IsReversed())
                        {
                            above = false;
                        }
                        else
                        {
                            above = true;
                        }
                        label[0] = seriesIndex;
                        label[1] = t;
                        label[2] = rectf;
                        label[3] = categoryAxis;
                        label[4] = above;
                        // Empty points get no label record, but their rectangle can still feed the
                        // series connector.
                        if (!point.IsEmpty())
                        {
                            labels.Add(label);
                        }
                        // Connector input is a flat list of rectangle and flag pairs.
                        // DrawConnector receives the shared connectors list by reference for every
                        // drawn category, even when the pair list is empty.
                        if (series.HasSeriesLines())
                        {
                            connectorPoints.Add(rectf);
                            connectorPoints.Add(above);
                        }
                    }
                }
                DrawConnector(canvas, series, ref connectors, connectorPoints);
            }
        }
        return labels;
    }

    /// <summary>
    /// Date-axis counterpart of LayoutColumns2. Positions each 100%-stacked column by the offset of
    /// its category date from the axis minimum in base units, then stacks, scales, clips, paints
    /// and labels the bars the same way. Returns the same five-element label records; a series not
    /// found among its group's 100%-stacked columns yields a new empty list.
    /// </summary>
    private static ArrayList LayoutClusteredColumns(Canvas canvas, ChartSeries3 series, Rectangle bounds)
    {
        Axis2 valueAxis;
        Axis2 categoryAxis;
        int seriesInGroup;
        ArrayList categories;
        ChartContext data = series.GetContext();
        AxisGroup group = series.GetAxisGroup();
        ChartType2 type = ChartType2.Column100PercentStacked;
        _ = data.GetSeries().Count;
        SeriesCollection3 allSeries = data.GetSeries();
        float overlap = series.GetOverlap() / 100f;
        float gapWidth = series.GetGapWidth() / 100f;
        if (group == AxisGroup.Primary)
        {
            categoryAxis = data.GetCategoryAxis();
            valueAxis = data.GetValueAxis();
            seriesInGroup = allSeries.CountSeries(AxisGroup.Primary, type);
            categories = AxisScaleHelper.CollectLabelExtents((IList)data.GetSeries().GetCategoryData(), series.GetContext().IsDate1904());
        }
        else
        {
            categoryAxis = data.GetSecondaryCategoryAxis();
            valueAxis = data.GetSecondaryValueAxis();
            seriesInGroup = allSeries.CountSeries(AxisGroup.Secondary, type);
            categories = AxisScaleHelper.CollectLabelExtents((IList)data.GetSeries().GetSecondaryCategoryData(), series.GetContext().IsDate1904());
        }
        // location here is the screen Y of the value zero, computed as in the other layouts.
        float location = 0f;
        if (!valueAxis.IsReversed())
        {
            location = bounds.Y + (float)valueAxis.GetMaxValue() / (float)(valueAxis.GetMaxValue() - valueAxis.GetMinValue()) * bounds.Height;
        }
        else
        {
            location = bounds.Bottom - (float)valueAxis.GetMaxValue() / (float)(valueAxis.GetMaxValue() - valueAxis.GetMinValue()) * bounds.Height;
        }
        valueAxis.GetMinValue();
        valueAxis.GetMaxValue();
        ArrayList labels = new ArrayList();
        int categoryCount = categories.Count;
        DateUnit baseUnit = categoryAxis.GetBaseUnit();
        int minCategory = (int)categoryAxis.GetMinValue();
        int maxCategory = (int)categoryAxis.GetMaxValue();
        int slotCount = 0;
        // Slot count comes from the date span, as in the line layout: one more than the period
        // count between categories, and at least one on ticks.
        if (categoryAxis.IsBetweenCategories() || data.ForcesBetweenCategories())
        {
            slotCount = AxisPainter.DateDifference(baseUnit, maxCategory, minCategory, series.GetContext().IsDate1904()) + 1;
        }
        else
        {
            slotCount = AxisPainter.DateDifference(baseUnit, maxCategory, minCategory, series.GetContext().IsDate1904());
            if (slotCount == 0)
            {
                slotCount = 1;
            }
        }
        double slotWidth = (double)bounds.Width / (double)slotCount;
        ArrayList connectors = new ArrayList();
        for (int t = 0; t < categoryCount; t++)
        {
            DataPoint2 point = series.GetPoints().GetItem(t);
            float barWidth = (float)(slotWidth / (seriesInGroup - overlap * (seriesInGroup - 1) + gapWidth));
            float overlapWidth = barWidth * overlap;
            float gapSize = barWidth * gapWidth;
            // Each category date is snapped to the start of its base-unit period before its slot
            // offset is measured, so several dates in one period share a slot.
            int category = int.Parse(categories[t].ToString());
            category = AxisPainter.GetPeriodStart(baseUnit, category, series.GetContext().IsDate1904());
            int offset = AxisPainter.DateDifference(baseUnit, category, minCategory, series.GetContext().IsDate1904());
            float position = (float)(slotWidth * offset);
            if (!categoryAxis.IsBetweenCategories() && !data.ForcesBetweenCategories())
            {
                position -= (float)(slotWidth / 2d);
            }
            // cr is the bar's left edge: half a gap into the slot plus one pixel. On a reversed
            // axis it is the mirrored edge minus the bar width and one pixel.
            float cr = 0f;
            if (categoryAxis.IsReversed())
            {
                cr = bounds.X + bounds.Width - position - gapSize / 2f - barWidth - 1f;
            }
            else
            {
                cr = bounds.X + position + gapSize / 2f + 1f;
            }
            IList groupSeries = allSeries.GetSeriesByType(group, type);
            int stackIndex = allSeries.IndexOfSeries(series, group, new ChartType2[] { type });
            if (stackIndex == -1)
            {
                return new ArrayList();
            }
            int seriesIndex = series.GetIndex();
            // Each series is offset by its stack position times the non-overlapping part of the
            // bar width, leftward on a reversed axis. With overlap 100 the offset is zero.
            if (categoryAxis.IsReversed())
            {
                cr -= stackIndex * (barWidth - overlapWidth);
            }
            else
            {
                cr += stackIndex * (barWidth - overlapWidth);
            }
            ArrayList connectorPoints = new ArrayList();
            // A missing point draws nothing, but DrawConnector is still called with an empty list.
            // A zero total skips the connector call as well.
            if (point != null)
            {
                double velocity = point.GetValue();
                double stacked = velocity;
                double total = 0d;
                if (velocity >= 0d)
                {
                    for (int i = 0; i < stackIndex; i++)
                    {
                        DataPoint2 other = ((ChartSeries3)groupSeries[i]).GetPoints().GetItem(t);
                        if (other != null)
                        {
                            double otherValue = other.GetValue();
                            if (otherValue > 0d)
                            {
                                stacked += otherValue;
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < stackIndex; i++)
                    {
                        DataPoint2 other = ((ChartSeries3)groupSeries[i]).GetPoints().GetItem(t);
                        if (other != null)
                        {
                            double otherValue = other.GetValue();
                            if (otherValue <= 0d)
                            {
                                stacked += otherValue;
                            }
                        }
                    }
                }
                for (int i = 0; i < groupSeries.Count; i++)
                {
                    DataPoint2 other = ((ChartSeries3)groupSeries[i]).GetPoints().GetItem(t);
                    if (other != null)
                    {
                        double otherValue = other.GetValue();
                        total += Math.Abs(otherValue);
                    }
                }
                if (total == 0d)
                {
                    continue;
                }
                float valueHeight = (float)(Math.Abs(velocity) * 100d / total / (valueAxis.GetMaxValue() - valueAxis.GetMinValue()) * bounds.Height);
                float stackedY = (float)(Math.Abs(stacked) * 100d / total / (valueAxis.GetMaxValue() - valueAxis.GetMinValue()) * bounds.Height);
                bool isZero = false;
                if (valueHeight == 0f)
                {
                    isZero = true;
                }
                DataLabel3 errorBar = series.GetErrorBar();
                PointF location2;
                // Unlike LayoutColumns2, an empty point gets no error bar position. A zero value
                // moves the anchor downward on a normal axis, as the <= tests below show.
                if (errorBar != null && errorBar.GetDisplayType() != LabelMode2.PercentValue && !point.IsEmpty())
                {
                    location2 = new PointF(cr + barWidth / 2f, location);
                    double plus = 0d;
                    double minus = 0d;
                    // width and height carry the plus and minus extents in pixels, scaled from
                    // percentages of the total.
                    float width = 0f;
                    float height = 0f;
                    if (errorBar != null)
                    {
                        switch (errorBar.GetValueMode())
                        {
                            case ValueMode.FixedValue:
                                plus = errorBar.GetAmount();
                                minus = plus;
                                break;
                            case ValueMode.Percentage:
                                plus = errorBar.GetAmount() * velocity / 100d;
                                minus = plus;
                                break;
                            case ValueMode.Custom:
                                plus = errorBar.GetPlusValues().Count > t ? errorBar.ToDouble(errorBar.GetPlusValues()[t]) : 0d;
                                minus = errorBar.GetMinusValues().Count > t ? errorBar.ToDouble(errorBar.GetMinusValues()[t]) : 0d;
                                break;
                        }
                        minus = minus * 100d / total;
                        plus = plus * 100d / total;
                        width = (float)plus / (float)(valueAxis.GetMaxValue() - valueAxis.GetMinValue()) * bounds.Height;
                        height = (float)minus / (float)(valueAxis.GetMaxValue() - valueAxis.GetMinValue()) * bounds.Height;
                        if (!valueAxis.IsReversed())
                        {
                            if (velocity <= 0d)
                            {
                                location2.Y += stackedY;
                            }
                            else
                            {
                                location2.Y -= stackedY;
                            }
                        }
                        else if (velocity <= 0d)
                        {
                            location2.Y -= stackedY;
                        }
                        else
                        {
                            location2.Y += stackedY;
                        }
                    }
                    errorBar.SetPosition(location2, width, height);
                }
                // Same top-edge rule as in LayoutColumns2: a negative bar's top is its stack end
                // minus its height.
                if (!valueAxis.IsReversed())
                {
                    if (velocity < 0d)
                    {
                        stackedY = location + stackedY - valueHeight;
                    }
                    else
                    {
                        stackedY = location - stackedY;
                    }
                }
                else if (velocity < 0d)
                {
                    stackedY = location - stackedY;
                }
                else
                {
                    stackedY = location + stackedY - valueHeight;
                }
                if (point.GetBorder().IsVisible())
                {
                    valueHeight--;
                }
                RectangleF r3 = new RectangleF(cr, stackedY, barWidth, valueHeight + 1f);
                RectangleF rectangle = new RectangleF(r3.X, r3.Y, r3.Width, r3.Height);
                if (r3.Y < bounds.Y)
                {
                    r3.Height -= bounds.Y - r3.Y;
                    r3.Y = bounds.Y;
                }
                if (r3.Bottom > bounds.Bottom + 1)
                {
                    r3.Height -= r3.Bottom - bounds.Bottom;
                }
                if (r3.Right >= bounds.X && r3.Left <= bounds.Right)
                {
                    if (r3.X < bounds.X)
                    {
                        r3.Width -= bounds.X - r3.X;
                        r3.X = bounds.X;
                    }
                    else if (r3.Right > bounds.Right)
                    {
                        r3.Width -= r3.Right - bounds.Right;
                    }
                    // As in the category layout, a negative clipped height is rejected here.
                    if (r3.Width + 1f >= (barWidth - 1f) / 3f && r3.Height >= 0f)
                    {
                        // Empty points are neither painted nor labelled here, yet their rectangle
                        // may still feed the connector.
                        if (!isZero && !point.IsEmpty())
                        {
                            DrawLabelBox(canvas, point, r3, data.GetColorScheme(series.GetStyle()).GetSeriesColor(seriesIndex), location, valueAxis);
                        }
                        // Label records have the same layout as in LayoutColumns2, with the flag
                        // saying whether the label goes above the bar.
                        object[] objArray = new object[5];
                        bool flag;
                        if (rectangle.Y + rectangle.Height / 2f < location)
                        {
                            flag = true;
                        }
                        else if (velocity != 0d)
                        {
                            flag = false;
                        }
                        else if (valueAxis.IsReversed())
                        {
                            flag = false;
                        }
                        else
                        {
                            flag = true;
                        }
                        objArray[0] = seriesIndex;
                        objArray[1] = t;
                        objArray[2] = r3;
                        objArray[3] = categoryAxis;
                        objArray[4] = flag;
                        if (!point.IsEmpty())
                        {
                            labels.Add(objArray);
                        }
                        if (series.HasSeriesLines())
                        {
                            connectorPoints.Add(r3);
                            connectorPoints.Add(flag);
                        }
                    }
                }
            }
            DrawConnector(canvas, series, ref connectors, connectorPoints);
        }
        return labels;
    }
}
#endregion ChartRenderRegion
