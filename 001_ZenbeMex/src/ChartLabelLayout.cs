/*
 * Works out which data-label slots of a chart series are in use and how many there are. For most
 * chart kinds the count is the point count, plus one for radar series with more than two points.
 * For the extended chart kind the count depends on the series layout. Box-and-whisker and treemap
 * series build an explicit list of active label indexes, which the range also counts, while other
 * layouts get a count directly. In the box-and-whisker list each box contributes its values
 * followed by four extra slots, and Compute picks the slots that carry labels.
 */
using System;
using System.Collections.Generic;
using ZenbeMex.Drawing.Charts;

/// <summary>
/// Вычисляет подписи данных для серии диаграммы.
/// </summary>
internal sealed partial class ChartLabelLayout
{
    private readonly ChartSeries series;

    internal ChartLabelLayout(ChartSeries series)
    {
        this.series = series;
    }

    internal IndexList GetLabelPoints()
    {
        // Returns null for a missing series or for any group other than the extended kind; within
        // that kind only box-and-whisker and treemap layouts produce a list.
        if (series == null)
        {
            return null;
        }

        if (series.GetSeriesGroup().GetTypeCode() != ChartTypeCode.ChartEx)
        {
            return null;
        }

        int i;
        ChartSeriesType2 layout = series.GetLayout();
        switch (layout)
        {
            case ChartSeriesType2.BoxWhisker:
                IndexList ba = new IndexList();
                List<BoxStats> boxes = series.GetAnalyzer().ScoreColumn(
                    series.GetCategorySource().GetData(),
                    series.GetValueSource().GetData(),
                    series.GetLayoutProperties().GetQuartileMethod());

                i = 0;

                foreach (BoxStats box in boxes)
                {
                    Compute(box, i, ba);

                    // Each box takes its value count plus four slots, so boxes with 5 and 3 values
                    // start at offsets 0 and 9.
                    i += box.GetValues().Length + 4;
                }

                return ba;

            case ChartSeriesType2.Treemap:
                return GetActiveDataLabelsBitsInSaturnEllipse();
            default:
                return null;
        }
    }

    private void Compute(BoxStats box, int offset, IndexList ba)
    {
        // Indexes are added in this order: lower outliers, lower whisker, inner points, upper
        // whisker, upper outliers, three fixed slots, and the mean slot. For example, at offset 0
        // with 7 distinct values, one outlier on each side, all options on and whiskers beyond the
        // quartiles, the result is 0 through 10. That is 11 slots, matching the Length + 4 stride.
        ChartData labelsInfo = series.GetLayoutProperties();

        if (labelsInfo.ShowOutliers())
        {
            ComputeLeftActive(box, offset, ba);
        }

        // The lower whisker sits right after the lower outliers and gets a label only when it is
        // strictly below the lower quartile.
        if (MathUtil.IsLess(box.GetLowerWhisker(), box.GetLowerQuartile()))
        {
            ba.Add(offset + box.GetLowerOutlierCount());
        }

        if (labelsInfo.ShowInnerPoints())
        {
            ComputeMiddleActive(box, offset, ba);
        }

        int strLength = box.GetValues().Length;
        // With fewer than two values the upper-whisker slot could coincide with the lower one.
        if (strLength > 1 &&
            MathUtil.IsGreater(box.GetUpperWhisker(), box.GetUpperQuartile()))
        {
            ba.Add(offset + strLength - box.GetUpperOutlierCount() - 1);
        }

        if (labelsInfo.ShowOutliers())
        {
            ComputeRightActive(box, offset, ba);
        }

        int right = offset + strLength;
        ba.Add(right);
        ba.Add(right + 1);
        ba.Add(right + 2);

        if (labelsInfo.ShowMeanMarker())
        {
            ba.Add(right + 3);
        }
    }

    private static void ComputeLeftActive(BoxStats box, int offset, IndexList ba)
    {
        for (int leftActive = 0; leftActive < box.GetLowerOutlierCount(); leftActive++)
        {
            // Equal neighbouring outliers share one label: index 0 always counts, and later
            // outliers count only when they differ from the value before.
            if (leftActive == 0 || !MathUtil.AreEqual(box.GetValues()[leftActive], box.GetValues()[leftActive - 1]))
            {
                ba.Add(offset + leftActive);
            }
        }
    }

    private static void ComputeMiddleActive(BoxStats box, int offset, IndexList ba)
    {
        // The loop runs between the two whisker slots. Because each value is compared with the one
        // before it, a point equal to the lower whisker or to an earlier inner point is skipped.
        for (int middleActive = box.GetLowerOutlierCount() + 1;
             middleActive < box.GetValues().Length - box.GetUpperOutlierCount() - 1;
             middleActive++)
        {
            if (!MathUtil.AreEqual(box.GetValues()[middleActive], box.GetValues()[middleActive - 1]))
            {
                ba.Add(offset + middleActive);
            }
        }
    }

    private static void ComputeRightActive(BoxStats box, int offset, IndexList ba)
    {
        int length = box.GetValues().Length;
        for (int rightActive = length - box.GetUpperOutlierCount(); rightActive < length; rightActive++)
        {
            // The first upper outlier is compared with the value before it, which is the
            // upper-whisker slot.
            if (!MathUtil.AreEqual(box.GetValues()[rightActive], box.GetValues()[rightActive - 1]))
            {
                ba.Add(offset + rightActive);
            }
        }
    }

    internal LabelRange GetVisibleRange()
    {
        // With no series, no group or no data labels, the count is 0 and the last index is −1.
        if (series == null || series.GetSeriesGroup() == null || !series.HasDataLabels)
        {
            return new LabelRange(0);
        }

        if (series.GetSeriesGroup().GetTypeCode() == ChartTypeCode.ChartEx)
        {
            return GetActiveDataLabelsAmountInSaturnEllipse();
        }
        int xValuesCount = series.GetPointCount();

        // В этом варианте добавляем лишнюю подпись
        if (series.GetSeriesGroup().GetTypeCode() == ChartTypeCode.Radar && xValuesCount > 2)
        {
            xValuesCount++;
        }

        // A radar series with 5 points gives count 6 and last index 5, while one with 2 points
        // stays at 2.
        return new LabelRange(xValuesCount);
    }

    /// <summary>
    /// Возвращает количество подписей значений в диаграмме.
    /// </summary>
    internal int GetLabelCount()
    {
        if (series == null || series.GetSeriesGroup() == null)
        {
            return 0;
        }

        if (series.GetSeriesGroup().GetTypeCode() == ChartTypeCode.ChartEx)
        {
            return GetVisualLabelsCountInPie();
        }
        int ret = series.GetPointCount();

        // Unlike GetVisibleRange, this ignores whether data labels are on.
        if (series.GetSeriesGroup().GetTypeCode() != ChartTypeCode.Radar || ret <= 2)
        {
            return ret;
        }

        return ret + 1;
    }

    private IndexList GetActiveDataLabelsBitsInSaturnEllipse()
    {
        IndexList bitArray = new IndexList();
        List<SeriesAnalyzer.ColumnEntry> columns = series.GetAnalyzer().GetColumns(series.GetCategorySource().GetData());

        for (int i = 0; i < columns.Count; i++)
        {
            // Collects the index of every column whose level is not 1.
            if (columns[i].GetLevel() != 1)
            {
                bitArray.Add(i);
            }
        }

        return bitArray;
    }

    private LabelRange GetActiveDataLabelsAmountInSaturnEllipse()
    {
        int amount;
        IndexList points;
        ChartSeriesType2 layout = series.GetLayout();
        int lastActive;

        if (layout == ChartSeriesType2.BoxWhisker || layout == ChartSeriesType2.Treemap)
        {
            points = GetLabelPoints();
            // The last index is the list's final entry in insertion order, or −1 when the list is
            // empty.
            lastActive = points.GetCount() > 0 ? points[points.GetCount() - 1] : -1;
            amount = points.GetCount();

            foreach (ChartDataLabel label in series.DataLabels.GetAllLabels())
            {
                // Every shown label outside the active list adds one more to the count.
                if (points.IndexOf(label.Index) < 0 && label.IsShown())
                {
                    amount++;
                }
            }
        }
        else
        {
            amount = GetVisualLabelsCountInPie();
            lastActive = amount - 1;
        }

        return new LabelRange(amount, lastActive);
    }

    private int GetVisualLabelsCountInPie()
    {
        ChartSeriesType2 layout = series.GetLayout();
        switch (layout)
        {
            case ChartSeriesType2.BoxWhisker:
                int points = series.GetAnalyzer().CountUniqueRows(series.GetCategorySource().GetData(), true);
                // Category count plus one plus four per unique row: 10 values in 2 unique rows
                // give 10 + 1 + 8 = 19.
                return series.GetCategorySource().GetData().GetCount() + 1 + points * 4;
            case ChartSeriesType2.Treemap:
                return series.GetAnalyzer().GetColumns(series.GetCategorySource().GetData()).Count;
            case ChartSeriesType2.ClusteredColumn:
                if (series.GetLayoutProperties().IsAggregated())
                {
                    return series.GetAnalyzer().CountUniqueRows(series.GetCategorySource().GetData(), false);
                }
                return GetNotEmptyBlocksAmountInEllipse();
            case ChartSeriesType2.ParetoLine:
                return 0;
            case ChartSeriesType2.Sunburst:
                return series.GetAnalyzer().GetColumns(series.GetCategorySource().GetData()).Count;
            case ChartSeriesType2.Funnel:
            case ChartSeriesType2.RegionMap:
            case ChartSeriesType2.Waterfall:
                return series.GetPointCount();
            default:
                return series.GetPointCount();
        }
    }

    private int GetNotEmptyBlocksAmountInEllipse()
    {
        AxisScaleSpec scaling = series.GetLayoutProperties().GetBinning();

        // An explicit bin count wins outright.
        if (scaling.GetBinCount() > 0)
            return scaling.GetBinCount();

        if (!Double.IsNaN(scaling.GetBinWidth()))
        {
            int num3;
            double d, firstDelimiter;
            SeriesAnalyzer.ValueRange s = series.GetAnalyzer().GetValueRange(series.GetCategorySource().GetData());

            if (s == null)
                return 0;

            double abs = Math.Abs(scaling.GetBinWidth());
            num3 = 0;

            // The span runs from the data minimum to the maximum. An explicit underflow or
            // overflow value replaces its end and adds one bin.
            d = s.Minimum();
            if (!scaling.GetUnderflow().IsAuto())
            {
                d = scaling.GetUnderflow().GetValue();
                num3++;
            }

            firstDelimiter = s.Maximum();
            if (!scaling.GetOverflow().IsAuto())
            {
                firstDelimiter = scaling.GetOverflow().GetValue();
                num3++;
            }

            if (firstDelimiter < d)
                firstDelimiter = d;

            // Data 0–25 with width 10 and automatic ends gives ceil(2.5) = 3, and with overflow 20
            // it gives ceil(2.0) + 1 = 3.
            return (int)Math.Ceiling((firstDelimiter - d) / abs) + num3;
        }
        // With neither a bin count nor a bin width, the result is a fixed 11.
        return 11;
    }

    internal sealed partial class LabelRange
    {
        private int count;
        private int lastIndex;

        /// <summary>
        /// The last index defaults to count − 1, so an empty range has −1.
        /// </summary>
        internal LabelRange(int count) : this(count, count - 1)
        {
        }

        internal LabelRange(int count, int lastIndex)
        {
            SetCount(count);
            SetLastIndex(lastIndex);
        }
    }
}
