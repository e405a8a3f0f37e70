/*
 * Lays out and paints stacked column series and stacked line series inside a plot rectangle, and
 * returns one label placement record for each point that should get a label. LayoutColumns and
 * LayoutLines are the entry points. When the category axis is a date axis, they hand the work to
 * LayoutStackedBars or LayoutBarSeries. For each point, the values of the series earlier in the
 * stack at the same category are added up to find how far from the zero line the shape sits, and
 * that distance is scaled by the value axis range and the bounds height. Column layouts paint each
 * bar at once and pass the previous bar from point to point into DrawConnector, which joins bars
 * with series lines. The line layout first collects pixel positions for each stacked series, then
 * makes a second pass per category to draw high-low lines and up/down bars, and draws the markers
 * last.
 */
using System;
using System.Collections;
using System.Drawing;

internal partial struct ChartSeriesLayout
{
    /// <summary>
    /// Returns an ArrayList of object[5] entries holding series index, category index, clipped bar
    /// rectangle, category axis and the isAbove flag, one for each non-empty point whose bar
    /// survives clipping. As a side effect it paints the bars, sets data label anchors and draws
    /// series lines.
    /// </summary>
    internal static ArrayList LayoutColumns(Canvas canvas, ChartSeries3 series, Rectangle bounds, int categoryCount)
    {
        ChartContext context = series.GetContext();
        // Only series of the stacked column type in the same axis group share this stack and
        // divide the category slot between them.
        ChartType2 chartType = ChartType2.ColumnStacked;
        SeriesCollection3 allSeries = context.GetSeries();
        AxisGroup group = series.GetAxisGroup();
        Axis2 categoryAxis;
        Axis2 valueAxis;
        int groupSeriesCount;
        // The axis group picks which category and value axes apply, and which series count is used
        // for the width division.
        if (group == AxisGroup.Primary)
        {
            categoryAxis = context.GetCategoryAxis();
            valueAxis = context.GetValueAxis();
            groupSeriesCount = allSeries.CountSeries(AxisGroup.Primary, chartType);
        }
        else
        {
            categoryAxis = context.GetSecondCategoryAxis();
            valueAxis = context.GetSecondValueAxis();
            groupSeriesCount = allSeries.CountSeries(AxisGroup.Secondary, chartType);
        }
        // A date category axis positions bars by date distance rather than by index, so the whole
        // layout moves to LayoutStackedBars, which does not use categoryCount.
        if (categoryAxis.GetAxisKind() == AxisKind3.Date)
        {
            return LayoutStackedBars(canvas, series, bounds);
        }
        // On a log scale both axis limits are taken through SafeLog10, so the pixel arithmetic
        // below works with the log10 range.
        double maximum = valueAxis.IsLogScale() ? ExportHelper.SafeLog10(valueAxis.GetMaximum()) : valueAxis.GetMaximum();
        double minimum = valueAxis.IsLogScale() ? ExportHelper.SafeLog10(valueAxis.GetMinimum()) : valueAxis.GetMinimum();
        float zeroY = 0f;
        // zeroY is the pixel row of value zero. Example: maximum 100, minimum -50, bounds.Y 0 and
        // height 300 give 100 / 150 * 300 = 200, so zero is 200 px below the top. A reversed axis
        // measures the same distance up from the bottom.
        if (!valueAxis.IsReversed())
        {
            zeroY = bounds.Y + (float)maximum / (float)(maximum - minimum) * bounds.Height;
        }
        else
        {
            zeroY = bounds.Bottom - (float)maximum / (float)(maximum - minimum) * bounds.Height;
        }
        // Overlap and gap width are stored as percentages and become fractions here. For example,
        // an overlap of 100 becomes 1.0 and a gap of 150 becomes 1.5.
        float overlap = series.GetOverlap() / 100f;
        float gapWidth = series.GetGapWidth() / 100f;
        ArrayList labels = new ArrayList();
        int divisions = 0;
        int count = categoryCount;
        // A fixed maximum on the category axis replaces the number of categories as the slot
        // count.
        if (categoryAxis.IsMaxFixed)
        {
            count = (int)categoryAxis.GetMaximum();
        }
        // When bars sit between tick marks, or the chart has bar series, each category owns a
        // whole slot. Otherwise points sit on the ticks, so n categories span n - 1 intervals. The
        // floor of 1 keeps a single category from dividing by zero.
        if (categoryAxis.IsBetweenCategories() || context.HasBarSeries())
        {
            divisions = count;
        }
        else
        {
            divisions = count - 1;
            if (divisions == 0)
            {
                divisions = 1;
            }
        }
        // Example: a width of 400 over 4 divisions gives 100 px per category.
        double categoryWidth = (double)bounds.Width / (double)divisions;
        float offset = 0f;
        // stackSeries is the ordered list of stacked column series in this group. The position of
        // this series in that list says which series lie below it.
        IList stackSeries = allSeries.GetSeriesByType(group, chartType);
        int stackIndex = allSeries.IndexOfSeries(series, group, new ChartType2[] { chartType });
        // A series that is not a stacked column in this group draws nothing and yields no labels.
        if (stackIndex == -1)
        {
            return new ArrayList();
        }
        int seriesIndex = series.GetIndex();
        ItemCollection7 points = series.GetPoints();
        // previous holds the [bar, isAbove] pair of the last bar that recorded one. DrawConnector
        // replaces it by reference.
        ArrayList previous = new ArrayList();
        for (int i = 0; i < points.Count; i++)
        {
            DataPoint2 point = points.GetItem(i);
            // Example: categoryWidth 100, 3 series, overlap 1.0 and gap 1.5 give a denominator of
            // 3 - 1 * 2 + 1.5 = 2.5, so the bar is 40 px wide. overlapWidth is then 40 and the gap
            // is 60, so every stack index gets an offset of 0 and left = 100 * i + 30.
            float barWidth = (float)categoryWidth / (groupSeriesCount - overlap * (groupSeriesCount - 1) + gapWidth);
            float overlapWidth = barWidth * overlap;
            float gap = barWidth * gapWidth;
            offset = stackIndex * (barWidth - overlapWidth);
            float left = (float)categoryWidth * i + gap / 2f + offset;
            // With categories on tick marks, the bar is shifted half a slot left so that it
            // centres on the tick.
            if (!categoryAxis.IsBetweenCategories() && !context.HasBarSeries())
            {
                left -= (float)(categoryWidth / 2d);
            }
            // A reversed category axis mirrors the bar inside the bounds. barWidth is subtracted
            // so that the mirrored left edge lands where the right edge would have been.
            if (categoryAxis.IsReversed())
            {
                left = bounds.X + bounds.Width - left - barWidth;
            }
            else
            {
                left = bounds.X + left;
            }
            ArrayList current = new ArrayList();
            double value = point.GetValue();
            double total = value;
            // Zero or positive values stack only on the positive values below them. Negative
            // values stack only on the non-positive values below them. The two directions
            // therefore grow away from zero independently. Example: below are 10 and -4, and this
            // value is 5, so total is 15. If this value is -3, total is -7.
            if (value >= 0d)
            {
                for (int j = 0; j < stackIndex; j++)
                {
                    // The point at the same category index in a lower series may be null, and a
                    // null point adds nothing to the total.
                    DataPoint2 below = ((ChartSeries3)stackSeries[j]).GetPoints().GetItem(i);
                    if (below != null)
                    {
                        double belowValue = below.GetValue();
                        if (belowValue > 0d)
                        {
                            total += belowValue;
                        }
                    }
                }
            }
            else
            {
                for (int j = 0; j < stackIndex; j++)
                {
                    DataPoint2 below = ((ChartSeries3)stackSeries[j]).GetPoints().GetItem(i);
                    if (below != null)
                    {
                        double belowValue = below.GetValue();
                        if (belowValue <= 0d)
                        {
                            total += belowValue;
                        }
                    }
                }
            }
            // height is this value's own segment in pixels. top is the distance from the zero line
            // to the far end of the stack up to and including this segment. Example: with a range
            // of 150 over 300 px, a value of 5 gives 10 px and a total of 15 gives 30 px.
            float height = (float)(Math.Abs(value) / (maximum - minimum) * bounds.Height);
            float top = (float)(Math.Abs(total) / (maximum - minimum) * bounds.Height);
            // A zero-height bar is not painted, but it can still produce a label record and a
            // connector entry.
            bool isZero = false;
            if (height == 0f)
            {
                isZero = true;
            }
            DataLabel3 label = series.GetDataLabel();
            // The label anchor starts at the bar's horizontal centre on the zero line and is moved
            // by top to the outer end of this stack segment.
            if (label != null && label.GetDisplayMode() != LabelMode2.None)
            {
                PointF anchor = new PointF(left + barWidth / 2f, zeroY);
                double plus = 0d;
                double minus = 0d;
                float plusHeight = 0f;
                float minusHeight = 0f;
                if (label != null)
                {
                    // Fixed uses the same amount on both sides, and Percentage takes that share of
                    // the value. Custom reads the per-point plus and minus lists and uses 0 when a
                    // list is shorter than the point index. Each amount is then scaled to pixels
                    // with the same factor as the bars.
                    switch (label.GetValueMode())
                    {
                        case ValueMode.Fixed:
                            plus = label.GetAmount();
                            minus = plus;
                            break;
                        case ValueMode.Percentage:
                            plus = label.GetAmount() * value / 100d;
                            minus = plus;
                            break;
                        case ValueMode.Custom:
                            plus = label.GetPlusValues().Count > i ? label.ToDouble(label.GetPlusValues()[i]) : 0d;
                            minus = label.GetMinusValues().Count > i ? label.ToDouble(label.GetMinusValues()[i]) : 0d;
                            break;
                    }
                    plusHeight = (float)plus / (float)(maximum - minimum) * bounds.Height;
                    minusHeight = (float)minus / (float)(maximum - minimum) * bounds.Height;
                    // When the axis is not reversed, non-negative values grow upward, which lowers
                    // the y value, and negative values grow downward. A reversed axis swaps these
                    // directions.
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
                label.SetBarPosition(anchor, plusHeight, minusHeight);
            }
            // top changes here from a distance into the y of the rectangle's upper edge. Example
            // with the axis not reversed: zeroY 200, total -7 gives top 14 px, and value -3 gives
            // height 6 px. The upper edge is then 200 + 14 - 6 = 208, so the bar spans 208 to 214.
            if (!valueAxis.IsReversed())
            {
                if (value < 0d)
                {
                    top = zeroY + top - height;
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
                top = zeroY + top - height;
            }
            // A visible border takes one pixel off the height before the +1 below. The rectangle
            // is therefore height + 1 tall without a border and height tall with one.
            if (point.GetBorder().IsVisible())
            {
                height--;
            }
            RectangleF bar = new RectangleF(left, top, barWidth, height + 1f);
            // The unclipped copy keeps the bar's true midpoint for the isAbove test after clipping
            // has moved the edges.
            RectangleF unclipped = new RectangleF(bar.X, bar.Y, bar.Width, bar.Height);
            // Vertical clipping to the bounds. The bottom check allows one pixel of slack before
            // it trims.
            if (bar.Y < bounds.Y)
            {
                bar.Height -= bounds.Y - bar.Y;
                bar.Y = (float)bounds.Y;
            }
            if (bar.Bottom > bounds.Bottom + 1)
            {
                bar.Height -= bar.Bottom - bounds.Bottom;
            }
            // Bars lying wholly outside the bounds horizontally are skipped. They yield no label
            // and leave current empty, so the connector waits for the next bar that is drawn.
            if (bar.Right >= bounds.X && bar.Left <= bounds.Right)
            {
                if (bar.X < bounds.X)
                {
                    bar.Width -= bounds.X - bar.X;
                    bar.X = (float)bounds.X;
                }
                else if (bar.Right > bounds.Right)
                {
                    bar.Width -= bar.Right - bounds.Right;
                }
                // A bar clipped to less than about a third of its width, or one with negative
                // height, is dropped as if it were off the plot.
                if (bar.Width + 1f >= (barWidth - 1f) / 3f && bar.Height >= 0f)
                {
                    if (!isZero)
                    {
                        // The fill colour comes from the series palette, indexed by the series
                        // index.
                        DrawLabelBox(canvas, point, bar, context.GetPalette(series.GetPaletteKind()).GetColor(seriesIndex), zeroY, valueAxis);
                    }
                    object[] item = new object[5];
                    bool isAbove;
                    // The bar counts as above when its unclipped midpoint lies above the zero
                    // line. A zero value counts as above unless the value axis is reversed.
                    if (unclipped.Y + unclipped.Height / 2f < zeroY)
                    {
                        isAbove = true;
                    }
                    else if (value != 0d)
                    {
                        isAbove = false;
                    }
                    else if (valueAxis.IsReversed())
                    {
                        isAbove = false;
                    }
                    else
                    {
                        isAbove = true;
                    }
                    item[0] = seriesIndex;
                    item[1] = i;
                    item[2] = bar;
                    item[3] = categoryAxis;
                    item[4] = isAbove;
                    // Empty points can still be painted, but only non-empty points get a label
                    // record.
                    if (!point.IsEmpty())
                    {
                        labels.Add((object)item);
                    }
                    // current is filled only when series lines are on. DrawConnector otherwise has
                    // nothing to join.
                    if (series.HasSeriesLines())
                    {
                        current.Add((object)bar);
                        current.Add((object)isAbove);
                    }
                }
            }
            // This call runs for every point so that previous moves forward even when current is
            // empty.
            DrawConnector(canvas, series, ref previous, current);
        }
        return labels;
    }

    /// <summary>
    /// Draws a series line from the previous bar to the current one when both pairs are filled and
    /// series lines are on. Each end is at the bar's top when it counts as above and at its bottom
    /// otherwise. previous is replaced only when current holds a bar, so a skipped category is
    /// bridged to the next bar that is drawn.
    /// </summary>
    private static void DrawConnector(Canvas canvas, ChartSeries3 series, ref ArrayList previous, ArrayList current)
    {
        if (previous.Count > 0 && current.Count > 0 && series.HasSeriesLines())
        {
            RectangleF previousBar = (RectangleF)previous[0];
            bool previousAbove = (bool)previous[1];
            RectangleF currentBar = (RectangleF)current[0];
            bool currentAbove = (bool)current[1];
            PointF start;
            PointF end;
            // Comparing x positions handles both axis directions. The line always runs from the
            // edge of the previous bar to the facing edge of the current bar.
            if (previousBar.X < currentBar.X)
            {
                if (previousAbove)
                {
                    start = new PointF(previousBar.Right, previousBar.Top);
                }
                else
                {
                    start = new PointF(previousBar.Right, previousBar.Bottom);
                }
                if (currentAbove)
                {
                    end = new PointF(currentBar.Left, currentBar.Top);
                }
                else
                {
                    end = new PointF(currentBar.Left, currentBar.Bottom);
                }
            }
            else
            {
                if (previousAbove)
                {
                    start = new PointF(previousBar.Left, previousBar.Top);
                }
                else
                {
                    start = new PointF(previousBar.Left, previousBar.Bottom);
                }
                if (currentAbove)
                {
                    end = new PointF(currentBar.Right, currentBar.Top);
                }
                else
                {
                    end = new PointF(currentBar.Right, currentBar.Bottom);
                }
            }
            ShapeDrawing2.FillLine(canvas, start, end, series.GetSeriesLinesStyle());
        }
        if (current.Count > 0)
        {
            previous = current;
        }
    }

    /// <summary>
    /// The date-axis form of LayoutColumns. Each bar is placed by how many base date units its
    /// category lies from the axis minimum, not by its index. It loops over the category values
    /// rather than the series points, and returns records in the same object[5] shape.
    /// </summary>
    private static ArrayList LayoutStackedBars(Canvas canvas, ChartSeries3 series, Rectangle bounds)
    {
        ChartContext context = series.GetContext();
        AxisGroup group = series.GetAxisGroup();
        ChartType2 chartType = ChartType2.ColumnStacked;
        SeriesCollection3 allSeries = context.GetSeries();
        Axis2 categoryAxis;
        Axis2 valueAxis;
        int groupSeriesCount;
        ArrayList categories;
        float overlap = series.GetOverlap() / 100f;
        float gapWidth = series.GetGapWidth() / 100f;
        if (group == AxisGroup.Primary)
        {
            categoryAxis = context.GetCategoryAxis();
            valueAxis = context.GetValueAxis();
            groupSeriesCount = allSeries.CountSeries(AxisGroup.Primary, chartType);
            // Category values are gathered into a list whose entries are parsed later as integer
            // date serials. Any entry whose text is not an integer makes int.Parse throw.
            categories = AxisScaleHelper.CollectLabelExtents((IList)context.GetSeries().GetCategoryData(), series.GetContext().IsDate1904());
        }
        else
        {
            categoryAxis = context.GetSecondCategoryAxis();
            valueAxis = context.GetSecondValueAxis();
            groupSeriesCount = allSeries.CountSeries(AxisGroup.Secondary, chartType);
            categories = AxisScaleHelper.CollectLabelExtents((IList)context.GetSeries().GetSecondCategoryData(), series.GetContext().IsDate1904());
        }
        // Unlike LayoutColumns, the zero line here uses the raw axis limits with no log
        // conversion.
        float zeroY = 0f;
        if (!valueAxis.IsReversed())
        {
            zeroY = bounds.Y + (float)valueAxis.GetMaximum() / (float)(valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height;
        }
        else
        {
            zeroY = bounds.Bottom - (float)valueAxis.GetMaximum() / (float)(valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height;
        }
        ArrayList labels = new ArrayList();
        int categoryCount = categories.Count;
        DateUnit baseUnit = categoryAxis.GetBaseUnit();
        // The category axis limits are truncated to whole date serials before the date differences
        // are taken.
        int minimum = (int)categoryAxis.GetMinimum();
        int maximum = (int)categoryAxis.GetMaximum();
        int divisions = 0;
        if (categoryAxis.IsBetweenCategories() || context.HasBarSeries())
        {
            // The slot count is the number of base units between the axis limits, plus one when
            // bars sit between tick marks. If DateDifference gives 10, there are 11 slots in that
            // case and 10 otherwise, with a floor of 1.
            divisions = AxisPainter.DateDifference(baseUnit, maximum, minimum, series.GetContext().IsDate1904()) + 1;
        }
        else
        {
            divisions = AxisPainter.DateDifference(baseUnit, maximum, minimum, series.GetContext().IsDate1904());
            if (divisions == 0)
            {
                divisions = 1;
            }
        }
        double unitWidth = (double)bounds.Width / (double)divisions;
        ArrayList previous = new ArrayList();
        for (int i = 0; i < categoryCount; i++)
        {
            DataPoint2 point = series.GetPoints().GetItem(i);
            // This uses the same width formula as LayoutColumns, applied to one date unit instead
            // of one category.
            float barWidth = (float)(unitWidth / (groupSeriesCount - overlap * (groupSeriesCount - 1) + gapWidth));
            float overlapWidth = barWidth * overlap;
            float gap = barWidth * gapWidth;
            int period = int.Parse(categories[i].ToString());
            // The category date is moved to the start of its base-unit period, then measured in
            // units from the axis minimum. That count times unitWidth gives the slot offset.
            period = AxisPainter.GetPeriodStart(baseUnit, period, series.GetContext().IsDate1904());
            int position = AxisPainter.DateDifference(baseUnit, period, minimum, series.GetContext().IsDate1904());
            float offset = (float)(unitWidth * position);
            if (!categoryAxis.IsBetweenCategories() && !context.HasBarSeries())
            {
                offset -= (float)(unitWidth / 2d);
            }
            float left = 0f;
            if (categoryAxis.IsReversed())
            {
                // The reversed branch mirrors the slot start, the half gap and the bar width
                // inside the bounds. Both branches add a one-pixel inset.
                left = bounds.X + bounds.Width - offset - gap / 2f - barWidth - 1f;
            }
            else
            {
                left = bounds.X + offset + gap / 2f + 1f;
            }
            // The stack lookup does not depend on i. A series missing from the stack therefore
            // returns on the first pass with an empty list.
            IList stackSeries = allSeries.GetSeriesByType(group, chartType);
            int stackIndex = allSeries.IndexOfSeries(series, group, chartType);
            if (stackIndex == -1)
            {
                return labels;
            }
            int seriesIndex = series.GetIndex();
            // The stack offset is applied in the direction of the category axis, so a reversed
            // axis moves later series left.
            if (categoryAxis.IsReversed())
            {
                left -= stackIndex * (barWidth - overlapWidth);
            }
            else
            {
                left += stackIndex * (barWidth - overlapWidth);
            }
            ArrayList current = new ArrayList();
            // A null point draws nothing, but DrawConnector is still called with an empty current
            // so previous is kept.
            if (point != null)
            {
                double value = point.GetValue();
                double total = value;
                if (value >= 0d)
                {
                    for (int j = 0; j < stackIndex; j++)
                    {
                        DataPoint2 below = ((ChartSeries3)stackSeries[j]).GetPoints().GetItem(i);
                        if (below != null)
                        {
                            double belowValue = below.GetValue();
                            if (belowValue > 0d)
                            {
                                total += belowValue;
                            }
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < stackIndex; j++)
                    {
                        DataPoint2 below = ((ChartSeries3)stackSeries[j]).GetPoints().GetItem(i);
                        if (below != null)
                        {
                            double belowValue = below.GetValue();
                            if (belowValue <= 0d)
                            {
                                total += belowValue;
                            }
                        }
                    }
                }
                float height = (float)(Math.Abs(value) / (valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height);
                float top = (float)(Math.Abs(total) / (valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height);
                bool isZero = false;
                if (height == 0f)
                {
                    isZero = true;
                }
                DataLabel3 label = series.GetDataLabel();
                if (label != null && label.GetDisplayMode() != LabelMode2.None)
                {
                    PointF anchor = new PointF(left + barWidth / 2f, zeroY);
                    double plus = 0d;
                    double minus = 0d;
                    float plusHeight = 0f;
                    float minusHeight = 0f;
                    if (label != null)
                    {
                        switch (label.GetValueMode())
                        {
                            case ValueMode.Fixed:
                                plus = label.GetAmount();
                                minus = plus;
                                break;
                            case ValueMode.Percentage:
                                plus = label.GetAmount() * value / 100d;
                                minus = plus;
                                break;
                            case ValueMode.Custom:
                                plus = label.GetPlusValues().Count > i ? label.ToDouble(label.GetPlusValues()[i]) : 0d;
                                minus = label.GetMinusValues().Count > i ? label.ToDouble(label.GetMinusValues()[i]) : 0d;
                                break;
                        }
                        plusHeight = (float)plus / (float)(valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height;
                        minusHeight = (float)minus / (float)(valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height;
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
                    label.SetBarPosition(anchor, plusHeight, minusHeight);
                }
                if (!valueAxis.IsReversed())
                {
                    if (value < 0d)
                    {
                        top = zeroY + top - height;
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
                    top = zeroY + top - height;
                }
                if (point.GetBorder().IsVisible())
                {
                    height--;
                }
                RectangleF bar = new RectangleF(left, top, barWidth, height + 1f);
                RectangleF unclipped = new RectangleF(bar.X, bar.Y, bar.Width, bar.Height);
                if (bar.Y < bounds.Y)
                {
                    bar.Height -= bounds.Y - bar.Y;
                    bar.Y = (float)bounds.Y;
                }
                if (bar.Bottom > bounds.Bottom + 1)
                {
                    bar.Height -= bar.Bottom - bounds.Bottom;
                }
                if (bar.Right >= bounds.X && bar.Left <= bounds.Right)
                {
                    if (bar.X < bounds.X)
                    {
                        bar.Width -= bounds.X - bar.X;
                        bar.X = (float)bounds.X;
                    }
                    else if (bar.Right > bounds.Right)
                    {
                        bar.Width -= bar.Right - bounds.Right;
                    }
                    // Only the width condition is checked here before the bar is painted and
                    // recorded.
                    if (bar.Width + 1f >= (barWidth - 1f) / 3f)
                    {
                        if (!isZero)
                        {
                            DrawLabelBox(canvas, point, bar, context.GetPalette(series.GetPaletteKind()).GetColor(seriesIndex), zeroY, valueAxis);
                        }
                        object[] item = new object[5];
                        bool isAbove;
                        if (unclipped.Y + unclipped.Height / 2f < zeroY)
                        {
                            isAbove = true;
                        }
                        else if (value != 0d)
                        {
                            isAbove = false;
                        }
                        else if (valueAxis.IsReversed())
                        {
                            isAbove = false;
                        }
                        else
                        {
                            isAbove = true;
                        }
                        item[0] = seriesIndex;
                        item[1] = i;
                        item[2] = bar;
                        item[3] = categoryAxis;
                        item[4] = isAbove;
                        if (!point.IsEmpty())
                        {
                            labels.Add((object)item);
                        }
                        if (series.HasSeriesLines())
                        {
                            current.Add((object)bar);
                            current.Add((object)isAbove);
                        }
                    }
                }
            }
            DrawConnector(canvas, series, ref previous, current);
        }
        return labels;
    }

    /// <summary>
    /// Places each point of this stacked line series, draws its line, drop lines and markers, and
    /// returns object[4] records of series index, category index, point and category axis for
    /// labelled points. Positions of the other stacked line series in the group are also worked out
    /// when high-low lines or up/down bars need them. baseLine is the y where drop lines end.
    /// </summary>
    internal static ArrayList LayoutLines(Canvas canvas, ChartSeries3 series, Rectangle bounds, float baseLine, int categoryCount)
    {
        ArrayList labels = new ArrayList();
        ChartContext context = series.GetContext();
        ChartType2[] chartTypes = new ChartType2[2];
        // Both plain and marker variants of stacked lines share one stack.
        chartTypes[0] = ChartType2.LineStacked;
        chartTypes[1] = ChartType2.LineStackedWithMarkers;
        AxisGroup group = series.GetAxisGroup();
        Axis2 categoryAxis;
        Axis2 valueAxis;
        if (group == AxisGroup.Primary)
        {
            categoryAxis = context.GetCategoryAxis();
            valueAxis = context.GetValueAxis();
        }
        else
        {
            categoryAxis = context.GetSecondCategoryAxis();
            valueAxis = context.GetSecondValueAxis();
        }
        // A date category axis moves the work to LayoutBarSeries, passing baseLine on.
        if (categoryAxis.GetAxisKind() == AxisKind3.Date)
        {
            return LayoutBarSeries(canvas, series, bounds, baseLine);
        }
        float zeroY = 0f;
        if (!valueAxis.IsReversed())
        {
            zeroY = bounds.Y + (float)valueAxis.GetMaximum() / (float)(valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height;
        }
        else
        {
            zeroY = bounds.Bottom - (float)valueAxis.GetMaximum() / (float)(valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height;
        }
        SeriesCollection3 allSeries = context.GetSeries();
        int seriesCount = allSeries.Count;
        float gapWidth = series.GetGapWidth() / 100f;
        double minimum = valueAxis.GetMinimum();
        double maximum = valueAxis.GetMaximum();
        bool hasDropLines = series.HasDropLines();
        BrushStyle2 dropLinesStyle = series.GetDropLinesStyle();
        BrushStyle2 highLowLinesStyle = series.GetHighLowLinesStyle();
        CellFormat3 upBarsFormat = series.GetUpBarsFormat();
        CellFormat3 downBarsFormat = series.GetDownBarsFormat();
        int divisions = 0;
        int count = categoryCount;
        if (categoryAxis.IsMaxFixed)
        {
            count = (int)categoryAxis.GetMaximum();
        }
        // The slot count follows the same between-categories rule as LayoutColumns.
        if (categoryAxis.IsBetweenCategories() || context.HasBarSeries())
        {
            divisions = count;
        }
        else
        {
            divisions = count - 1;
            if (divisions == 0)
            {
                divisions = 1;
            }
        }
        double categoryWidth = (double)bounds.Width / (double)divisions;
        // allPositions gets one list of points per series processed, in stack order. ownPositions
        // holds only this series' points and is used for the markers.
        ArrayList allPositions = new ArrayList();
        ArrayList ownPositions = new ArrayList();
        IList stackSeries = allSeries.GetSeriesByTypes(group, chartTypes);
        for (int i = 0; i < stackSeries.Count; i++)
        {
            ChartSeries3 other = (ChartSeries3)stackSeries[i];
            // When the chart shows only its own series, every other series is left out of this
            // pass.
            if (!context.ShowsOwnSeriesOnly() || other.Equals((object)series))
            {
                // Other series are needed only for high-low lines or up/down bars. Otherwise only
                // this series is placed.
                if (series.HasUpDownBars() || series.HasHighLowLines() || other.Equals((object)series))
                {
                    int stackIndex = allSeries.IndexOfSeries(other, group, chartTypes);
                    int otherIndex = other.GetIndex();
                    ArrayList positions = new ArrayList();
                    IntList indices = new IntList();
                    ItemCollection7 points = other.GetPoints();
                    for (int j = 0; j < categoryCount; j++)
                    {
                        DataPoint2 point = points.GetItem(j);
                        if (point != null)
                        {
                            // x starts one pixel into the category slot. Between categories it
                            // moves to the middle of the slot, and a reversed axis mirrors it
                            // inside the bounds.
                            double x = (float)categoryWidth * j + 1f;
                            if (categoryAxis.IsBetweenCategories() || context.HasBarSeries())
                            {
                                x += (float)(categoryWidth / 2d);
                            }
                            if (categoryAxis.IsReversed())
                            {
                                x = bounds.X + bounds.Width - x;
                            }
                            else
                            {
                                x = bounds.X + x;
                            }
                            double value = point.GetValue();
                            double total = value;
                            // Both branches add every lower value whatever its sign, so a line
                            // stacks on the net sum. Example: with 10 and -4 below and a value of
                            // 5, the total is 11.
                            if (value >= 0d)
                            {
                                for (int k = 0; k < stackIndex; k++)
                                {
                                    DataPoint2 below = ((ChartSeries3)stackSeries[k]).GetPoints().GetItem(j);
                                    if (below != null)
                                    {
                                        double belowValue = below.GetValue();
                                        total += belowValue;
                                    }
                                }
                            }
                            else
                            {
                                for (int k = 0; k < stackIndex; k++)
                                {
                                    DataPoint2 below = ((ChartSeries3)stackSeries[k]).GetPoints().GetItem(j);
                                    if (below != null)
                                    {
                                        double belowValue = below.GetValue();
                                        total += belowValue;
                                    }
                                }
                            }
                            // offsetY is the pixel distance of the running total from the zero
                            // line. The sign of the total, not of the point's own value, picks the
                            // direction.
                            float offsetY = (float)(Math.Abs(total) / (valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height);
                            DataLabel3 label = series.GetDataLabel();
                            if (label != null && label.GetDisplayMode() != LabelMode2.None)
                            {
                                PointF anchor = new PointF((float)x, zeroY);
                                double plus = 0d;
                                double minus = 0d;
                                float plusHeight = 0f;
                                float minusHeight = 0f;
                                // Error amounts are worked out only for non-empty points, and the
                                // anchor is stored only when the point belongs to this series.
                                if (label != null && !point.IsEmpty())
                                {
                                    switch (label.GetValueMode())
                                    {
                                        case ValueMode.Fixed:
                                            plus = label.GetAmount();
                                            minus = plus;
                                            break;
                                        case ValueMode.Percentage:
                                            plus = label.GetAmount() * value / 100d;
                                            minus = plus;
                                            break;
                                        case ValueMode.Custom:
                                            plus = label.GetPlusValues().Count > j ? label.ToDouble(label.GetPlusValues()[j]) : 0d;
                                            minus = label.GetMinusValues().Count > j ? label.ToDouble(label.GetMinusValues()[j]) : 0d;
                                            break;
                                    }
                                    plusHeight = (float)plus / (float)(valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height;
                                    minusHeight = (float)minus / (float)(valueAxis.GetMaximum() - valueAxis.GetMinimum()) * bounds.Height;
                                    if (!valueAxis.IsReversed())
                                    {
                                        if (total < 0d)
                                        {
                                            anchor.Y += offsetY;
                                        }
                                        else
                                        {
                                            anchor.Y -= offsetY;
                                        }
                                    }
                                    else if (total < 0d)
                                    {
                                        anchor.Y -= offsetY;
                                    }
                                    else
                                    {
                                        anchor.Y += offsetY;
                                    }
                                }
                                if (other.Equals((object)series) && !point.IsEmpty())
                                {
                                    label.SetBarPosition(anchor, plusHeight, minusHeight);
                                }
                            }
                            // offsetY changes from a distance into the y coordinate of the point.
                            if (!valueAxis.IsReversed())
                            {
                                if (total < 0d)
                                {
                                    offsetY = zeroY + offsetY;
                                }
                                else
                                {
                                    offsetY = zeroY - offsetY;
                                }
                            }
                            else if (total < 0d)
                            {
                                offsetY = zeroY - offsetY;
                            }
                            else
                            {
                                offsetY = zeroY + offsetY;
                            }
                            PointF position = new PointF((float)x, offsetY);
                            positions.Add((object)position);
                            indices.Add(j);
                            if (other.Equals((object)series))
                            {
                                // A drop line runs straight down or up from the point to baseLine
                                // at the same x.
                                if (hasDropLines)
                                {
                                    ShapeDrawing2.FillRegion(canvas, (float)x, offsetY, (float)x, baseLine, dropLinesStyle);
                                }
                                ownPositions.Add((object)position);
                                // A label record is added only for non-empty points that
                                // IsValueInRange accepts against the value axis limits.
                                if (!point.IsEmpty() && IsValueInRange(point, maximum, minimum))
                                {
                                    object[] item = new object[4];
                                    item[0] = otherIndex;
                                    item[1] = j;
                                    item[2] = position;
                                    item[3] = categoryAxis;
                                    labels.Add((object)item);
                                }
                            }
                        }
                        else
                        {
                            // Null placeholders keep every position list indexed by category, so
                            // positions[j] always refers to category j.
                            positions.Add((object)null);
                            indices.Add(j);
                            if (other.Equals((object)series))
                            {
                                ownPositions.Add((object)null);
                            }
                        }
                    }
                    if (other.Equals((object)series))
                    {
                        // The pen is built from the series line format and disposed once this
                        // series' line has been drawn. The category indices travel with the
                        // positions.
                        OutlinePen pen = ShapeDrawing2.CreatePen(other.GetLineFormat());
                        DrawSeriesLines(canvas, other, (IList)positions, indices, pen, bounds);
                        pen.Dispose();
                    }
                    allPositions.Add((object)positions);
                }
            }
        }
        // The second pass runs once per category. It tracks the largest and smallest y among the
        // stacked points for high-low lines, and the first and last series' y for up/down bars.
        for (int j = 0; j < categoryCount; j++)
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
            for (int k = 0; k < allPositions.Count; k++)
            {
                ArrayList positions = (ArrayList)allPositions[k];
                DataPoint2 point = ((ChartSeries3)stackSeries[k]).GetPoints().GetItem(j);
                // A null point is allowed through. An existing point takes part only when it is
                // neither blank nor hidden.
                if (point == null || !point.IsBlank() && !point.IsHidden())
                {
                    if (positions.Count > j && positions[j] != null)
                    {
                        PointF position = (PointF)positions[j];
                        lineX = position.X;
                        // The first position sets maxY, and the second puts the pair in order.
                        // After that each further position only widens the span. These are pixel y
                        // values, so maxY is the lowest on screen.
                        if (!hasMax)
                        {
                            maxY = position.Y;
                            hasMax = true;
                        }
                        else if (!hasMin)
                        {
                            if (maxY < position.Y)
                            {
                                minY = maxY;
                                maxY = position.Y;
                                hasMin = true;
                            }
                            else
                            {
                                minY = position.Y;
                                hasMin = true;
                            }
                        }
                        else
                        {
                            if (maxY < position.Y)
                            {
                                maxY = position.Y;
                            }
                            if (minY > position.Y)
                            {
                                minY = position.Y;
                            }
                        }
                        // firstY comes from the first list and lastY from the last. With a single
                        // list the else-if leaves hasLast false, so up/down bars need at least two
                        // series.
                        if (k == 0)
                        {
                            firstY = position.Y;
                            hasFirst = true;
                        }
                        else if (k == allPositions.Count - 1)
                        {
                            lastY = position.Y;
                            hasLast = true;
                        }
                    }
                }
            }
            // The non-short-circuit & evaluates every flag. FitLabelWithinBounds may adjust the
            // coordinates by reference, and the line is drawn only when it returns true.
            if (series.HasHighLowLines() & hasMax & hasMin && FitLabelWithinBounds(valueAxis.GetOrientation(), bounds, ref lineX, ref maxY, ref lineX, ref minY))
            {
                ShapeDrawing2.FillRegion(canvas, lineX, maxY, lineX, minY, highLowLinesStyle);
            }
            if (series.HasUpDownBars() && hasFirst & hasLast)
            {
                // Example: categoryWidth 100 and a gap of 1.5 give an up/down bar 40 px wide,
                // centred on the point's x.
                int barWidth = (int)(categoryWidth / (1f + gapWidth));
                RectangleF bar = default(RectangleF);
                // When the first series point is at or above the last one on screen, the bar uses
                // downBarsFormat. Otherwise it uses upBarsFormat. The rectangle always spans from
                // the higher y to the lower one.
                if (firstY <= lastY)
                {
                    bar.Width = (float)barWidth;
                    bar.Height = lastY - firstY;
                    bar.X = lineX - bar.Width / 2f;
                    bar.Y = firstY;
                    PaintLabelBackground(canvas, downBarsFormat, bar);
                }
                else
                {
                    bar.Width = (float)barWidth;
                    bar.Height = firstY - lastY;
                    bar.X = lineX - bar.Width / 2f;
                    bar.Y = lastY;
                    PaintLabelBackground(canvas, upBarsFormat, bar);
                }
            }
        }
        // Markers are drawn after lines, drop lines and bars, so they are painted over them.
        DrawSeriesMarkers(canvas, series, (IList)ownPositions, bounds);
        return labels;
    }
}
