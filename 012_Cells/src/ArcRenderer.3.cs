/*
 * Computes screen positions for stacked line series and for 100 percent stacked column series
 * inside a plot rectangle, then draws the pieces that depend on those positions: connecting lines,
 * high-low lines, drop lines, up/down bars, error bar anchors and series lines. BuildSeriesPoints
 * and BuildColumnRects first choose the primary or secondary axis pair from the series' axis
 * group. When the category axis is of date kind, they hand off to a date-axis routine instead.
 * Values become pixels by scaling against the value axis span and offsetting from the pixel row of
 * zero. The point builders return label placement arrays of [series index, category index,
 * location, category axis]. The column builder adds a fifth above-zero flag and passes each bar to
 * ConnectSegments, which keeps the last drawn bar between calls through a ref list.
 */
using System;
using System.Collections;
using System.Drawing;

internal partial struct ArcRenderer
{
    /// <summary>
    /// Lays out one stacked line series against an index-based category axis. Every series of the
    /// two stacked line types in the same axis group is walked in stack order, so each category's
    /// running total can be formed. Only the requested series gets its connecting lines, error bar
    /// anchors, clamped points and label placements. With measureOnly set, the walk, the error bar
    /// registration and the DrawConnectedLines call still run, but no locations are recorded and
    /// null is returned before any decoration.
    /// </summary>
    internal static ArrayList BuildSeriesPoints(Canvas canvas, Series series, Rectangle bounds, float bottom, int pointCount, bool measureOnly)
    {
        ChartArea area = series.GetChartArea();
        // Only these two types take part in the stack, so a series of any other line type in the
        // group adds nothing to the totals and is not considered for high-low lines here.
        ChartType2[] stackedTypes = new ChartType2[] { ChartType2.LineStacked, ChartType2.LineStackedWithMarkers };
        AxisGroup group = series.GetAxisGroup();
        ValueAxis categoryAxis;
        ValueAxis valueAxis;
        // Series on the secondary group are measured against the secondary axis pair, so two
        // stacks on different groups never add into each other.
        if (group == AxisGroup.Primary)
        {
            categoryAxis = area.GetCategoryAxis();
            valueAxis = area.GetValueAxis();
        }
        else
        {
            categoryAxis = area.GetSecondaryCategoryAxis();
            valueAxis = area.GetSecondaryValueAxis();
        }
        // A date category axis places points by elapsed date units rather than by index, which
        // needs the separate layout below.
        if (categoryAxis.GetAxisKind() == AxisKind3.Date)
        {
            return BuildStackedPoints(canvas, series, bounds, bottom, measureOnly);
        }
        float zeroY;
        // zeroY is the pixel row of the value 0, found as the maximum's share of the axis span,
        // measured down from the top, or up from the bottom when the axis is reversed. With
        // minimum -10, maximum 30 and a 200 pixel tall plot, zeroY is bounds.Y + 150, or
        // bounds.Bottom - 150 when reversed.
        if (!valueAxis.IsReversed())
        {
            zeroY = bounds.Y + (float)valueAxis.GetMaximum() / (float)(valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height;
        }
        else
        {
            zeroY = bounds.Bottom - (float)valueAxis.GetMaximum() / (float)(valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height;
        }
        SeriesCollection seriesCollection = area.GetSeries();
        // Gap width is stored as a percentage, so 150 becomes 1.5; it only affects the up/down bar
        // width.
        float gapRatio = series.GetGapWidth() / 100f;
        double minimum = valueAxis.GetMinimum();
        double maximum = valueAxis.GetMaximum();
        bool hasDropLines = series.HasDropLines();
        ChartLineStyle dropLines = series.GetDropLines();
        ChartLineStyle highLowLines = series.GetHighLowLines();
        ErrorBarBrush upBars = series.GetUpBars();
        ErrorBarBrush downBars = series.GetDownBars();
        // Collects one placement per labelled point of the requested series; this is the method's
        // result.
        ArrayList labelPlacements = new ArrayList();
        int categoryCount = pointCount;
        // A fixed axis maximum replaces the point count as the number of categories, so the
        // spacing follows the axis and not the data.
        if (categoryAxis.IsMaxFixed)
        {
            categoryCount = (int)categoryAxis.GetMaximum();
        }
        float divisions;
        // Between-category layout gives each category a full slot. On-tick layout spaces n
        // categories over n - 1 gaps, using at least one gap and adding half a gap when the axis
        // is padded. For 5 categories, divisions are 5 between and 4 on-tick, or 4.5 when padded.
        if (categoryAxis.IsBetweenCategories() || area.IsCrossBetween())
        {
            divisions = categoryCount;
        }
        else
        {
            divisions = categoryCount - 1;
            if (divisions == 0f)
            {
                divisions = 1f;
            }
            if (categoryAxis.IsPadded)
            {
                divisions += 0.5f;
            }
        }
        // With a 400 pixel wide plot and 4 divisions, consecutive categories sit 100 pixels apart.
        double categoryWidth = (double)bounds.Width / (double)divisions;
        ArrayList seriesPoints = new ArrayList();
        ArrayList ownPoints = new ArrayList();
        // The order of this list is the stack order: a series at position k stacks on top of the
        // series before it.
        IList stackedSeries = seriesCollection.GetSeriesByTypes(group, stackedTypes);
        for (int s = 0; s < stackedSeries.Count; s++)
        {
            Series current = (Series)stackedSeries[s];
            // stackIndex is the number of series beneath this one, used as the upper limit of the
            // summing loops below.
            int stackIndex = seriesCollection.IndexOfSeries(current, group, stackedTypes);
            int seriesIndex = current.GetIndex();
            // In single-series mode only the requested series is walked, so seriesPoints then
            // holds one list and no totals of other series are drawn for it.
            if (!area.IsSingleSeriesMode() || current.Equals(series))
            {
                ArrayList points = new ArrayList();
                IntList indices = new IntList();
                DataPointCollection dataPoints = current.GetPoints();
                // Points are walked up to pointCount even when a fixed axis maximum changed
                // categoryCount, so the two counts can differ.
                for (int i = 0; i < pointCount; i++)
                {
                    ShapeNode3 point = dataPoints.GetPoint(i);
                    // Missing points and read-only points are both treated as gaps and fall to the
                    // null branch below.
                    if (point != null && !point.GetIsReadOnly())
                    {
                        // Points sit on the category tick, or in the middle of the slot when
                        // categories are laid out between ticks. Category 2 with a 100 pixel
                        // spacing lands at 200, or at 250 between ticks.
                        double position = (float)categoryWidth * i;
                        if (categoryAxis.IsBetweenCategories() || area.IsCrossBetween())
                        {
                            position += (float)(categoryWidth / 2d);
                        }
                        // A reversed category axis mirrors the offset from the right edge, so
                        // category 0 is drawn at the right.
                        if (categoryAxis.IsReversed())
                        {
                            position = bounds.X + bounds.Width - position;
                        }
                        else
                        {
                            position = bounds.X + position;
                        }
                        // The value read through GetOpacity is the number this code stacks and
                        // plots.
                        double value = point.GetOpacity();
                        double total = value;
                        // Both branches add every lower series' value at this category whatever
                        // its sign, giving a plain running total. For values 5, -2 and 4 in stack
                        // order, the third series is drawn at 7.
                        if (value >= 0d)
                        {
                            for (int j = 0; j < stackIndex; j++)
                            {
                                ShapeNode3 below = ((Series)stackedSeries[j]).GetPoints().GetPoint(i);
                                if (below != null)
                                {
                                    double belowValue = below.GetOpacity();
                                    total += belowValue;
                                }
                            }
                        }
                        else
                        {
                            for (int j = 0; j < stackIndex; j++)
                            {
                                ShapeNode3 below = ((Series)stackedSeries[j]).GetPoints().GetPoint(i);
                                if (below != null)
                                {
                                    double belowValue = below.GetOpacity();
                                    total += belowValue;
                                }
                            }
                        }
                        // y is the total's distance in pixels from the zero row; the direction is
                        // applied later from the total's sign and the axis direction.
                        float y = (float)(Math.Abs(total) / (valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height);
                        DataLabel errorBars = series.GetErrorBars();
                        // Error bars are anchored only for the requested series, and only for
                        // points whose GetIsEnabled returns false.
                        if (errorBars != null && errorBars.GetMode() != LabelMode2.None && current.Equals(series) && !point.GetIsEnabled())
                        {
                            // The anchor starts on the zero row and is moved by y to the end of
                            // the stacked total, not the series' own value.
                            PointF anchor = new PointF((float)position, zeroY);
                            double plus = 0d;
                            double minus = 0d;
                            float plusLength = 0f;
                            float minusLength = 0f;
                            if (errorBars != null)
                            {
                                // ComputeErrorRange fills plus and minus in value units; the next
                                // lines scale them to pixels with the same span-to-height ratio
                                // used for y.
                                ErrorBarRenderer.ComputeErrorRange(valueAxis, errorBars, value, i, series.GetPoints(), pointCount, ref plus, ref minus);
                                plusLength = (float)plus / (float)(valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height;
                                minusLength = (float)minus / (float)(valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height;
                                // On a normal axis, positive totals lie above the zero row
                                // (smaller Y) and negative ones below it; a reversed axis swaps
                                // the two.
                                if (!valueAxis.IsReversed())
                                {
                                    if (total < 0d)
                                    {
                                        anchor.Y += y;
                                    }
                                    else
                                    {
                                        anchor.Y -= y;
                                    }
                                }
                                else if (total < 0d)
                                {
                                    anchor.Y -= y;
                                }
                                else
                                {
                                    anchor.Y += y;
                                }
                            }
                            if (current.Equals(series))
                            {
                                errorBars.AddPoint(anchor, plusLength, minusLength);
                            }
                        }
                        // Measuring stops here, so nothing is added to points, ownPoints or
                        // labelPlacements for this point.
                        if (!measureOnly)
                        {
                            // Same sign and direction rule as the anchor: with zeroY 150 and y 40,
                            // a positive total on a normal axis lands at row 110.
                            if (!valueAxis.IsReversed())
                            {
                                if (total < 0d)
                                {
                                    y = zeroY + y;
                                }
                                else
                                {
                                    y = zeroY - y;
                                }
                            }
                            else if (total < 0d)
                            {
                                y = zeroY - y;
                            }
                            else
                            {
                                y = zeroY + y;
                            }
                            PointF location = new PointF((float)position, (float)y);
                            points.Add(location);
                            // indices records the category index of every entry, so
                            // DrawConnectedLines can tell which category each location or gap
                            // belongs to.
                            indices.Add(i);
                            if (current.Equals(series))
                            {
                                ownPoints.Add(location);
                                // Slot 3 carries the category axis along with the series index,
                                // category index and pixel location.
                                object[] placement = new object[4];
                                placement[0] = seriesIndex;
                                placement[1] = i;
                                placement[2] = location;
                                placement[3] = categoryAxis;
                                // Points whose value falls outside the axis minimum and maximum
                                // still get drawn, but receive no label placement.
                                if (IsValueInRange(point, maximum, minimum))
                                {
                                    labelPlacements.Add(placement);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A null entry keeps the list in step with the category index, so when not
                        // measuring points[i] belongs to category i.
                        points.Add(null);
                        indices.Add(i);
                        if (current.Equals(series))
                        {
                            ownPoints.Add(null);
                        }
                    }
                }
                // Lower series contribute only totals and positions; their lines are drawn when
                // this method runs for them.
                if (current.Equals(series))
                {
                    DrawConnectedLines(canvas, series, points, indices, bounds);
                }
                // seriesPoints lines up with stackedSeries position by position only when every
                // series was walked, that is outside single-series mode, which is the only case
                // that reads it below.
                seriesPoints.Add(points);
            }
        }
        // Measuring ends here, so a caller in measure mode gets null instead of a placement list.
        if (measureOnly)
        {
            return null;
        }
        if (!area.IsSingleSeriesMode())
        {
            // Only the requested series' own locations are clamped; the stored seriesPoints lists
            // used for the decorations below keep their unclamped values.
            PointPlacer.ClampPointsToBounds(canvas, series, (IList)ownPoints, bounds);
        }
        if (!area.IsSingleSeriesMode())
        {
            // High-low lines, drop lines and up/down bars join points of different series in one
            // category, so they need the full stack and are skipped in single-series mode.
            if (series.HasHighLowLines() || series.HasDropLines() || series.HasUpDownBars())
            {
                for (int i = 0; i < pointCount; i++)
                {
                    bool hasFirst = false;
                    bool hasSecond = false;
                    float maxY = 0f;
                    float minY = 0f;
                    float x = 0f;
                    bool hasStart = false;
                    bool hasEnd = false;
                    float startY = 0f;
                    float endY = 0f;
                    // Scans the stack at category i for the largest and smallest pixel rows, and
                    // for the rows of the first and last series.
                    for (int s = 0; s < seriesPoints.Count; s++)
                    {
                        ArrayList points = (ArrayList)seriesPoints[s];
                        ShapeNode3 point = ((Series)stackedSeries[s]).GetPoints().GetPoint(i);
                        // Selected points and placeholders are left out of the scan; a missing
                        // point passes this test but then has a null location and is skipped.
                        if (point == null || !point.GetIsSelected() && !point.IsPlaceholder())
                        {
                            if (points.Count > i && points[i] != null)
                            {
                                PointF location = (PointF)points[i];
                                x = location.X;
                                // The first location sets both extremes, and the second puts them
                                // in order. From rows 120 then 80, maxY becomes 120 and minY 80,
                                // and hasSecond marks that two points were seen.
                                if (!hasFirst)
                                {
                                    maxY = location.Y;
                                    minY = location.Y;
                                    hasFirst = true;
                                }
                                else if (!hasSecond)
                                {
                                    if (maxY < location.Y)
                                    {
                                        minY = maxY;
                                        maxY = location.Y;
                                        hasSecond = true;
                                    }
                                    else
                                    {
                                        minY = location.Y;
                                        hasSecond = true;
                                    }
                                }
                                else
                                {
                                    if (maxY < location.Y)
                                    {
                                        maxY = location.Y;
                                    }
                                    if (minY > location.Y)
                                    {
                                        minY = location.Y;
                                    }
                                }
                                // startY comes from the bottom series and endY from the top one; a
                                // one-series stack never sets endY, so no up/down bar is drawn for
                                // it.
                                if (s == 0)
                                {
                                    startY = location.Y;
                                    hasStart = true;
                                }
                                else if (s == seriesPoints.Count - 1)
                                {
                                    endY = location.Y;
                                    hasEnd = true;
                                }
                            }
                        }
                    }
                    // Only the top series of the stack draws these lines, so each category gets
                    // them once rather than once per series.
                    if (series.Equals(stackedSeries[stackedSeries.Count - 1]))
                    {
                        // High-low lines need at least two points and join the lowest and highest
                        // pixel rows at the last x seen.
                        if (series.HasHighLowLines() & hasFirst & hasSecond)
                        {
                            highLowLines.DrawLine(x, maxY, x, minY);
                        }
                        else if (hasDropLines & hasFirst)
                        {
                            dropLines.DrawLine(x, minY, x, bottom);
                        }
                    }
                    // Up/down bars are not limited to the top series, so they are produced for
                    // every series of the stack that has them turned on.
                    if (series.HasUpDownBars() && hasStart & hasEnd)
                    {
                        // The bar fills the spacing minus the gap share: with a 100 pixel spacing
                        // and a gap of 150, the width is 100 / 2.5 = 40 pixels, truncated to a
                        // whole pixel.
                        int barWidth = (int)(categoryWidth / (1f + gapRatio));
                        RectangleF bar = default(RectangleF);
                        // When the bottom series' row is at or above the top series' row on
                        // screen, the rectangle spans from startY down to endY with the down-bar
                        // brush; otherwise it spans from endY down to startY with the up-bar
                        // brush.
                        if (startY <= endY)
                        {
                            bar.Width = (float)barWidth;
                            bar.Height = endY - startY;
                            bar.X = x - bar.Width / 2f;
                            bar.Y = startY;
                            AdjustElementBounds(canvas, downBars, bar);
                        }
                        else
                        {
                            bar.Width = (float)barWidth;
                            bar.Height = startY - endY;
                            bar.X = x - bar.Width / 2f;
                            bar.Y = endY;
                            AdjustElementBounds(canvas, upBars, bar);
                        }
                    }
                }
            }
        }
        return labelPlacements;
    }

    /// <summary>
    /// Date-axis counterpart of BuildSeriesPoints. Points are placed by how many base units their
    /// date lies after the axis minimum, rather than by index. Stacking, error bars, label
    /// placements and the high-low, drop line and up/down bar pass follow the same rules. Read-only
    /// points still get a location here and are flagged for MarkRemovedPoints instead of becoming
    /// plain gaps.
    /// </summary>
    private static ArrayList BuildStackedPoints(Canvas canvas, Series series, Rectangle bounds, float bottom, bool measureOnly)
    {
        ChartArea area = series.GetChartArea();
        ChartType2[] stackedTypes = new ChartType2[] { ChartType2.LineStacked, ChartType2.LineStackedWithMarkers };
        AxisGroup group = series.GetAxisGroup();
        SeriesCollection seriesCollection = area.GetSeries();
        float gapRatio = series.GetGapWidth() / 100f;
        ValueAxis categoryAxis;
        ValueAxis valueAxis;
        IntList categories;
        if (group == AxisGroup.Primary)
        {
            categoryAxis = area.GetCategoryAxis();
            valueAxis = area.GetValueAxis();
            // categories holds one integer date value per category, read from the group's category
            // data using the chart's 1904 date setting.
            categories = AxisLabelLayout.MeasureAllLabels(area.GetSeries().GetPrimaryCategoryData(), area.GetDate1904());
        }
        else
        {
            categoryAxis = area.GetSecondaryCategoryAxis();
            valueAxis = area.GetSecondaryValueAxis();
            categories = AxisLabelLayout.MeasureAllLabels(area.GetSeries().GetSecondaryCategoryData(), area.GetDate1904());
        }
        float zeroY;
        if (!valueAxis.IsReversed())
        {
            zeroY = bounds.Y + (float)valueAxis.GetMaximum() / (float)(valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height;
        }
        else
        {
            zeroY = bounds.Bottom - (float)valueAxis.GetMaximum() / (float)(valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height;
        }
        double minimum = valueAxis.GetMinimum();
        double maximum = valueAxis.GetMaximum();
        bool hasDropLines = series.HasDropLines();
        ChartLineStyle dropLines = series.GetDropLines();
        ChartLineStyle highLowLines = series.GetHighLowLines();
        ErrorBarBrush upBars = series.GetUpBars();
        ErrorBarBrush downBars = series.GetDownBars();
        // The number of categories, not a caller-supplied point count, limits both loops in this
        // method.
        int categoryCount = categories.GetCount();
        DateUnit baseUnit = categoryAxis.GetBaseUnit();
        // The axis minimum and maximum are truncated to whole date values and serve as the first
        // and last dates of the plot.
        int firstDate = (int)categoryAxis.GetMinimum();
        int lastDate = (int)categoryAxis.GetMaximum();
        float divisions;
        // Divisions count base units between the axis limits. With day units, minimum 100 and
        // maximum 130, there are 30 divisions on-tick and 31 between categories; a zero span
        // becomes 1, and padding adds half.
        if (categoryAxis.IsBetweenCategories() || area.IsCrossBetween())
        {
            divisions = AxisGridPainter.DiffUnits(baseUnit, lastDate, firstDate, area.GetDate1904()) + 1;
        }
        else
        {
            divisions = AxisGridPainter.DiffUnits(baseUnit, lastDate, firstDate, area.GetDate1904());
            if (divisions == 0f)
            {
                divisions = 1f;
            }
            if (categoryAxis.IsPadded)
            {
                divisions += 0.5f;
            }
        }
        // With a 600 pixel plot and 30 divisions, one base unit is 20 pixels wide.
        double unitWidth = (double)bounds.Width / (double)divisions;
        // Stays 0 until a point is placed; up/down bars use whatever the last placed point left
        // here.
        float categoryWidth = 0f;
        ArrayList labelPlacements = new ArrayList();
        ArrayList seriesPoints = new ArrayList();
        ArrayList ownPoints = new ArrayList();
        IList stackedSeries = seriesCollection.GetSeriesByTypes(group, stackedTypes);
        for (int s = 0; s < stackedSeries.Count; s++)
        {
            Series current = (Series)stackedSeries[s];
            if (!area.IsSingleSeriesMode() || current.Equals(series))
            {
                int stackIndex = seriesCollection.IndexOfSeries(current, group, stackedTypes);
                int seriesIndex = current.GetIndex();
                ArrayList points = new ArrayList();
                IntList indices = new IntList();
                IntList removed = new IntList();
                for (int i = 0; i < categoryCount; i++)
                {
                    ShapeNode3 point = current.GetPoints().GetPoint(i);
                    if (point != null)
                    {
                        // date is snapped to the start of its base unit for positioning, while
                        // category keeps the raw date for the label range test below.
                        int date = categories[i];
                        int category = date;
                        date = AxisGridPainter.StartOf(baseUnit, date, area.GetDate1904());
                        // A snapped date 10 units after firstDate, with 20 pixels per unit, lies
                        // 200 pixels from the left.
                        int offset = AxisGridPainter.DiffUnits(baseUnit, date, firstDate, area.GetDate1904());
                        float position = (float)(unitWidth * offset);
                        // categoryWidth is the pixel width of one major unit starting at this
                        // date. For a major unit of 7 days and 20 pixels per day, it is 140.
                        categoryWidth = (float)(unitWidth * AxisGridPainter.DiffUnits(baseUnit, AxisGridPainter.AddUnits(categoryAxis.GetBaseUnit(), categoryAxis.GetMajorUnitScale(), (int)categoryAxis.GetMajorUnit(), date, area.GetDate1904()), date, area.GetDate1904()));
                        if (categoryAxis.IsBetweenCategories() || area.IsCrossBetween())
                        {
                            position += (float)(unitWidth / 2d);
                        }
                        float x = 0f;
                        if (categoryAxis.IsReversed())
                        {
                            x = bounds.X + bounds.Width - position;
                        }
                        else
                        {
                            x = bounds.X + position;
                        }
                        double value = point.GetOpacity();
                        double total = value;
                        // Unlike the index layout, this sum is one loop over every lower series,
                        // whatever the value's sign.
                        for (int j = 0; j < stackIndex; j++)
                        {
                            ShapeNode3 below = ((Series)stackedSeries[j]).GetPoints().GetPoint(i);
                            if (below != null)
                            {
                                double belowValue = below.GetOpacity();
                                total += belowValue;
                            }
                        }
                        float y = (float)(Math.Abs(total) / (valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height);
                        DataLabel errorBars = series.GetErrorBars();
                        // Read-only points get no error bar anchor here, since they reach this
                        // branch instead of being skipped earlier.
                        if (errorBars != null && errorBars.GetMode() != LabelMode2.None && current.Equals(series) && !point.GetIsEnabled() && !point.GetIsReadOnly())
                        {
                            PointF anchor = new PointF((float)x, zeroY);
                            double plus = 0d;
                            double minus = 0d;
                            float plusLength = 0f;
                            float minusLength = 0f;
                            if (errorBars != null)
                            {
                                ErrorBarRenderer.ComputeErrorRange(valueAxis, errorBars, value, i, series.GetPoints(), categoryCount, ref plus, ref minus);
                                plusLength = (float)plus / (float)(valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height;
                                minusLength = (float)minus / (float)(valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height;
                                if (!valueAxis.IsReversed())
                                {
                                    if (total < 0d)
                                    {
                                        anchor.Y += y;
                                    }
                                    else
                                    {
                                        anchor.Y -= y;
                                    }
                                }
                                else if (total < 0d)
                                {
                                    anchor.Y -= y;
                                }
                                else
                                {
                                    anchor.Y += y;
                                }
                            }
                            if (current.Equals(series))
                            {
                                errorBars.AddPoint(anchor, plusLength, minusLength);
                            }
                        }
                        if (!measureOnly)
                        {
                            if (!valueAxis.IsReversed())
                            {
                                if (total < 0d)
                                {
                                    y = zeroY + y;
                                }
                                else
                                {
                                    y = zeroY - y;
                                }
                            }
                            else if (total < 0d)
                            {
                                y = zeroY - y;
                            }
                            else
                            {
                                y = zeroY + y;
                            }
                            PointF location = new PointF(x, y);
                            // Read-only points are still inserted with a real location, and their
                            // category index goes into removed for MarkRemovedPoints to handle
                            // once the series is complete.
                            if (point.GetIsReadOnly())
                            {
                                removed.Add(i);
                            }
                            // The location is handed to InsertPointOrdered with its category index
                            // and the axis direction, rather than simply appended.
                            ChartGeometry.InsertPointOrdered(location, points, indices, i, categoryAxis.IsReversed());
                            if (current.Equals(series) && !point.GetIsReadOnly())
                            {
                                ownPoints.Add(location);
                                object[] placement = new object[4];
                                placement[0] = seriesIndex;
                                placement[1] = i;
                                placement[2] = location;
                                placement[3] = categoryAxis;
                                // A label needs an in-range value and a date within the axis
                                // limits. The raw date is checked against the minimum, and the
                                // snapped date against the maximum.
                                if (IsValueInRange(point, maximum, minimum) && category >= firstDate && date <= lastDate)
                                {
                                    labelPlacements.Add(placement);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Gaps go to the front of the lists on a reversed axis and to the end
                        // otherwise.
                        if (categoryAxis.IsReversed())
                        {
                            points.Insert(0, null);
                            indices.Insert(0, i);
                        }
                        else
                        {
                            points.Add(null);
                            indices.Add(i);
                        }
                        if (current.Equals(series))
                        {
                            ownPoints.Add(null);
                        }
                    }
                }
                // Runs after the whole series is placed, so the collected indices are matched
                // against the final lists.
                ChartGeometry.MarkRemovedPoints(points, indices, removed);
                if (current.Equals(series))
                {
                    DrawConnectedLines(canvas, current, points, indices, bounds);
                }
                seriesPoints.Add(points);
            }
        }
        if (measureOnly)
        {
            return null;
        }
        if (!area.IsSingleSeriesMode())
        {
            PointPlacer.ClampPointsToBounds(canvas, series, (IList)ownPoints, bounds);
        }
        if (!area.IsSingleSeriesMode())
        {
            if (series.HasHighLowLines() || series.HasDropLines() || series.HasUpDownBars())
            {
                // Same per-category scan as the index layout. It reads seriesPoints entries by
                // category index i, over the categoryCount categories.
                for (int i = 0; i < categoryCount; i++)
                {
                    bool hasFirst = false;
                    bool hasSecond = false;
                    float maxY = 0f;
                    float minY = 0f;
                    float x = 0f;
                    bool hasStart = false;
                    bool hasEnd = false;
                    float startY = 0f;
                    float endY = 0f;
                    for (int s = 0; s < seriesPoints.Count; s++)
                    {
                        ArrayList points = (ArrayList)seriesPoints[s];
                        ShapeNode3 point = ((Series)stackedSeries[s]).GetPoints().GetPoint(i);
                        if (point == null || !point.GetIsSelected() && !point.IsPlaceholder())
                        {
                            if (points.Count > i && points[i] != null)
                            {
                                PointF location = (PointF)points[i];
                                x = location.X;
                                if (!hasFirst)
                                {
                                    maxY = location.Y;
                                    minY = location.Y;
                                    hasFirst = true;
                                }
                                else if (!hasSecond)
                                {
                                    if (maxY < location.Y)
                                    {
                                        minY = maxY;
                                        maxY = location.Y;
                                        hasSecond = true;
                                    }
                                    else
                                    {
                                        minY = location.Y;
                                        hasSecond = true;
                                    }
                                }
                                else
                                {
                                    if (maxY < location.Y)
                                    {
                                        maxY = location.Y;
                                    }
                                    if (minY > location.Y)
                                    {
                                        minY = location.Y;
                                    }
                                }
                                if (s == 0)
                                {
                                    startY = location.Y;
                                    hasStart = true;
                                }
                                else if (s == seriesPoints.Count - 1)
                                {
                                    endY = location.Y;
                                    hasEnd = true;
                                }
                            }
                        }
                    }
                    if (series.Equals(stackedSeries[stackedSeries.Count - 1]))
                    {
                        if (series.HasHighLowLines() & hasFirst & hasSecond)
                        {
                            highLowLines.DrawLine(x, maxY, x, minY);
                        }
                        else if (hasDropLines & hasFirst)
                        {
                            dropLines.DrawLine(x, minY, x, bottom);
                        }
                    }
                    if (series.HasUpDownBars() && hasStart & hasEnd)
                    {
                        // categoryWidth here is the major-unit width left by the last placed
                        // point, so every up/down bar in the series shares that width.
                        int barWidth = (int)(categoryWidth / (1f + gapRatio));
                        RectangleF bar = default(RectangleF);
                        if (startY <= endY)
                        {
                            bar.Width = (float)barWidth;
                            bar.Height = endY - startY;
                            bar.X = x - bar.Width / 2f;
                            bar.Y = startY;
                            AdjustElementBounds(canvas, downBars, bar);
                        }
                        else
                        {
                            bar.Width = (float)barWidth;
                            bar.Height = startY - endY;
                            bar.X = x - bar.Width / 2f;
                            bar.Y = endY;
                            AdjustElementBounds(canvas, upBars, bar);
                        }
                    }
                }
            }
        }
        return labelPlacements;
    }

    /// <summary>
    /// Lays out one series of a 100 percent stacked column chart as clipped rectangles. Each bar's
    /// height is its share of the category's absolute total, and it is stacked above or below zero
    /// with earlier series of the same sign. For every bar that stays wide enough after clipping,
    /// this method paints the point label and records a placement. It also links neighbouring bars
    /// with series lines through ConnectSegments.
    /// </summary>
    internal static ArrayList BuildColumnRects(Canvas canvas, Series series, Rectangle bounds, int pointCount)
    {
        ChartArea area = series.GetChartArea();
        AxisGroup group = series.GetAxisGroup();
        // Only series of this one stacked type are counted and stacked together.
        ChartType2 chartType = ChartType2.ColumnStacked100;
        SeriesCollection seriesCollection = area.GetSeries();
        ValueAxis categoryAxis;
        ValueAxis valueAxis;
        int seriesCount;
        if (group == AxisGroup.Primary)
        {
            categoryAxis = area.GetCategoryAxis();
            valueAxis = area.GetValueAxis();
            // seriesCount is how many stacked column series share the group; it sets how many bar
            // slots split each category.
            seriesCount = seriesCollection.CountSeries(AxisGroup.Primary, chartType);
        }
        else
        {
            categoryAxis = area.GetSecondaryCategoryAxis();
            valueAxis = area.GetSecondaryValueAxis();
            seriesCount = seriesCollection.CountSeries(AxisGroup.Secondary, chartType);
        }
        if (categoryAxis.GetAxisKind() == AxisKind3.Date)
        {
            // Date category axes take a separate path, so none of the index-based layout below
            // applies to them.
            return CreateStackedBars(canvas, series, bounds);
        }
        float zeroY;
        if (!valueAxis.IsReversed())
        {
            zeroY = bounds.Y + (float)valueAxis.GetMaximum() / (float)(valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height;
        }
        else
        {
            zeroY = bounds.Bottom - (float)valueAxis.GetMaximum() / (float)(valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height;
        }
        // Overlap and gap width are percentages; 100 overlap becomes 1.0, putting every series in
        // the same horizontal slot.
        float overlap = series.GetOverlap() / 100f;
        float gapRatio = series.GetGapWidth() / 100f;
        ArrayList placements = new ArrayList();
        int categoryCount = pointCount;
        if (categoryAxis.IsMaxFixed)
        {
            categoryCount = (int)categoryAxis.GetMaximum();
        }
        float divisions;
        if (categoryAxis.IsBetweenCategories() || area.IsCrossBetween())
        {
            divisions = categoryCount;
        }
        else
        {
            divisions = categoryCount - 1;
            if (divisions == 0f)
            {
                divisions = 1f;
            }
            if (categoryAxis.IsPadded)
            {
                divisions += 0.5f;
            }
        }
        double categoryWidth = (double)bounds.Width / (double)divisions;
        IList stackedSeries = seriesCollection.GetSeriesByType(group, chartType);
        int stackIndex = seriesCollection.IndexOfSeries(series, group, chartType);
        // A series not found in the stacked list produces no rectangles and an empty placement
        // list.
        if (stackIndex == -1)
        {
            return placements;
        }
        int seriesIndex = series.GetIndex();
        DataPointCollection dataPoints = series.GetPoints();
        ArrayList previousSegment = new ArrayList();
        // Walks the series' own point count, while pointCount is used only for the category
        // spacing and ComputeErrorRange.
        for (int i = 0; i < dataPoints.Count; i++)
        {
            ShapeNode3 point = dataPoints.GetPoint(i);
            // Each category holds seriesCount bars, less the overlapped parts, plus one gap. With
            // a 100 pixel spacing, 3 series, overlap 1.0 and gap 1.5, the divisor is 3 - 2 + 1.5 =
            // 2.5, so bars are 40 pixels wide.
            float barWidth = (float)categoryWidth / (seriesCount - overlap * (seriesCount - 1) + gapRatio);
            float overlapWidth = barWidth * overlap;
            float gapWidth = barWidth * gapRatio;
            // Each series below shifts the bar right by its non-overlapping part; with full
            // overlap the shift is 0, so all series share one slot.
            float shift = stackIndex * (barWidth - overlapWidth);
            float left = (float)categoryWidth * i + gapWidth / 2f + shift;
            // On-tick layout centres the category on its tick, so the slot start moves back half a
            // category.
            if (!categoryAxis.IsBetweenCategories() && !area.IsCrossBetween())
            {
                left -= (float)(categoryWidth / 2d);
            }
            if (categoryAxis.IsReversed())
            {
                // Subtracting barWidth keeps left as the left edge once the slot is mirrored from
                // the right side.
                left = bounds.X + bounds.Width - left - barWidth;
            }
            else
            {
                left = bounds.X + left;
            }
            // The segment stays empty unless a bar is kept and the series has series lines; an
            // empty segment does not replace the previous one.
            ArrayList segment = new ArrayList();
            if (point != null)
            {
                double value = point.GetOpacity();
                double stacked = value;
                double sum = 0d;
                // Positive values stack only on positive values below, and negative values only on
                // zero or negative values below. For stack values 30, -10 and 20, the third series
                // is stacked to 50 and the second to -10.
                if (value >= 0d)
                {
                    for (int j = 0; j < stackIndex; j++)
                    {
                        ShapeNode3 below = ((Series)stackedSeries[j]).GetPoints().GetPoint(i);
                        if (below != null)
                        {
                            double belowValue = below.GetOpacity();
                            if (belowValue > 0d)
                            {
                                stacked += belowValue;
                            }
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < stackIndex; j++)
                    {
                        ShapeNode3 below = ((Series)stackedSeries[j]).GetPoints().GetPoint(i);
                        if (below != null)
                        {
                            double belowValue = below.GetOpacity();
                            if (belowValue <= 0d)
                            {
                                stacked += belowValue;
                            }
                        }
                    }
                }
                // sum covers the absolute values of every stacked series at this category, above
                // and below, so heights become shares of the whole column.
                for (int j = 0; j < stackedSeries.Count; j++)
                {
                    ShapeNode3 other = ((Series)stackedSeries[j]).GetPoints().GetPoint(i);
                    if (other != null)
                    {
                        double otherValue = other.GetOpacity();
                        sum += Math.Abs(otherValue);
                    }
                }
                float barHeight = 0f;
                float top = 0f;
                // A zero sum leaves height and top at 0, which marks the bar empty and skips its
                // label painting.
                if (sum != 0d)
                {
                    // With values 20, 30 and 50 (sum 100), an axis span of 1 and a 200 pixel plot,
                    // the third bar is 100 pixels tall and its stack reaches 200 pixels from zero.
                    barHeight = (float)(Math.Abs(value) / sum / (valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height);
                    top = (float)(Math.Abs(stacked) / sum / (valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height);
                }
                bool isEmpty = false;
                if (barHeight == 0f)
                {
                    isEmpty = true;
                }
                DataLabel errorBars = series.GetErrorBars();
                if (errorBars != null && errorBars.GetMode() != LabelMode2.None && !point.GetIsEnabled())
                {
                    PointF anchor = new PointF(left + barWidth / 2f, zeroY);
                    double plus = 0d;
                    double minus = 0d;
                    float plusLength = 0f;
                    float minusLength = 0f;
                    if (errorBars != null)
                    {
                        ErrorBarRenderer.ComputeErrorRange(valueAxis, errorBars, value, i, series.GetPoints(), pointCount, ref plus, ref minus);
                        // Error amounts become fractions of the category total, to match the
                        // percent scale. When sum is 0 the error amounts are set to zero.
                        minus = sum != 0d ? minus / sum : 0d;
                        plus = sum != 0d ? plus / sum : 0d;
                        plusLength = (float)plus / (float)(valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height;
                        minusLength = (float)minus / (float)(valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height;
                        // The anchor moves from zero to the end of the stacked share, in the
                        // direction given by the value's sign and the axis direction.
                        if (!valueAxis.IsReversed())
                        {
                            if (value < 0d)
                            {
                                anchor.Y += top;
                            }
                            else
                            {
                                anchor.Y -= top;
                            }
                        }
                        else if (value < 0d)
                        {
                            anchor.Y -= top;
                        }
                        else
                        {
                            anchor.Y += top;
                        }
                    }
                    errorBars.AddPoint(anchor, plusLength, minusLength);
                }
                // top becomes the rectangle's upper edge. With zeroY 200, stack end 120 and height
                // 50, a positive value on a normal axis gives Y 80, spanning rows 80 to 130; a
                // negative value gives 200 + 120 - 50 = 270.
                if (!valueAxis.IsReversed())
                {
                    if (value < 0d)
                    {
                        top = zeroY + top - barHeight;
                    }
                    else
                    {
                        top = zeroY - top;
                    }
                }
                else if (value < 0d)
                {
                    top = zeroY - top;
                }
                else
                {
                    top = zeroY + top - barHeight;
                }
                RectangleF rect = new RectangleF(left, top, barWidth, barHeight);
                // The unclipped copy is kept for IsWithinBounds, while rect is trimmed to the
                // plot.
                RectangleF fullRect = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
                // Trims the part above the plot and moves the top edge down to bounds.Y.
                if (rect.Y < bounds.Y)
                {
                    rect.Height -= bounds.Y - rect.Y;
                    rect.Y = (float)bounds.Y;
                }
                // The bottom is trimmed only when it overshoots by more than one pixel.
                if (rect.Bottom > bounds.Bottom + 1)
                {
                    rect.Height -= rect.Bottom - bounds.Bottom;
                }
                // Horizontal trimming applies only to bars that touch the plot at all; bars
                // entirely outside it are dropped by this test.
                if (rect.Right >= bounds.X && rect.Left <= bounds.Right)
                {
                    if (rect.X < bounds.X)
                    {
                        rect.Width -= bounds.X - rect.X;
                        rect.X = (float)bounds.X;
                    }
                    else if (rect.Right > bounds.Right)
                    {
                        rect.Width -= rect.Right - bounds.Right;
                    }
                    // A bar is kept only if roughly a third of its width is visible. For a 40
                    // pixel bar, the limit is 39 / 3 = 13, so a clipped width of 12 or more
                    // passes.
                    if (rect.Width + 1f >= (barWidth - 1f) / 3f)
                    {
                        if (!isEmpty)
                        {
                            PaintPointLabel(canvas, point, rect, zeroY, valueAxis, bounds);
                        }
                        object[] placement = new object[5];
                        // above is true when the bar's centre lies above the zero row. A zero
                        // value falls back to the axis direction: below on a reversed axis, above
                        // otherwise.
                        bool above;
                        if (rect.Y + rect.Height / 2f < zeroY)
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
                        placement[0] = seriesIndex;
                        placement[1] = i;
                        placement[2] = rect;
                        placement[3] = categoryAxis;
                        placement[4] = above;
                        // Read-only points get a painted bar but no label placement, and
                        // IsWithinBounds judges the unclipped rectangle with the point's line
                        // format.
                        if (!point.GetIsReadOnly() && IsWithinBounds(fullRect, bounds, point.GetLineFormat(), isEmpty))
                        {
                            placements.Add(placement);
                        }
                        if (series.HasSeriesLines())
                        {
                            segment.Add(rect);
                            segment.Add(above);
                        }
                    }
                }
            }
            // Called for every category, even when no bar was kept, so a missing bar leaves the
            // previous one in place to be joined to the next visible bar.
            ConnectSegments(canvas, series, ref previousSegment, segment);
        }
        return placements;
    }

    /// <summary>
    /// Draws a series line between facing corners of the previous kept bar and the current one. It
    /// uses the top corner for a bar above zero and the bottom corner otherwise. It then makes the
    /// current bar the previous one, but only if a current bar was supplied.
    /// </summary>
    private static void ConnectSegments(Canvas canvas, Series series, ref ArrayList previousSegment, ArrayList segment)
    {
        if (previousSegment.Count > 0 && segment.Count > 0 && series.HasSeriesLines())
        {
            RectangleF previousRect = (RectangleF)previousSegment[0];
            bool previousAbove = (bool)previousSegment[1];
            RectangleF currentRect = (RectangleF)segment[0];
            bool currentAbove = (bool)segment[1];
            PointF previousCorner;
            PointF currentCorner;
            // When the previous bar is to the left, the line runs from its right edge to the
            // current bar's left edge; on a reversed axis, the sides swap.
            if (previousRect.X < currentRect.X)
            {
                if (previousAbove)
                {
                    previousCorner = new PointF(previousRect.Right, previousRect.Top);
                }
                else
                {
                    previousCorner = new PointF(previousRect.Right, previousRect.Bottom);
                }
                if (currentAbove)
                {
                    currentCorner = new PointF(currentRect.Left, currentRect.Top);
                }
                else
                {
                    currentCorner = new PointF(currentRect.Left, currentRect.Bottom);
                }
            }
            else
            {
                if (previousAbove)
                {
                    previousCorner = new PointF(previousRect.Left, previousRect.Top);
                }
                else
                {
                    previousCorner = new PointF(previousRect.Left, previousRect.Bottom);
                }
                if (currentAbove)
                {
                    currentCorner = new PointF(currentRect.Right, currentRect.Top);
                }
                else
                {
                    currentCorner = new PointF(currentRect.Right, currentRect.Bottom);
                }
            }
            // Series lines are drawn with the series' own line style, from the current bar's
            // corner to the previous bar's corner.
            series.GetSeriesLines().DrawLine(currentCorner, previousCorner);
        }
        // Keeping the old segment when the new one is empty lets a gap be bridged from the last
        // visible bar to the next.
        if (segment.Count > 0)
        {
            previousSegment = segment;
        }
    }
}
