/*
 * Lays out chart plot areas and legends before drawing. It sizes the plot rectangle for
 * composite-pie and radar charts and widens axis ranges so the plus and minus extents of data
 * labels stay on the axis. It also chooses the side each axis draws its labels on and fills the
 * legend and data-table entry lists. The range methods change the axis's own tick list, major unit
 * and min/max in place; logarithmic value axes go to a variant that works in scaled units. Legend
 * entries are rebuilt from the series and from the entries saved under matching indexes, and
 * ReorderItems runs after the list is complete to arrange it and reapply saved formatting by
 * position.
 */
using System;
using System.Collections;
using System.Drawing;

internal partial struct AxisLabelLayout
{
    /// <summary>
    /// Changes plotRect and the area's pie sizes only when one of the two series is a composite pie
    /// or a radar chart; for any other pair it returns without touching anything. Composite pies
    /// split the width into the main plot, the second plot and a gap, each expressed as a
    /// percentage of the main size, and the height then caps the larger of the two plots.
    /// </summary>
    private static void SizeBarPair(Canvas canvas, ChartArea area, Series first, Series second, ref Rectangle plotRect)
    {
        double secondSize, gapWidth, pieSize, barSize, secondPieSize, secondBarSize;
        int labelOffset;
        if (first.IsCompositePie() || second.IsCompositePie())
        {
            ChartType2 firstType = first.GetChartType();
            ChartType2 secondType = second.GetChartType();
            secondSize = 75;
            gapWidth = 100;
            // Each series may inset the rectangle, one after the other, and every width and height
            // below is read from the inset result.
            PieChartRenderer2.InsetPlotArea(area, ref plotRect, first);
            PieChartRenderer2.InsetPlotArea(area, ref plotRect, second);
            if (firstType == ChartType2.PiePie || secondType == ChartType2.PiePie)
            {
                // When both series are PiePie, the second series is read last, so its second-plot
                // size and gap are the ones used.
                if (firstType == ChartType2.PiePie)
                {
                    secondSize = first.GetSecondPlotSize();
                    gapWidth = first.GetGapWidth();
                }
                if (secondType == ChartType2.PiePie)
                {
                    secondSize = second.GetSecondPlotSize();
                    gapWidth = second.GetGapWidth();
                }
                // Width is two main units, plus the second plot at secondSize percent of two
                // units, plus the gap at gapWidth percent of one unit. For example, width 600,
                // secondSize 75 and gapWidth 100 give 600 / (2 + 1.5 + 1) = 133.3.
                pieSize = plotRect.Width / (2 + 2 * secondSize / 100 + gapWidth / 100);
                // With a second plot no larger than the main one, the main plot is the taller, so
                // it alone is capped to half the height. Continuing the example with height 200,
                // the main size becomes 100, the second 75 and the gap 100.
                if (secondSize <= 100)
                {
                    if (pieSize > plotRect.Height / 2d)
                        pieSize = plotRect.Height / 2d;
                    area.SetPieSize(ExportHelper.RoundToInt(pieSize));
                    area.SetSecondPieSize(ExportHelper.RoundToInt(pieSize * secondSize / 100));
                    area.SetPieGap(ExportHelper.RoundToInt(pieSize * gapWidth / 100));
                    return;
                }
                // When the second plot is larger, it is capped to half the height first and the
                // main size and gap are derived back from it. For example, main 150 and secondSize
                // 200 give a second plot of 300; height 200 caps it to 100, and the main size
                // becomes 100 * 100 / 200 = 50.
                secondPieSize = secondSize * pieSize / 100;
                if (secondPieSize > plotRect.Height / 2d)
                    secondPieSize = plotRect.Height / 2d;
                area.SetSecondPieSize(ExportHelper.RoundToInt(secondPieSize));
                area.SetPieSize(ExportHelper.RoundToInt(secondPieSize * 100 / secondSize));
                area.SetPieGap(ExportHelper.RoundToInt(secondPieSize * 100 / secondSize * gapWidth / 100));
                return;
            }
            if (firstType == ChartType2.PieBar || secondType == ChartType2.PieBar)
            {
                if (firstType == ChartType2.PieBar)
                {
                    secondSize = first.GetSecondPlotSize();
                    // For PieBar the configured gap is halved before use, so a gap of 100 takes
                    // half as much width as it would for PiePie.
                    gapWidth = first.GetGapWidth() / 2;
                }
                if (secondType == ChartType2.PieBar)
                {
                    secondSize = second.GetSecondPlotSize();
                    gapWidth = second.GetGapWidth() / 2;
                }
                // Here the second plot counts one unit per 100 percent instead of two. For
                // example, width 500, secondSize 100 and a halved gap of 50 give 500 / (2 + 1 +
                // 0.5) = 142.9.
                barSize = plotRect.Width / (2 + secondSize / 100 + gapWidth / 100);
                if (secondSize <= 100)
                {
                    if (barSize > plotRect.Height / 2d)
                        barSize = plotRect.Height / 2d;
                    area.SetPieSize(ExportHelper.RoundToInt(barSize));
                    area.SetSecondPieSize(ExportHelper.RoundToInt(barSize * secondSize / 100));
                    area.SetPieGap(ExportHelper.RoundToInt(barSize * gapWidth / 100));
                    return;
                }
                // The same capping as the PiePie branch applies: the larger second plot is limited
                // to half the height, and the main size and gap are scaled back from it.
                secondBarSize = secondSize * barSize / 100;
                if (secondBarSize > plotRect.Height / 2d)
                    secondBarSize = plotRect.Height / 2d;
                area.SetSecondPieSize(ExportHelper.RoundToInt(secondBarSize));
                area.SetPieSize(ExportHelper.RoundToInt(secondBarSize * 100 / secondSize));
                area.SetPieGap(ExportHelper.RoundToInt(secondBarSize * 100 / secondSize * gapWidth / 100));
                return;
            }
            // A composite pie whose series are neither PiePie nor PieBar only has its rectangle
            // made square.
            ExportHelper.MakeSquareInside(ref plotRect);
            return;
        }
        if (first.IsRadar() || second.IsRadar())
        {
            int categoryIndex, valueIndex, minimumSize, secondOffset;
            bool showCategoryLabels, showValueLabels;
            // Each tick label is measured inside a box a quarter of the plot width wide and the
            // full plot height tall; the same box is stored as the axis label limits.
            SizeF labelBounds = new SizeF(area.PlotWidth * 0.25f, (float)area.PlotHeight);
            // Labels count as shown unless the tick label position is None; a hidden axis gets no
            // limits and no measurement.
            showCategoryLabels = area.GetCategoryAxis().GetTickLabelPosition() != AxisKind2.None;
            showValueLabels = area.GetValueAxis().GetTickLabelPosition() != AxisKind2.None;
            // With auto layout, the rectangle shrinks by the largest rotated label size plus an
            // offset. Otherwise only the label limits are stored, and the rectangle keeps its size
            // until it is squared.
            if (area.GetPlotOptions().IsAutoLayout())
            {
                Size labelSize = Size.Empty;
                labelOffset = 0;
                secondOffset = 0;
                string categoryText;
                Font categoryFont;
                int categoryRotation;
                string valueText;
                Font valueFont;
                int valueRotation;
                // Category labels are measured only when the first series is radar, and value
                // labels only when the second series is.
                if (first.IsRadar() && showCategoryLabels)
                {
                    area.GetCategoryAxis().MaxLabelWidth = labelBounds.Width;
                    area.GetCategoryAxis().MaxLabelHeight = labelBounds.Height;
                    // The tick-label offset is set to half the width of a pooled sample string
                    // measured in the tick font, then read back as a whole number.
                    Size sampleSize = TextLayoutHelper.MeasureTextSize(canvas, StringPool.Lookup(-187829861), area.GetCategoryAxis().GetTickLabels().GetFont());
                    area.GetCategoryAxis().GetTickLabels().SetOffset(sampleSize.Width / 2f);
                    labelOffset = (int)area.GetCategoryAxis().GetTickLabels().GetOffset();
                    // The widest width and the tallest height are kept separately across all
                    // ticks, so they may come from different labels. Each label is measured
                    // rotated and centred within labelBounds.
                    for (categoryIndex = 0; categoryIndex < area.GetCategoryAxis().TickValues.Count; categoryIndex++)
                    {
                        categoryText = area.GetCategoryAxis().TickValues[categoryIndex].ToString();
                        categoryFont = area.GetCategoryAxis().GetTickLabels().GetFont();
                        categoryRotation = area.GetCategoryAxis().GetTickLabels().GetRotation();
                        Size textSize = TextLayoutHelper.MeasureRotatedTextSizeF(area.GetCanvas(), categoryText, categoryRotation, categoryFont, labelBounds, TextAlignment2.Center, TextAlignment2.Center, area.UsesCompatibleText());
                        if (textSize.Width > labelSize.Width)
                            labelSize.Width = textSize.Width;
                        if (textSize.Height > labelSize.Height)
                            labelSize.Height = textSize.Height;
                    }
                }
                if (second.IsRadar() && showValueLabels)
                {
                    area.GetValueAxis().MaxLabelWidth = labelBounds.Width;
                    area.GetValueAxis().MaxLabelHeight = labelBounds.Height;
                    Size sampleSize = TextLayoutHelper.MeasureTextSize(canvas, StringPool.Lookup(-187829861), area.GetValueAxis().GetTickLabels().GetFont());
                    area.GetValueAxis().GetTickLabels().SetOffset(sampleSize.Width / 2f);
                    secondOffset = (int)area.GetValueAxis().GetTickLabels().GetOffset();
                    // Value tick labels feed the same running maximum as the category labels, so
                    // one labelSize covers both axes.
                    for (valueIndex = 0; valueIndex < area.GetValueAxis().TickValues.Count; valueIndex++)
                    {
                        valueText = area.GetValueAxis().TickValues[valueIndex].ToString();
                        valueFont = area.GetValueAxis().GetTickLabels().GetFont();
                        valueRotation = area.GetValueAxis().GetTickLabels().GetRotation();
                        Size textSize = TextLayoutHelper.MeasureRotatedTextSizeF(area.GetCanvas(), valueText, valueRotation, valueFont, labelBounds, TextAlignment2.Center, TextAlignment2.Center, area.UsesCompatibleText());
                        if (textSize.Width > labelSize.Width)
                            labelSize.Width = textSize.Width;
                        if (textSize.Height > labelSize.Height)
                            labelSize.Height = textSize.Height;
                    }
                }
                // When any label was measured, the larger of the two offsets is added once to each
                // dimension. With nothing measured, no offset is added.
                if (labelSize != Size.Empty)
                {
                    if (labelOffset < secondOffset)
                        labelOffset = secondOffset;
                    labelSize.Width += labelOffset;
                    labelSize.Height += labelOffset;
                }
                // Inflating by negative amounts trims each side, so a 400 by 300 rectangle with a
                // 40 by 20 label size becomes 320 by 260.
                plotRect.Inflate(-labelSize.Width, -labelSize.Height);
            }
            else
            {
                if (first.IsRadar() && showCategoryLabels)
                {
                    area.GetCategoryAxis().MaxLabelWidth = labelBounds.Width;
                    area.GetCategoryAxis().MaxLabelHeight = labelBounds.Height;
                }
                if (second.IsRadar() && showValueLabels)
                {
                    area.GetValueAxis().MaxLabelWidth = labelBounds.Width;
                    area.GetValueAxis().MaxLabelHeight = labelBounds.Height;
                }
            }
            // The rectangle is squared after the label trim, and then each side is clamped to at
            // least 15 so a heavily trimmed plot keeps a drawable size.
            ExportHelper.MakeSquareInside(ref plotRect);
            minimumSize = 15;
            if (plotRect.Width < minimumSize)
                plotRect.Width = minimumSize;
            if (plotRect.Height < minimumSize)
                plotRect.Height = minimumSize;
        }
    }

    /// <summary>
    /// Grows the axis's max and/or min, as extendMax and extendMin allow, until each series' label
    /// extent above and below every point fits. Points are handled one at a time, and later points
    /// compare against limits that earlier points already moved.
    /// </summary>
    private static void ScaleAxisRange(ValueAxis axis, SeriesCollection seriesCollection, bool extendMax, bool extendMin)
    {
        double value;
        DataLabel label;
        double minus, plus;
        // ticks is the axis's own list, so the inserts, appends and Clear below change the axis's
        // tick values directly.
        ArrayList ticks = axis.TickValues;
        int pointIndex;
        Series series;
        double tick;
        bool isValueAxis;
        // Value and secondary value axes read each series' value label and point values. Any other
        // kind reads the category label and the point's GetScale value.
        if (axis.GetKind() == AxisKind.Value || axis.GetKind() == AxisKind.SecondaryValue)
        {
            isValueAxis = true;
            if (axis.IsLogarithmic())
            {
                ScaleAxisRangeClamped(axis, seriesCollection, extendMax, extendMin);
                return;
            }
        }
        else
            isValueAxis = false;
        IList items = seriesCollection.GetItems();
        for (int seriesIndex = 0; seriesIndex < items.Count; seriesIndex++)
        {
            series = (Series)items[seriesIndex];
            ChartType2 plotType = series.GetPlotType();
            if (isValueAxis)
                label = series.GetValueLabel();
            else
                label = series.GetCategoryLabel();
            // A series with no label, or a label mode of None, contributes nothing.
            if (label == null || label.GetMode() == LabelMode2.None)
                continue;
            ShapeNode3 point;
            double sum, total, limit;
            int otherIndex;
            bool onTicks = false;
            // On-tick axes get new ticks written into the tick list and take their new limits from
            // it. Category axes that are not on tick marks, unless the series is Bubble, only move
            // min/max, and their point values are shifted down half a major unit first.
            if (isValueAxis || axis.OnTickMarks || plotType == ChartType2.Bubble)
                onTicks = true;
            // These start from the axis limits once per series and carry across its points in the
            // off-tick branch, where they are written back after every point.
            double maxValue = axis.GetMaxValue();
            double minValue = axis.GetMinValue();
            for (pointIndex = 0; pointIndex < series.GetPoints().Count; pointIndex++)
            {
                point = series.GetPoints().GetAt(pointIndex);
                // Read-only points are skipped on both axes. On a value axis points whose
                // GetIsEnabled is true are also skipped, and on a category axis points whose
                // GetIsSelected is true.
                if (point.GetIsReadOnly())
                    continue;
                value = 0;
                if (isValueAxis)
                {
                    if (point.GetIsEnabled())
                        continue;
                    value = point.GetOpacity();
                }
                else
                {
                    if (point.GetIsSelected())
                        continue;
                    value = point.GetScale();
                    if (!onTicks)
                        value -= axis.GetMajorUnit() / 2;
                }
                minus = 0;
                plus = 0;
                // Fixed uses the same amount below and above. Percentage takes that percent of the
                // value, so amount 10 on value 50 gives 5. Custom reads per-point lists and uses 0
                // where a list is shorter than the point index. StandardError computes one value
                // over all of the series' points. Any other mode leaves both at 0, so no extension
                // happens.
                switch (label.GetValueMode())
                {
                    case ValueMode.Fixed:
                        minus = label.GetAmount();
                        plus = minus;
                        break;
                    case ValueMode.Percentage:
                        minus = label.GetAmount() * value / 100;
                        plus = minus;
                        break;
                    case ValueMode.Custom:
                        minus = label.GetMinusValues().Count > pointIndex ? label.ToDouble(label.GetMinusValues()[pointIndex]) : 0;
                        plus = label.GetPlusValues().Count > pointIndex ? label.ToDouble(label.GetPlusValues()[pointIndex]) : 0;
                        break;
                    case ValueMode.StandardError:
                        minus = label.ComputeError(series.GetPoints(), series.GetPoints().Count);
                        plus = minus;
                        break;
                }

                // For stacked columns and bars, the value becomes the running stack height:
                // earlier series' values at the same index are added when their sign matches, with
                // zero grouped with negatives. For example, earlier values 3 and -2 and this value
                // 4 give 7.
                if (isValueAxis && (plotType == ChartType2.ColumnStacked || plotType == ChartType2.BarStacked))
                {
                    sum = value;
                    for (otherIndex = 0; otherIndex < seriesIndex; otherIndex++)
                    {
                        ShapeNode3 other = ((Series)items[otherIndex]).GetPoints().GetAt(pointIndex);
                        if (other != null)
                        {
                            double otherValue = other.GetOpacity();
                            if (otherValue > 0 && value > 0)
                                sum += otherValue;
                            if (otherValue <= 0 && value <= 0)
                                sum += otherValue;
                        }
                    }
                    value = sum;
                }
                else if (isValueAxis && (plotType == ChartType2.Column100PercentStacked || plotType == ChartType2.Bar100PercentStacked))
                {
                    // For 100% stacks, the same signed running sum is divided by the total of
                    // absolute values across all series at that index, and the error extents are
                    // rescaled the same way. For example, values 2, 3 and 5 give the second series
                    // 5 * 100 / 10 = 50, and a plus of 1 becomes 10.
                    sum = value;
                    total = 0;
                    for (otherIndex = 0; otherIndex < seriesIndex; otherIndex++)
                    {
                        ShapeNode3 other = ((Series)items[otherIndex]).GetPoints().GetAt(pointIndex);
                        if (other != null)
                        {
                            double otherValue = other.GetOpacity();
                            if (otherValue > 0 && value > 0)
                                sum += otherValue;
                            if (otherValue <= 0 && value <= 0)
                                sum += otherValue;
                        }
                    }
                    for (otherIndex = 0; otherIndex < items.Count; otherIndex++)
                    {
                        ShapeNode3 other = ((Series)items[otherIndex]).GetPoints().GetAt(pointIndex);
                        if (other != null)
                        {
                            double otherValue = other.GetOpacity();
                            total += Math.Abs(otherValue);
                        }
                    }
                    value = sum * 100 / total;
                    plus = plus * 100 / total;
                    minus = minus * 100 / total;
                }

                if (onTicks)
                {
                    // Extends upward when a positive plus reaches the current max and the label
                    // mode draws the plus side. The case where both the top and the max are zero
                    // is left alone.
                    if (extendMax && plus > 0 && plus + value >= axis.GetMaxValue())
                    {
                        if (label.GetMode() == LabelMode2.Both || label.GetMode() == LabelMode2.Plus)
                        {
                            if (plus + value != 0 || axis.GetMaxValue() != 0)
                            {
                                // New ticks run from one unit above max to one unit past the label
                                // top, and each is inserted at the front so ticks[0] stays the
                                // largest. For example, max 10, unit 2, value 9 and plus 4 insert
                                // 12 and 14, and the max becomes 14.
                                tick = axis.GetMaxValue() + axis.GetMajorUnit();
                                limit = plus + value + axis.GetMajorUnit();
                                // If more than ten new steps would be needed, the unit is reset so
                                // that minValue to the limit spans ten steps, and the list is
                                // rebuilt from minValue. For example, min 0, max 10, unit 1 and a
                                // top of 50 give a limit of 51, a unit of 5.1 and eleven ticks
                                // ending at 51.
                                if ((limit - tick) / axis.GetMajorUnit() > 10)
                                {
                                    tick = minValue;
                                    axis.SetMajorUnit((limit - tick) / 10);
                                    ticks.Clear();
                                }
                                // The tolerance of a millionth of a unit keeps rounding error in
                                // the repeated additions from dropping the tick that lands exactly
                                // on the limit.
                                for (; tick <= limit + axis.GetMajorUnit() * 1e-06; tick += axis.GetMajorUnit())
                                {
                                    ticks.Insert(0, tick);
                                }
                                axis.SetMaxValue((double)ticks[0]);
                            }
                        }
                    }
                    // A negative minus reaches above the point by -minus, and it only counts when
                    // the mode draws the minus side.
                    if (extendMax && minus < 0 && -minus + value >= axis.GetMaxValue())
                    {
                        if (label.GetMode() == LabelMode2.Both || label.GetMode() == LabelMode2.Minus)
                        {
                            if (-minus + value != 0 || axis.GetMaxValue() != 0)
                            {
                                for (tick = axis.GetMaxValue() + axis.GetMajorUnit(); tick <= -minus + value + axis.GetMajorUnit(); tick += axis.GetMajorUnit())
                                {
                                    ticks.Insert(0, tick);
                                }
                                axis.SetMaxValue((double)ticks[0]);
                            }
                        }
                    }
                    // Extends downward for a positive minus. New ticks are appended, so the last
                    // element is the smallest and becomes the min.
                    if (extendMin && minus > 0 && value - minus <= axis.GetMinValue())
                    {
                        if (label.GetMode() == LabelMode2.Both || label.GetMode() == LabelMode2.Minus)
                        {
                            if (axis.GetMinValue() != 0 || value - minus != 0)
                            {
                                for (tick = axis.GetMinValue() - axis.GetMajorUnit(); tick >= value - minus - axis.GetMajorUnit(); tick -= axis.GetMajorUnit())
                                {
                                    ticks.Add(tick);
                                }
                                // On a logarithmic axis the code walks from the smallest appended
                                // tick upward and stops at the first one that is above -9 and
                                // whose FromScaleValue result is positive and finite. That result
                                // becomes the min; if no tick passes both checks, the min stays as
                                // it was.
                                if (axis.IsLogarithmic())
                                {
                                    for (int tickIndex = ticks.Count - 1; tickIndex >= 0; tickIndex--)
                                    {
                                        double candidate = (double)ticks[tickIndex];
                                        if (candidate > -9)
                                        {
                                            double scaled = axis.IsLogarithmic() ? axis.FromScaleValue(candidate) : candidate;
                                            if (scaled > 0 && scaled < double.MaxValue)
                                            {
                                                axis.SetMinValue(scaled);
                                                break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    axis.SetMinValue((double)ticks[ticks.Count - 1]);
                                }
                            }
                        }
                    }
                    // A negative plus reaches below the point. This branch appends ticks the same
                    // way and, on a logarithmic axis, uses the smallest positive tick as the min.
                    if (extendMin && plus < 0 && value + plus <= axis.GetMinValue()
                        && (label.GetMode() == LabelMode2.Both || label.GetMode() == LabelMode2.Plus)
                        && (value + plus != 0 || axis.GetMinValue() != 0))
                    {
                        for (tick = axis.GetMinValue() - axis.GetMajorUnit(); tick >= value + plus - axis.GetMajorUnit(); tick -= axis.GetMajorUnit())
                        {
                            ticks.Add(tick);
                        }
                        if (axis.IsLogarithmic())
                        {
                            for (int tickIndex = ticks.Count - 1; tickIndex >= 0; tickIndex--)
                            {
                                double candidate = (double)ticks[tickIndex];
                                if (candidate > 0)
                                {
                                    axis.SetMinValue(candidate);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            axis.SetMinValue((double)ticks[ticks.Count - 1]);
                        }
                    }
                }
                else
                {
                    // Off-tick axes add no ticks. The loop leaves maxValue at the last whole step
                    // at or below the label top plus one unit. For example, max 10, unit 2 and a
                    // top of 13 step through 12 and 14, giving 14.
                    if (extendMax && plus > 0 && plus + value >= axis.GetMaxValue())
                    {
                        if (label.GetMode() == LabelMode2.Both || label.GetMode() == LabelMode2.Plus)
                        {
                            for (tick = axis.GetMaxValue() + axis.GetMajorUnit(); tick <= plus + value + axis.GetMajorUnit(); tick += axis.GetMajorUnit())
                            {
                                maxValue = tick;
                            }
                        }
                    }
                    if (extendMax && minus < 0 && -minus + value >= axis.GetMaxValue())
                    {
                        if (label.GetMode() == LabelMode2.Both || label.GetMode() == LabelMode2.Minus)
                        {
                            for (tick = axis.GetMaxValue() + axis.GetMajorUnit(); tick <= -minus + value + axis.GetMajorUnit(); tick += axis.GetMajorUnit())
                            {
                                maxValue = tick;
                            }
                        }
                    }
                    if (extendMin && minus > 0 && value - minus <= axis.GetMinValue())
                    {
                        if (label.GetMode() == LabelMode2.Both || label.GetMode() == LabelMode2.Minus)
                        {
                            for (tick = axis.GetMinValue() - axis.GetMajorUnit(); tick >= value - minus - axis.GetMajorUnit(); tick -= axis.GetMajorUnit())
                            {
                                // On a logarithmic axis the downward walk stops before zero or a
                                // negative tick, so minValue keeps the last positive step.
                                if (axis.IsLogarithmic() && tick <= 0)
                                    break;
                                minValue = tick;
                            }
                        }
                    }
                    if (extendMin && plus < 0 && value + plus <= axis.GetMinValue())
                    {
                        if (label.GetMode() == LabelMode2.Both || label.GetMode() == LabelMode2.Plus)
                        {
                            for (tick = axis.GetMinValue() - axis.GetMajorUnit(); tick >= value + plus - axis.GetMajorUnit(); tick -= axis.GetMajorUnit())
                            {
                                if (axis.IsLogarithmic() && tick <= 0)
                                    break;
                                minValue = tick;
                            }
                        }
                    }
                    // Written back after every point, so the next point's conditions compare
                    // against the widened limits.
                    axis.SetMaxValue(maxValue);
                    axis.SetMinValue(minValue);
                }
            }
        }
    }

    /// <summary>
    /// Follows the same walk as ScaleAxisRange, but the plus and minus extents are converted with
    /// ToScaleValue, and the on-tick branch compares against the scaled max, min and unit. Ticks
    /// added here are in scaled units and pass through FromScaleValue when they become the axis
    /// limits.
    /// </summary>
    private static void ScaleAxisRangeClamped(ValueAxis axis, SeriesCollection seriesCollection, bool extendMax, bool extendMin)
    {
        double value;
        DataLabel label;
        double minus, plus;
        int pointIndex;
        ArrayList ticks = axis.TickValues;
        Series series;
        double tick;
        bool isValueAxis;
        if (axis.GetKind() == AxisKind.Value || axis.GetKind() == AxisKind.SecondaryValue)
        {
            isValueAxis = true;
        }
        else
        {
            isValueAxis = false;
        }
        IList items = seriesCollection.GetItems();
        for (int seriesIndex = 0; seriesIndex < items.Count; seriesIndex++)
        {
            series = (Series)items[seriesIndex];
            ChartType2 plotType = series.GetPlotType();
            if (isValueAxis)
                label = series.GetValueLabel();
            else
                label = series.GetCategoryLabel();
            if (label == null || label.GetMode() == LabelMode2.None)
                continue;
            ShapeNode3 point;
            double sum, total;
            int otherIndex;
            bool onTicks = false;
            // The rule for on-tick and off-tick matches ScaleAxisRange. Category axes off tick
            // marks again shift values down half a major unit.
            if (isValueAxis || (axis.OnTickMarks || plotType == ChartType2.Bubble))
                onTicks = true;
            double maxValue = axis.GetMaxValue();
            double minValue = axis.GetMinValue();
            for (pointIndex = 0; pointIndex < series.GetPoints().Count; pointIndex++)
            {
                point = series.GetPoints().GetAt(pointIndex);
                if (point.GetIsReadOnly())
                    continue;
                value = 0;
                if (isValueAxis)
                {
                    if (point.GetIsEnabled())
                        continue;
                    value = point.GetOpacity();
                }
                else
                {
                    if (point.GetIsSelected())
                        continue;
                    value = point.GetScale();
                    if (!onTicks)
                        value -= axis.GetMajorUnit() / 2;
                }
                minus = 0;
                plus = 0;
                switch (label.GetValueMode())
                {
                    case ValueMode.Fixed:
                        minus = label.GetAmount();
                        plus = minus;
                        break;
                    case ValueMode.Percentage:
                        minus = label.GetAmount() * value / 100;
                        plus = minus;
                        break;
                    case ValueMode.Custom:
                        minus = label.GetMinusValues().Count > pointIndex ? label.ToDouble(label.GetMinusValues()[pointIndex]) : 0;
                        plus = label.GetPlusValues().Count > pointIndex ? label.ToDouble(label.GetPlusValues()[pointIndex]) : 0;
                        break;
                    case ValueMode.StandardError:
                        minus = label.ComputeError(series.GetPoints(), series.GetPoints().Count);
                        plus = minus;
                        break;
                }

                if (isValueAxis && (plotType == ChartType2.ColumnStacked || plotType == ChartType2.BarStacked))
                {
                    sum = value;
                    for (otherIndex = 0; otherIndex < seriesIndex; otherIndex++)
                    {
                        ShapeNode3 other = ((Series)items[otherIndex]).GetPoints().GetAt(pointIndex);
                        if (other != null)
                        {
                            double otherValue = other.GetOpacity();
                            if (otherValue > 0 && value > 0)
                                sum += otherValue;
                            if (otherValue <= 0 && value <= 0)
                                sum += otherValue;
                        }
                    }
                    value = sum;
                }
                else if (isValueAxis && (plotType == ChartType2.Column100PercentStacked || plotType == ChartType2.Bar100PercentStacked))
                {
                    sum = value;
                    total = 0;
                    for (otherIndex = 0; otherIndex < seriesIndex; otherIndex++)
                    {
                        ShapeNode3 other = ((Series)items[otherIndex]).GetPoints().GetAt(pointIndex);
                        if (other != null)
                        {
                            double otherValue = other.GetOpacity();
                            if (otherValue > 0 && value > 0)
                                sum += otherValue;
                            if (otherValue <= 0 && value <= 0)
                                sum += otherValue;
                        }
                    }
                    for (otherIndex = 0; otherIndex < items.Count; otherIndex++)
                    {
                        ShapeNode3 other = ((Series)items[otherIndex]).GetPoints().GetAt(pointIndex);
                        if (other != null)
                        {
                            double otherValue = other.GetOpacity();
                            total += Math.Abs(otherValue);
                        }
                    }
                    value = sum * 100 / total;
                    plus = plus * 100 / total;
                    minus = minus * 100 / total;
                }
                // Only the error extents are converted here; the point value keeps its unscaled
                // value in the comparisons that follow.
                plus = axis.ToScaleValue(plus);
                minus = axis.ToScaleValue(minus);
                if (onTicks)
                {
                    // An infinite scaled extent is ignored, so a conversion that overflows cannot
                    // drive the tick loop without end.
                    if (extendMax && plus > 0 && plus + value >= axis.GetScaledMax() && !double.IsInfinity(plus))
                    {
                        if (label.GetMode() == LabelMode2.Both || label.GetMode() == LabelMode2.Plus)
                        {
                            if (plus + value != 0 || axis.GetScaledMax() != 0)
                            {
                                // Ticks step by the scaled unit and are inserted at the front. The
                                // largest one, converted back with FromScaleValue, becomes the
                                // max.
                                for (tick = axis.GetScaledMax() + axis.GetScaledUnit(); tick <= plus + value + axis.GetScaledUnit(); tick += axis.GetScaledUnit())
                                {
                                    ticks.Insert(0, tick);
                                }
                                axis.SetMaxValue(axis.FromScaleValue((double)ticks[0]));
                            }
                        }
                    }
                    if (extendMax && minus < 0 && -minus + value >= axis.GetScaledMax() && !double.IsInfinity(minus))
                    {
                        if (label.GetMode() == LabelMode2.Both || label.GetMode() == LabelMode2.Minus)
                        {
                            if (-minus + value != 0 || axis.GetScaledMax() != 0)
                            {
                                for (tick = axis.GetScaledMax() + axis.GetScaledUnit(); tick <= -minus + value + axis.GetScaledUnit(); tick += axis.GetScaledUnit())
                                {
                                    ticks.Insert(0, tick);
                                }
                                axis.SetMaxValue(axis.FromScaleValue((double)ticks[0]));
                            }
                        }
                    }
                    if (extendMin && minus > 0 && value - minus <= axis.GetScaledMin() && !double.IsInfinity(minus))
                    {
                        if (label.GetMode() == LabelMode2.Both || label.GetMode() == LabelMode2.Minus)
                        {
                            // This downward extension runs when the scaled min is non-zero or when
                            // the label bottom is not negative.
                            if (axis.GetScaledMin() != 0 || !(value - minus < 0))
                            {
                                for (tick = axis.GetScaledMin() - axis.GetScaledUnit(); tick >= value - minus - axis.GetScaledUnit(); tick -= axis.GetScaledUnit())
                                {
                                    ticks.Add(tick);
                                }
                                // The last appended tick is the smallest scaled value; it is
                                // converted back before being stored as the min.
                                axis.SetMinValue(axis.FromScaleValue((double)ticks[ticks.Count - 1]));
                            }
                        }
                    }
                    if (extendMin && plus < 0 && value + plus <= axis.GetScaledMin() && !double.IsInfinity(plus)
                        && (label.GetMode() == LabelMode2.Both || label.GetMode() == LabelMode2.Plus)
                        && (value + plus != 0 || axis.GetMinValue() != 0))
                    {
                        for (tick = axis.GetScaledMin() - axis.GetScaledUnit(); tick >= value + plus - axis.GetScaledUnit(); tick -= axis.GetScaledUnit())
                        {
                            ticks.Add(tick);
                        }
                        axis.SetMinValue(axis.FromScaleValue((double)ticks[ticks.Count - 1]));
                    }
                }
                else
                {
                    // The off-tick branch works in unscaled max, min and major unit, like
                    // ScaleAxisRange, but without the stop at non-positive ticks.
                    if (extendMax && plus > 0 && plus + value >= axis.GetMaxValue())
                    {
                        if (label.GetMode() == LabelMode2.Both || label.GetMode() == LabelMode2.Plus)
                        {
                            for (tick = axis.GetMaxValue() + axis.GetMajorUnit(); tick <= plus + value + axis.GetMajorUnit(); tick += axis.GetMajorUnit())
                            {
                                maxValue = tick;
                            }
                        }
                    }
                    if (extendMax && minus < 0 && -minus + value >= axis.GetMaxValue())
                    {
                        if (label.GetMode() == LabelMode2.Both || label.GetMode() == LabelMode2.Minus)
                        {
                            for (tick = axis.GetMaxValue() + axis.GetMajorUnit(); tick <= -minus + value + axis.GetMajorUnit(); tick += axis.GetMajorUnit())
                            {
                                maxValue = tick;
                            }
                        }
                    }
                    if (extendMin && minus > 0 && value - minus <= axis.GetMinValue())
                    {
                        if (label.GetMode() == LabelMode2.Both || label.GetMode() == LabelMode2.Minus)
                        {
                            for (tick = axis.GetMinValue() - axis.GetMajorUnit(); tick >= value - minus - axis.GetMajorUnit(); tick -= axis.GetMajorUnit())
                            {
                                minValue = tick;
                            }
                        }
                    }
                    if (extendMin && plus < 0 && value + plus <= axis.GetMinValue())
                    {
                        if (label.GetMode() == LabelMode2.Both || label.GetMode() == LabelMode2.Plus)
                        {
                            for (tick = axis.GetMinValue() - axis.GetMajorUnit(); tick >= value + plus - axis.GetMajorUnit(); tick -= axis.GetMajorUnit())
                            {
                                minValue = tick;
                            }
                        }
                    }
                    axis.SetMaxValue(maxValue);
                    axis.SetMinValue(minValue);
                }
            }
        }
    }

    /// <summary>
    /// Category and secondary category axes use swapCategorySides; value and secondary value axes
    /// use swapValueSides.
    /// </summary>
    private static void RefreshAxes(ChartArea area, bool swapCategorySides, bool swapValueSides)
    {
        SetAxisPlacement(area.GetCategoryAxis(), swapCategorySides);
        SetAxisPlacement(area.GetValueAxis(), swapValueSides);
        SetAxisPlacement(area.GetSecondaryCategoryAxis(), swapCategorySides);
        SetAxisPlacement(area.GetSecondaryValueAxis(), swapValueSides);
    }

    /// <summary>
    /// Places the axis's labels from how its crossing axis crosses it. Crossing at maximum without
    /// reversal, or not at maximum with reversal, gives Right or Bottom; every other case gives
    /// Left or Top. A reversed axis and swapSides each switch which of the pair is used, and a High
    /// tick-label position then mirrors the result. For example, crossing at maximum, no swap and
    /// no reversal give Right, and High turns it into Left.
    /// </summary>
    private static void SetAxisPlacement(ValueAxis axis, bool swapSides)
    {
        // With no crossing axis the placement is left as it was, and the High mirroring is skipped
        // too.
        ValueAxis crossAxis = AxisGridPainter.SelectAxis(axis);
        if (crossAxis == null)
            return;
        if (crossAxis.GetCrossMode() == ScaleMode.Maximum && !crossAxis.IsCrossReversed())
        {
            if (!swapSides)
            {
                if (axis.IsReversed())
                    axis.SetLabelPlacement(LabelPlacement.Bottom);
                else
                    axis.SetLabelPlacement(LabelPlacement.Right);
            }
            else
            {
                if (axis.IsReversed())
                    axis.SetLabelPlacement(LabelPlacement.Right);
                else
                    axis.SetLabelPlacement(LabelPlacement.Bottom);
            }
        }
        else if (crossAxis.GetCrossMode() != ScaleMode.Maximum && crossAxis.IsCrossReversed())
        {
            if (!swapSides)
            {
                if (axis.IsReversed())
                    axis.SetLabelPlacement(LabelPlacement.Bottom);
                else
                    axis.SetLabelPlacement(LabelPlacement.Right);
            }
            else
            {
                if (axis.IsReversed())
                    axis.SetLabelPlacement(LabelPlacement.Right);
                else
                    axis.SetLabelPlacement(LabelPlacement.Bottom);
            }
        }
        else if (!swapSides)
        {
            if (axis.IsReversed())
                axis.SetLabelPlacement(LabelPlacement.Top);
            else
                axis.SetLabelPlacement(LabelPlacement.Left);
        }
        else
        {
            if (axis.IsReversed())
                axis.SetLabelPlacement(LabelPlacement.Left);
            else
                axis.SetLabelPlacement(LabelPlacement.Top);
        }
        // The mirror runs after the choice above, so High always flips the side that the crossing
        // rules picked.
        if (axis.GetTickLabelPosition() == AxisKind2.High)
        {
            switch (axis.GetLabelPlacement())
            {
                case LabelPlacement.Top:
                    axis.SetLabelPlacement(LabelPlacement.Bottom);
                    break;
                case LabelPlacement.Bottom:
                    axis.SetLabelPlacement(LabelPlacement.Top);
                    break;
                case LabelPlacement.Left:
                    axis.SetLabelPlacement(LabelPlacement.Right);
                    break;
                case LabelPlacement.Right:
                    axis.SetLabelPlacement(LabelPlacement.Left);
                    break;
            }
        }
    }

    /// <summary>
    /// Appends one data-table entry per series in collection order, using the series' position as
    /// the entry index, its name as the text and the series as the anchor. Existing entries are not
    /// cleared.
    /// </summary>
    internal static void AddSeriesItems(ChartArea area)
    {
        int index;
        ChartElement2 element;
        Series series;

        ArrayList items = area.GetSeriesCollection().GetItems();
        ElementList2 entries = area.GetDataTable().GetEntries();
        for (index = 0; index < items.Count; index++)
        {
            series = (Series)items[index];
            element = new ChartElement2(area, area.GetDataTablePanel(), index);
            element.SetText(series.GetName());
            if (series.HasLegendEntries())
                element.ApplyEntries(series.GetLegendEntries());
            element.SetFlag(ElementFlag.Series);
            element.SetAnchor(series);
            entries.Add(element);
        }
    }

    /// <summary>
    /// Rebuilds the legend's entry list from the series, followed by any extra positioned elements.
    /// Each entry takes its formatting from a saved entry with the same index, and saved entries
    /// marked deleted suppress their entry. Entries are then arranged by ReorderItems.
    /// </summary>
    internal static void BuildLegendEntries(ChartArea area, bool reverse, bool vertical)
    {
        Series series;
        ChartPanel legend;
        ChartElement2 element, replacement;
        PositionedElement extra;
        ElementList2 entries;
        ChartElement2 created, extraReplacement;
        Series increaseSeries, decreaseSeries, totalSeries;
        ChartElement2 extraElement;
        ArrayList seriesList = area.GetSeriesCollection().GetItems();
        legend = area.GetLegend();
        Series template;
        Color[] colors;
        int entryIndex;
        ChartElement2 saved;
        ArrayList extras;
        bool pieAdded;
        int index;
        ChartElement2 savedExtra;
        bool reversedOrder;
        int extraIndex;
        DataPoint point, singlePoint;
        int extraEntryIndex;
        ElementList2 savedEntries = legend.GetSavedEntries();
        entries = legend.GetEntries();
        // Waterfall charts get exactly three synthetic entries, for increase, decrease and total.
        // Each is named from the globalization settings, copies fill and border from the first
        // series and is coloured with palette entries 0, 1 and 2. All three use index 0, and the
        // method returns before saved entries or ReorderItems are applied.
        if (area.GetChartType() == ChartType2.Waterfall)
        {
            template = area.GetSeriesCollection().GetSeriesAt(0);
            colors = GetPaletteColors(area);

            increaseSeries = new Series(area, area.GetSeriesCollection(), ChartType2.Waterfall);
            increaseSeries.SetName(area.GetChart().GetWorkbook().GetSettings().GetGlobalizationSettings().GetChartSettings().GetWaterfallLabels().GetIncreaseName());
            increaseSeries.GetArea().CopyFrom(template.GetArea());
            increaseSeries.GetArea().SetForegroundColor(colors[0]);
            increaseSeries.GetBorder().CopyFrom(template.GetBorder());
            increaseSeries.GetBorder().SetColor(colors[0]);
            element = new ChartElement2(area, legend, 0);
            element.SetText(increaseSeries.GetName());
            element.SetFlag(ElementFlag.Series);
            element.SetAnchor(increaseSeries);
            legend.GetEntries().Add(element);

            decreaseSeries = new Series(area, area.GetSeriesCollection(), ChartType2.Waterfall);
            decreaseSeries.SetName(area.GetChart().GetWorkbook().GetSettings().GetGlobalizationSettings().GetChartSettings().GetWaterfallLabels().GetDecreaseName());
            decreaseSeries.GetArea().CopyFrom(template.GetArea());
            decreaseSeries.GetArea().SetForegroundColor(colors[1]);
            decreaseSeries.GetBorder().CopyFrom(template.GetBorder());
            decreaseSeries.GetBorder().SetColor(colors[1]);
            element = new ChartElement2(area, legend, 0);
            element.SetText(decreaseSeries.GetName());
            element.SetFlag(ElementFlag.Series);
            element.SetAnchor(decreaseSeries);
            legend.GetEntries().Add(element);

            totalSeries = new Series(area, area.GetSeriesCollection(), ChartType2.Waterfall);
            totalSeries.SetName(area.GetChart().GetWorkbook().GetSettings().GetGlobalizationSettings().GetChartSettings().GetWaterfallLabels().GetTotalName());
            totalSeries.GetArea().CopyFrom(template.GetArea());
            totalSeries.GetArea().SetForegroundColor(colors[2]);
            totalSeries.GetBorder().CopyFrom(template.GetBorder());
            totalSeries.GetBorder().SetColor(colors[2]);
            element = new ChartElement2(area, legend, 0);
            element.SetText(totalSeries.GetName());
            element.SetFlag(ElementFlag.Series);
            element.SetAnchor(totalSeries);
            legend.GetEntries().Add(element);
            return;
        }
        // If the first series is on the secondary axis, the extra elements are later added
        // secondary first.
        bool primaryFirst = true;
        pieAdded = false;
        bool pieOnSecondary = true;
        ElementSpec spec;
        for (index = 0; index < seriesList.Count; index++)
        {
            series = (Series)seriesList[index];
            if (index == 0 && series.IsOnSecondaryAxis())
                primaryFirst = false;
            // The saved-entry lookup uses the series index, except for Bar charts, which use the
            // series order.
            entryIndex = series.GetIndex();
            if (area.GetChartType() == ChartType2.Bar)
                entryIndex = series.GetOrder();
            saved = savedEntries.FindByIndex(entryIndex);
            // For AreaStacked, the series is taken from the end of the list by entryIndex, and its
            // entry goes to the front. With three series, entryIndex 0 picks the series at
            // position 2.
            reversedOrder = area.GetChartType() == ChartType2.AreaStacked;
            if (reversedOrder)
                series = (Series)seriesList[seriesList.Count - entryIndex - 1];
            if (saved == null)
            {
                created = new ChartElement2(area, legend, entryIndex);
                spec = area.GetChart().GetSeriesSpecs()[series.GetOrder()];
                // With one series, one point spec and one category, the entry shows that
                // category's formatted value instead of the series name.
                if (area.GetSeriesCollection().Count == 1 && spec.GetPointSpecs() != null && spec.GetPointSpecs().GetCount() == 1 && area.GetSeriesCollection().GetCategoryPoints().Count == 1)
                {
                    point = (DataPoint)area.GetSeriesCollection().GetCategoryPoints()[0];
                    created.SetText(CellRenderer3.FormatValue(area.GetFormatProvider(), point.GetValue(), point.GetCaption(), point.GetVisible(), area.UsesDate1904()));
                }
                else
                {
                    // BoxWhisker series are renamed from their order before the name is read.
                    if (area.GetChartType() == ChartType2.BoxWhisker)
                        series.SetName(series.GetOrder());
                    created.SetText(series.GetName());
                }
                if (series.HasLegendEntries())
                    created.ApplyEntries(series.GetLegendEntries());
                created.SetFlag(ElementFlag.Series);
                created.SetAnchor(series);
                CellStyleData.CopyStyle(legend.GetFormat().GetStyleData(), created.GetStyleData());
                // Until a pie series has been added, every new entry is added. After that, only
                // series whose secondary-axis flag differs from the pie's are added.
                if (!pieAdded)
                {
                    if (reversedOrder)
                        entries.Insert(0, created);
                    else
                        entries.Add(created);
                }
                else if (pieOnSecondary != series.IsOnSecondaryAxis())
                {
                    if (reversedOrder)
                        entries.Insert(0, created);
                    else
                        entries.Add(created);
                }
                // Only the first pie is recorded, and its axis side decides which later series
                // still get entries.
                if (!pieAdded && series.IsType(ChartType2.Pie))
                {
                    pieAdded = true;
                    pieOnSecondary = series.IsOnSecondaryAxis();
                }
            }
            else if (!saved.IsDeleted())
            {
                // A saved entry that is not deleted provides font, pattern, colour and style for
                // the replacement. A deleted one produces no entry at all.
                replacement = new ChartElement2(area, legend, entryIndex);
                // A single series with a single category shows that category's value as its text.
                if (area.GetSeriesCollection().GetCategoryPoints().Count == 1 && seriesList.Count == 1)
                {
                    singlePoint = (DataPoint)area.GetSeriesCollection().GetCategoryPoints()[0];
                    replacement.SetText(CellRenderer3.FormatValue(area.GetFormatProvider(), singlePoint.GetValue(), singlePoint.GetCaption(), singlePoint.GetVisible(), area.UsesDate1904()));
                }
                else
                {
                    replacement.SetText(series.GetName());
                }
                if (series.HasLegendEntries())
                    replacement.ApplyEntries(series.GetLegendEntries());
                replacement.SetFlag(ElementFlag.Series);
                replacement.SetAnchor(series);
                replacement.SetFont(saved.GetFont());
                replacement.SetPattern(saved.GetPattern());
                replacement.SetColor(saved.GetColor());
                CellStyleData.CopyStyle(saved.GetStyleData(), replacement.GetStyleData());
                // On this path, once a pie has been added no further saved-based entries are
                // added, whatever their axis.
                if (!pieAdded)
                {
                    if (reversedOrder)
                        entries.Insert(0, replacement);
                    else
                        entries.Add(replacement);
                }
                if (series.IsType(ChartType2.Pie))
                    pieAdded = true;
            }
        }
        // Extra elements are gathered primary then secondary, or the reverse when the first series
        // is on the secondary axis.
        extras = new ArrayList();
        if (primaryFirst)
        {
            extras.AddRange((ICollection)area.GetSeriesCollection().GetPrimaryElements());
            extras.AddRange((ICollection)area.GetSeriesCollection().GetSecondaryElements());
        }
        else
        {
            extras.AddRange((ICollection)area.GetSeriesCollection().GetSecondaryElements());
            extras.AddRange((ICollection)area.GetSeriesCollection().GetPrimaryElements());
        }
        // The sorted insertion starts its search at the last existing entry, so series entries
        // before that position are never passed over.
        int startIndex = entries.Count > 0 ? entries.Count - 1 : 0;
        for (extraIndex = 0; extraIndex < extras.Count; extraIndex++)
        {
            extra = (PositionedElement)extras[extraIndex];
            // An extra's index is the series count plus its GetSpan value; with three series and a
            // span of 1, the index is 4.
            extraEntryIndex = seriesList.Count + extra.GetSpan();
            savedExtra = savedEntries.FindByIndex(extraEntryIndex);
            if (savedExtra == null)
            {
                extraElement = new ChartElement2(area, legend, extraEntryIndex);
                extraElement.SetText(extra.GetTitle());
                if (extra.HasEntries())
                    extraElement.ApplyEntries(extra.GetEntries());
                extraElement.SetFlag(ElementFlag.Attached);
                extraElement.SetAnchor(extra.GetParent().GetSeries());
                extraElement.SetBorder(extra);
                CellStyleData.CopyStyle(legend.GetFormat().GetStyleData(), extraElement.GetStyleData());
                InsertSorted(extraElement, entries, startIndex);
            }
            else if (!savedExtra.IsDeleted())
            {
                extraReplacement = new ChartElement2(area, legend, extraEntryIndex);
                extraReplacement.SetText(extra.GetTitle());
                if (extra.HasEntries())
                    extraReplacement.ApplyEntries(extra.GetEntries());
                extraReplacement.SetFlag(ElementFlag.Attached);
                extraReplacement.SetAnchor(extra.GetParent().GetSeries());
                extraReplacement.SetBorder(extra);
                extraReplacement.SetFont(savedExtra.GetFont());
                extraReplacement.SetColor(savedExtra.GetColor());
                CellStyleData.CopyStyle(savedExtra.GetStyleData(), extraReplacement.GetStyleData());
                InsertSorted(extraReplacement, entries, startIndex);
            }
        }
        ReorderItems(area, reverse, vertical);
    }

    /// <summary>
    /// Inserts the element before the first entry, at or after startIndex, whose index is greater
    /// than its own, and otherwise appends it. Equal indexes go after existing ones. For example,
    /// indexes 0, 1, 2, 5 with startIndex 3 take index 4 at position 3.
    /// </summary>
    private static void InsertSorted(ChartElement2 element, ElementList2 list, int startIndex)
    {
        // An empty list just takes the element, whatever startIndex is.
        if (list.Count == 0)
        {
            list.Add(element);
            return;
        }
        bool inserted = false;
        for (int position = startIndex; position < list.Count; position++)
        {
            if (list[position].GetIndex() > element.GetIndex())
            {
                list.Insert(position, element);
                inserted = true;
                break;
            }
        }
        if (!inserted)
            list.Add(element);
    }

    /// <summary>
    /// Adds one legend entry per point of the series, or per root node when a Treemap or Sunburst
    /// hierarchy is built. Primary-axis series read the primary category points and the others read
    /// the secondary ones.
    /// </summary>
    internal static void BuildSeriesLabels(ChartArea area, Series series)
    {
        int index;
        ArrayList points;
        int nodeIndex;
        ChartPanel legend = area.GetLegend();
        legend.GetSavedEntries();
        legend.GetEntries();
        if (series.GetAxisGroup() == AxisGroup.Primary)
        {
            points = area.GetSeriesCollection().GetCategoryPoints();
        }
        else
        {
            points = area.GetSeriesCollection().GetSecondaryCategoryPoints();
        }
        TreeMapLayout layout;
        DataPoint point;
        if (series.HasType(ChartType2.Treemap) || series.HasType(ChartType2.Sunburst))
        {
            // The hierarchy path is used only when hierarchy rendering is enabled and category
            // points exist. It returns after adding one entry per root node, using each root's
            // point.
            if (area.GetChart().GetRenderOptions().IsHierarchyEnabled() && points.Count > 0)
            {
                layout = new TreeMapLayout();
                layout.BuildHierarchy(points, series.GetTreeOptions());
                for (nodeIndex = 0; nodeIndex < layout.RootNodes().Count; nodeIndex++)
                {
                    GroupedValue node = (GroupedValue)layout.RootNodes()[nodeIndex];
                    AddSeriesLabel(area, series, legend, nodeIndex, node.Point);
                }
                return;
            }
        }
        // Otherwise there is one entry per series point. Points beyond the category list get a
        // null point and fall back to a numbered label.
        for (index = 0; index < series.GetPoints().Count; index++)
        {
            point = null;
            if (points.Count > index)
            {
                point = (DataPoint)points[index];
            }
            AddSeriesLabel(area, series, legend, index, point);
        }
    }

    /// <summary>
    /// The entry text defaults to the 1-based index, so index 0 gives "1". For Treemap a pooled
    /// prefix is added, and a non-null point replaces the text entirely with its formatted value. A
    /// saved entry with the same index supplies the formatting, and a deleted one suppresses the
    /// entry.
    /// </summary>
    private static void AddSeriesLabel(ChartArea area, Series series, ChartPanel legend, int index, ValueHolderBase point)
    {
        ChartElement2 replacement;
        ChartElement2 element;
        string text = (index + 1).ToString();
        if (series.GetChartType() == ChartType2.Treemap)
        {
            text = StringPool.Lookup(-188058586) + text;
        }
        if (point != null)
        {
            text = ChartLayout2.FormatPointText(area, point, area.UsesDate1904());
        }
        // Saved entries are matched by the point's index, in the same index space as the legend's
        // series entries.
        ChartElement2 saved = legend.GetSavedEntries().FindByIndex(index);
        if (saved == null)
        {
            element = new ChartElement2(area, legend, index);
            element.SetText(text);
            if (series.HasLegendEntries())
            {
                element.ApplyEntries(series.GetLegendEntries());
            }
            element.SetFlag(ElementFlag.Series);
            element.SetAnchor(series);
            CellStyleData.CopyStyle(legend.GetFormat().GetStyleData(), element.GetStyleData());
            legend.GetEntries().Add(element);
            return;
        }
        if (!saved.IsDeleted())
        {
            replacement = new ChartElement2(area, legend, index);
            replacement.SetText(text);
            if (series.HasLegendEntries())
            {
                replacement.ApplyEntries(series.GetLegendEntries());
            }
            replacement.SetFlag(ElementFlag.Series);
            replacement.SetAnchor(series);
            replacement.SetFont(saved.GetFont());
            replacement.SetColor(saved.GetColor());
            CellStyleData.CopyStyle(saved.GetStyleData(), replacement.GetStyleData());
            legend.GetEntries().Add(replacement);
        }
    }

    /// <summary>
    /// Arranges the entries for the legend position, reverse and vertical flags, then refills the
    /// list in that order. Saved formatting is applied again by new position, not by the element's
    /// own index, so after a reversal position 0 takes saved entry 0's font, colour and style.
    /// </summary>
    private static void ReorderItems(ChartArea area, bool reverse, bool vertical)
    {
        int index;
        ChartElement2 saved;
        ChartElement2 item;
        ChartPanel legend = area.GetLegend();
        ElementList2 entries = legend.GetEntries();
        ArrayList arranged;
        ElementList2 savedEntries = legend.GetSavedEntries();
        arranged = entries.Arrange(legend.GetPosition(), reverse, vertical);
        // The list is cleared only after Arrange has returned its copy; refilling from arranged
        // keeps every entry while changing their order.
        entries.Clear();
        for (index = 0; index < arranged.Count; index++)
        {
            item = (ChartElement2)arranged[index];
            saved = savedEntries.FindByIndex(index);
            if (saved != null && !saved.IsDeleted())
            {
                item.SetFont(saved.GetFont());
                item.SetColor(saved.GetColor());
                CellStyleData.CopyStyle(saved.GetStyleData(), item.GetStyleData());
            }
            entries.Add(item);
        }
    }
}
