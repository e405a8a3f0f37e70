/*
 * Maps each data point of every series onto the plot area and hands the geometry and one label
 * anchor per point to ChartSeriesLayout's drawing and label helpers. A point counts only if it is
 * non-null and passes the bnrj() check, and in several methods also bxpi(). The stacked methods
 * place each point between the cumulative total below it and its own end. LayoutStackedLabels and
 * LayoutOffsetLabels first turn values into percentages of the category's absolute sum.
 * LayoutStackedLabels, LayoutCategoryLabels and LayoutGroupedLabels hand AxisKind3.TimeScale
 * category axes to another method; the time-scale variants shown here place categories by date
 * period rather than in equal slots. Loop nesting and direction follow addg() in 90-unit bands and
 * the aaxo() flags, and each method issues segments before the labels gathered for them.
 */
using System;
using System.Collections;
using System.Drawing;

    internal partial struct ChartSeriesLayout
    {
        /// <summary>
        /// Draws stacked segments on a time-scale category axis. Categories come from
        /// CollectLabelExtents and each is placed by its date period. In stackMode 1 or 2 the first
        /// series' value is reduced by offset before mapping. Each category is finished in full,
        /// with segments drawn in InsertSorted order and then its labels placed, before the next
        /// category starts.
        /// </summary>
        private static void LayoutBarLabels(Canvas canvas, ChartContext context, float baseline, double value, int stackMode, double offset)
        {
            SeriesCollection3 seriesCollection = context.axnq();
            Axis2 valueAxis = context.axns();
            Axis2 categoryAxis = context.axnk();
            ArrayList labels = new ArrayList();
            // The category axis bounds are cast to int so DateDifference can count base-unit
            // periods between them. The +1 counts both ends, so a difference of 6 gives 7 slots
            // and categoryWidth becomes awkx()/7.
            int startValue = (int)categoryAxis.aaxw();
            int endValue = (int)categoryAxis.aaya();
            DateUnit baseUnitScale = categoryAxis.aaxg();
            int categoryInterval = AxisPainter.DateDifference(baseUnitScale, startValue, endValue, context.aded()) + 1;
            float categoryWidth = context.axnw().awkx() / (float)categoryInterval;
            // When aaxl() is true, both bounds go through SafeLog10 so they are in the same space
            // as the point values mapped below. Otherwise they are used as they are.
            double minValue;
            if (!valueAxis.aaxl())
            {
                minValue = valueAxis.aaxw();
            }
            else
            {
                minValue = ExportHelper.SafeLog10(valueAxis.aaxw());
            }
            double maxValue;
            if (!valueAxis.aaxl())
            {
                maxValue = valueAxis.aaya();
            }
            else
            {
                maxValue = ExportHelper.SafeLog10(valueAxis.aaya());
            }
            value = (valueAxis.aaxl() ? ExportHelper.SafeLog10(value) : value);
            // awks() is given categoryInterval, the slot count, rather than the number of
            // categories actually drawn.
            float barWidth = context.axnw().awks(false, categoryInterval, 1);
            float barDepth = context.axnw().awlb();
            // adcv() is a percentage of barWidth. Half the resulting gap is used as a leading
            // offset, so barWidth 40 and adcv() 50 give gapWidth 20 and move each bar 10 pixels
            // into its slot.
            float gapWidth = barWidth * context.adcv() / 100f;
            // The loop runs over these entries, while slot width comes from categoryInterval. The
            // two counts can differ, and each entry finds its own slot from its period.
            ArrayList categories = AxisScaleHelper.CollectLabelExtents(context.axnq().azfl(), context.aded());
            int count = categories.Count;
            for (int i = 0; i < count; i = checked(i + 1))
            {
                int categoryIndex = i;
                // When addg() exceeds 180, categories are visited from last to first; count 4
                // gives indices 3, 2, 1, 0. Position still comes from each category's own period,
                // so only the drawing order changes.
                if (context.addg() > 180)
                {
                    categoryIndex = count - 1 - i;
                }
                // Each entry's text must parse as an integer, or int.Parse throws FormatException.
                // GetPeriodStart then aligns the value to the start of its baseUnitScale period
                // before the offset to aaya() is measured.
                int periodValue = int.Parse(categories[categoryIndex].ToString());
                periodValue = AxisPainter.GetPeriodStart(baseUnitScale, periodValue, context.aded());
                int periodOffset = AxisPainter.DateDifference(baseUnitScale, periodValue, (int)categoryAxis.aaya(), context.aded());
                // position is awkv() plus half the gap plus periodOffset whole slots. With
                // categoryWidth 30, periodOffset 2 and gapWidth 20, the bar starts at awkv() + 70.
                float categoryOffset = (float)(categoryWidth * periodOffset);
                float position = context.axnw().awkv() + gapWidth / 2f + categoryOffset;
                // segments gathers this category's entries across all series so they can be sorted
                // before any is drawn.
                ArrayList segments = new ArrayList();
                IList seriesList = seriesCollection.azft();
                for (int j = 0; j < seriesList.Count; j = checked(j + 1))
                {
                    ChartSeries3 series = (ChartSeries3)seriesList[j];
                    int seriesIndex = series.bwzc();
                    ItemCollection7 points = series.bwyn();
                    // When the category axis aaxo() is set, only the data index is mirrored (count
                    // - 1 - index), while position keeps the unmirrored categoryIndex. Data order
                    // is therefore reversed across the slots.
                    int pointIndex = categoryIndex;
                    if (categoryAxis.aaxo())
                    {
                        pointIndex = count - 1 - pointIndex;
                    }
                    DataPoint2 point = points.GetItem(pointIndex);
                    // Null points, and points for which bnrj() or bxpi() is true, get neither a
                    // segment nor a label.
                    if (point != null && !point.bnrj() && !point.bxpi())
                    {
                        double pointValue = point.bnrv();
                        double stackedValue;
                        // ClampStackedValues may adjust pointValue and yields stackedValue, which
                        // the geometry below treats as the far end of this segment. When it
                        // returns false, the point is dropped entirely.
                        if (ChartGeometry.ClampStackedValues(ref pointValue, out stackedValue, seriesList, j, pointIndex, valueAxis.aaxw(), valueAxis.aaya()))
                        {
                            // stackedLength subtracts offset for every series, but pointValue is
                            // shifted only for the first series in stackMode 1 or 2. With offset
                            // 10 and pointValue = stackedValue = 25, that first segment starts at
                            // baseline. Without the shift, it would start 10 units away.
                            if (stackMode == 1 && j == 0)
                            {
                                pointValue -= offset;
                            }
                            else if (stackMode == 2 && j == 0)
                            {
                                pointValue -= offset;
                            }
                            // Lengths are in pixels: a value divided by (min - max) times awkz().
                            // With min 0, max 100 and awkz() 200, pointValue 25 gives -50 and
                            // stackedValue 60 gives -120, so the segment begins 70 pixels from
                            // baseline.
                            float length = (float)(pointValue / (minValue - maxValue) * (double)context.axnw().awkz());
                            float stackedLength = (float)((stackedValue - offset) / (minValue - maxValue) * (double)context.axnw().awkz());
                            float start;
                            float end;
                            // With aaxo() set, that example gives start at baseline - 70, and the
                            // negative length carries the end to baseline - 120. Otherwise both
                            // signs flip, giving start at baseline + 70 and end at baseline + 120.
                            if (valueAxis.aaxo())
                            {
                                start = baseline + (stackedLength - length);
                            }
                            else
                            {
                                start = baseline - (stackedLength - length);
                                length = -length;
                            }
                            // rawEnd is taken before start is clamped, so clamping start does not
                            // move the far end.
                            float rawEnd = start + length;
                            // Both ends are clamped into the band from awkw() - awkz() up to
                            // awkw(). With awkw() 300 and awkz() 200 that band is 100 to 300, so a
                            // segment from 280 to 340 becomes 280 to 300 with height 20.
                            if (start > context.axnw().awkw())
                            {
                                start = context.axnw().awkw();
                            }
                            if (start < context.axnw().awkw() - context.axnw().awkz())
                            {
                                start = context.axnw().awkw() - context.axnw().awkz();
                            }
                            if (rawEnd > context.axnw().awkw())
                            {
                                end = context.axnw().awkw();
                            }
                            else
                            {
                                end = rawEnd;
                            }
                            if (end < context.axnw().awkw() - context.axnw().awkz())
                            {
                                end = context.axnw().awkw() - context.axnw().awkz();
                            }
                            // height is negative in the aaxo() case and becomes zero when both
                            // ends clamp to the same edge.
                            float height = end - start;
                            // The draw loop below reads the entry back by index and casts: point,
                            // position (float), start (float), height (float), stackedValue
                            // (double). Order and boxed types must stay in step with those casts.
                            object[] segment = new object[]
                            {
                                point,
                                position,
                                start,
                                height,
                                stackedValue
                            };
                            // InsertSorted places the entry among this category's segments using
                            // pointValue and valueAxis, which fixes the order in which
                            // AppendSegment draws them.
                            ChartSeriesLayout.InsertSorted(pointValue, segment, segments, valueAxis);
                            // The anchor is computed from the clamped start and height, so it
                            // follows the part of the segment that lies inside the band.
                            PointF labelPoint = ChartSeriesLayout.ComputeLabelPoint(context, position, barWidth, barDepth, start, height);
                            // A label entry holds seriesIndex from bwzc() (not the loop index j),
                            // pointIndex, and the anchor. PlaceLabelTexts reads this layout.
                            object[] label = new object[]
                            {
                                seriesIndex,
                                pointIndex,
                                labelPoint
                            };
                            labels.Add(label);
                        }
                    }
                }
                // scale starts at 1.0 for each category and is passed by ref, so every
                // AppendSegment call in one category sees any change an earlier call made.
                double scale = 1.0;
                int k = 0;
                while (k < segments.Count)
                {
                    object[] entry = (object[])segments[k];
                    DataPoint2 entryPoint = (DataPoint2)entry[0];
                    ChartSeriesLayout.AppendSegment(canvas, entryPoint, context, (float)entry[1], barWidth, barDepth, (float)entry[2], (float)entry[3], (double)entry[4], ref scale);
                    k = checked(k + 1);
                }
                segments.Clear();
                // Labels are issued only after all of the category's segments. Clearing afterwards
                // keeps each label from being placed again with the next category.
                ChartSeriesLayout.PlaceLabelTexts(canvas, context, labels);
                labels.Clear();
            }
        }

        /// <summary>
        /// Draws percentage-stacked segments, each point being its share of the absolute total of
        /// all series at that point. It computes the baseline and hands time-scale category axes to
        /// LayoutOffsetLabels. Otherwise it spaces categoryCount equal slots across awkx() and
        /// draws one category at a time.
        /// </summary>
        internal static void LayoutStackedLabels(Canvas canvas, ChartContext context, double value, int categoryCount)
        {
            SeriesCollection3 seriesCollection = context.axnq();
            Axis2 valueAxis = context.axns();
            Axis2 categoryAxis = context.axnk();
            float baseline = 0f;
            // The baseline sits at the fraction |min / (min - max)| of awkz() from one edge. With
            // min -20, max 80, awkz() 200 and awkw() 300, that fraction is 0.2, or 40 pixels,
            // giving 260 when aaxo() is set and 140 otherwise.
            if (context.axns().aaxo())
            {
                baseline = context.axnw().awkw() - (float)Math.Abs(valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya())) * context.axnw().awkz();
            }
            else
            {
                baseline = context.axnw().awkw() - context.axnw().awkz() + (float)Math.Abs(valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya())) * context.axnw().awkz();
            }
            // The baseline is computed before the hand-off and passed on, so the time-scale layout
            // uses the same one.
            if (categoryAxis.aaxh() == AxisKind3.TimeScale)
            {
                ChartSeriesLayout.LayoutOffsetLabels(canvas, context, baseline, value);
                return;
            }
            ArrayList labels = new ArrayList();
            // Slots are equal here. With categoryCount 0 the division gives infinity, but the loop
            // below then does not run.
            float categoryWidth = context.axnw().awkx() / (float)categoryCount;
            double minValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaxw()) : valueAxis.aaxw());
            double maxValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaya()) : valueAxis.aaya());
            value = (valueAxis.aaxl() ? ExportHelper.SafeLog10(value) : value);
            float barWidth = context.axnw().awks(false, categoryCount, 1);
            float barDepth = context.axnw().awlb();
            // As in the time-scale layouts, half of gapWidth leads each bar inside its slot.
            float gapWidth = barWidth * context.adcv() / 100f;
            int i = 0;
            while (i < categoryCount)
            {
                int categoryIndex = i;
                // Categories are drawn from last to first when addg() exceeds 180. The position
                // below uses the reversed index, so each category stays in its own slot.
                if (context.addg() > 180)
                {
                    categoryIndex = categoryCount - 1 - i;
                }
                // With awkv() 50, categoryWidth 60, categoryIndex 2 and gapWidth 20, the bar's
                // left edge is 50 + 120 + 10 = 180.
                float position = context.axnw().awkv() + categoryWidth * (float)categoryIndex + gapWidth / 2f;
                ArrayList segments = new ArrayList();
                IList seriesList = seriesCollection.azft();
                int j = 0;
                while (j < seriesList.Count)
                {
                    ChartSeries3 series = (ChartSeries3)seriesList[j];
                    int seriesIndex = series.bwzc();
                    ItemCollection7 points = series.bwyn();
                    int pointIndex = categoryIndex;
                    // The category axis aaxo() flag mirrors only the data index, so the last point
                    // is drawn in the first slot.
                    if (categoryAxis.aaxo())
                    {
                        pointIndex = categoryCount - 1 - categoryIndex;
                    }
                    DataPoint2 point = points.GetItem(pointIndex);
                    int seriesPosition = j;
                    if (point != null && !point.bnrj() && !point.bxpi())
                    {
                        // total is the sum of absolute values of all series at pointIndex. A zero
                        // total, where every value there is zero, skips the point and also keeps
                        // the divisions by total below finite.
                        double total = ChartGeometry.SumAbsoluteValues(seriesList, pointIndex);
                        if (total != 0.0)
                        {
                            double pointValue = point.bnrv();
                            double stackedValue = pointValue;
                            // ClampStackedValuesScaled receives the whole axis and the total. A
                            // false result drops this point.
                            if (ChartGeometry.ClampStackedValuesScaled(ref pointValue, out stackedValue, seriesList, seriesPosition, pointIndex, valueAxis, total))
                            {
                                // Values become percentages before mapping. pointValue 30 of total
                                // 120 is 25, and with min 0, max 100 and awkz() 200 that maps to
                                // -50 pixels. The axis bounds are therefore compared against
                                // percentages here.
                                float length = (float)(pointValue * 100.0 / total / (minValue - maxValue) * (double)context.axnw().awkz());
                                float stackedLength = (float)(stackedValue * 100.0 / total / (minValue - maxValue) * (double)context.axnw().awkz());
                                float start;
                                float end;
                                // The start/end rule and clamping match LayoutBarLabels, but
                                // without any offset: the segment starts at the stacked share
                                // minus this point's share.
                                if (valueAxis.aaxo())
                                {
                                    start = baseline + (stackedLength - length);
                                }
                                else
                                {
                                    start = baseline - (stackedLength - length);
                                    length = -length;
                                }
                                float rawEnd = start + length;
                                if (start > context.axnw().awkw())
                                {
                                    start = context.axnw().awkw();
                                }
                                if (start < context.axnw().awkw() - context.axnw().awkz())
                                {
                                    start = context.axnw().awkw() - context.axnw().awkz();
                                }
                                if (rawEnd > context.axnw().awkw())
                                {
                                    end = context.axnw().awkw();
                                }
                                else
                                {
                                    end = rawEnd;
                                }
                                if (end < context.axnw().awkw() - context.axnw().awkz())
                                {
                                    end = context.axnw().awkw() - context.axnw().awkz();
                                }
                                float height = end - start;
                                object[] segment = new object[]
                                {
                                    point,
                                    position,
                                    start,
                                    height,
                                    stackedValue
                                };
                                // Sorting is still by the unscaled pointValue, not by its
                                // percentage. Dividing every value by the same positive total
                                // keeps their order unchanged.
                                ChartSeriesLayout.InsertSorted(pointValue, segment, segments, valueAxis);
                                PointF labelPoint = ChartSeriesLayout.ComputeLabelPoint(context, position, barWidth, barDepth, start, height);
                                object[] label = new object[]
                                {
                                    seriesIndex,
                                    pointIndex,
                                    labelPoint
                                };
                                labels.Add(label);
                            }
                        }
                    }
                    j = checked(j + 1);
                }
                // scale is shared by ref among this category's AppendSegment calls and reset for
                // the next category.
                double scale = 1.0;
                int k = 0;
                while (k < segments.Count)
                {
                    object[] entry = (object[])segments[k];
                    DataPoint2 entryPoint = (DataPoint2)entry[0];
                    ChartSeriesLayout.AppendSegment(canvas, entryPoint, context, (float)entry[1], barWidth, barDepth, (float)entry[2], (float)entry[3], (double)entry[4], ref scale);
                    checked
                    {
                        k++;
                    }
                }
                segments.Clear();
                // This category's labels are issued after its segments, then cleared before the
                // next category.
                ChartSeriesLayout.PlaceLabelTexts(canvas, context, labels);
                labels.Clear();
                checked
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Percentage-stacked layout for a time-scale category axis, reached from
        /// LayoutStackedLabels with its baseline. It combines the date-period placement used in
        /// LayoutBarLabels with the percentage mapping of LayoutStackedLabels.
        /// </summary>
        private static void LayoutOffsetLabels(Canvas canvas, ChartContext context, float baseline, double value)
        {
            SeriesCollection3 seriesCollection = context.axnq();
            Axis2 valueAxis = context.axns();
            Axis2 categoryAxis = context.axnk();
            ArrayList labels = new ArrayList();
            int startValue = (int)categoryAxis.aaxw();
            int endValue = (int)categoryAxis.aaya();
            DateUnit baseUnitScale = categoryAxis.aaxg();
            // Slot count is the number of base-unit periods between the axis bounds, inclusive.
            // categoryWidth and awks() both use it.
            int categoryInterval = AxisPainter.DateDifference(baseUnitScale, startValue, endValue, context.aded()) + 1;
            float categoryWidth = context.axnw().awkx() / (float)categoryInterval;
            double minValue;
            if (!valueAxis.aaxl())
            {
                minValue = valueAxis.aaxw();
            }
            else
            {
                minValue = ExportHelper.SafeLog10(valueAxis.aaxw());
            }
            double maxValue;
            if (!valueAxis.aaxl())
            {
                maxValue = valueAxis.aaya();
            }
            else
            {
                maxValue = ExportHelper.SafeLog10(valueAxis.aaya());
            }
            value = (valueAxis.aaxl() ? ExportHelper.SafeLog10(value) : value);
            float barWidth = context.axnw().awks(false, categoryInterval, 1);
            float barDepth = context.axnw().awlb();
            float gapWidth = barWidth * context.adcv() / 100f;
            // Categories drawn are the entries returned here, and count bounds both the loop and
            // the mirrored indices.
            ArrayList categories = AxisScaleHelper.CollectLabelExtents(context.axnq().azfl(), context.aded());
            int count = categories.Count;
            for (int i = 0; i < count; i = checked(i + 1))
            {
                int categoryIndex = i;
                if (context.addg() > 180)
                {
                    categoryIndex = count - 1 - i;
                }
                // Each entry's text must parse as an integer or int.Parse throws. The period
                // start, not the raw value, decides the slot.
                int periodValue = int.Parse(categories[categoryIndex].ToString());
                periodValue = AxisPainter.GetPeriodStart(baseUnitScale, periodValue, context.aded());
                int periodOffset = AxisPainter.DateDifference(baseUnitScale, periodValue, (int)categoryAxis.aaya(), context.aded());
                float categoryOffset = (float)(categoryWidth * periodOffset);
                // position is the slot's left edge plus half the gap, measured in whole slots from
                // periodOffset.
                float position = context.axnw().awkv() + gapWidth / 2f + categoryOffset;
                ArrayList segments = new ArrayList();
                IList seriesList = seriesCollection.azft();
                for (int j = 0; j < seriesList.Count; j = checked(j + 1))
                {
                    ChartSeries3 series = (ChartSeries3)seriesList[j];
                    int seriesIndex = series.bwzc();
                    ItemCollection7 points = series.bwyn();
                    int pointIndex = categoryIndex;
                    if (categoryAxis.aaxo())
                    {
                        // The mirror uses count, the number of entries, not categoryInterval.
                        pointIndex = count - 1 - categoryIndex;
                    }
                    DataPoint2 point = points.GetItem(pointIndex);
                    int seriesPosition = j;
                    if (point != null && !point.bnrj() && !point.bxpi())
                    {
                        // A zero absolute total skips the point before any percentage is taken.
                        double total = ChartGeometry.SumAbsoluteValues(seriesList, pointIndex);
                        if (total != 0.0)
                        {
                            double pointValue = point.bnrv();
                            double stackedValue = pointValue;
                            if (ChartGeometry.ClampStackedValuesScaled(ref pointValue, out stackedValue, seriesList, seriesPosition, pointIndex, valueAxis, total))
                            {
                                // Both lengths are percentages of total mapped through (min - max)
                                // and awkz(). For example, 30 of 120 is 25 percent, or -50 pixels
                                // with bounds 0 and 100 and awkz() 200.
                                float length = (float)(pointValue * 100.0 / total / (minValue - maxValue) * (double)context.axnw().awkz());
                                float stackedLength = (float)(stackedValue * 100.0 / total / (minValue - maxValue) * (double)context.axnw().awkz());
                                float start;
                                float end;
                                // Orientation follows the value axis aaxo() flag as in the other
                                // stacked layouts, and the ends are then clamped to the band
                                // awkw() - awkz() through awkw().
                                if (valueAxis.aaxo())
                                {
                                    start = baseline + (stackedLength - length);
                                }
                                else
                                {
                                    start = baseline - (stackedLength - length);
                                    length = -length;
                                }
                                float rawEnd = start + length;
                                if (start > context.axnw().awkw())
                                {
                                    start = context.axnw().awkw();
                                }
                                if (start < context.axnw().awkw() - context.axnw().awkz())
                                {
                                    start = context.axnw().awkw() - context.axnw().awkz();
                                }
                                if (rawEnd > context.axnw().awkw())
                                {
                                    end = context.axnw().awkw();
                                }
                                else
                                {
                                    end = rawEnd;
                                }
                                if (end < context.axnw().awkw() - context.axnw().awkz())
                                {
                                    end = context.axnw().awkw() - context.axnw().awkz();
                                }
                                float height = end - start;
                                object[] segment = new object[]
                                {
                                    point,
                                    position,
                                    start,
                                    height,
                                    stackedValue
                                };
                                // Entries are kept in InsertSorted order so the draw loop below
                                // issues them in that order.
                                ChartSeriesLayout.InsertSorted(pointValue, segment, segments, valueAxis);
                                PointF labelPoint = ChartSeriesLayout.ComputeLabelPoint(context, position, barWidth, barDepth, start, height);
                                object[] label = new object[]
                                {
                                    seriesIndex,
                                    pointIndex,
                                    labelPoint
                                };
                                labels.Add(label);
                            }
                        }
                    }
                }
                // scale begins at 1.0 for every category and is threaded through each
                // AppendSegment call by ref.
                double scale = 1.0;
                int k = 0;
                while (k < segments.Count)
                {
                    object[] entry = (object[])segments[k];
                    DataPoint2 entryPoint = (DataPoint2)entry[0];
                    ChartSeriesLayout.AppendSegment(canvas, entryPoint, context, (float)entry[1], barWidth, barDepth, (float)entry[2], (float)entry[3], (double)entry[4], ref scale);
                    checked
                    {
                        k++;
                    }
                }
                segments.Clear();
                // Labels follow the category's segments and are cleared so none is placed twice.
                ChartSeriesLayout.PlaceLabelTexts(canvas, context, labels);
                labels.Clear();
            }
        }

        /// <summary>
        /// Draws one segment per series and category from baseline to the point's mapped value, and
        /// places each label right after its own segment. Time-scale category axes go to
        /// LayoutColumnLabels. The body runs in a checked context, so integer overflow in index
        /// arithmetic throws OverflowException.
        /// </summary>
        internal static void LayoutCategoryLabels(Canvas canvas, ChartContext context, float baseline, double value, int categoryCount)
        {
            checked
            {
                SeriesCollection3 seriesCollection = context.axnq();
                Axis2 valueAxis = context.axns();
                Axis2 categoryAxis = context.axnk();
                if (categoryAxis.aaxh() == AxisKind3.TimeScale)
                {
                    ChartSeriesLayout.LayoutColumnLabels(canvas, context, baseline, value);
                    return;
                }
                // adct(), adcu() and adcv() are percentages and are turned into ratios here.
                float depthRatio = context.adct() / 100f;
                float depthGapRatio = context.adcu() / 100f;
                float gapRatio = context.adcv() / 100f;
                ArrayList labels = new ArrayList();
                float categoryWidth = context.axnw().awkx() / (float)categoryCount;
                double minValue;
                if (!valueAxis.aaxl())
                {
                    minValue = valueAxis.aaxw();
                }
                else
                {
                    minValue = ExportHelper.SafeLog10(valueAxis.aaxw());
                }
                double maxValue;
                if (!valueAxis.aaxl())
                {
                    maxValue = valueAxis.aaya();
                }
                else
                {
                    maxValue = ExportHelper.SafeLog10(valueAxis.aaya());
                }
                value = (valueAxis.aaxl() ? ExportHelper.SafeLog10(value) : value);
                // barWidth plus gapWidth always equals categoryWidth. With categoryWidth 60 and
                // adcv() 50, the bar is 40 wide and the gap 20, so the bar sits 10 pixels into its
                // slot.
                float barWidth = categoryWidth / (1f + gapRatio);
                float gapWidth = barWidth * gapRatio;
                // Depth scales with the slot: categoryWidth 60, adct() 100 and adcu() 150 give 60
                // × 1 / 2.5 = 24.
                float barDepth = categoryWidth * depthRatio / (1f + depthGapRatio);
                IList seriesList = seriesCollection.azft();
                // When addg() is in [0,90) or [180,270), categories are nested inside series; in
                // [90,180) or [270,360), series are nested inside categories. Values outside 0 to
                // 359 match neither branch, so nothing is drawn.
                if (context.addg() >= 0 && context.addg() < 90 || (context.addg() >= 180 && context.addg() < 270))
                {
                    for (int i = 0; i < seriesList.Count; i = checked(i + 1))
                    {
                        // Series start from the last one, and in [180,270) the mirror restores
                        // first-to-last. axnu().aaxo() mirrors once more. With 3 series and addg()
                        // 45, positions go 2, 1, 0, or 0, 1, 2 when axnu().aaxo() is set.
                        int seriesPosition = seriesList.Count - 1 - i;
                        if (context.addg() >= 180 && context.addg() < 270)
                        {
                            seriesPosition = seriesList.Count - 1 - seriesPosition;
                        }
                        if (context.axnu().aaxo())
                        {
                            seriesPosition = seriesList.Count - 1 - seriesPosition;
                        }
                        ChartSeries3 series = (ChartSeries3)seriesList[seriesPosition];
                        int seriesIndex = series.bwzc();
                        ItemCollection7 points = series.bwyn();
                        int j = 0;
                        while (j < categoryCount)
                        {
                            int categoryIndex = j;
                            // In [180,270), categories are also walked from last to first, and the
                            // position below follows the reversed index.
                            if (context.addg() >= 180 && context.addg() < 270)
                            {
                                categoryIndex = categoryCount - 1 - categoryIndex;
                            }
                            // The bar's left edge is its slot start plus half the gap, then
                            // shifted by awkv().
                            float position = categoryWidth * (float)categoryIndex + gapWidth / 2f;
                            position = context.axnw().awkv() + position;
                            int pointIndex = categoryIndex;
                            // As elsewhere, the category axis aaxo() flag mirrors only which point
                            // is read, not where it is drawn.
                            if (categoryAxis.aaxo())
                            {
                                pointIndex = categoryCount - 1 - categoryIndex;
                            }
                            DataPoint2 point = points.GetItem(pointIndex);
                            if (point != null && !point.bnrj() && !point.bxpi())
                            {
                                // bnuk() maps the raw value into the axis's space before the
                                // difference with value, which has already been through SafeLog10
                                // on a log axis.
                                double scaledValue = valueAxis.bnuk(point.bnrv());
                                // height runs from value to the point's value. With value 0, a
                                // scaled value of 50, min 0, max 100 and awkz() 200, height is (0
                                // - 50) / (-100) × 200 = 100, or -100 once the value axis aaxo()
                                // flag flips it.
                                float height = (float)((value - scaledValue) / (minValue - maxValue) * (double)context.axnw().awkz());
                                if (valueAxis.aaxo())
                                {
                                    height = -height;
                                }
                                // Both calls get the same 1-based series number (seriesIndex + 1)
                                // and series count, so the segment and its label anchor are
                                // computed from the same inputs.
                                ChartSeriesLayout.AddSegmentByKind(canvas, point, context, baseline, height, position, barWidth, barDepth, seriesIndex + 1, seriesList.Count);
                                PointF labelPoint = ChartSeriesLayout.ComputeEdgePoint(context, baseline, height, position, barWidth, barDepth, seriesIndex + 1, seriesList.Count);
                                // labels holds one entry at a time here. It is cleared, filled
                                // with this point's label and placed at once, so each label is
                                // issued right after its own segment rather than at the end of a
                                // category.
                                labels.Clear();
                                object[] label = new object[]
                                {
                                    seriesIndex,
                                    pointIndex,
                                    labelPoint
                                };
                                labels.Add(label);
                                ChartSeriesLayout.PlaceLabelTexts(canvas, context, labels);
                            }
                            j = checked(j + 1);
                        }
                    }
                    // Returning here keeps the second quadrant test from running after the first
                    // branch has drawn.
                    return;
                }
                // In this branch each category is finished across all series before the next one
                // starts.
                if (context.addg() >= 90 && context.addg() < 180 || (context.addg() >= 270 && context.addg() < 360))
                {
                    for (int k = 0; k < categoryCount; k = checked(k + 1))
                    {
                        int categoryIndex = k;
                        // In [270,360) categories are walked last to first; in [90,180) they go
                        // first to last.
                        if (context.addg() >= 270 && context.addg() < 360)
                        {
                            categoryIndex = categoryCount - 1 - categoryIndex;
                        }
                        for (int l = 0; l < seriesList.Count; l = checked(l + 1))
                        {
                            int seriesPosition = l;
                            // Series go first to last, reversed in [270,360), and reversed again
                            // when axnu().aaxo() is set. Both mirrors together restore
                            // first-to-last.
                            if (context.addg() >= 270 && context.addg() < 360)
                            {
                                seriesPosition = seriesList.Count - 1 - seriesPosition;
                            }
                            if (context.axnu().aaxo())
                            {
                                seriesPosition = seriesList.Count - 1 - seriesPosition;
                            }
                            ChartSeries3 series = (ChartSeries3)seriesList[seriesPosition];
                            int seriesIndex = series.bwzc();
                            float position = categoryWidth * (float)categoryIndex + gapWidth / 2f;
                            position = context.axnw().awkv() + position;
                            ItemCollection7 points = series.bwyn();
                            int pointIndex = categoryIndex;
                            if (categoryAxis.aaxo())
                            {
                                pointIndex = categoryCount - 1 - categoryIndex;
                            }
                            DataPoint2 point = points.GetItem(pointIndex);
                            // In this quadrant both flags are checked, so points marked by bxpi
                            // are skipped here, as in the first quadrant.
                            if (point != null && !point.bnrj() && !point.bxpi())
                            {
                                // The height mapping and the aaxo() sign flip are the same as in
                                // the first branch.
                                double scaledValue = valueAxis.bnuk(point.bnrv());
                                float height = (float)((value - scaledValue) / (minValue - maxValue) * (double)context.axnw().awkz());
                                if (valueAxis.aaxo())
                                {
                                    height = -height;
                                }
                                ChartSeriesLayout.AddSegmentByKind(canvas, point, context, baseline, height, position, barWidth, barDepth, seriesIndex + 1, seriesList.Count);
                                PointF labelPoint = ChartSeriesLayout.ComputeEdgePoint(context, baseline, height, position, barWidth, barDepth, seriesIndex + 1, seriesList.Count);
                                // As above, each label is placed immediately after its own
                                // segment.
                                labels.Clear();
                                object[] label = new object[]
                                {
                                    seriesIndex,
                                    pointIndex,
                                    labelPoint
                                };
                                labels.Add(label);
                                ChartSeriesLayout.PlaceLabelTexts(canvas, context, labels);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Time-scale variant of LayoutCategoryLabels. Heights, quadrant ordering and
        /// one-label-at-a-time placement are the same, but categories come from CollectLabelExtents
        /// and are placed by date period. Its point filter checks only bnrj(), so points with
        /// bxpi() set are still drawn and labelled.
        /// </summary>
        private static void LayoutColumnLabels(Canvas canvas, ChartContext context, float baseline, double value)
        {
            checked
            {
                SeriesCollection3 seriesCollection = context.axnq();
                Axis2 valueAxis = context.axns();
                Axis2 categoryAxis = context.axnk();
                Axis2 seriesAxis = context.axnu();
                float depthRatio = context.adct() / 100f;
                float depthGapRatio = context.adcu() / 100f;
                float gapRatio = context.adcv() / 100f;
                ArrayList labels = new ArrayList();
                int startValue = (int)categoryAxis.aaxw();
                int endValue = (int)categoryAxis.aaya();
                DateUnit baseUnitScale = categoryAxis.aaxg();
                // Slot count covers every base-unit period between the axis bounds, inclusive.
                // categoryWidth, and through it barWidth and barDepth, derive from it.
                int categoryInterval = AxisPainter.DateDifference(baseUnitScale, startValue, endValue, context.aded()) + 1;
                float categoryWidth = context.axnw().awkx() / (float)categoryInterval;
                double minValue;
                if (!valueAxis.aaxl())
                {
                    minValue = valueAxis.aaxw();
                }
                else
                {
                    minValue = ExportHelper.SafeLog10(valueAxis.aaxw());
                }
                double maxValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaya()) : valueAxis.aaya());
                value = (valueAxis.aaxl() ? ExportHelper.SafeLog10(value) : value);
                float barWidth = categoryWidth / (1f + gapRatio);
                float gapWidth = barWidth * gapRatio;
                float barDepth = categoryWidth * depthRatio / (1f + depthGapRatio);
                IList seriesList = seriesCollection.azft();
                // count is the number of entries actually drawn and bounds every loop and mirror
                // below.
                ArrayList categories = AxisScaleHelper.CollectLabelExtents(context.axnq().azfl(), context.aded());
                int count = categories.Count;
                // The quadrant split matches LayoutCategoryLabels: series are outermost for [0,90)
                // and [180,270), and categories outermost for [90,180) and [270,360).
                if (context.addg() >= 0 && context.addg() < 90 || (context.addg() >= 180 && context.addg() < 270))
                {
                    for (int i = 0; i < seriesList.Count; i = checked(i + 1))
                    {
                        // Series order starts at the last series, is restored for [180,270), and
                        // is mirrored again by seriesAxis.aaxo().
                        int seriesPosition = seriesList.Count - 1 - i;
                        if (context.addg() >= 180 && context.addg() < 270)
                        {
                            seriesPosition = seriesList.Count - 1 - seriesPosition;
                        }
                        if (seriesAxis.aaxo())
                        {
                            seriesPosition = seriesList.Count - 1 - seriesPosition;
                        }
                        ChartSeries3 series = (ChartSeries3)seriesList[seriesPosition];
                        int seriesIndex = series.bwzc();
                        ItemCollection7 points = series.bwyn();
                        for (int j = 0; j < count; j = checked(j + 1))
                        {
                            int categoryIndex = j;
                            if (context.addg() >= 180 && context.addg() < 270)
                            {
                                categoryIndex = count - 1 - categoryIndex;
                            }
                            // Each entry must parse as an integer. Its period start, measured in
                            // slots from aaya(), gives the bar's left edge plus half the gap.
                            int periodValue = int.Parse(categories[categoryIndex].ToString());
                            periodValue = AxisPainter.GetPeriodStart(baseUnitScale, periodValue, context.aded());
                            int periodOffset = AxisPainter.DateDifference(baseUnitScale, periodValue, (int)categoryAxis.aaya(), context.aded());
                            float categoryOffset = (float)(categoryWidth * periodOffset);
                            float position = context.axnw().awkv() + categoryOffset + gapWidth / 2f;
                            int pointIndex = categoryIndex;
                            // Only the data index is mirrored by the category axis aaxo() flag.
                            // The slot still comes from the entry's own period.
                            if (categoryAxis.aaxo())
                            {
                                pointIndex = count - 1 - categoryIndex;
                            }
                            DataPoint2 point = points.GetItem(pointIndex);
                            // Only bnrj() is tested here, so a non-null point is drawn whenever
                            // bnrj() is false.
                            if (point != null && !point.bnrj())
                            {
                                double scaledValue = valueAxis.bnuk(point.bnrv());
                                // Same mapping as LayoutCategoryLabels: the distance from value to
                                // the bnuk()-mapped point value over (min - max), times awkz(),
                                // negated when the value axis aaxo() is set.
                                float height = (float)((value - scaledValue) / (minValue - maxValue) * (double)context.axnw().awkz());
                                if (valueAxis.aaxo())
                                {
                                    height = -height;
                                }
                                ChartSeriesLayout.AddSegmentByKind(canvas, point, context, baseline, height, position, barWidth, barDepth, seriesIndex + 1, seriesList.Count);
                                PointF labelPoint = ChartSeriesLayout.ComputeEdgePoint(context, baseline, height, position, barWidth, barDepth, seriesIndex + 1, seriesList.Count);
                                // One label per call: each point's label is placed as soon as its
                                // segment is added.
                                labels.Clear();
                                object[] label = new object[]
                                {
                                    seriesIndex,
                                    pointIndex,
                                    labelPoint
                                };
                                labels.Add(label);
                                ChartSeriesLayout.PlaceLabelTexts(canvas, context, labels);
                            }
                        }
                    }
                    return;
                }
                // Here position is computed once per category, before the series loop, because
                // every series in the category shares the slot.
                if (context.addg() >= 90 && context.addg() < 180 || (context.addg() >= 270 && context.addg() < 360))
                {
                    for (int k = 0; k < count; k = checked(k + 1))
                    {
                        int categoryIndex = k;
                        if (context.addg() >= 270 && context.addg() < 360)
                        {
                            categoryIndex = count - 1 - categoryIndex;
                        }
                        // Same parse, period start and slot offset as the first branch.
                        int periodValue = int.Parse(categories[categoryIndex].ToString());
                        periodValue = AxisPainter.GetPeriodStart(baseUnitScale, periodValue, context.aded());
                        int periodOffset = AxisPainter.DateDifference(baseUnitScale, periodValue, (int)categoryAxis.aaya(), context.aded());
                        float categoryOffset = (float)(categoryWidth * periodOffset);
                        float position = context.axnw().awkv() + categoryOffset + gapWidth / 2f;
                        for (int l = 0; l < seriesList.Count; l = checked(l + 1))
                        {
                            int seriesPosition = l;
                            // Series go first to last, reversed in [270,360) and again by
                            // seriesAxis.aaxo().
                            if (context.addg() >= 270 && context.addg() < 360)
                            {
                                seriesPosition = seriesList.Count - 1 - seriesPosition;
                            }
                            if (seriesAxis.aaxo())
                            {
                                seriesPosition = seriesList.Count - 1 - seriesPosition;
                            }
                            ChartSeries3 series = (ChartSeries3)seriesList[seriesPosition];
                            int seriesIndex = series.bwzc();
                            ItemCollection7 points = series.bwyn();
                            int pointIndex = categoryIndex;
                            if (categoryAxis.aaxo())
                            {
                                pointIndex = count - 1 - categoryIndex;
                            }
                            DataPoint2 point = points.GetItem(pointIndex);
                            // As in the first branch, only bnrj() excludes a non-null point.
                            if (point != null && !point.bnrj())
                            {
                                double scaledValue = valueAxis.bnuk(point.bnrv());
                                float height = (float)((value - scaledValue) / (minValue - maxValue) * (double)context.axnw().awkz());
                                if (valueAxis.aaxo())
                                {
                                    height = -height;
                                }
                                ChartSeriesLayout.AddSegmentByKind(canvas, point, context, baseline, height, position, barWidth, barDepth, seriesIndex + 1, seriesList.Count);
                                PointF labelPoint = ChartSeriesLayout.ComputeEdgePoint(context, baseline, height, position, barWidth, barDepth, seriesIndex + 1, seriesList.Count);
                                labels.Clear();
                                object[] label = new object[]
                                {
                                    seriesIndex,
                                    pointIndex,
                                    labelPoint
                                };
                                labels.Add(label);
                                ChartSeriesLayout.PlaceLabelTexts(canvas, context, labels);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds connected segments per series. Each point becomes an entry holding the PointF[]
        /// from BuildEdgePoints, skipped points become null entries, and DrawAllSegments draws one
        /// series' list before that series' labels are placed. Time-scale category axes go to
        /// LayoutLabels. Both quadrant branches loop series outermost.
        /// </summary>
        internal static void LayoutGroupedLabels(Canvas canvas, ChartContext context, float baseline, double value, int categoryCount)
        {
            checked
            {
                SeriesCollection3 seriesCollection = context.axnq();
                Axis2 valueAxis = context.axns();
                Axis2 categoryAxis = context.axnk();
                if (categoryAxis.aaxh() == AxisKind3.TimeScale)
                {
                    ChartSeriesLayout.LayoutLabels(canvas, context, baseline, value);
                    return;
                }
                float depthRatio = context.adct() / 100f;
                float depthGapRatio = context.adcu() / 100f;
                ArrayList labels = new ArrayList();
                double minValue;
                if (!valueAxis.aaxl())
                {
                    minValue = valueAxis.aaxw();
                }
                else
                {
                    minValue = ExportHelper.SafeLog10(valueAxis.aaxw());
                }
                double maxValue;
                if (!valueAxis.aaxl())
                {
                    maxValue = valueAxis.aaya();
                }
                else
                {
                    maxValue = ExportHelper.SafeLog10(valueAxis.aaya());
                }
                value = (valueAxis.aaxl() ? ExportHelper.SafeLog10(value) : value);
                // With betweenCategories, the width is split into categoryCount slots and points
                // sit in their centres. Otherwise there are categoryCount - 1 intervals with
                // points on the boundaries, raised to 1 so a single category does not divide by
                // zero. 5 categories give 5 or 4 divisions.
                int divisions = 0;
                bool betweenCategories = categoryAxis.aaxb() || context.addc();
                if (betweenCategories)
                {
                    divisions = categoryCount;
                }
                else
                {
                    divisions = categoryCount - 1;
                    if (divisions == 0)
                    {
                        divisions = 1;
                    }
                }
                float categoryWidth = context.axnw().awkx() / (float)divisions;
                // The depth ratio is taken from categoryWidth, so it follows the chosen division
                // count.
                float depth = categoryWidth * depthRatio / (1f + depthGapRatio);
                // segments is reused for every series. It is filled, drawn and cleared once per
                // series.
                ArrayList segments = new ArrayList();
                IList seriesList = seriesCollection.azft();
                // As in the other layouts, addg() picks the series and category order, but each
                // series is always completed before the next.
                if (context.addg() >= 0 && context.addg() < 90 || (context.addg() >= 180 && context.addg() < 270))
                {
                    for (int i = 0; i < seriesList.Count; i = checked(i + 1))
                    {
                        // Series start from the last one, are restored to first-to-last in
                        // [180,270), and are mirrored again by axnu().aaxo().
                        int seriesPosition = seriesList.Count - 1 - i;
                        if (context.addg() >= 180 && context.addg() < 270)
                        {
                            seriesPosition = seriesList.Count - 1 - seriesPosition;
                        }
                        if (context.axnu().aaxo())
                        {
                            seriesPosition = seriesList.Count - 1 - seriesPosition;
                        }
                        ChartSeries3 series = (ChartSeries3)seriesList[seriesPosition];
                        int seriesIndex = series.bwzc();
                        ItemCollection7 points = series.bwyn();
                        for (int j = 0; j < categoryCount; j = checked(j + 1))
                        {
                            int categoryIndex = j;
                            // In [180,270), categories within a series are visited last to first,
                            // so the list passed to DrawAllSegments runs in that order too.
                            if (context.addg() >= 180 && context.addg() < 270)
                            {
                                categoryIndex = categoryCount - 1 - categoryIndex;
                            }
                            // With awkv() 40, categoryWidth 50 and index 2, the point sits at 140,
                            // or at 165 when betweenCategories centres it.
                            float position = categoryWidth * (float)categoryIndex;
                            position = context.axnw().awkv() + position;
                            if (betweenCategories)
                            {
                                position += categoryWidth / 2f;
                            }
                            int pointIndex = categoryIndex;
                            if (categoryAxis.aaxo())
                            {
                                pointIndex = categoryCount - 1 - categoryIndex;
                            }
                            DataPoint2 point = points.GetItem(pointIndex);
                            // Only bnrj() excludes a non-null point in this method.
                            if (point != null && !point.bnrj())
                            {
                                double scaledValue = valueAxis.bnuk(point.bnrv());
                                float height = (float)((value - scaledValue) / (minValue - maxValue) * (double)context.axnw().awkz());
                                if (valueAxis.aaxo())
                                {
                                    height = -height;
                                }
                                // The entry is the point and the PointF[] from BuildEdgePoints.
                                // The label below reads element [1] back by casting it to
                                // PointF[].
                                object[] segment = new object[]
                                {
                                    point,
                                    ChartSeriesLayout.BuildEdgePoints(canvas, context, baseline, height, position, depth, seriesIndex + 1, seriesList.Count)
                                };
                                segments.Add(segment);
                                // The label anchor is the first edge point, or the second when
                                // addg() is in [90,270).
                                int edge = 0;
                                if (context.addg() >= 90 && context.addg() < 270)
                                {
                                    edge = 1;
                                }
                                object[] label = new object[]
                                {
                                    seriesIndex,
                                    pointIndex,
                                    ((PointF[])segment[1])[edge]
                                };
                                labels.Add(label);
                            }
                            else
                            {
                                // A null keeps one entry per category visited, so DrawAllSegments
                                // gets a list aligned with the categories even when some points
                                // are skipped.
                                segments.Add(null);
                            }
                        }
                        // The whole series is drawn before its labels are issued. Both lists are
                        // then cleared for the next series.
                        ChartSeriesLayout.DrawAllSegments(canvas, context, segments);
                        segments.Clear();
                        ChartSeriesLayout.PlaceLabelTexts(canvas, context, labels);
                        labels.Clear();
                    }
                    return;
                }
                if (context.addg() >= 90 && context.addg() < 180 || (context.addg() >= 270 && context.addg() < 360))
                {
                    for (int k = 0; k < seriesList.Count; k = checked(k + 1))
                    {
                        // Series go first to last, are mirrored in [270,360), and mirrored again
                        // by axnu().aaxo().
                        int seriesPosition = k;
                        if (context.addg() >= 270 && context.addg() < 360)
                        {
                            seriesPosition = seriesList.Count - 1 - seriesPosition;
                        }
                        if (context.axnu().aaxo())
                        {
                            seriesPosition = seriesList.Count - 1 - seriesPosition;
                        }
                        ChartSeries3 series = (ChartSeries3)seriesList[seriesPosition];
                        int seriesIndex = series.bwzc();
                        ItemCollection7 points = series.bwyn();
                        for (int l = 0; l < categoryCount; l = checked(l + 1))
                        {
                            int categoryIndex = l;
                            // Categories are reversed only in [270,360); in [90,180) they run
                            // first to last.
                            if (context.addg() >= 270 && context.addg() < 360)
                            {
                                categoryIndex = categoryCount - 1 - categoryIndex;
                            }
                            // Placement matches the first branch: slot boundaries, or slot centres
                            // when betweenCategories.
                            float position = categoryWidth * (float)categoryIndex;
                            position = context.axnw().awkv() + position;
                            if (betweenCategories)
                            {
                                position += categoryWidth / 2f;
                            }
                            int pointIndex = categoryIndex;
                            if (categoryAxis.aaxo())
                            {
                                pointIndex = categoryCount - 1 - categoryIndex;
                            }
                            DataPoint2 point = points.GetItem(pointIndex);
                            // As in the first quadrant, this branch adds a null placeholder for a
                            // skipped point. The entries in segments then line up with categories,
                            // and neighbours on either side of a gap are not joined.
                            if (point != null && !point.bnrj())
                            {
                                double scaledValue = valueAxis.bnuk(point.bnrv());
                                float height = (float)((value - scaledValue) / (minValue - maxValue) * (double)context.axnw().awkz());
                                if (valueAxis.aaxo())
                                {
                                    height = -height;
                                }
                                // The entry layout is the same as in the first branch: the point,
                                // then the PointF[] from BuildEdgePoints.
                                object[] segment = new object[]
                                {
                                    point,
                                    ChartSeriesLayout.BuildEdgePoints(canvas, context, baseline, height, position, depth, seriesIndex + 1, seriesList.Count)
                                };
                                segments.Add(segment);
                                // In this branch addg() in [90,180) selects edge point 1, and
                                // [270,360) selects edge point 0.
                                int edge = 0;
                                if (context.addg() >= 90 && context.addg() < 270)
                                {
                                    edge = 1;
                                }
                                object[] label = new object[]
                                {
                                    seriesIndex,
                                    pointIndex,
                                    ((PointF[])segment[1])[edge]
                                };
                                labels.Add(label);
                            }
                            else
                            {
                                segments.Add(null);
                            }
                        }
                        // Each series is drawn in full before its labels are placed, and the lists
                        // are then emptied.
                        ChartSeriesLayout.DrawAllSegments(canvas, context, segments);
                        segments.Clear();
                        ChartSeriesLayout.PlaceLabelTexts(canvas, context, labels);
                        labels.Clear();
                    }
                }
            }
        }
    }
