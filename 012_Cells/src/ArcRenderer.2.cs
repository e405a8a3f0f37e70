using System;
using System.Collections;
using System.Drawing;
using System.Runtime.CompilerServices;

internal partial struct ArcRenderer {
    #region Internal Methods

    /// <summary>
    /// Maps each point of the series to a pixel location. baseY is the pixel row that stands for
    /// crossValue, because every point is moved from baseY by its distance from crossValue. Returns
    /// placement arrays of [series index, point index, PointF location, category axis]. When
    /// measureOnly is true, the method only records data-label error bars and connected lines, then
    /// returns null before any clamping, high-low lines, drop lines or up/down bars.
    /// </summary>
    internal static ArrayList LayoutBarSeries(Canvas canvas, Series series, Rectangle plotArea, float baseY, double crossValue, bool measureOnly) {
        ChartArea chartArea = series.GetChartArea();
        ValueAxis valueAxis;
        ValueAxis categoryAxis;
        int pointIndex;
        ShapeNode3 point;
        double maxValue;
        double minValue;
        float categoryCount;
        IList groupSeries;
        Series current;
        int categoryValue;
        int lineIndex;
        float maxY;
        float minY;
        float lineX;
        int seriesIndex;
        ArrayList seriesPoints;
        double offset;
        DateUnit baseUnit;
        IntList pointIndices;
        double pointY;
        object[] placement;
        float firstY;
        float lastY;
        int axisMin;
        ArrayList allPoints;
        ArrayList ownPoints;
        int groupIndex;
        double categoryX;
        double pointX;
        DataLabel dataLabel;
        bool hasFirst;
        bool hasSecond;
        ChartType2[] lineTypes;
        // These two line types pick the sibling series whose points feed the high-low lines and
        // up/down bars for each category.
        lineTypes = new ChartType2[2] { ChartType2.Line, ChartType2.LineWithMarkers };
        int count;
        int axisMax;
        double categoryWidth;
        double value;
        float minusExtent;
        float plusExtent;
        ArrayList points;
        ShapeNode3 groupPoint;
        AxisGroup axisGroup = series.GetAxisGroup();
        IntList categories;
        double categorySpan;
        ArrayList placements;
        IntList removedIndices;
        double minusError;
        double plusError;
        float valueHeight;
        PointF location;
        bool hasFirstSeries;
        bool hasLastSeries;
        int barWidth;
        SeriesCollection seriesCollection = chartArea.GetSeries();
        // The gap width comes in as a percentage, so 150 becomes 1.5. Here it only sizes the
        // up/down bars.
        float gapWidth = series.GetGapWidth() / 100f;
        // The axis group chooses the primary or the secondary pair of axes and the matching
        // category list. The length of that list bounds the point loop for every series in the
        // group.
        if (axisGroup == AxisGroup.Primary) {
            categoryAxis = chartArea.GetCategoryAxis();
            valueAxis = chartArea.GetValueAxis();
            categories = AxisLabelLayout.MeasureAllLabels(chartArea.GetSeries().GetPrimaryCategoryValues(), chartArea.IsDate1904());
        } else {
            categoryAxis = chartArea.GetSecondaryCategoryAxis();
            valueAxis = chartArea.GetSecondaryValueAxis();
            categories = AxisLabelLayout.MeasureAllLabels(chartArea.GetSeries().GetSecondaryCategoryValues(), chartArea.IsDate1904());
        }
        // On a log axis the minimum, the maximum and the crossing value are all converted first,
        // so the offset formula below works in log units.
        maxValue = valueAxis.IsLogScale() ? valueAxis.ToLogValue(valueAxis.GetMax()) : valueAxis.GetMax();
        minValue = valueAxis.IsLogScale() ? valueAxis.ToLogValue(valueAxis.GetMin()) : valueAxis.GetMin();
        crossValue = valueAxis.IsLogScale() ? valueAxis.ToLogValue(crossValue) : crossValue;
        bool hasDropLines = series.HasDropLines();
        ChartLineStyle dropLines = series.GetDropLines();
        ChartLineStyle highLowLines = series.GetHighLowLines();
        ErrorBarBrush upBars = series.GetUpBars();
        ErrorBarBrush downBars = series.GetDownBars();
        count = categories.GetCount();
        baseUnit = categoryAxis.GetBaseUnit();
        axisMin = (int)categoryAxis.GetMin();
        axisMax = (int)categoryAxis.GetMax();
        categoryCount = 0f;
        // This is the number of category slots across the plot width. For example, if DiffUnits
        // reports 4 units between an axis minimum of 1 and a maximum of 5, a cross-between or bar
        // chart gets 5 slots. Points sitting on tick marks get 4 slots, or 4.5 when
        // ExtendLastCategory is set.
        if (categoryAxis.IsCrossBetween() || chartArea.HasBarSeries()) {
            categoryCount = AxisGridPainter.DiffUnits(baseUnit, axisMax, axisMin, chartArea.IsDate1904()) + 1;
        } else {
            categoryCount = AxisGridPainter.DiffUnits(baseUnit, axisMax, axisMin, chartArea.IsDate1904());
            // A single category on tick marks would give zero slots, so it is raised to one to
            // keep the division below finite.
            if (categoryCount == 0) {
                categoryCount = 1f;
            }
            if (categoryAxis.ExtendLastCategory) {
                categoryCount += 0.5f;
            }
        }
        // A plot 600 pixels wide with 6 slots gives a categoryWidth of 100 pixels.
        categoryWidth = (double)plotArea.Width / categoryCount;
        categorySpan = 0;
        placements = new ArrayList();
        allPoints = new ArrayList();
        ownPoints = new ArrayList();
        groupSeries = new ArrayList();
        // High-low lines and up/down bars need the points of every line series on the axis group.
        // In 3D, and when neither feature is on, only this series is gathered.
        if (chartArea.Is3D() == false) {
            if (series.HasHighLowLines() == true || series.HasUpDownBars() == true) {
                groupSeries = seriesCollection.GetSeriesOfTypes(axisGroup, lineTypes);
            } else {
                groupSeries.Add(series);
            }
        } else {
            groupSeries.Add(series);
        }
        int seriesId, rawCategory, categoryOffset;
        RectangleF barRect;
        // allPoints gets one list per gathered series, in groupSeries order. The line pass below
        // relies on that order to match each list with its series.
        for (groupIndex = 0; groupIndex < groupSeries.Count; groupIndex++) {
            current = (Series)groupSeries[groupIndex];
            seriesId = current.GetIndex();
            // In 3D only the series being laid out is processed. In 2D every gathered series
            // contributes points.
            if (chartArea.Is3D() == false || current.Equals(series) == true) {
                seriesPoints = new ArrayList();
                pointIndices = new IntList();
                removedIndices = new IntList();
                for (pointIndex = 0; pointIndex < count; pointIndex++) {
                    point = current.GetPoints().GetPoint(pointIndex);
                    if (point != null) {
                        // GetScale is truncated to an integer category value. rawCategory keeps
                        // that value before StartOf aligns it to the base unit, and it is used in
                        // the axis-range test for placements.
                        categoryValue = (int)point.GetScale();
                        rawCategory = categoryValue;
                        categoryValue = AxisGridPainter.StartOf(baseUnit, categoryValue, chartArea.IsDate1904());
                        categoryOffset = AxisGridPainter.DiffUnits(baseUnit, categoryValue, axisMin, chartArea.IsDate1904());
                        categoryX = categoryWidth * categoryOffset;
                        // categorySpan is the pixel width of one major unit, measured from this
                        // category. For example, with a major unit of 1 and DiffUnits reporting 1
                        // unit, the span equals categoryWidth. Only the span from the last
                        // non-null point processed reaches the up/down bar width.
                        categorySpan = categoryWidth * AxisGridPainter.DiffUnits(baseUnit, AxisGridPainter.AddUnits(categoryAxis.GetBaseUnit(), categoryAxis.GetMajorUnitScale(), (int)categoryAxis.GetMajorUnit(), categoryValue, chartArea.IsDate1904()), categoryValue, chartArea.IsDate1904());
                        // Cross-between axes and charts that contain bars put each point in the
                        // middle of its slot rather than on the slot's edge.
                        if (categoryAxis.IsCrossBetween() || chartArea.HasBarSeries()) {
                            categoryX += (float)(categoryWidth / 2.0);
                        }
                        pointX = 0;
                        // On a reversed category axis, X is measured leftward from the right edge
                        // of the plot.
                        if (categoryAxis.IsReversed()) {
                            pointX = plotArea.X + plotArea.Width - categoryX;
                        } else {
                            pointX = plotArea.X + categoryX;
                        }
                        pointY = baseY;
                        value = point.GetOpacity();
                        // The pixel distance from the crossing value. For example, a value of 50
                        // with crossValue 0, an axis from 0 to 100 and a plot 200 pixels high
                        // gives 100 pixels, which places the point 100 pixels above baseY.
                        offset = (value - crossValue) / (maxValue - minValue) * plotArea.Height;
                        // Offsets are limited to ten plot heights either way, so values far
                        // outside the axis still give finite, drawable coordinates.
                        offset = Math.Max(-plotArea.Height * 10, Math.Min(offset, plotArea.Height * 10));
                        dataLabel = series.GetDataLabel();
                        // Error bars are recorded only for the current series, only when labels
                        // are on, and only for points whose GetIsEnabled and GetIsReadOnly are
                        // both false.
                        if (dataLabel != null && current.Equals(series) == true && dataLabel.GetMode() != LabelMode2.None && point.GetIsEnabled() == false && point.GetIsReadOnly() == false) {
                            PointF anchor = new PointF((float)pointX, baseY);
                            minusError = plusError = 0;
                            minusExtent = plusExtent = 0;
                            // ComputeErrorRange fills the minus and plus errors in value units.
                            // They are then scaled to pixels with the same ratio used for offset.
                            ErrorBarRenderer.ComputeErrorRange(valueAxis, dataLabel, value, pointIndex, series.GetPoints(), count, ref minusError, ref plusError);
                            if (!valueAxis.IsLogScale()) {
                                minusExtent = (float)minusError / (float)(maxValue - minValue) * plotArea.Height;
                                plusExtent = (float)plusError / (float)(maxValue - minValue) * plotArea.Height;
                            } else {
                                valueHeight = (float)value / (float)(maxValue - minValue) * plotArea.Height;
                                minusExtent = valueHeight - (float)minusError / (float)(maxValue - minValue) * plotArea.Height;
                                plusExtent = (float)plusError / (float)(maxValue - minValue) * plotArea.Height - valueHeight;
                            }
                            // The anchor starts on baseY and moves by the same offset as the
                            // point. The direction flips when the value axis is reversed.
                            if (valueAxis.IsReversed() == false) {
                                anchor.Y -= (float)offset;
                            } else {
                                anchor.Y += (float)offset;
                            }
                            dataLabel.AddErrorBar(anchor, minusExtent, plusExtent);
                        }
                        // Screen Y grows downward, so on a normal axis a positive offset moves the
                        // point up.
                        if (!measureOnly) {
                            if (!valueAxis.IsReversed()) {
                                pointY -= offset;
                            } else {
                                pointY += offset;
                            }
                            location = new PointF((float)pointX, (float)pointY);
                            // Read-only points are still inserted so that their positions stay
                            // aligned. Their indices are collected so that MarkRemovedPoints can
                            // deal with them once the series is complete.
                            if (point.GetIsReadOnly()) {
                                removedIndices.Add(pointIndex);
                            }
                            // seriesPoints and pointIndices are built side by side. The axis
                            // direction is passed so that the insertion matches the order used for
                            // null points below.
                            ChartGeometry.InsertPointOrdered(location, seriesPoints, pointIndices, pointIndex, categoryAxis.IsReversed());
                            // ownPoints keeps one slot per point of the current series, holding
                            // null for read-only points, so ClampPointsToBounds sees them in point
                            // order.
                            if (current.Equals(series)) {
                                if (point.GetIsReadOnly() == false) {
                                    ownPoints.Add(location);
                                } else {
                                    ownPoints.Add(null);
                                }
                                placement = new object[4];
                                placement[0] = seriesId;
                                placement[1] = pointIndex;
                                placement[2] = location;
                                placement[3] = categoryAxis;
                                // A placement is returned only for points that are not read-only,
                                // whose value passes IsValueInRange, and whose category lies
                                // between the axis minimum and maximum.
                                if (!point.GetIsReadOnly() && IsValueInRange(point, maxValue, minValue) == true && rawCategory >= axisMin && categoryValue <= axisMax) {
                                    placements.Add(placement);
                                }
                            }
                        }
                    } else {
                        // A missing point still takes a slot. It goes at the front on a reversed
                        // axis and at the end otherwise, so both parallel lists keep the same
                        // length and order.
                        if (categoryAxis.IsReversed()) {
                            seriesPoints.Insert(0, null);
                            pointIndices.Insert(0, pointIndex);
                        } else {
                            seriesPoints.Add(null);
                            pointIndices.Add(pointIndex);
                        }
                        if (current.Equals(series)) {
                            ownPoints.Add(null);
                        }
                    }
                }
                // Once every point is in place, the read-only indices are applied to the list
                // before it is drawn or stored.
                ChartGeometry.MarkRemovedPoints(seriesPoints, pointIndices, removedIndices);
                if (current.Equals(series)) {
                    // Only the series being laid out draws its connecting line here. Its sibling
                    // series only supply point lists for the high-low and up/down pass.
                    DrawConnectedLines(canvas, series, seriesPoints, pointIndices, plotArea);
                }
                allPoints.Add(seriesPoints);
            }
        }
        // In measure mode nothing more is computed. Note that non-null points were never inserted
        // into seriesPoints above.
        if (measureOnly) {
            return null;
        }
        if (chartArea.Is3D() == false) {
            // In 2D, the current series' own point locations are passed through
            // ClampPointsToBounds before the group lines are built.
            PointPlacer.ClampPointsToBounds(canvas, series, ownPoints, plotArea);
        }
        if (chartArea.Is3D() == false) {
            // Each category index is scanned across all gathered series. The pass records the
            // extreme Y values, the X of the last series that had a usable point, and the Y of the
            // first and last series.
            if (series.HasHighLowLines() == true || series.HasDropLines() == true || series.HasUpDownBars() == true) {
                for (lineIndex = 0; lineIndex < count; lineIndex++) {
                    hasFirst = false;
                    hasSecond = false;
                    maxY = 0;
                    minY = 0;
                    lineX = 0;
                    hasFirstSeries = false;
                    hasLastSeries = false;
                    firstY = 0;
                    lastY = 0;
                    for (seriesIndex = 0; seriesIndex < allPoints.Count; seriesIndex++) {
                        points = (ArrayList)allPoints[seriesIndex];
                        groupPoint = ((Series)groupSeries[seriesIndex]).GetPoints().GetPoint(lineIndex);
                        // A point counts only if its list reaches this index and holds a location
                        // there. A point that exists must also be neither selected nor a
                        // placeholder.
                        if ((groupPoint == null || (!groupPoint.GetIsSelected() && !groupPoint.IsPlaceholder())) && points.Count > lineIndex && points[lineIndex] != null) {
                            PointF linePoint = (PointF)points[lineIndex];
                            lineX = linePoint.X;
                            // Screen Y grows downward, so maxY is the lowest point on screen and
                            // minY the highest. The first point sets both values, and the second
                            // point orders the pair.
                            if (!hasFirst) {
                                maxY = linePoint.Y;
                                minY = linePoint.Y;
                                hasFirst = true;
                            } else if (!hasSecond) {
                                if (maxY < linePoint.Y) {
                                    minY = maxY;
                                    maxY = linePoint.Y;
                                    hasSecond = true;
                                } else {
                                    minY = linePoint.Y;
                                    hasSecond = true;
                                }
                            } else {
                                if (maxY < linePoint.Y) {
                                    maxY = linePoint.Y;
                                }
                                if (minY > linePoint.Y) {
                                    minY = linePoint.Y;
                                }
                            }
                            // The first series' Y and the last series' Y open and close the
                            // up/down bar. With only one gathered series, lastY is never set and
                            // no bar is built.
                            if (seriesIndex == 0) {
                                firstY = linePoint.Y;
                                hasFirstSeries = true;
                            } else if (seriesIndex == allPoints.Count - 1) {
                                lastY = linePoint.Y;
                                hasLastSeries = true;
                            }
                        }
                    }
                    // Lines are added only while laying out the last gathered series, so each
                    // category gets at most one line. The high-low line needs two points.
                    // Otherwise a drop line runs from the highest point down to baseY.
                    if (series.Equals(groupSeries[groupSeries.Count - 1])) {
                        if (series.HasHighLowLines() & hasFirst & hasSecond) {
                            highLowLines.AddLine(lineX, maxY, lineX, minY);
                        } else if (hasDropLines & hasFirst) {
                            dropLines.AddLine(lineX, minY, lineX, baseY);
                        }
                    }
                    if (series.HasUpDownBars() && hasFirstSeries && hasLastSeries) {
                        // For example, a categorySpan of 100 with a 150 percent gap width gives a
                        // bar 40 pixels wide, centred on lineX.
                        barWidth = (int)(categorySpan / (1f + gapWidth));
                        barRect = new RectangleF();
                        // If firstY is at or above lastY on screen, the last series' point is
                        // lower than the first, so the rectangle goes to the down bars. The
                        // opposite case goes to the up bars.
                        if (firstY <= lastY) {
                            barRect.Width = barWidth;
                            barRect.Height = lastY - firstY;
                            barRect.X = lineX - barRect.Width / 2F;
                            barRect.Y = firstY;
                            AdjustElementBounds(canvas, downBars, barRect);
                        } else {
                            barRect.Width = barWidth;
                            barRect.Height = firstY - lastY;
                            barRect.X = lineX - barRect.Width / 2F;
                            barRect.Y = lastY;
                            AdjustElementBounds(canvas, upBars, barRect);
                        }
                    }
                }
            }
        }
        return placements;
    }

    /// <summary>
    /// Inserts point into points within the inclusive index range from start to end. Among non-null
    /// entries X never decreases, and a point whose X equals an existing X goes after it. Null
    /// entries are gaps that are stepped over and never compared. The list must have at least end +
    /// 1 entries and start must not exceed end.
    /// </summary>
    private static void InsertPointSorted(PointF point, int start, int end, ArrayList points) {
        int lower;
        int upper;
        int middle, span;
        span = end - start;
        // With a single slot, a null or smaller X puts the point after the slot, and a larger X
        // puts it before. Append is used when the slot is the last entry of the list.
        if (span == 0) {
            if (points[start] == null) {
                if (end == points.Count - 1) {
                    points.Add(point);
                } else {
                    points.Insert(end + 1, point);
                }
                return;
            }
            PointF startPoint = (PointF)points[start];
            if (point.X >= startPoint.X) {
                if (end == points.Count - 1) {
                    points.Add(point);
                } else {
                    points.Insert(end + 1, point);
                }
            } else {
                points.Insert(start, point);
            }
        } else if (span == 1) {
            if (points[start] == null) {
                InsertPointSorted(point, start + 1, end, points);
            } else if (points[end] == null) {
                InsertPointSorted(point, start, end - 1, points);
            } else {
                PointF startPoint = (PointF)points[start];
                PointF endPoint = (PointF)points[end];
                if (point.X >= endPoint.X) {
                    if (end == points.Count - 1) {
                        points.Add(point);
                    } else {
                        points.Insert(end + 1, point);
                    }
                } else if (point.X >= startPoint.X) {
                    points.Insert(end, point);
                } else {
                    points.Insert(start, point);
                }
            }
        } else {
            // Nulls are trimmed from both ends so that the range is bounded by real points. If the
            // range shrinks to one slot, the single-slot case takes over.
            while (points[start] == null) {
                start++;
                if (start == end) {
                    InsertPointSorted(point, start, end, points);
                    return;
                }
            }
            while (points[end] == null) {
                end--;
                if (start == end) {
                    InsertPointSorted(point, start, end, points);
                    return;
                }
            }
            PointF firstPoint = (PointF)points[start];
            PointF lastPoint = (PointF)points[end];
            // A point that lies outside the X range of the two bounding points goes directly after
            // or before the range.
            if (point.X >= lastPoint.X) {
                if (end == points.Count - 1) {
                    points.Add(point);
                } else {
                    points.Insert(end + 1, point);
                }
            } else if (point.X < firstPoint.X) {
                points.Insert(start, point);
            } else {
                // From here on, lastPoint.X > point.X >= firstPoint.X. The scan upward from the
                // middle cannot pass end, because points[end] is now non-null.
                middle = (end + start) / 2;
                upper = middle;
                while (points[upper] == null) {
                    upper++;
                }
                // If upper equals end, the point is already known to be smaller, so the check is
                // skipped. If the point is at or past upper, the search continues in the range
                // strictly between upper and end.
                if (upper < end) {
                    PointF upperPoint = (PointF)points[upper];
                    if (point.X >= upperPoint.X) {
                        if (end - upper == 1) {
                            points.Insert(end, point);
                            return;
                        } else {
                            InsertPointSorted(point, upper + 1, end - 1, points);
                            return;
                        }
                    }
                }
                // The scan downward stops at start at the latest, because points[start] is
                // non-null.
                lower = middle;
                while (points[lower] == null) {
                    lower--;
                }
                if (lower > start) {
                    PointF lowerPoint = (PointF)points[lower];
                    // At this point the point is below upper, or below the last point, and at or
                    // above lower. Only nulls can lie between lower and upper, so it goes directly
                    // after lower.
                    if (point.X >= lowerPoint.X) {
                        points.Insert(lower + 1, point);
                    } else {
                        if (middle - start == 1) {
                            points.Insert(lower, point);
                            return;
                        } else {
                            InsertPointSorted(point, start + 1, lower - 1, points);
                            return;
                        }
                    }
                }
                // When no real point lies between start and the middle, the new point goes just
                // before the next real point above the middle.
                if (lower == start) {
                    points.Insert(upper, point);
                }
            }
        }
    }

    #endregion

    #region Methods (2) 

    /// <summary>
    /// Lays out one column per point for the series and returns placement arrays of [series index,
    /// point index, rectangle, category axis, isAbove]. Bars take their slot from the series'
    /// position among the ClusteredColumn series on the same axis group. Each value is stacked on
    /// the same-sign values of the series before it. categoryCount sets the number of slots unless
    /// the axis uses its maximum instead.
    /// </summary>
    internal static ArrayList LayoutClusteredBars(Canvas canvas, Series series, Rectangle plotArea, int categoryCount) {
        ValueAxis valueAxis;
        float barTop;
        float baseLine;
        double value;
        ValueAxis categoryAxis;
        int pointIndex;
        ShapeNode3 point;
        float barX;
        ChartArea chartArea = series.GetChartArea();
        float divisions;
        float barWidth;
        double logMin;
        int seriesPosition;
        double stackedValue;
        float barHeight;
        object[] placement;
        bool isAbove;
        SeriesCollection seriesCollection;
        double stackedBelow;
        DataLabel dataLabel;
        ChartType2 chartType = ChartType2.ClusteredColumn;
        seriesCollection = chartArea.GetSeries();
        int stackIndex;
        double otherValue;
        int negativeIndex;
        double negativeValue;
        AxisGroup axisGroup;
        int seriesCount;
        double logMax;
        ArrayList placements;
        int slots;
        double categoryWidth;
        IList stackedSeries;
        DataPointCollection points;
        ArrayList segments;
        ShapeNode3 otherPoint;
        ShapeNode3 negativePoint;
        bool isEmpty;
        bool isShifted;
        float negativeHeight;
        float nudge;
        float overlap;
        float gapWidth;
        float clusterOffset;
        bool isThin;
        float stackedHeight;
        float minusExtent;
        float plusExtent;
        RectangleF barRect;
        int totalSeries = seriesCollection.Count;
        axisGroup = series.GetAxisGroup();
        if (axisGroup == AxisGroup.Primary) {
            categoryAxis = chartArea.GetCategoryAxis();
            valueAxis = chartArea.GetValueAxis();
            seriesCount = seriesCollection.CountSeries(AxisGroup.Primary, chartType);
        } else {
            categoryAxis = chartArea.GetSecondaryCategoryAxis();
            valueAxis = chartArea.GetSecondaryValueAxis();
            seriesCount = seriesCollection.CountSeries(AxisGroup.Secondary, chartType);
        }
        // A date category axis is laid out by LayoutStackedBars, which places bars by date units
        // instead of by point index.
        if (categoryAxis.GetAxisType() == AxisKind3.Date) {
            return LayoutStackedBars(canvas, series, plotArea);
        }
        logMax = valueAxis.IsLogScale() ? valueAxis.ToLogValue(valueAxis.GetMax()) : valueAxis.GetMax();
        logMin = valueAxis.IsLogScale() ? valueAxis.ToLogValue(valueAxis.GetMin()) : valueAxis.GetMin();
        baseLine = 0;
        // baseLine is the pixel row of value zero. For example, an axis from -50 to 100 on a plot
        // 300 pixels high puts it 200 pixels below the top. On a reversed axis it is 200 pixels
        // above the bottom.
        if (!valueAxis.IsReversed()) {
            baseLine = plotArea.Y + (float)valueAxis.GetMax() / (float)(valueAxis.GetMax() - valueAxis.GetMin()) * plotArea.Height;
        } else {
            baseLine = plotArea.Bottom - (float)valueAxis.GetMax() / (float)(valueAxis.GetMax() - valueAxis.GetMin()) * plotArea.Height;
        }
        // Overlap and gap width arrive as percentages and become fractions, so 50 and 150 become
        // 0.5 and 1.5.
        overlap = series.GetOverlap() / 100f;
        gapWidth = series.GetGapWidth() / 100f;
        placements = new ArrayList();
        divisions = 0;
        slots = categoryCount;
        // With UseMaxCategories, the axis maximum sets the number of slots in place of
        // categoryCount.
        if (categoryAxis.UseMaxCategories) {
            slots = (int)categoryAxis.GetMax();
        }
        // Bars and cross-between axes use one slot per category. Tick-mark axes use one fewer,
        // never below one, plus a half when ExtendLastCategory is set.
        if (categoryAxis.IsCrossBetween() || chartArea.HasBarSeries()) {
            divisions = slots;
        } else {
            divisions = slots - 1;
            if (divisions == 0) {
                divisions = 1;
            }
            if (categoryAxis.ExtendLastCategory) {
                divisions += 0.5f;
            }
        }
        categoryWidth = (double)plotArea.Width / (double)divisions;
        clusterOffset = 0;
        // The series' position in this type-and-group list sets both its slot within the cluster
        // and which series stack below it. A series that is not in the list gets no placements.
        stackedSeries = seriesCollection.GetSeriesByType(axisGroup, chartType);
        seriesPosition = seriesCollection.IndexOfSeries(series, axisGroup, chartType);
        if (seriesPosition == -1) {
            return placements;
        }
        int seriesId = series.GetIndex();
        points = series.GetPoints();
        isThin = false;
        // A lone series whose largest value maps to less than one pixel is marked thin, so its
        // bars are later stretched by half a pixel.
        if (points.GetMaxValue() / (valueAxis.GetMax() - valueAxis.GetMin()) * plotArea.Height < 1 && stackedSeries.Count == 1) {
            isThin = true;
        }
        float overlapWidth, gapSpace;
        double minusError, plusError;
        float labelY;
        RectangleF labelRect;
        ArrayList connectors = new ArrayList();
        for (pointIndex = 0; pointIndex < points.Count; pointIndex++) {
            point = points.GetPoint(pointIndex);
            // The category width is divided among the series slots, less their overlap, plus the
            // gap. For example, a width of 100 with 3 series, no overlap and a 1.5 gap gives bars
            // 22.2 wide, gaps of 16.7 on each side, and series offsets of 0, 22.2 and 44.4.
            barWidth = (float)categoryWidth / (seriesCount - overlap * (seriesCount - 1) + gapWidth);
            overlapWidth = barWidth * overlap;
            gapSpace = barWidth * gapWidth;
            clusterOffset = seriesPosition * (barWidth - overlapWidth);
            // The bar's left edge within the plot is the start of its category, plus half the gap,
            // plus its series offset. Tick-mark axes then shift it back by half a category.
            barX = (float)categoryWidth * pointIndex + gapSpace / 2 + clusterOffset;
            if (!categoryAxis.IsCrossBetween() && !chartArea.HasBarSeries()) {
                barX -= (float)(categoryWidth / 2.0);
            }
            // On a reversed axis the offset is mirrored from the right edge, and the bar width is
            // subtracted so that the left edge stays the left edge.
            if (categoryAxis.IsReversed()) {
                barX = plotArea.X + plotArea.Width - barX - barWidth;
            } else {
                barX = plotArea.X + barX;
            }
            segments = new ArrayList();
            if (point != null) {
                value = point.GetOpacity();
                // On a log axis the raw value from GetDefaultValue replaces the value from
                // GetOpacity, both for this point and for the stacked points below.
                if (valueAxis.IsLogScale()) {
                    value = System.Convert.ToDouble(point.GetDefaultValue());
                }
                stackedValue = value;
                stackedBelow = 0;
                // Positive values add the positive values of earlier series, and negative values
                // add the zero or negative ones. For example, at position 2, with earlier values
                // 10 and -5 and a current value of 20, stackedValue is 30 and stackedBelow is 10.
                if (value >= 0) {
                    for (stackIndex = 0; stackIndex < seriesPosition; stackIndex++) {
                        otherPoint = ((Series)stackedSeries[stackIndex]).GetPoints().GetPoint(pointIndex);
                        if (otherPoint != null) {
                            otherValue = otherPoint.GetOpacity();
                            if (valueAxis.IsLogScale()) {
                                otherValue = System.Convert.ToDouble(otherPoint.GetDefaultValue());
                            }
                            if (otherValue > 0) {
                                stackedValue += otherValue;
                                stackedBelow += otherValue;
                            }
                        }
                    }
                } else {
                    for (negativeIndex = 0; negativeIndex < seriesPosition; negativeIndex++) {
                        negativePoint = ((Series)stackedSeries[negativeIndex]).GetPoints().GetPoint(pointIndex);
                        if (negativePoint != null) {
                            negativeValue = negativePoint.GetOpacity();
                            if (valueAxis.IsLogScale()) {
                                negativeValue = System.Convert.ToDouble(negativePoint.GetDefaultValue());
                            }
                            if (negativeValue <= 0) {
                                stackedValue += negativeValue;
                                stackedBelow += negativeValue;
                            }
                        }
                    }
                }
                // barTop here is the pixel distance from the baseline to the far end of the stack.
                // Continuing the example, with a range of 150 over 300 pixels, a value of 20 gives
                // a height of 40 and a stack total of 30 gives 60.
                barHeight = (float)(Math.Abs(value) / (valueAxis.GetMax() - valueAxis.GetMin()) * plotArea.Height);
                barTop = (float)(Math.Abs(stackedValue) / (valueAxis.GetMax() - valueAxis.GetMin()) * plotArea.Height);
                stackedHeight = 0;
                // On a log axis the heights are measured from logMin. A series above the first
                // position gets the difference between its stack top and the top of what lies
                // beneath it.
                if (valueAxis.IsLogScale()) {
                    barHeight = (float)((valueAxis.ToLogValue(Math.Abs(value)) - logMin) / (logMax - logMin) * plotArea.Height);
                    barTop = (float)((valueAxis.ToLogValue(Math.Abs(stackedValue)) - logMin) / (logMax - logMin) * plotArea.Height);
                    if (seriesPosition != 0) {
                        stackedHeight = (float)((valueAxis.ToLogValue(Math.Abs(stackedBelow)) - logMin) / (logMax - logMin) * plotArea.Height);
                        barHeight = barTop - stackedHeight;
                    }
                }
                isEmpty = false;
                // A zero-height bar is still clipped and may still get a placement, but it is not
                // painted.
                if (barHeight == 0) {
                    isEmpty = true;
                }
                dataLabel = series.GetDataLabel();
                // The error-bar anchor sits at the bar's centre X and moves from the baseline to
                // the stacked end of the bar, in the direction set by the sign of the value and by
                // the axis direction.
                if (dataLabel != null && dataLabel.GetMode() != LabelMode2.None && point.GetIsEnabled() == false) {
                    PointF anchor = new PointF(barX + barWidth / 2, baseLine);
                    minusError = plusError = 0;
                    minusExtent = plusExtent = 0;
                    if (dataLabel != null) {
                        ErrorBarRenderer.ComputeErrorRange(valueAxis, dataLabel, value, pointIndex, series.GetPoints(), series.GetPoints().Count, ref minusError, ref plusError);
                        minusExtent = (float)minusError / (float)(valueAxis.GetMax() - valueAxis.GetMin()) * plotArea.Height;
                        plusExtent = (float)plusError / (float)(valueAxis.GetMax() - valueAxis.GetMin()) * plotArea.Height;
                        if (!valueAxis.IsReversed()) {
                            if (value < 0) {
                                anchor.Y += barTop;
                            } else {
                                anchor.Y -= barTop;
                            }
                        } else if (value < 0) {
                            anchor.Y -= barTop;
                        } else {
                            anchor.Y += barTop;
                        }
                    }
                    dataLabel.AddErrorBar(anchor, minusExtent, plusExtent);
                }
                // A short negative bar far down the plot, under 15 pixels high with its baseline
                // more than 200 pixels from the top, is marked shifted so that its label rectangle
                // can be moved.
                isShifted = false;
                negativeHeight = 0;
                // The distance is converted to a screen top edge. On a normal axis, a positive bar
                // ends at baseLine - 60 in the example. A negative bar spans from baseLine +
                // barTop - barHeight down to baseLine + barTop.
                if (!valueAxis.IsReversed()) {
                    if (value < 0) {
                        negativeHeight = barTop;
                        barTop = baseLine + barTop - barHeight;
                        if (negativeHeight < 15 && baseLine > 200) {
                            isShifted = true;
                        }
                    } else {
                        barTop = baseLine - barTop;
                    }
                } else if (value < 0) {
                    barTop = baseLine - barTop;
                } else {
                    barTop = baseLine + barTop - barHeight;
                }
                barRect = new RectangleF(barX, barTop, barWidth, barHeight);
                // For a shifted bar, the label rectangle is moved to start twice the bar's height
                // above the baseline. Its size stays that of the bar.
                labelY = isShifted ? baseLine - negativeHeight * 2 : barRect.Y;
                labelRect = new RectangleF(barRect.X, labelY, barRect.Width, barRect.Height);
                // The part of the bar above the plot is cut off. A bar is cut at the bottom only
                // when it passes the plot edge by more than one pixel.
                if (barRect.Y < plotArea.Y) {
                    barRect.Height -= plotArea.Y - barRect.Y;
                    barRect.Y = plotArea.Y;
                }
                if (barRect.Bottom > plotArea.Bottom + 1) {
                    barRect.Height -= barRect.Bottom - plotArea.Bottom;
                }
                // Only bars that touch the plot horizontally are trimmed to its left or right edge
                // and considered further.
                if (barRect.Right >= plotArea.X && barRect.Left <= plotArea.Right) {
                    if (barRect.X < plotArea.X) {
                        barRect.Width -= plotArea.X - barRect.X;
                        barRect.X = plotArea.X;
                    } else if (barRect.Right > plotArea.Right) {
                        barRect.Width -= barRect.Right - plotArea.Right;
                    }
                    // A bar is kept only if enough of its width survives the clipping. For a bar
                    // 10 pixels wide, the clipped width must reach 2, since 2 + 1 >= 9 / 3.
                    if (barRect.Width + 1 >= (barWidth - 1) / 3f) {
                        placement = new object[5];
                        // A bar whose centre lies above the baseline is above. A zero-value bar
                        // counts as above unless the value axis is reversed.
                        if (barRect.Y + barRect.Height / 2 < baseLine) {
                            isAbove = true;
                        } else if (value != 0) {
                            isAbove = false;
                        } else if (valueAxis.IsReversed()) {
                            isAbove = false;
                        } else {
                            isAbove = true;
                        }
                        if (!isEmpty) {
                            // A thin bar grows by half a pixel away from the baseline, upward when
                            // it is above and downward when it is below.
                            if (isThin) {
                                nudge = 0.5f;
                                if (isAbove) {
                                    barRect.Y -= nudge;
                                    barRect.Height += nudge;
                                } else {
                                    barRect.Height += nudge;
                                }
                            }
                            // A bar shorter than one pixel is raised to one pixel, but only for
                            // the last series position.
                            if (barRect.Height < 1f && seriesPosition == seriesCount - 1) {
                                barRect.Height = 1;
                            }
                            // Only bars whose top lies above the bottom of the plot are painted.
                            if (barRect.Y < plotArea.Bottom) {
                                PaintPointLabel(canvas, point, barRect, baseLine, valueAxis, plotArea);
                            }
                        }
                        placement[0] = seriesId;
                        placement[1] = pointIndex;
                        // A shifted bar reports its moved label rectangle in the placement. Any
                        // other bar reports its clipped rectangle.
                        placement[2] = isShifted ? labelRect : barRect;
                        placement[3] = categoryAxis;
                        placement[4] = isAbove;
                        // The unclipped label rectangle, the line format and the empty flag decide
                        // through IsWithinBounds whether a placement for a non-read-only point is
                        // returned.
                        if (!point.GetIsReadOnly() && IsWithinBounds(labelRect, plotArea, point.GetLineFormat(), isEmpty)) {
                            placements.Add(placement);
                        }
                        // Series-line segments are stored as pairs of rectangle and isAbove. They
                        // are gathered only for points that are not read-only.
                        if (series.HasSeriesLines() && !point.GetIsReadOnly()) {
                            segments.Add(barRect);
                            segments.Add(isAbove);
                        }
                    }
                }
            }
            // ConnectSegments runs for every point, even one with no segments. The connectors list
            // is passed by ref so that it carries state from one point to the next.
            ConnectSegments(canvas, series, ref connectors, segments);
        }
        return placements;
    }

    /// <summary>
    /// Column layout for a date category axis. Each bar's slot comes from its category value
    /// measured in base units from the axis minimum rather than from its point index. It returns
    /// the same five-slot placement arrays as LayoutClusteredBars.
    /// </summary>
    private static ArrayList LayoutStackedBars(Canvas canvas, Series series, Rectangle plotArea) {
        ValueAxis valueAxis;
        ChartArea chartArea = series.GetChartArea();
        float barTop;
        double value;
        ValueAxis categoryAxis;
        float baseLine;
        int pointIndex;
        float barWidth;
        float barX;
        float divisions;
        ShapeNode3 point;
        double logMin;
        int seriesPosition;
        double stackedValue;
        float barHeight;
        object[] placement;
        int categoryValue;
        double stackedBelow;
        DataLabel dataLabel;
        bool isAbove;
        ChartType2 chartType;
        SeriesCollection seriesCollection;
        DateUnit baseUnit;
        int axisMin;
        float categoryX;
        int stackIndex;
        double otherValue;
        int negativeIndex;
        AxisGroup axisGroup = series.GetAxisGroup();
        chartType = ChartType2.ClusteredColumn;
        seriesCollection = chartArea.GetSeries();
        IntList categories;
        double logMax;
        ArrayList placements;
        int axisMax;
        double categoryWidth;
        ArrayList segments;
        ShapeNode3 otherPoint;
        ShapeNode3 negativePoint;
        double negativeValue;
        bool isEmpty;
        float overlap = series.GetOverlap() / 100f;
        float gapWidth = series.GetGapWidth() / 100f;
        int seriesCount;
        if (axisGroup == AxisGroup.Primary) {
            categoryAxis = chartArea.GetCategoryAxis();
            valueAxis = chartArea.GetValueAxis();
            seriesCount = seriesCollection.CountSeries(AxisGroup.Primary, chartType);
            categories = AxisLabelLayout.MeasureAllLabels(chartArea.GetSeries().GetPrimaryCategoryValues(), chartArea.IsDate1904());
        } else {
            categoryAxis = chartArea.GetSecondaryCategoryAxis();
            valueAxis = chartArea.GetSecondaryValueAxis();
            seriesCount = seriesCollection.CountSeries(AxisGroup.Secondary, chartType);
            categories = AxisLabelLayout.MeasureAllLabels(chartArea.GetSeries().GetSecondaryCategoryValues(), chartArea.IsDate1904());
        }
        // baseLine is the pixel row of value zero, computed as in LayoutClusteredBars.
        baseLine = 0;
        if (!valueAxis.IsReversed()) {
            baseLine = plotArea.Y + (float)valueAxis.GetMax() / (float)(valueAxis.GetMax() - valueAxis.GetMin()) * plotArea.Height;
        } else {
            baseLine = plotArea.Bottom - (float)valueAxis.GetMax() / (float)(valueAxis.GetMax() - valueAxis.GetMin()) * plotArea.Height;
        }
        logMax = valueAxis.IsLogScale() ? valueAxis.ToLogValue(valueAxis.GetMax()) : valueAxis.GetMax();
        logMin = valueAxis.IsLogScale() ? valueAxis.ToLogValue(valueAxis.GetMin()) : valueAxis.GetMin();
        placements = new ArrayList();
        int count = categories.GetCount();
        baseUnit = categoryAxis.GetBaseUnit();
        axisMin = (int)categoryAxis.GetMin();
        axisMax = (int)categoryAxis.GetMax();
        divisions = 0;
        // The slot count comes from the units between the axis minimum and maximum. As in
        // LayoutBarSeries, tick-mark axes use one fewer, never below one, plus a half when
        // ExtendLastCategory is set.
        if (categoryAxis.IsCrossBetween() || chartArea.HasBarSeries()) {
            divisions = AxisGridPainter.DiffUnits(baseUnit, axisMax, axisMin, chartArea.IsDate1904()) + 1;
        } else {
            divisions = AxisGridPainter.DiffUnits(baseUnit, axisMax, axisMin, chartArea.IsDate1904());
            if (divisions == 0) {
                divisions = 1f;
            }
            if (categoryAxis.ExtendLastCategory) {
                divisions += 0.5f;
            }
        }
        categoryWidth = (double)plotArea.Width / (double)divisions;
        float overlapWidth;
        float gapSpace;
        IList stackedSeries;
        float stackedHeight;
        float minusExtent;
        float plusExtent;
        RectangleF barRect;
        int rawCategory;
        int categoryOffset;
        int seriesId;
        double minusError, plusError;
        ArrayList connectors = new ArrayList();
        for (pointIndex = 0; pointIndex < count; pointIndex++) {
            point = series.GetPoints().GetPoint(pointIndex);
            // ComputeSpacing gives the bar width. Overlap and gap widths are then taken as
            // fractions of that width.
            barWidth = ComputeSpacing(categoryWidth, seriesCount, overlap, gapWidth);
            overlapWidth = barWidth * overlap;
            gapSpace = barWidth * gapWidth;
            // The category value from the measured labels is aligned to the start of its base unit
            // and converted to a slot offset from the axis minimum. rawCategory keeps the
            // unaligned value for the range check on placements.
            categoryValue = categories[pointIndex];
            rawCategory = categoryValue;
            categoryValue = AxisGridPainter.StartOf(baseUnit, categoryValue, chartArea.IsDate1904());
            categoryOffset = AxisGridPainter.DiffUnits(baseUnit, categoryValue, axisMin, chartArea.IsDate1904());
            categoryX = (float)(categoryWidth * categoryOffset);
            if (!categoryAxis.IsCrossBetween() && !chartArea.HasBarSeries()) {
                categoryX -= (float)(categoryWidth / 2);
            }
            barX = 0;
            // The bar edge is moved one pixel inward from the computed slot. On a reversed axis it
            // is mirrored from the right edge and the bar width is subtracted.
            if (categoryAxis.IsReversed()) {
                barX = plotArea.X + plotArea.Width - categoryX - gapSpace / 2 - barWidth - 1;
            } else {
                barX = plotArea.X + categoryX + gapSpace / 2 + 1;
            }
            // The series' position is looked up again for every category. If the series is not a
            // ClusteredColumn series in its group, the method returns before laying out any bar.
            stackedSeries = seriesCollection.GetSeriesByType(axisGroup, chartType);
            seriesPosition = seriesCollection.IndexOfSeries(series, axisGroup, chartType);
            if (seriesPosition == -1) {
                return placements;
            }
            seriesId = series.GetIndex();
            // Later series move right on a normal axis and left on a reversed one, each by one bar
            // width less the overlap.
            if (categoryAxis.IsReversed()) {
                barX -= seriesPosition * (barWidth - overlapWidth);
            } else {
                barX += seriesPosition * (barWidth - overlapWidth);
            }
            segments = new ArrayList();
            if (point != null) {
                value = point.GetOpacity();
                if (valueAxis.IsLogScale()) {
                    value = System.Convert.ToDouble(point.GetDefaultValue());
                }
                stackedValue = value;
                stackedBelow = 0;
                // Same-sign stacking as in LayoutClusteredBars. On a log axis both this value and
                // the earlier series' values come from GetDefaultValue.
                if (value >= 0) {
                    for (stackIndex = 0; stackIndex < seriesPosition; stackIndex++) {
                        otherPoint = ((Series)stackedSeries[stackIndex]).GetPoints().GetPoint(pointIndex);
                        if (otherPoint != null) {
                            double otherAmount;
                            if (valueAxis.IsLogScale() == false) {
                                otherAmount = otherPoint.GetOpacity();
                            } else {
                                otherAmount = System.Convert.ToDouble(otherPoint.GetDefaultValue());
                            }
                            otherValue = otherAmount;
                            if (otherValue > 0) {
                                stackedValue += otherValue;
                                stackedBelow += otherValue;
                            }
                        }
                    }
                } else {
                    for (negativeIndex = 0; negativeIndex < seriesPosition; negativeIndex++) {
                        negativePoint = ((Series)stackedSeries[negativeIndex]).GetPoints().GetPoint(pointIndex);
                        if (negativePoint != null) {
                            negativeValue = valueAxis.IsLogScale() == true ? System.Convert.ToDouble(negativePoint.GetDefaultValue()) : negativePoint.GetOpacity();
                            if (negativeValue <= 0) {
                                stackedValue += negativeValue;
                                stackedBelow += negativeValue;
                            }
                        }
                    }
                }
                barHeight = (float)(Math.Abs(value) / (valueAxis.GetMax() - valueAxis.GetMin()) * plotArea.Height);
                barTop = (float)(Math.Abs(stackedValue) / (valueAxis.GetMax() - valueAxis.GetMin()) * plotArea.Height);
                stackedHeight = 0;
                if (valueAxis.IsLogScale()) {
                    barHeight = (float)((valueAxis.ToLogValue(Math.Abs(value)) - logMin) / (logMax - logMin) * plotArea.Height);
                    barTop = (float)((valueAxis.ToLogValue(Math.Abs(stackedValue)) - logMin) / (logMax - logMin) * plotArea.Height);
                    if (seriesPosition != 0) {
                        stackedHeight = (float)((valueAxis.ToLogValue(Math.Abs(stackedBelow)) - logMin) / (logMax - logMin) * plotArea.Height);
                        barHeight = barTop - stackedHeight;
                    }
                }
                isEmpty = false;
                if (barHeight == 0) {
                    isEmpty = true;
                }
                dataLabel = series.GetDataLabel();
                if (dataLabel != null && dataLabel.GetMode() != LabelMode2.None && point.GetIsEnabled() == false) {
                    PointF anchor = new PointF(barX + barWidth / 2, baseLine);
                    minusError = plusError = 0;
                    minusExtent = plusExtent = 0;
                    if (dataLabel != null) {
                        ErrorBarRenderer.ComputeErrorRange(valueAxis, dataLabel, value, pointIndex, series.GetPoints(), count, ref minusError, ref plusError);
                        minusExtent = (float)minusError / (float)(valueAxis.GetMax() - valueAxis.GetMin()) * plotArea.Height;
                        plusExtent = (float)plusError / (float)(valueAxis.GetMax() - valueAxis.GetMin()) * plotArea.Height;
                        if (!valueAxis.IsReversed()) {
                            if (value < 0) {
                                anchor.Y += barTop;
                            } else {
                                anchor.Y -= barTop;
                            }
                        } else if (value < 0) {
                            anchor.Y -= barTop;
                        } else {
                            anchor.Y += barTop;
                        }
                    }
                    dataLabel.AddErrorBar(anchor, minusExtent, plusExtent);
                }
                // Converts the distance to a screen top edge with the same rules as
                // LayoutClusteredBars. This method has no shifted-label handling and no thin-bar
                // nudge.
                if (!valueAxis.IsReversed()) {
                    if (value < 0) {
                        barTop = baseLine + barTop - barHeight;
                    } else {
                        barTop = baseLine - barTop;
                    }
                } else if (value < 0) {
                    barTop = baseLine - barTop;
                } else {
                    barTop = baseLine + barTop - barHeight;
                }
                barRect = new RectangleF(barX, barTop, barWidth, barHeight);
                // The label rectangle keeps the unclipped bar, which is passed to IsWithinBounds,
                // while barRect is clipped below.
                RectangleF labelRect = new RectangleF(barRect.X, barRect.Y, barRect.Width, barRect.Height);
                if (barRect.Y < plotArea.Y) {
                    barRect.Height -= plotArea.Y - barRect.Y;
                    barRect.Y = plotArea.Y;
                }
                if (barRect.Bottom > plotArea.Bottom + 1) {
                    barRect.Height -= barRect.Bottom - plotArea.Bottom;
                }
                if (barRect.Right >= plotArea.X && barRect.Left <= plotArea.Right) {
                    if (barRect.X < plotArea.X) {
                        barRect.Width -= plotArea.X - barRect.X;
                        barRect.X = plotArea.X;
                    } else if (barRect.Right > plotArea.Right) {
                        barRect.Width -= barRect.Right - plotArea.Right;
                    }
                    // Non-empty bars are painted as soon as they pass the width check, with no
                    // test against the plot bottom and no one-pixel minimum height.
                    if (barRect.Width + 1 >= (barWidth - 1) / 3f) {
                        if (isEmpty == false) {
                            PaintPointLabel(canvas, point, barRect, baseLine, valueAxis, plotArea);
                        }
                        placement = new object[5];
                        if (barRect.Y + barRect.Height / 2 < baseLine) {
                            isAbove = true;
                        } else if (value != 0) {
                            isAbove = false;
                        } else if (valueAxis.IsReversed()) {
                            isAbove = false;
                        } else {
                            isAbove = true;
                        }
                        placement[0] = seriesId;
                        placement[1] = pointIndex;
                        placement[2] = barRect;
                        placement[3] = categoryAxis;
                        placement[4] = isAbove;
                        // Besides the read-only and bounds tests, a placement needs a category
                        // value within the axis minimum and maximum.
                        if (!point.GetIsReadOnly() && IsWithinBounds(labelRect, plotArea, point.GetLineFormat(), isEmpty) && rawCategory >= axisMin && categoryValue <= axisMax) {
                            placements.Add(placement);
                        }
                        if (series.HasSeriesLines()) {
                            segments.Add(barRect);
                            segments.Add(isAbove);
                        }
                    }
                }
            }
            // The shared connectors list carries series-line state from one category to the next,
            // as in LayoutClusteredBars.
            ConnectSegments(canvas, series, ref connectors, segments);
        }
        return placements;
    }

    #endregion
}
