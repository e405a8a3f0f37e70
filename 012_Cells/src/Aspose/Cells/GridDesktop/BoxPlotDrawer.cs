/*
 * Draws box-and-whisker charts on a canvas and lays out and paints their data labels. DrawBoxPlot
 * draws one box for a whole series, and DrawGroupedBoxPlots draws one box per category group of a
 * series. Both take the non-empty node values and compute quartiles, median, mean, 1.5-IQR fences
 * and whiskers, then draw the box, caps, stems and median line and collect label entries. Each
 * entry is sized first by MeasureLabel, which also stores the padded label size on the label.
 * DrawLabels later paints the entries through DrawLabel, which centers on that stored size, so
 * measuring must come before drawing. Both draw methods also append up to four statistic nodes to
 * the series.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace Aspose.Cells.GridDesktop
{
    /// <summary>
    /// Holds only static helpers and has no fields, so all state lives in the series, area, labels
    /// and canvas passed in.
    /// </summary>
    internal struct BoxPlotDrawer
    {
        /// <summary>
        /// Counts how often each category on the primary category axis occurs. values receives the
        /// distinct categories in first-seen order, and counts holds the matching totals at the
        /// same index. For categories A, B, A the result is values {A, B} and counts {2, 1}.
        /// Equality is the Equals comparison used by ArrayList.IndexOf.
        /// </summary>
        internal static void BuildValueFrequencies(Series series, out ArrayList values, out ArrayList counts)
        {
            // The category list is cloned, so counting never touches the axis's own list. The
            // primary category axis is read whatever the series' axis group is.
            ArrayList categories = (ArrayList) series.GetChartArea().GetCategoryAxis().Categories.Clone();
            values = new ArrayList();
            counts = new ArrayList();
            foreach (object category in categories)
            {
                // A non-negative index means the category was already seen. Its boxed count is
                // unboxed, incremented and written back, because ArrayList stores the ints boxed.
                int index = values.IndexOf(category);
                if (index >= 0)
                {
                    int count = (int) counts[index];
                    count++;
                    counts[index] = count;
                    continue;
                }
                // First occurrence: append with a count of one, which keeps values and counts in
                // step index by index.
                values.Add(category);
                counts.Add(1);
            }
        }

        /// <summary>
        /// Makes the same tally as BuildValueFrequencies, but skips a category occurrence when the
        /// shape node at the same position has an Empty secondary unit. Categories and nodes are
        /// paired by index, so the node list needs at least as many entries as there are
        /// categories. A category whose nodes are all empty never appears in values. If a
        /// category's first node is empty but a later one is not, the category is added at that
        /// later position.
        /// </summary>
        internal static void BuildGroupedFrequencies(Series series, out ArrayList values, out ArrayList counts)
        {
            ArrayList categories = (ArrayList) series.GetChartArea().GetCategoryAxis().Categories.Clone();
            values = new ArrayList();
            counts = new ArrayList();
            IList nodes = series.GetShapeNodes().ToList();
            int nodeIndex = 0;
            foreach (object category in categories)
            {
                int index = values.IndexOf(category);
                // nodeIndex advances once per category whether or not the category is counted,
                // which keeps the category-to-node pairing aligned.
                bool isEmpty = ((ShapeNode3) nodes[nodeIndex]).GetSecondaryUnit() == DataType.Empty;
                if (index >= 0)
                {
                    if (!isEmpty)
                    {
                        int count = (int) counts[index];
                        count++;
                        counts[index] = count;
                    }
                }
                else if (!isEmpty)
                {
                    values.Add(category);
                    counts.Add(1);
                }
                nodeIndex++;
            }
        }

        /// <summary>
        /// Draws a single box-and-whisker for all non-empty nodes of series and returns label
        /// entries. Each entry is an object[] of series, node, label bounds, axis and null, which
        /// DrawLabels later unpacks. Returns an empty list when the series has no data points, has
        /// only empty nodes, or is not found among the series of its chart type and axis group.
        /// </summary>
        internal static ArrayList DrawBoxPlot(Canvas canvas, IList seriesList, Series series, Rectangle bounds, float baseY, double originValue, int index)
        {
            AxisGroup axisGroup = series.GetAxisGroup();
            ChartType2 chartType = series.GetChartType();
            ChartArea area = series.GetChartArea();
            SeriesCollection allSeries = area.GetSeriesCollection();
            ArrayList labels = new ArrayList();
            // With no data points nothing is drawn and no statistic nodes are added.
            if (series.GetDataPoints().Count == 0)
            {
                return labels;
            }
            ValueAxis labelAxis;
            ValueAxis valueAxis;
            int seriesOfType;
            // The axis group decides which category and value axes are used and which same-type
            // series are counted for slot sizing. labelAxis is passed to MeasureLabel and stored
            // in every label entry.
            if (axisGroup == AxisGroup.Primary)
            {
                labelAxis = area.GetCategoryAxis();
                valueAxis = area.GetValueAxis();
                seriesOfType = allSeries.CountSeriesOfType(AxisGroup.Primary, chartType);
            }
            else
            {
                labelAxis = area.GetSecondaryCategoryAxis();
                valueAxis = area.GetSecondaryValueAxis();
                seriesOfType = allSeries.CountSeriesOfType(AxisGroup.Secondary, chartType);
            }
            double sum = 0.0;
            // Empty nodes are skipped. Each remaining node's GetOpacity supplies its numeric
            // value, and sum feeds the mean.
            IList nodes = series.GetShapeNodes().ToList();
            ArrayList sortedValues = new ArrayList(nodes.Count);
            for (int i = 0; i < nodes.Count; i++)
            {
                ShapeNode3 current = (ShapeNode3) nodes[i];
                if (current.GetSecondaryUnit() != DataType.Empty)
                {
                    double value = current.GetOpacity();
                    sortedValues.Add(value);
                    sum += value;
                }
            }
            // Ascending order is needed by the quartile positions, the contiguous inner-value copy
            // and the whisker choice below.
            sortedValues.Sort();
            double[] values = new double[sortedValues.Count];
            for (int i = 0; i < sortedValues.Count; i++)
            {
                values[i] = Convert.ToDouble(sortedValues[i]);
            }
            // Every node was empty. Without this return the mean would divide by zero and
            // values[0] would be out of range.
            if (values.Length == 0)
            {
                return labels;
            }
            double mean = sum / values.Length;
            double lowerQuartile;
            double median;
            double upperQuartile;
            // Exclusive direction uses the zero-based position (n + 1) * p - 1, and the other mode
            // uses (n - 1) * p. For n = 5 the exclusive positions are 0.5, 2 and 3.5, and the
            // other mode gives 1, 2 and 3. Interpolate reads the sorted values at these fractional
            // positions.
            if (series.GetRenderSettings().GetDirection() == DirectionKind.Exclusive)
            {
                // With one or two values the exclusive lower-quartile position would be negative
                // (n = 2 gives -0.25). So the extremes are used as the quartiles and their
                // midpoint as the median. The length check is already guaranteed by the earlier
                // return.
                if (values.Length != 0 && values.Length < 3)
                {
                    lowerQuartile = values[0];
                    upperQuartile = values[values.Length - 1];
                    median = (lowerQuartile + upperQuartile) / 2.0;
                }
                else
                {
                    lowerQuartile = StatisticalDistributions.Interpolate(values, (values.Length + 1) * 0.25 - 1.0);
                    median = StatisticalDistributions.Interpolate(values, (values.Length + 1) * 0.5 - 1.0);
                    upperQuartile = StatisticalDistributions.Interpolate(values, (values.Length + 1) * 0.75 - 1.0);
                }
            }
            else
            {
                lowerQuartile = StatisticalDistributions.Interpolate(values, (values.Length - 1) * 0.25);
                median = StatisticalDistributions.Interpolate(values, (values.Length - 1) * 0.5);
                upperQuartile = StatisticalDistributions.Interpolate(values, (values.Length - 1) * 0.75);
            }
            // These are fences at 1.5 times the interquartile range. Q1 = 2 and Q3 = 4 give a
            // spread of 2 and fences of -1 and 7. Values strictly between the fences are inner;
            // values on or beyond a fence count as outliers.
            double spread = upperQuartile - lowerQuartile;
            double upperFence = upperQuartile + 1.5 * spread;
            double lowerFence = lowerQuartile - 1.5 * spread;
            // This first pass only counts inner values, to size innerValues.
            int innerCount = 0;
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] > lowerFence && values[i] < upperFence)
                {
                    innerCount++;
                }
            }
            double[] innerValues = new double[innerCount];
            // Because values is sorted, the inner values form one contiguous run. The first inner
            // index found starts a copy of innerCount consecutive elements, and the loop then
            // stops.
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] > lowerFence && values[i] < upperFence)
                {
                    int source = i;
                    for (int k = 0; k < innerCount; k++)
                    {
                        innerValues[k] = values[source];
                        source++;
                    }
                    break;
                }
            }
            double lowerWhisker;
            double upperWhisker;
            // innerValues is empty when no value lies strictly inside the fences. For example, if
            // all values are equal the spread is zero, both fences equal that value, and the
            // strict comparisons reject it. The whiskers then fall back to the minimum and
            // maximum.
            if (innerValues.Length == 0)
            {
                lowerWhisker = values[0];
                upperWhisker = values[values.Length - 1];
            }
            else
            {
                lowerWhisker = innerValues[0];
                upperWhisker = innerValues[innerValues.Length - 1];
            }
            // This is the position of the series among same-type series on its axis group, and it
            // selects the horizontal slot. If the series is not found, the method returns before
            // anything is drawn.
            int seriesIndex = allSeries.IndexOfSeries(series, axisGroup, new ChartType2[] { chartType });
            if (seriesIndex == -1)
            {
                return labels;
            }
            // Overlap and gap width are stored as percentages, so 50 becomes 0.5.
            float overlap = series.GetOverlap() / 100f;
            float gapWidth = series.GetGapWidth() / 100f;
            // The style index selects the element spec later used to style the statistic points.
            int styleIndex = series.GetStyleIndex();
            // valueRange is the divisor in every y position, so the axis maximum and minimum must
            // differ.
            double valueRange = valueAxis.GetMaximum() - valueAxis.GetMinimum();
            float lowerWhiskerY;
            float lowerQuartileY;
            float medianY;
            float upperQuartileY;
            float upperWhiskerY;
            float meanY;
            // When the axis range excludes zero, y is measured down from the axis maximum, with
            // baseY as the maximum's row. For example, min 20, max 40, height 200 and value 30
            // give baseY + 100. Otherwise y is measured from zero, with baseY as the zero row:
            // range 10, height 200 and value 5 give baseY - 100.
            if (valueAxis.GetMaximum() < 0.0 || valueAxis.GetMinimum() > 0.0)
            {
                lowerWhiskerY = baseY + (float) ((valueAxis.GetMaximum() - lowerWhisker) / valueRange * bounds.Height);
                lowerQuartileY = baseY + (float) ((valueAxis.GetMaximum() - lowerQuartile) / valueRange * bounds.Height);
                medianY = baseY + (float) ((valueAxis.GetMaximum() - median) / valueRange * bounds.Height);
                upperQuartileY = baseY + (float) ((valueAxis.GetMaximum() - upperQuartile) / valueRange * bounds.Height);
                upperWhiskerY = baseY + (float) ((valueAxis.GetMaximum() - upperWhisker) / valueRange * bounds.Height);
                meanY = baseY + (float) ((valueAxis.GetMaximum() - mean) / valueRange * bounds.Height);
            }
            else
            {
                lowerWhiskerY = baseY - (float) (lowerWhisker / valueRange * bounds.Height);
                lowerQuartileY = baseY - (float) (lowerQuartile / valueRange * bounds.Height);
                medianY = baseY - (float) (median / valueRange * bounds.Height);
                upperQuartileY = baseY - (float) (upperQuartile / valueRange * bounds.Height);
                upperWhiskerY = baseY - (float) (upperWhisker / valueRange * bounds.Height);
                meanY = baseY - (float) (mean / valueRange * bounds.Height);
            }
            // The slot narrows as same-type series are added, widens with overlap, and is then
            // divided by 1 + gap. Width 300, two series, overlap 0 and gap 150 give 300 / 2 / 2.5
            // = 60. With several series, 10 percent spacing (6 here) is then subtracted, leaving
            // 54.
            float boxWidth = bounds.Width / (seriesOfType - overlap * (seriesOfType - 1)) / (1f + gapWidth);
            float spacing = 0f;
            if (seriesOfType > 1)
            {
                spacing = boxWidth * 0.1f;
            }
            boxWidth -= spacing;
            // Earlier series in seriesList whose first data point has non-null text do not take a
            // slot, so this box moves left one slot for each of them. seriesList must hold at
            // least seriesIndex entries, each with at least one data point.
            int labeledBefore = 0;
            for (int i = 0; i < seriesIndex; i++)
            {
                if (((Series) seriesList[i]).GetDataPoints()[0].GetText() != null)
                {
                    labeledBefore++;
                }
            }
            // Centers the row of boxes in the bounds and steps by box width plus spacing. With the
            // numbers above, (300 - 108 + 6) / 2 = 99, so slot 0 starts at 99 and slot 1 at 159,
            // before bounds.X is added.
            float boxLeft = (bounds.Width - boxWidth * seriesOfType + spacing) / 2f + (boxWidth + spacing) * (seriesIndex - labeledBefore);
            boxLeft += bounds.X;
            // The first node supplies the border pen, and its frame collects the bounds of the box
            // and of outlying markers.
            ShapeNode3 firstNode = series.GetShapeNodes().GetNode(0);
            float centerX = boxLeft + boxWidth / 2f;
            // Whisker caps span 30 percent of the box width, centered on the stem.
            float capWidth = boxWidth * 0.3f;
            RenderSettings settings = series.GetRenderSettings();
            OutlinePen pen = new OutlinePen(new PenFactory().CreatePen(firstNode.GetTextFrame().GetBorder()));
            // The height lowerQuartileY - upperQuartileY is positive when the axis range and
            // bounds height are positive, because both mappings give smaller y to larger values.
            RectangleF box = new RectangleF(boxLeft, upperQuartileY, boxWidth, lowerQuartileY - upperQuartileY);
            firstNode.GetFrame().AddBounds(box);
            canvas.DrawRectangle(pen, box.X, box.Y, box.Width, box.Height);
            canvas.DrawLine(pen, centerX - capWidth / 2f, lowerWhiskerY, centerX + capWidth / 2f, lowerWhiskerY);
            canvas.DrawLine(pen, centerX - capWidth / 2f, upperWhiskerY, centerX + capWidth / 2f, upperWhiskerY);
            // Stems run from each quartile edge of the box to its whisker cap.
            canvas.DrawLine(pen, centerX, lowerQuartileY, centerX, lowerWhiskerY);
            canvas.DrawLine(pen, centerX, upperQuartileY, centerX, upperWhiskerY);
            canvas.DrawLine(pen, box.X, medianY, box.Right, medianY);
            // When the series is highlighted, the mean is marked with an 8 by 8 pixel cross
            // centered at meanY.
            if (settings.IsHighlighted())
            {
                canvas.DrawLine(pen, centerX - 4f, meanY - 4f, centerX + 4f, meanY + 4f);
                canvas.DrawLine(pen, centerX - 4f, meanY + 4f, centerX + 4f, meanY - 4f);
            }
            int remaining;
            int nodeIndex;
            SizeF labelSize;
            RectangleF labelBounds;
            ShapeNode3 node = null;
            // Individual points are drawn only when the series is expanded or selected. Outliers
            // on or beyond a fence also need IsSelected. Inner values equal to a whisker are
            // skipped here, because whisker labels are added after this block.
            if (settings.IsExpanded() || settings.IsSelected())
            {
                for (int i = 0; i < values.Length; i++)
                {
                    double value = values[i];
                    if (value > upperFence || value < lowerFence)
                    {
                        if (!series.GetRenderSettings().IsSelected())
                        {
                            continue;
                        }
                    }
                    else if ((!series.GetRenderSettings().IsExpanded() && (i != 0 || i != values.Length - 1)) || value == lowerWhisker || value == upperWhisker)
                    {
                        continue;
                    }
                    // Points are placed the same way as the box positions computed above.
                    float pointY = valueAxis.GetMaximum() < 0.0 || valueAxis.GetMinimum() > 0.0 ? baseY + (float) ((valueAxis.GetMaximum() - value) / valueRange * bounds.Height) : baseY - (float) (value / valueRange * bounds.Height);
                    // Each point is a 4 by 4 ellipse centered on the box's stem.
                    RectangleF marker = new RectangleF(centerX - 2f, pointY - 2f, 4f, 4f);
                    canvas.DrawEllipse(pen, marker);
                    // Points below Q1 or above Q3 lie outside the box, so the first node's frame
                    // is extended with their marker bounds. Points inside are already covered by
                    // the box bounds.
                    if (value < lowerQuartile || value > upperQuartile)
                    {
                        firstNode.GetFrame().AddBounds(marker);
                    }
                    // Finds the first node whose value equals this point exactly. With duplicate
                    // values, every duplicate resolves to the same first node and reuses its label
                    // settings.
                    remaining = nodes.Count;
                    nodeIndex = 0;
                    while (remaining > 0)
                    {
                        node = (ShapeNode3) nodes[nodeIndex];
                        if (node.GetOpacity() == value)
                        {
                            break;
                        }
                        remaining--;
                        nodeIndex++;
                    }
                    node = (ShapeNode3) nodes[nodeIndex];
                    labelSize = MeasureLabel(canvas, labelAxis, series, node);
                    // The point label starts at the marker's right edge and is vertically centered
                    // on it. Only nodes with a visible data label become entries.
                    labelBounds = new RectangleF(marker.Right, marker.Top - labelSize.Height / 2f, labelSize.Width, labelSize.Height);
                    if (node.GetLineFormat().IsVisible())
                    {
                        labels.Add(new object[] { series, node, labelBounds, labelAxis, null });
                    }
                }
            }
            // Uses the same exact-match search to find the node holding the lower whisker value.
            // Its label sits just right of the cap's end.
            remaining = nodes.Count;
            nodeIndex = 0;
            while (remaining > 0)
            {
                node = (ShapeNode3) nodes[nodeIndex];
                if (node.GetOpacity() == lowerWhisker)
                {
                    break;
                }
                remaining--;
                nodeIndex++;
            }
            labelSize = MeasureLabel(canvas, labelAxis, series, node);
            labelBounds = new RectangleF(centerX + capWidth / 2f, lowerWhiskerY - labelSize.Height / 2f, labelSize.Width, labelSize.Height);
            if (node.GetLineFormat().IsVisible())
            {
                labels.Add(new object[] { series, node, labelBounds, labelAxis, null });
            }
            // Same lookup and placement for the upper whisker.
            remaining = nodes.Count;
            nodeIndex = 0;
            while (remaining > 0)
            {
                node = (ShapeNode3) nodes[nodeIndex];
                if (node.GetOpacity() == upperWhisker)
                {
                    break;
                }
                remaining--;
                nodeIndex++;
            }
            labelSize = MeasureLabel(canvas, labelAxis, series, node);
            labelBounds = new RectangleF(centerX + capWidth / 2f, upperWhiskerY - labelSize.Height / 2f, labelSize.Width, labelSize.Height);
            if (node.GetLineFormat().IsVisible())
            {
                labels.Add(new object[] { series, node, labelBounds, labelAxis, null });
            }
            // The renderer prepares the chart style so that ApplyDataPoint can style the synthetic
            // statistic nodes from the series' element spec.
            ChartImageRenderer2 renderer = new ChartImageRenderer2(area.GetRenderContext());
            renderer.PrepareCanvas(area.GetChartStyle());
            ElementSpec spec = area.GetChartStyle().GetElementSpecs()[styleIndex];
            PointCollection specPoints = spec.GetPoints();
            int pointCount = series.GetDataPoints().Count;
            // styledCount is the number of points the style spec defines. When the spec has none,
            // it falls back to the series' own point count.
            int styledCount = specPoints == null || specPoints.CountPoints() == 0 ? pointCount : specPoints.CountPoints();
            // Four synthetic points carry Q1, median, Q3 and mean, in that order. The order must
            // match statisticY, and the mean must stay last because the labeling loop treats the
            // last entry specially.
            DataPointCollection statistics = new DataPointCollection(area, series);
            statistics.AddValue(lowerQuartile);
            statistics.AddValue(median);
            statistics.AddValue(upperQuartile);
            statistics.AddValue(mean);
            // With no style points the loop adds all four statistic nodes, since pointCount + 4 -
            // pointCount = 4. With more style points, fewer statistic nodes are appended, and the
            // count never exceeds four, but all four are still labeled below.
            for (int i = 0; i < Math.Min(statistics.Count, pointCount + statistics.Count - styledCount); i++)
            {
                statistics[i].SetDefaultValue(statistics[i].GetOpacity());
                series.GetShapeNodes().AddNode((ShapeNode3) (object) statistics[i]);
            }
            // Row positions, paired by index with the statistic points.
            float[] statisticY = new float[] { lowerQuartileY, medianY, upperQuartileY, meanY };
            for (int i = 0; i < statistics.Count; i++)
            {
                node = (ShapeNode3) (object) statistics[i];
                // Style indices continue after the series' real points, so statistic i is styled
                // as point pointCount + i.
                renderer.ApplyDataPoint(spec, node, pointCount + i);
                labelSize = MeasureLabel(canvas, labelAxis, series, node);
                // Statistic labels start at the box's right edge and are centered on their row.
                labelBounds = new RectangleF(box.Right, statisticY[i] - labelSize.Height / 2f, labelSize.Width, labelSize.Height);
                if (!node.GetLineFormat().IsVisible())
                {
                    continue;
                }
                // The mean label is kept only when the series is highlighted, matching the cross
                // drawn earlier. It starts at the stem rather than at the box edge.
                if (i == statistics.Count - 1)
                {
                    if (!settings.IsHighlighted())
                    {
                        continue;
                    }
                    labelBounds.X = centerX;
                }
                labels.Add(new object[] { series, node, labelBounds, labelAxis, null });
            }
            return labels;
        }

        /// <summary>
        /// Draws one box per category group of a single series, using the same statistics and
        /// drawing steps as DrawBoxPlot but only on the values whose category text matches the
        /// group. Boxes sit in equal slots, one per distinct category from BuildValueFrequencies,
        /// so a group keeps its category's position even when other categories draw nothing. If the
        /// series is not found among same-type series, the empty label list is returned, because
        /// that check runs on the first group with values.
        /// </summary>
        internal static ArrayList DrawGroupedBoxPlots(Canvas canvas, Series series, Rectangle bounds, float baseY, double originValue, int index)
        {
            AxisGroup axisGroup = series.GetAxisGroup();
            ChartType2 chartType = series.GetChartType();
            ChartArea area = series.GetChartArea();
            SeriesCollection allSeries = area.GetSeriesCollection();
            ArrayList labels = new ArrayList();
            if (series.GetDataPoints().Count == 0)
            {
                return labels;
            }
            ValueAxis labelAxis;
            ValueAxis valueAxis;
            int seriesOfType;
            if (axisGroup == AxisGroup.Primary)
            {
                labelAxis = area.GetCategoryAxis();
                valueAxis = area.GetValueAxis();
                seriesOfType = allSeries.CountSeriesOfType(AxisGroup.Primary, chartType);
            }
            else
            {
                labelAxis = area.GetSecondaryCategoryAxis();
                valueAxis = area.GetSecondaryValueAxis();
                seriesOfType = allSeries.CountSeriesOfType(AxisGroup.Secondary, chartType);
            }
            // mean is declared outside the group loop but is reassigned for each drawn group
            // before use.
            double mean = 0.0;
            IList nodes = series.GetShapeNodes().ToList();
            // Categories and nodes are paired by index below, as in BuildGroupedFrequencies.
            ArrayList categories = (ArrayList) series.GetChartArea().GetCategoryAxis().Categories.Clone();
            ArrayList distinctValues;
            ArrayList valueCounts;
            // distinctValues covers every category and sets the slot count and slot order. groups
            // holds only categories with at least one non-empty node, and it drives the loop.
            BuildValueFrequencies(series, out distinctValues, out valueCounts);
            ArrayList groups;
            ArrayList groupCounts;
            BuildGroupedFrequencies(series, out groups, out groupCounts);
            for (int group = 0; group < groups.Count; group++)
            {
                double sum = 0.0;
                ArrayList groupValues = new ArrayList((int) groupCounts[group]);
                string groupName = groups[group].ToString();
                // Membership compares category strings here, whereas both frequency tables were
                // built with Equals.
                for (int i = 0; i < categories.Count; i++)
                {
                    if (categories[i].ToString() == groupName && ((ShapeNode3) nodes[i]).GetSecondaryUnit() != DataType.Empty)
                    {
                        double value = ((ShapeNode3) nodes[i]).GetOpacity();
                        groupValues.Add(value);
                        sum += value;
                    }
                }
                groupValues.Sort();
                // A group with no collected values draws nothing and adds no statistic nodes.
                if (groupValues.Count <= 0)
                {
                    continue;
                }
                // The sum is divided by the count recorded for this group in
                // BuildGroupedFrequencies.
                mean = sum / (int) groupCounts[group];
                double[] values = new double[groupValues.Count];
                for (int i = 0; i < groupValues.Count; i++)
                {
                    values[i] = Convert.ToDouble(groupValues[i]);
                }
                double lowerQuartile;
                double median;
                double upperQuartile;
                // Quartile positions follow the same two rules as in DrawBoxPlot, with n =
                // groupValues.Count.
                if (series.GetRenderSettings().GetDirection() == DirectionKind.Exclusive)
                {
                    if (groupValues.Count > 0 && groupValues.Count < 3)
                    {
                        lowerQuartile = values[0];
                        upperQuartile = values[groupValues.Count - 1];
                        median = (lowerQuartile + upperQuartile) / 2.0;
                    }
                    else
                    {
                        lowerQuartile = StatisticalDistributions.Interpolate(values, (groupValues.Count + 1) * 0.25 - 1.0);
                        median = StatisticalDistributions.Interpolate(values, (groupValues.Count + 1) * 0.5 - 1.0);
                        upperQuartile = StatisticalDistributions.Interpolate(values, (groupValues.Count + 1) * 0.75 - 1.0);
                    }
                }
                else
                {
                    lowerQuartile = StatisticalDistributions.Interpolate(values, (groupValues.Count - 1) * 0.25);
                    median = StatisticalDistributions.Interpolate(values, (groupValues.Count - 1) * 0.5);
                    upperQuartile = StatisticalDistributions.Interpolate(values, (groupValues.Count - 1) * 0.75);
                }
                // Fences, inner values and whiskers are derived per group exactly as in
                // DrawBoxPlot.
                double spread = upperQuartile - lowerQuartile;
                double upperFence = upperQuartile + 1.5 * spread;
                double lowerFence = lowerQuartile - 1.5 * spread;
                int innerCount = 0;
                for (int i = 0; i < values.Length; i++)
                {
                    if (values[i] > lowerFence && values[i] < upperFence)
                    {
                        innerCount++;
                    }
                }
                double[] innerValues = new double[innerCount];
                for (int i = 0; i < values.Length; i++)
                {
                    if (values[i] > lowerFence && values[i] < upperFence)
                    {
                        int source = i;
                        for (int k = 0; k < innerCount; k++)
                        {
                            innerValues[k] = values[source];
                            source++;
                        }
                        break;
                    }
                }
                double lowerWhisker;
                double upperWhisker;
                if (innerValues.Length == 0)
                {
                    lowerWhisker = values[0];
                    upperWhisker = values[values.Length - 1];
                }
                else
                {
                    lowerWhisker = innerValues[0];
                    upperWhisker = innerValues[innerValues.Length - 1];
                }
                // The series index is the same for every group, so this check returns on the first
                // group that has values.
                int seriesIndex = allSeries.IndexOfSeries(series, axisGroup, new ChartType2[] { chartType });
                if (seriesIndex == -1)
                {
                    return labels;
                }
                float overlap = series.GetOverlap() / 100f;
                float gapWidth = series.GetGapWidth() / 100f;
                int styleIndex = series.GetStyleIndex();
                double valueRange = valueAxis.GetMaximum() - valueAxis.GetMinimum();
                float lowerWhiskerY;
                float lowerQuartileY;
                float medianY;
                float upperQuartileY;
                float upperWhiskerY;
                float meanY;
                if (valueAxis.GetMaximum() < 0.0 || valueAxis.GetMinimum() > 0.0)
                {
                    lowerWhiskerY = baseY + (float) ((valueAxis.GetMaximum() - lowerWhisker) / valueRange * bounds.Height);
                    lowerQuartileY = baseY + (float) ((valueAxis.GetMaximum() - lowerQuartile) / valueRange * bounds.Height);
                    medianY = baseY + (float) ((valueAxis.GetMaximum() - median) / valueRange * bounds.Height);
                    upperQuartileY = baseY + (float) ((valueAxis.GetMaximum() - upperQuartile) / valueRange * bounds.Height);
                    upperWhiskerY = baseY + (float) ((valueAxis.GetMaximum() - upperWhisker) / valueRange * bounds.Height);
                    meanY = baseY + (float) ((valueAxis.GetMaximum() - mean) / valueRange * bounds.Height);
                }
                else
                {
                    lowerWhiskerY = baseY - (float) (lowerWhisker / valueRange * bounds.Height);
                    lowerQuartileY = baseY - (float) (lowerQuartile / valueRange * bounds.Height);
                    medianY = baseY - (float) (median / valueRange * bounds.Height);
                    upperQuartileY = baseY - (float) (upperQuartile / valueRange * bounds.Height);
                    upperWhiskerY = baseY - (float) (upperWhisker / valueRange * bounds.Height);
                    meanY = baseY - (float) (mean / valueRange * bounds.Height);
                }
                float boxWidth;
                // Each distinct category gets a slot of bounds.Width / distinctValues.Count, and a
                // lone series divides by gap + 2 instead of gap + 1. Width 600, three categories,
                // one series and gap 50 give 600 / 2.5 / 3 = 80. With more than one category, 10
                // percent spacing then leaves 72.
                if (seriesOfType != 1)
                {
                    boxWidth = bounds.Width / (seriesOfType - overlap * (seriesOfType - 1)) / (gapWidth + 1f) / distinctValues.Count;
                }
                else
                {
                    boxWidth = bounds.Width / (seriesOfType - overlap * (seriesOfType - 1)) / (gapWidth + 2f) / distinctValues.Count;
                }
                float spacing = 0f;
                // Spacing depends on the number of categories here, not on the number of series as
                // in DrawBoxPlot.
                if (distinctValues.Count > 1)
                {
                    spacing = boxWidth * 0.1f;
                }
                boxWidth -= spacing;
                // The box starts at its category's slot plus an indent proportional to the gap.
                // With the numbers above, category 1 starts at 200 + 80 * 0.5 = 240. Later series
                // shift right by whole box widths, and bounds.X is added last.
                float boxLeft = bounds.Width / distinctValues.Count * distinctValues.IndexOf(groups[group]) + (boxWidth + spacing) * gapWidth;
                if (seriesIndex > 0)
                {
                    boxLeft += seriesIndex * (boxWidth + spacing);
                }
                boxLeft += bounds.X;
                // The box, whiskers, median line and mean cross are drawn as in DrawBoxPlot, at
                // this group's position.
                ShapeNode3 firstNode = series.GetShapeNodes().GetNode(0);
                float centerX = boxLeft + boxWidth / 2f;
                float capWidth = boxWidth * 0.3f;
                RenderSettings settings = series.GetRenderSettings();
                OutlinePen pen = new OutlinePen(new PenFactory().CreatePen(firstNode.GetTextFrame().GetBorder()));
                RectangleF box = new RectangleF(boxLeft, upperQuartileY, boxWidth, lowerQuartileY - upperQuartileY);
                firstNode.GetFrame().AddBounds(box);
                canvas.DrawRectangle(pen, box.X, box.Y, box.Width, box.Height);
                canvas.DrawLine(pen, centerX - capWidth / 2f, lowerWhiskerY, centerX + capWidth / 2f, lowerWhiskerY);
                canvas.DrawLine(pen, centerX - capWidth / 2f, upperWhiskerY, centerX + capWidth / 2f, upperWhiskerY);
                canvas.DrawLine(pen, centerX, lowerQuartileY, centerX, lowerWhiskerY);
                canvas.DrawLine(pen, centerX, upperQuartileY, centerX, upperWhiskerY);
                canvas.DrawLine(pen, box.X, medianY, box.Right, medianY);
                if (settings.IsHighlighted())
                {
                    canvas.DrawLine(pen, centerX - 4f, meanY - 4f, centerX + 4f, meanY + 4f);
                    canvas.DrawLine(pen, centerX - 4f, meanY + 4f, centerX + 4f, meanY - 4f);
                }
                int remaining;
                int nodeIndex;
                SizeF labelSize;
                RectangleF labelBounds;
                ShapeNode3 node = null;
                // Individual points follow the same visibility rules as in DrawBoxPlot. They
                // iterate the group's sorted values, unboxing each as a double.
                if (settings.IsExpanded() || settings.IsSelected())
                {
                    for (int i = 0; i < groupValues.Count; i++)
                    {
                        double value = (double) groupValues[i];
                        if (value > upperFence || value < lowerFence)
                        {
                            if (!series.GetRenderSettings().IsSelected())
                            {
                                continue;
                            }
                        }
                        else if ((!series.GetRenderSettings().IsExpanded() && (i != 0 || i != groupValues.Count - 1)) || value == lowerWhisker || value == upperWhisker)
                        {
                            continue;
                        }
                        float pointY = valueAxis.GetMaximum() < 0.0 || valueAxis.GetMinimum() > 0.0 ? baseY + (float) ((valueAxis.GetMaximum() - value) / valueRange * bounds.Height) : baseY - (float) (value / valueRange * bounds.Height);
                        RectangleF marker = new RectangleF(centerX - 2f, pointY - 2f, 4f, 4f);
                        canvas.DrawEllipse(pen, marker);
                        if (value < lowerQuartile || value > upperQuartile)
                        {
                            firstNode.GetFrame().AddBounds(marker);
                        }
                        // The label lookup searches all nodes of the series, not just this group.
                        // So a value shared by several groups resolves to the first matching node.
                        remaining = nodes.Count;
                        nodeIndex = 0;
                        while (remaining > 0)
                        {
                            node = (ShapeNode3) nodes[nodeIndex];
                            if (node.GetOpacity() == value)
                            {
                                break;
                            }
                            remaining--;
                            nodeIndex++;
                        }
                        node = (ShapeNode3) nodes[nodeIndex];
                        labelSize = MeasureLabel(canvas, labelAxis, series, node);
                        labelBounds = new RectangleF(marker.Right, marker.Top - labelSize.Height / 2f, labelSize.Width, labelSize.Height);
                        if (node.GetLineFormat().IsVisible())
                        {
                            labels.Add(new object[] { series, node, labelBounds, labelAxis, null });
                        }
                    }
                }
                // Whisker labels are found and placed as in DrawBoxPlot.
                remaining = nodes.Count;
                nodeIndex = 0;
                while (remaining > 0)
                {
                    node = (ShapeNode3) nodes[nodeIndex];
                    if (node.GetOpacity() == lowerWhisker)
                    {
                        break;
                    }
                    remaining--;
                    nodeIndex++;
                }
                labelSize = MeasureLabel(canvas, labelAxis, series, node);
                labelBounds = new RectangleF(centerX + capWidth / 2f, lowerWhiskerY - labelSize.Height / 2f, labelSize.Width, labelSize.Height);
                if (node.GetLineFormat().IsVisible())
                {
                    labels.Add(new object[] { series, node, labelBounds, labelAxis, null });
                }
                remaining = nodes.Count;
                nodeIndex = 0;
                while (remaining > 0)
                {
                    node = (ShapeNode3) nodes[nodeIndex];
                    if (node.GetOpacity() == upperWhisker)
                    {
                        break;
                    }
                    remaining--;
                    nodeIndex++;
                }
                labelSize = MeasureLabel(canvas, labelAxis, series, node);
                labelBounds = new RectangleF(centerX + capWidth / 2f, upperWhiskerY - labelSize.Height / 2f, labelSize.Width, labelSize.Height);
                if (node.GetLineFormat().IsVisible())
                {
                    labels.Add(new object[] { series, node, labelBounds, labelAxis, null });
                }
                ChartImageRenderer2 renderer = new ChartImageRenderer2(area.GetRenderContext());
                renderer.PrepareCanvas(area.GetChartStyle());
                ElementSpec spec = area.GetChartStyle().GetElementSpecs()[styleIndex];
                // Four new statistic points are created and appended to the series for every drawn
                // group, without the style-count limit used in DrawBoxPlot.
                DataPointCollection statistics = new DataPointCollection(area, series);
                statistics.AddValue(lowerQuartile);
                statistics.AddValue(median);
                statistics.AddValue(upperQuartile);
                statistics.AddValue(mean);
                for (int i = 0; i < statistics.Count; i++)
                {
                    statistics[i].SetDefaultValue(statistics[i].GetOpacity());
                    series.GetShapeNodes().AddNode((ShapeNode3) (object) statistics[i]);
                }
                float[] statisticY = new float[] { lowerQuartileY, medianY, upperQuartileY, meanY };
                for (int i = 0; i < statistics.Count; i++)
                {
                    node = (ShapeNode3) (object) statistics[i];
                    // Statistic i is styled as spec point i here, rather than after the series'
                    // own points.
                    renderer.ApplyDataPoint(spec, node, i);
                    labelSize = MeasureLabel(canvas, labelAxis, series, node);
                    labelBounds = new RectangleF(box.Right, statisticY[i] - labelSize.Height / 2f, labelSize.Width, labelSize.Height);
                    if (!node.GetLineFormat().IsVisible())
                    {
                        continue;
                    }
                    // As in DrawBoxPlot, the mean label needs the highlight setting and starts at
                    // the stem.
                    if (i == statistics.Count - 1)
                    {
                        if (!settings.IsHighlighted())
                        {
                            continue;
                        }
                        labelBounds.X = centerX;
                    }
                    labels.Add(new object[] { series, node, labelBounds, labelAxis, null });
                }
            }
            return labels;
        }

        /// <summary>
        /// Builds the label text for node the same way DrawLabel does and returns its size after
        /// rotation, without drawing anything. It sets the label's text, rewrites its text styles,
        /// and stores the padded unrotated size in LabelSize, which DrawLabel uses for centering.
        /// An invisible label returns SizeF.Empty before any of these changes.
        /// </summary>
        internal static SizeF MeasureLabel(Canvas canvas, ValueAxis axis, Series series, ShapeNode3 node)
        {
            ChartArea area = series.GetChartArea();
            DataLabel2 label = node.GetLineFormat();
            if (!label.IsVisible())
            {
                return SizeF.Empty;
            }
            bool hasCategories;
            // Axis type 0 prepares the primary category data. Any other type prepares the
            // secondary data and resets it when the secondary category axis is hidden while
            // categories exist; hasCategories is used only for that reset.
            if ((int) axis.GetAxisType() == 0)
            {
                hasCategories = area.GetSeriesCollection().HasPrimaryCategories;
                area.GetSeriesCollection().PreparePrimaryCategories();
            }
            else
            {
                hasCategories = area.GetSeriesCollection().HasSecondaryCategories;
                area.GetSeriesCollection().PrepareSecondaryCategories();
                if (!area.GetSecondaryCategoryAxis().IsVisible() & hasCategories)
                {
                    area.GetSeriesCollection().ResetSecondaryCategories();
                }
            }
            // Format settings come from the label unless it has a point format. In that case the
            // node's own format strings and flags decide the category, value and percentage texts.
            string numberFormat = label.GetNumberFormat();
            bool isFormatLinked = label.IsFormatLinked();
            bool usePointFormat = label.HasPointFormat();
            string seriesName = series.GetName();
            bool categoryHighlighted = false;
            object categoryValue = node.GetValue();
            // categoryText formats node.GetValue(). The category's negative-highlight flag is
            // computed only under a point format.
            string categoryText = CellRenderer3.FormatValue(area.GetNumberFormatter(), categoryValue, numberFormat, isFormatLinked, area.IsDate1904());
            if (usePointFormat)
            {
                categoryText = CellRenderer3.FormatValue(area.GetNumberFormatter(), categoryValue, node.GetText(), node.GetIsLocked(), area.IsDate1904());
                categoryHighlighted = CellRenderer3.IsNegativeHighlight(categoryValue, node.GetText());
            }
            // Logarithmic axes convert the value through the axis. Linear axes multiply it by ten
            // to the display-unit exponent, so an exponent of 3 turns 2 into 2000.
            ValueAxis valueAxis = AxisGridPainter.SelectAxis(axis);
            double value = node.GetOpacity();
            if (valueAxis.IsLogarithmic())
            {
                value = valueAxis.ConvertValue(value);
            }
            else
            {
                value *= Math.Pow(10.0, valueAxis.GetDisplayUnit().GetExponent());
            }
            string valueText;
            bool valueNegative;
            bool valueZero;
            if (usePointFormat)
            {
                valueText = CellRenderer3.FormatValue(area.GetNumberFormatter(), value, node.GetLabel(), node.GetIsChecked(), area.IsDate1904());
                valueNegative = CellRenderer3.IsNegativeHighlight(value, node.GetLabel());
                valueZero = CellRenderer3.IsZeroHighlight(value, node.GetLabel());
            }
            else
            {
                valueText = CellRenderer3.FormatValue(area.GetNumberFormatter(), value, numberFormat, isFormatLinked, area.IsDate1904());
                valueNegative = CellRenderer3.IsNegativeHighlight(value, numberFormat);
                valueZero = CellRenderer3.IsZeroHighlight(value, numberFormat);
            }
            // Placeholder nodes show the string of their default value instead of the formatted
            // value.
            if (node.IsPlaceholder())
            {
                valueText = node.GetDefaultValue().ToString();
            }
            // The percentage text formats node.GetOffset(), choosing the format the same way as
            // for the value.
            string percentText = CellRenderer3.FormatValue(area.GetNumberFormatter(), node.GetOffset(), numberFormat, isFormatLinked, area.IsDate1904());
            if (usePointFormat)
            {
                percentText = CellRenderer3.FormatValue(area.GetNumberFormatter(), node.GetOffset(), node.GetName(), node.GetIsExpanded(), area.IsDate1904());
            }
            string separator = label.GetSeparator();
            Font font = label.GetTextBox().GetFont();
            Color color;
            TextAlignment2 horizontal = label.GetHorizontalAlignment();
            TextAlignment2 vertical = label.GetVerticalAlignment();
            // The wrapping limits start at 20 percent of the plot width and half the plot height.
            double maxWidth = area.PlotWidth * 0.2f;
            double maxHeight = area.PlotHeight * 0.5f;
            // angle is the rotation modulo 90 and keeps its sign. Multiples of 90, and angles
            // within 4 degrees of the next multiple, swap the two limits. Above 55 degrees the
            // width limit scales by sin, otherwise by cos. Rotation 30 gives 0.2 * PlotWidth *
            // 0.866.
            double angle = label.GetRotation() % 90;
            if (label.GetRotation() != 0)
            {
                double radians = label.GetRotation() * Math.PI / 180.0;
                if (Math.Abs(angle) > 86.0 || angle == 0.0)
                {
                    double previousWidth = maxWidth;
                    maxWidth = maxHeight;
                    maxHeight = previousWidth;
                }
                else if (Math.Abs(angle) > 55.0)
                {
                    maxWidth = area.PlotWidth * 0.2f * Math.Abs(Math.Sin(radians));
                }
                else
                {
                    maxWidth = area.PlotWidth * 0.2f * Math.Abs(Math.Cos(radians));
                }
            }
            // Without wrapping, the width limit becomes 10000, so in practice the text is laid out
            // on unbroken lines.
            if (!label.IsTextWrapped())
            {
                maxWidth = 10000.0;
            }
            SizeF maxSize = new SizeF((float) maxWidth, (float) maxHeight);
            string text = string.Empty;
            // A label without a valid text link has its text cleared before it is rebuilt.
            if (label.GetTextLink() == null || !label.GetTextLink().IsValid)
            {
                label.SetText(null);
            }
            Size textSize = Size.Empty;
            // Auto text joins its parts in the order series name, category, value, percentage,
            // with the separator only between parts. Series name S, value 5 and separator ", "
            // give "S, 5". Each part also gets its own style run in the chosen color.
            if (label.GetCustomText() == null)
            {
                label.GetTextStyles().Clear();
                // Red takes precedence over white: a shown negative value or shown highlighted
                // category makes the text red. Otherwise a shown zero value makes it white.
                if ((valueNegative && label.ShowValue()) || (categoryHighlighted && label.ShowCategoryName()))
                {
                    color = Color.Red;
                }
                else if (valueZero && label.ShowValue())
                {
                    color = Color.White;
                }
                else
                {
                    color = label.GetTextBox().GetColor();
                }
                if (label.ShowSeriesName())
                {
                    text += seriesName;
                    label.GetTextStyles().CreateStyle(seriesName, label.GetTextBox().GetFont(), color, label.GetTextBox().GetFlags(), RangeMode.All, 0.0);
                }
                if (label.ShowCategoryName())
                {
                    if (text != string.Empty)
                    {
                        text = text + separator + categoryText;
                        label.GetTextStyles().CreateStyle(separator + categoryText, label.GetTextBox().GetFont(), color, label.GetTextBox().GetFlags(), RangeMode.All, 0.0);
                    }
                    else
                    {
                        text += categoryText;
                        label.GetTextStyles().CreateStyle(categoryText, label.GetTextBox().GetFont(), color, label.GetTextBox().GetFlags(), RangeMode.All, 0.0);
                    }
                }
                if (label.ShowValue())
                {
                    if (text != string.Empty)
                    {
                        text = text + separator + valueText;
                        label.GetTextStyles().CreateStyle(separator + valueText, label.GetTextBox().GetFont(), color, label.GetTextBox().GetFlags(), RangeMode.All, 0.0);
                    }
                    else
                    {
                        text += valueText;
                        label.GetTextStyles().CreateStyle(valueText, label.GetTextBox().GetFont(), color, label.GetTextBox().GetFlags(), RangeMode.All, 0.0);
                    }
                }
                if (label.ShowPercentage())
                {
                    if (text != string.Empty)
                    {
                        text = text + separator + percentText;
                        label.GetTextStyles().CreateStyle(separator + percentText, label.GetTextBox().GetFont(), color, label.GetTextBox().GetFlags(), RangeMode.All, 0.0);
                    }
                    else
                    {
                        text += percentText;
                        label.GetTextStyles().CreateStyle(percentText, label.GetTextBox().GetFont(), color, label.GetTextBox().GetFlags(), RangeMode.All, 0.0);
                    }
                }
                label.SetText(text);
                // Vertical or stacked text is measured directly from the string. Other text is
                // laid out with a single run in the text box color, which replaces the per-part
                // runs, and the layout size is rounded to whole pixels.
                if (label.IsVertical() || label.IsStackedText())
                {
                    textSize = TextLayoutHelper.MeasureTextBoundsF(label.GetTextBox().GetOwner().GetCanvas(), text, 255, label.GetTextBox().GetFont(), maxSize, label.GetHorizontalAlignment(), label.GetVerticalAlignment(), label.GetTextDirection(), area.IsAntiAliased());
                }
                else
                {
                    label.GetTextStyles().Clear();
                    label.GetTextStyles().CreateStyle(text, label.GetTextBox().GetFont(), label.GetTextBox().GetColor(), label.GetTextBox().GetFlags(), RangeMode.All, 0.0);
                    TextAlignmentSettings alignment = new TextAlignmentSettings();
                    alignment.SetHorizontalAlignment(TextLayoutHelper.ToStringAlignment(horizontal));
                    alignment.SetVerticalAlignment(TextLayoutHelper.ToStringAlignment(vertical));
                    RectangleF layout = new TextLayoutEngine3(new RectangleF(0f, 0f, maxSize.Width, maxSize.Height), alignment, label.GetTextStyles(), label.GetTextBox().GetFont(), ExportHelper.IsStrictNumber(text), true) { styleSource = label.GetStyleSource(), fontUsageSink = area.GetRenderContext().GetFontUsageSink() }.Layout(label.GetTextBox().GetOwner().GetCanvas(), area.IsAntiAliased());
                    textSize = new Size((int) (layout.Width + 0.5), (int) (layout.Height + 0.5));
                }
            }
            else if (label.HasRichText())
            {
                string richText = string.Empty;
                for (int i = 0; i < label.GetTextStyles().Count; i++)
                {
                    ITextStyle style = label.GetTextStyles()[i];
                    if (style.GetName().IndexOf(StringPool.Lookup(-188014080)) >= 0)
                    {
                        style.SetName(style.GetName().Replace(StringPool.Lookup(-188014080), seriesName));
                    }
                    else if (style.GetName().IndexOf(StringPool.Lookup(-188014052)) >= 0)
                    {
                        style.SetName(style.GetName().Replace(StringPool.Lookup(-188014052), categoryText));
                    }
                    else if (style.GetName().IndexOf(StringPool.Lookup(-188013846)) >= 0)
                    {
                        style.SetName(style.GetName().Replace(StringPool.Lookup(-188013846), valueText));
                    }
                    else if (style.GetName().IndexOf(StringPool.Lookup(-188013832)) >= 0)
                    {
                        style.SetName(style.GetName().Replace(StringPool.Lookup(-188013832), categoryText));
                    }
                    else if (style.GetName().IndexOf(StringPool.Lookup(-188013879)) >= 0)
                    {
                        style.SetName(style.GetName().Replace(StringPool.Lookup(-188013879), valueText));
                    }
                    richText += style.GetName();
                }
                TextAlignmentSettings alignment = new TextAlignmentSettings();
                alignment.SetHorizontalAlignment(StringAlignment.Center);
                alignment.SetVerticalAlignment(StringAlignment.Center);
                RectangleF layout = new TextLayoutEngine3(new RectangleF(0f, 0f, maxSize.Width, maxSize.Height), alignment, label.GetTextStyles(), label.GetTextBox().GetFont(), ExportHelper.IsStrictNumber(richText), true) { styleSource = label.GetStyleSource(), fontUsageSink = area.GetRenderContext().GetFontUsageSink() }.Layout(label.GetTextBox().GetOwner().GetCanvas(), area.IsAntiAliased());
                textSize = new Size((int) (layout.Width + 0.5), (int) (layout.Height + 0.5));
            }
            else
            {
                // Custom text: an empty string returns a zero size. Otherwise only the first
                // matching token, in the same fixed order, is substituted. Vertical or stacked
                // text is measured along its direction, and other text is measured with rotation
                // 0.
                text = label.GetCustomText();
                if (text == string.Empty)
                {
                    return new SizeF(0f, 0f);
                }
                if (text.IndexOf(StringPool.Lookup(-188014080)) >= 0)
                {
                    text = text.Replace(StringPool.Lookup(-188014080), seriesName);
                }
                else if (text.IndexOf(StringPool.Lookup(-188014052)) >= 0)
                {
                    text = text.Replace(StringPool.Lookup(-188014052), categoryText);
                }
                else if (text.IndexOf(StringPool.Lookup(-188013846)) >= 0)
                {
                    text = text.Replace(StringPool.Lookup(-188013846), valueText);
                }
                else if (text.IndexOf(StringPool.Lookup(-188013832)) >= 0)
                {
                    text = text.Replace(StringPool.Lookup(-188013832), categoryText);
                }
                else if (text.IndexOf(StringPool.Lookup(-188013879)) >= 0)
                {
                    text = text.Replace(StringPool.Lookup(-188013879), valueText);
                }
                if (label.IsVertical() || label.IsStackedText())
                {
                    textSize = TextLayoutHelper.MeasureTextBoundsF(label.GetTextBox().GetOwner().GetCanvas(), text, 255, label.GetTextBox().GetFont(), maxSize, label.GetHorizontalAlignment(), label.GetVerticalAlignment(), label.GetTextDirection(), area.IsAntiAliased());
                }
                else
                {
                    textSize = TextLayoutHelper.MeasureRotatedTextSizeF(canvas, text, 0, font, maxSize, horizontal, vertical, area.IsAntiAliased());
                }
            }
            // Padding is added on every side. The padded size, rounded to whole pixels, is stored
            // as LabelSize before rotation is applied.
            SizeF paddedSize = new SizeF(textSize.Width, textSize.Height);
            paddedSize.Width += 2 * CellRenderer3.Padding;
            paddedSize.Height += 2 * CellRenderer3.Padding;
            label.LabelSize = new Size((int) (paddedSize.Width + 0.5), (int) (paddedSize.Height + 0.5));
            // The result is the bounding box of the padded rectangle after rotation. 40 by 20 at
            // 90 degrees gives 20 by 40; at 45 degrees both sides become (int)(60 * 0.7071 + 0.5)
            // = 42.
            double rotation = label.GetRotation() * Math.PI / 180.0;
            int width = (int) (paddedSize.Width * Math.Abs(Math.Cos(rotation)) + paddedSize.Height * Math.Abs(Math.Sin(rotation)) + 0.5);
            int height = (int) (paddedSize.Width * Math.Abs(Math.Sin(rotation)) + paddedSize.Height * Math.Abs(Math.Cos(rotation)) + 0.5);
            return new SizeF(width, height);
        }

        /// <summary>
        /// Paints label entries in list order, unpacking the object[] entries built by DrawBoxPlot
        /// and DrawGroupedBoxPlots. Each label must already have been measured so that its
        /// LabelSize is set.
        /// </summary>
        internal static void DrawLabels(Canvas canvas, ChartArea area, ArrayList labels)
        {
            for (int i = 0; i < labels.Count; i++)
            {
                object[] entry = (object[]) labels[i];
                Series series = (Series) entry[0];
                ShapeNode3 node = (ShapeNode3) entry[1];
                RectangleF bounds = (RectangleF) entry[2];
                ValueAxis axis = (ValueAxis) entry[3];
                DrawLabel(canvas, axis, series, node, bounds);
            }
        }

        /// <summary>
        /// Paints one data label centered in bounds, rebuilding its text with the same rules as
        /// MeasureLabel. The drawn rectangle is LabelSize centered on the adjusted bounds, so the
        /// size stored by MeasureLabel controls the drawn extent. Canvas state is saved here and
        /// restored at the end.
        /// </summary>
        internal static void DrawLabel(Canvas canvas, ValueAxis axis, Series series, ShapeNode3 node, RectangleF bounds)
        {
            ChartArea area = series.GetChartArea();
            DataLabel2 label = node.GetLineFormat();
            if (!label.IsVisible())
            {
                return;
            }
            // The area may adjust bounds in place before the label rectangle is centered in it.
            area.AdjustBounds(ref bounds);
            RectangleF available = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
            GraphicsState state = canvas.Save();
            // When the label may overflow, text rendering switches to anti-aliasing unless it is
            // already set.
            if (CellRenderer3.CanOverflowCell(series, node, label, available))
            {
                if (canvas.GetTextRenderingHint() != TextRenderingHint.AntiAlias)
                {
                    canvas.SetTextRenderingHint(TextRenderingHint.AntiAlias, false);
                }
            }
            float centerX = available.X + available.Width / 2f;
            float centerY = available.Y + available.Height / 2f;
            // Bounds at 100,50 sized 40 by 20 with a LabelSize of 30 by 10 give a rectangle at
            // 105,55 sized 30 by 10.
            RectangleF labelBounds = new RectangleF(centerX - label.LabelSize.Width / 2f, centerY - label.LabelSize.Height / 2f, label.LabelSize.Width, label.LabelSize.Height);
            bool rotated = false;
            // A rotated label moves the origin to its center and rotates by the negative angle.
            // Every rectangle used afterwards is shifted by the whole-pixel center, so it is drawn
            // relative to that origin.
            if (label.GetRotation() != 0)
            {
                rotated = true;
                canvas.TranslateTransform(centerX, centerY);
                canvas.RotateTransform(-label.GetRotation());
            }
            bool hasCategories;
            if ((int) axis.GetAxisType() == 0)
            {
                hasCategories = area.GetSeriesCollection().HasPrimaryCategories;
                area.GetSeriesCollection().PreparePrimaryCategories();
            }
            else
            {
                hasCategories = area.GetSeriesCollection().HasSecondaryCategories;
                area.GetSeriesCollection().PrepareSecondaryCategories();
                if (!area.GetSecondaryCategoryAxis().IsVisible() & hasCategories)
                {
                    area.GetSeriesCollection().ResetSecondaryCategories();
                }
            }
            // The category, value and percentage texts and highlight flags are derived exactly as
            // in MeasureLabel.
            string numberFormat = label.GetNumberFormat();
            bool isFormatLinked = label.IsFormatLinked();
            bool usePointFormat = label.HasPointFormat();
            string seriesName = series.GetName();
            bool categoryHighlighted = false;
            object categoryValue = node.GetValue();
            string categoryText = CellRenderer3.FormatValue(area.GetNumberFormatter(), categoryValue, numberFormat, isFormatLinked, area.IsDate1904());
            if (usePointFormat)
            {
                categoryText = CellRenderer3.FormatValue(area.GetNumberFormatter(), categoryValue, node.GetText(), node.GetIsLocked(), area.IsDate1904());
                categoryHighlighted = CellRenderer3.IsNegativeHighlight(categoryValue, node.GetText());
            }
            ValueAxis valueAxis = AxisGridPainter.SelectAxis(axis);
            double value = node.GetOpacity();
            if (valueAxis.IsLogarithmic())
            {
                value = valueAxis.ConvertValue(value);
            }
            else
            {
                value *= Math.Pow(10.0, valueAxis.GetDisplayUnit().GetExponent());
            }
            string valueText;
            bool valueNegative;
            bool valueZero;
            if (usePointFormat)
            {
                valueText = CellRenderer3.FormatValue(area.GetNumberFormatter(), value, node.GetLabel(), node.GetIsChecked(), area.IsDate1904());
                valueNegative = CellRenderer3.IsNegativeHighlight(value, node.GetLabel());
                valueZero = CellRenderer3.IsZeroHighlight(value, node.GetLabel());
            }
            else
            {
                valueText = CellRenderer3.FormatValue(area.GetNumberFormatter(), value, numberFormat, isFormatLinked, area.IsDate1904());
                valueNegative = CellRenderer3.IsNegativeHighlight(value, numberFormat);
                valueZero = CellRenderer3.IsZeroHighlight(value, numberFormat);
            }
            if (node.IsPlaceholder())
            {
                valueText = node.GetDefaultValue().ToString();
            }
            string percentText = CellRenderer3.FormatValue(area.GetNumberFormatter(), node.GetOffset(), numberFormat, isFormatLinked, area.IsDate1904());
            if (usePointFormat)
            {
                percentText = CellRenderer3.FormatValue(area.GetNumberFormatter(), node.GetOffset(), node.GetName(), node.GetIsExpanded(), area.IsDate1904());
            }
            string separator = label.GetSeparator();
            Font font = label.GetTextBox().GetFont();
            Color color = label.GetTextBox().GetColor();
            TextAlignment2 horizontal = label.GetHorizontalAlignment();
            TextAlignment2 vertical = label.GetVerticalAlignment();
            SizeF keySize = new SizeF(label.GetKeyWidth(), label.GetKeyHeight());
            // A background is handled only when the text box has a positive background size. With
            // a legend key shown, the background starts past the key width plus padding on both
            // sides.
            if (label.GetTextBox().BackgroundSize.Width > 0 && label.GetTextBox().BackgroundSize.Height > 0)
            {
                RectangleF background = new RectangleF(labelBounds.X, labelBounds.Y, labelBounds.Width, labelBounds.Height);
                if (label.ShowLegendKey())
                {
                    background.X += (int) (keySize.Width + 2 * CellRenderer3.Padding);
                    background.Width -= (int) (keySize.Width + 2 * CellRenderer3.Padding);
                }
                if (rotated)
                {
                    background.X -= (int) centerX;
                    background.Y -= (int) centerY;
                }
                // Background mode 0 only records the rectangle in the text box's fill and border
                // regions. Other modes paint the background immediately.
                if ((int) label.GetBackgroundMode() == 0)
                {
                    label.GetTextBox().GetFillRegion().AddBounds(background);
                    label.GetTextBox().GetBorderRegion().SetBounds(background);
                }
                else
                {
                    CellRenderer3.PaintCellBackground(canvas, label, background);
                }
            }
            if (rotated)
            {
                labelBounds.X -= (int) centerX;
                labelBounds.Y -= (int) centerY;
            }
            // Text is inset by the padding on each side, which removes the padding MeasureLabel
            // added. A 30 by 10 rectangle with padding 2 leaves 26 by 6 at offset 2,2.
            Rectangle textBounds = new Rectangle((int) labelBounds.X + CellRenderer3.Padding, (int) labelBounds.Y + CellRenderer3.Padding, (int) labelBounds.Width - 2 * CellRenderer3.Padding, (int) labelBounds.Height - 2 * CellRenderer3.Padding);
            string text = string.Empty;
            if (label.GetTextLink() == null || !label.GetTextLink().IsValid)
            {
                label.SetText(null);
            }
            // Auto text is assembled and colored as in MeasureLabel, but the per-part style runs
            // are kept so each part renders in its own run. In the layout-engine path the runs are
            // cleared after rendering.
            if (label.GetCustomText() == null)
            {
                label.GetTextStyles().Clear();
                if ((valueNegative && label.ShowValue()) || (categoryHighlighted && label.ShowCategoryName()))
                {
                    color = Color.Red;
                }
                else if (valueZero && label.ShowValue())
                {
                    color = Color.White;
                }
                else
                {
                    color = label.GetTextBox().GetColor();
                }
                if (label.ShowSeriesName())
                {
                    text += seriesName;
                    label.GetTextStyles().CreateStyle(seriesName, label.GetTextBox().GetFont(), color, label.GetTextBox().GetFlags(), RangeMode.All, 0.0);
                }
                if (label.ShowCategoryName())
                {
                    if (text != string.Empty)
                    {
                        text = text + separator + categoryText;
                        label.GetTextStyles().CreateStyle(separator + categoryText, label.GetTextBox().GetFont(), color, label.GetTextBox().GetFlags(), RangeMode.All, 0.0);
                    }
                    else
                    {
                        text += categoryText;
                        label.GetTextStyles().CreateStyle(categoryText, label.GetTextBox().GetFont(), color, label.GetTextBox().GetFlags(), RangeMode.All, 0.0);
                    }
                }
                if (label.ShowValue())
                {
                    if (text != string.Empty)
                    {
                        text = text + separator + valueText;
                        label.GetTextStyles().CreateStyle(separator + valueText, label.GetTextBox().GetFont(), color, label.GetTextBox().GetFlags(), RangeMode.All, 0.0);
                    }
                    else
                    {
                        text += valueText;
                        label.GetTextStyles().CreateStyle(valueText, label.GetTextBox().GetFont(), color, label.GetTextBox().GetFlags(), RangeMode.All, 0.0);
                    }
                }
                if (label.ShowPercentage())
                {
                    if (text != string.Empty)
                    {
                        text = text + separator + percentText;
                        label.GetTextStyles().CreateStyle(separator + percentText, label.GetTextBox().GetFont(), color, label.GetTextBox().GetFlags(), RangeMode.All, 0.0);
                    }
                    else
                    {
                        text += percentText;
                        label.GetTextStyles().CreateStyle(percentText, label.GetTextBox().GetFont(), color, label.GetTextBox().GetFlags(), RangeMode.All, 0.0);
                    }
                }
                label.SetText(text);
                bool isNumeric = ExportHelper.IsStrictNumber(text);
                // Vertical or stacked text is drawn as one string in the text box color, so the
                // red or white choice affects only the layout-engine path.
                if (label.IsVertical() || label.IsStackedText())
                {
                    TextLayoutHelper.DrawTextRectangle(canvas, textBounds, text, 255, label.GetTextBox().GetFont(), label.GetTextBox().GetColor(), label.GetHorizontalAlignment(), label.GetVerticalAlignment(), label.GetTextDirection(), label.GetTextOptions());
                }
                else
                {
                    TextAlignmentSettings alignment = new TextAlignmentSettings();
                    alignment.SetHorizontalAlignment(TextLayoutHelper.ToStringAlignment(label.GetHorizontalAlignment()));
                    alignment.SetVerticalAlignment(TextLayoutHelper.ToStringAlignment(label.GetVerticalAlignment()));
                    new TextLayoutEngine3(textBounds, alignment, label.GetTextStyles(), label.GetTextBox().GetFont(), isNumeric, true) { styleSource = label.GetStyleSource(), fontUsageSink = area.GetRenderContext().GetFontUsageSink() }.Render(canvas, area.IsAntiAliased());
                    label.GetTextStyles().Clear();
                }
            }
            else if (label.HasRichText())
            {
                TextAlignmentSettings alignment = new TextAlignmentSettings();
                alignment.SetHorizontalAlignment(TextLayoutHelper.ToStringAlignment(label.GetHorizontalAlignment()));
                alignment.SetVerticalAlignment(TextLayoutHelper.ToStringAlignment(label.GetVerticalAlignment()));
                new TextLayoutEngine3(textBounds, alignment, label.GetTextStyles(), label.GetTextBox().GetFont(), label.GetIsNumeric(), true) { styleSource = label.GetStyleSource(), fontUsageSink = area.GetRenderContext().GetFontUsageSink() }.Render(canvas, area.IsAntiAliased());
            }
            else
            {
                // Custom text gets the same single-token substitution as in MeasureLabel. An empty
                // string draws no text, but any background has already been handled.
                text = label.GetCustomText();
                if (text != string.Empty)
                {
                    if (text.IndexOf(StringPool.Lookup(-188014080)) >= 0)
                    {
                        text = text.Replace(StringPool.Lookup(-188014080), seriesName);
                    }
                    else if (text.IndexOf(StringPool.Lookup(-188014052)) >= 0)
                    {
                        text = text.Replace(StringPool.Lookup(-188014052), categoryText);
                    }
                    else if (text.IndexOf(StringPool.Lookup(-188013846)) >= 0)
                    {
                        text = text.Replace(StringPool.Lookup(-188013846), valueText);
                    }
                    else if (text.IndexOf(StringPool.Lookup(-188013832)) >= 0)
                    {
                        text = text.Replace(StringPool.Lookup(-188013832), categoryText);
                    }
                    else if (text.IndexOf(StringPool.Lookup(-188013879)) >= 0)
                    {
                        text = text.Replace(StringPool.Lookup(-188013879), valueText);
                    }
                    // Custom text turns red when the category is highlighted or the value is
                    // negative, whichever parts it shows. There is no white case here.
                    if (categoryHighlighted | valueNegative)
                    {
                        color = Color.Red;
                    }
                    if (label.IsVertical() || label.IsStackedText())
                    {
                        TextLayoutHelper.DrawTextRectangle(canvas, textBounds, text, 255, label.GetTextBox().GetFont(), color, label.GetHorizontalAlignment(), label.GetVerticalAlignment(), label.GetTextDirection(), label.GetTextOptions());
                    }
                    else
                    {
                        StringFormat format = new StringFormat(StringFormat.GenericTypographic);
                        format.Alignment = TextLayoutHelper.ToStringAlignment(horizontal);
                        format.LineAlignment = TextLayoutHelper.ToStringAlignment(vertical);
                        Brush brush = new SolidBrush(color);
                        // At exactly 90 or -90 degrees the text rectangle gains one pixel of
                        // height.
                        if (Math.Abs(label.GetRotation()) == 90)
                        {
                            textBounds.Height++;
                        }
                        bool isNumeric = ExportHelper.IsStrictNumber(text);
                        // The text is split into runs using the label's text options and style
                        // source. If there are runs, styles built from them are laid out by the
                        // layout engine; otherwise the plain string is drawn with the brush and
                        // format.
                        ArrayList runs = ExportHelper.SplitTextIntoRuns(text, label.GetTextOptions(), (FontSpec) label.GetStyleSource(), false);
                        if (runs.Count > 0)
                        {
                            // The run state is saved separately, so the final Restore returns
                            // to the outer state.
                            GraphicsState runState = canvas.Save();
                            RectangleF runBounds = new RectangleF(textBounds.X, textBounds.Y, textBounds.Width, textBounds.Height);
                            if (label.GetRotation() != 0 && !rotated)
                            {
                                centerX = runBounds.X + runBounds.Width / 2f;
                                centerY = runBounds.Y + runBounds.Height / 2f;
                                runBounds = new RectangleF(-runBounds.Height / 2f, -runBounds.Width / 2f, runBounds.Height, runBounds.Width);
                                canvas.TranslateTransform(centerX, centerY);
                                canvas.RotateTransform(-label.GetRotation());
                            }
                            // The run styles are filled from the runs, using the label font and
                            // chosen color, before layout.
                            ItemList6 runStyles = new ItemList6();
                            ExportHelper.DrawRuns(runs, (ITextStyleCollection) runStyles, font, color, (IFlagSet) new CellStyleData());
                            TextAlignmentSettings alignment = new TextAlignmentSettings();
                            alignment.SetHorizontalAlignment(TextLayoutHelper.ToStringAlignment(horizontal));
                            alignment.SetVerticalAlignment(TextLayoutHelper.ToStringAlignment(vertical));
                            new TextLayoutEngine3(runBounds, alignment, (ITextStyleCollection) runStyles, font, isNumeric, true) { styleSource = label.GetStyleSource(), fontUsageSink = area.GetRenderContext().GetFontUsageSink() }.Render(canvas, area.IsAntiAliased());
                            canvas.Restore(runState);
                        }
                        else
                        {
                            canvas.DrawString(text, font, brush, textBounds, format);
                        }
                        // The brush and format are needed only by the plain-string fallback, but
                        // they are disposed on both paths.
                        brush.Dispose();
                        format.Dispose();
                    }
                }
            }
            // Restores the state saved on entry, undoing the translation, rotation and any
            // rendering-hint change made for this label.
            canvas.Restore(state);
        }
    }
}
