/*
 * Works out plot-area geometry, axis bounds and layout item lists for chart rendering.
 * ArrangeBarBounds and ArrangePieLayout shrink a plot rectangle passed by ref: the first so a
 * label fits between the axis start and the crossing point, the second for split pies, plain pies
 * and radar charts. GenerateAxisTicks and GetValueRange/GetStackedRange compute or extend axis
 * bounds from series data, with fixed axis bounds always winning. SetLabelAlignment and
 * NormalizeAxisAlignment set label placement on the axes. The Build methods fill the chart's
 * RunCollection of layout items, reusing any uncustomized item that already exists at the same
 * index. Every method works by changing the Axis2, ChartContext or collection objects passed to
 * it; the class keeps no state of its own.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Text;

internal sealed partial class AxisScaleHelper
{
    #region Methods
    #region Axis Methods

    /// <summary>
    /// Shrinks r so that a label of labelSize plus padding fits in the distance between the axis
    /// start and the point where the other axis crosses it. r is left unchanged when that distance
    /// is already long enough.
    /// </summary>
    internal static void ArrangeBarBounds(Axis2 axis, ref System.Drawing.Rectangle r, bool horizontal, System.Drawing.Size labelSize, int padding)
    {
        // The padding is added to both dimensions, so the horizontal case only needs the width and
        // the vertical case only the height.
        System.Drawing.Size sz = new System.Drawing.Size(labelSize.Width, labelSize.Height);
        sz.Width = sz.Width + padding;
        sz.Height = sz.Height + padding;
        float axisLength = r.Height;
        if (horizontal)
        {
            axisLength = r.Width;
        }
        // On a log scale the cross, max and min values are turned into log10 first, so the
        // fraction worked out below is linear in plotted space.
        double crossValue = axis.IsLogScale() ? ExportHelper.SafeLog10(axis.GetCrossesAt()) : axis.GetCrossesAt();
        double maxValue = axis.IsLogScale() ? ExportHelper.SafeLog10(axis.GetMaxValue()) : axis.GetMaxValue();
        double minValue = axis.IsLogScale() ? ExportHelper.SafeLog10(axis.GetMinValue()) : axis.GetMinValue();
        // A Maximum cross type ignores GetCrossesAt. Any other cross value is clamped into
        // [minValue, maxValue] by the next two checks, so the fraction below stays between 0 and
        // 1.
        if (axis.GetCrossType() == ScaleMode.Maximum)
        {
            crossValue = maxValue;
        }
        if (crossValue > maxValue)
        {
            crossValue = maxValue;
        }
        if (crossValue < minValue)
        {
            crossValue = minValue;
        }
        // Converts the crossing point into a pixel distance from the axis start. Example: min 0,
        // max 100, cross 25 on a 400-pixel-wide rectangle gives 0.25 * 400 = 100 pixels.
        axisLength = (float)(((crossValue - minValue) / (maxValue - minValue)) * axisLength);
        if (horizontal)
        {
            // Two passes are made because trimming r also shortens the distance to the crossing
            // point. Each pass starts again from the saved rectangle. Example: label width 130 and
            // distance 100 give overflow 30, so the width becomes 370 and the distance 370 * 100 /
            // 400 = 92.5. The second pass then trims (int)(130 - 92.5) = 37 from the original 400.
            int passes = 2;
            System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(r.X, r.Y, r.Width, r.Height);
            while (passes > 0)
            {
                r = new System.Drawing.Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
                int overflow = (int)(sz.Width - axisLength);
                if (overflow > 0)
                {
                    // On a reversed axis the crossing side is on the right, so only the width
                    // shrinks. Otherwise the left edge moves right by the overflow and the right
                    // edge stays where it was.
                    if (axis.IsReversed())
                    {
                        r.Width -= overflow;
                    }
                    else
                    {
                        r.X += overflow;
                        r.Width -= overflow;
                    }
                }
                // Scales the crossing distance by the width the rectangle kept, so the next pass
                // sees how much room is left after the trim.
                axisLength = ((r.Width * axisLength) / rectangle.Width);
                passes--;
            }
        }
        else
        {
            int passes = 2;
            System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(r.X, r.Y, r.Width, r.Height);
            while (passes > 0)
            {
                r = new System.Drawing.Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
                int overflow = (int)(sz.Height - axisLength);
                if (overflow > 0)
                {
                    // In the vertical case a reversed axis loses space at the top: Y moves down
                    // and the height shrinks. A normal axis loses space at the bottom. This is the
                    // mirror image of the horizontal choice.
                    if (axis.IsReversed())
                    {
                        r.Y += overflow;
                        r.Height -= overflow;
                    }
                    else
                    {
                        r.Height -= overflow;
                    }
                }
                axisLength = ((r.Height * axisLength) / rectangle.Height);
                passes--;
            }
        }
    }

    /// <summary>
    /// Sizes the plot for pie-family and radar charts. Pie-of-pie and bar-of-pie set the primary
    /// radius, secondary radius and gap on the chart, then shrink r to a centred box. Other pies
    /// are squared. Radar charts shrink by the measured label sizes, then are squared. r is
    /// untouched when neither series is pie-family or radar.
    /// </summary>
    private static void ArrangePieLayout(Canvas canvas, ChartContext chart, ChartSeries3 first, ChartSeries3 second, ref System.Drawing.Rectangle r)
    {
        ChartType2 firstType = first.GetChartType();
        ChartType2 secondType = second.GetChartType();
        if (first.IsPieFamily() || second.IsPieFamily())
        {
            // These defaults are always replaced inside the split branches. When both series have
            // the split type, the second series' settings win because they are read last.
            double secondSize = 75;
            double gapWidth = 100;
            // The area is inset once for each series before any radius is worked out, so the radii
            // fit inside the reduced rectangle.
            PieLabelLayout.InsetPlotArea(chart, ref r, first);
            PieLabelLayout.InsetPlotArea(chart, ref r, second);
            if (firstType == ChartType2.PieOfPie || secondType == ChartType2.PieOfPie)
            {
                if (firstType == ChartType2.PieOfPie)
                {
                    secondSize = first.GetSecondPlotSize();
                    gapWidth = first.GetGapWidth();
                }
                if (secondType == ChartType2.PieOfPie)
                {
                    secondSize = second.GetSecondPlotSize();
                    gapWidth = second.GetGapWidth();
                }
                // The width has to hold the primary diameter (2r), the secondary diameter (2r *
                // size/100) and a gap of r * gap/100. Example: width 500, size 75, gap 100 gives
                // 500 / 4.5 = 111.1, so primary 111, secondary 83 and gap 111.
                double radius = r.Width / (2.0 + 2.0 * secondSize / 100.0 + gapWidth / 100.0);
                // When the secondary pie is no larger than the primary, the primary radius is
                // capped at half the height. Otherwise the larger secondary radius is capped, and
                // the primary and gap are worked back from it.
                if (secondSize <= 100)
                {
                    if (radius > r.Height / 2.0)
                    {
                        radius = r.Height / 2.0;
                    }
                    chart.SetPrimaryRadius(ExportHelper.RoundToInt(radius));
                    chart.SetSecondaryRadius(ExportHelper.RoundToInt(radius * secondSize / 100.0));
                    chart.SetGap(ExportHelper.RoundToInt(radius * gapWidth / 100.0));
                    // Inflating by minus half the surplus leaves a centred box 2*margin +
                    // connector + 2*depth wide and 2*margin high. Integer halving of an odd
                    // surplus leaves the box one pixel off that target.
                    int shrinkX = r.Width - (2 * chart.GetMargin() + chart.GetConnectorWidth() + 2 * chart.GetDepth());
                    int shrinkY = r.Height - 2 * chart.GetMargin();
                    r.Inflate(-shrinkX / 2, -shrinkY / 2);
                    return;
                }
                double secondRadius = secondSize * radius / 100.0;
                if (secondRadius > r.Height / 2.0)
                {
                    secondRadius = r.Height / 2.0;
                }
                chart.SetSecondaryRadius(ExportHelper.RoundToInt(secondRadius));
                chart.SetPrimaryRadius(ExportHelper.RoundToInt(secondRadius * 100.0 / secondSize));
                chart.SetGap(ExportHelper.RoundToInt(secondRadius * 100.0 / secondSize * gapWidth / 100.0));
                int widthShrink = r.Width - (2 * chart.GetMargin() + chart.GetConnectorWidth() + 2 * chart.GetDepth());
                // Here the height is reduced to twice the depth rather than twice the margin used
                // in the branch above.
                int heightShrink = r.Height - 2 * chart.GetDepth();
                r.Inflate(-widthShrink / 2, -heightShrink / 2);
                return;
            }
            // The bar takes the place of the second pie, so the secondary size counts only once in
            // the width, and the gap width setting is halved before use.
            if (firstType == ChartType2.BarOfPie || secondType == ChartType2.BarOfPie)
            {
                if (firstType == ChartType2.BarOfPie)
                {
                    secondSize = first.GetSecondPlotSize();
                    gapWidth = first.GetGapWidth() / 2.0;
                }
                if (secondType == ChartType2.BarOfPie)
                {
                    secondSize = second.GetSecondPlotSize();
                    gapWidth = second.GetGapWidth() / 2.0;
                }
                // Example: width 500, size 100, gap setting 150 (halved to 75) gives 500 / (2 + 1
                // + 0.75) = 133.3 for the primary radius.
                double radius = r.Width / (2.0 + secondSize / 100.0 + gapWidth / 100.0);
                if (secondSize <= 100)
                {
                    if (radius > r.Height / 2.0)
                    {
                        radius = r.Height / 2.0;
                    }
                    chart.SetPrimaryRadius(ExportHelper.RoundToInt(radius));
                    chart.SetSecondaryRadius(ExportHelper.RoundToInt(radius * secondSize / 100.0));
                    chart.SetGap(ExportHelper.RoundToInt(radius * gapWidth / 100.0));
                    // In this branch the depth counts only once in the target width.
                    int shrinkX = r.Width - (2 * chart.GetMargin() + chart.GetConnectorWidth() + chart.GetDepth());
                    int shrinkY = r.Height - 2 * chart.GetMargin();
                    r.Inflate(-shrinkX / 2, -shrinkY / 2);
                    return;
                }
                double secondRadius = secondSize * radius / 100.0;
                if (secondRadius > r.Height / 2.0)
                {
                    secondRadius = r.Height / 2.0;
                }
                chart.SetSecondaryRadius(ExportHelper.RoundToInt(secondRadius));
                chart.SetPrimaryRadius(ExportHelper.RoundToInt(secondRadius * 100.0 / secondSize));
                chart.SetGap(ExportHelper.RoundToInt(secondRadius * 100.0 / secondSize * gapWidth / 100.0));
                int widthShrink = r.Width - (2 * chart.GetMargin() + chart.GetConnectorWidth() + 2 * chart.GetDepth());
                int heightShrink = r.Height - 2 * chart.GetDepth();
                r.Inflate(-widthShrink / 2, -heightShrink / 2);
                return;
            }
            // Plain pie and doughnut types need no second plot. The area is just reduced to a
            // square.
            ExportHelper.MakeSquareInside(ref r);
            return;
        }
        if (first.IsRadarType() || second.IsRadarType())
        {
            // Wrapped label text is limited to 30% of the unit width and to the full unit height.
            SizeF maxSize = new SizeF(chart.UnitWidth * 0.3F, (float)chart.UnitHeight);
            // An axis counts as having labels unless its tick label position is None.
            bool categoryLabels = !(chart.GetCategoryAxis().GetTickLabelPosition() == AxisKind2.None);
            bool valueLabels = !(chart.GetValueAxis().GetTickLabelPosition() == AxisKind2.None);
            if (chart.GetChartLabels().IsVisible())
            {
                // A fixed 13-pixel inset on every side comes first, before any room is made for
                // labels.
                r.Inflate(-13, -13);
                int maxWidth = 0;
                int maxHeight = 0;
                int categoryLineHeight = 0;
                int valueLineHeight = 0;
                if (first.IsRadarType() && categoryLabels)
                {
                    Axis2 categoryAxis = chart.GetCategoryAxis();
                    // Half the measured width of a pooled sample string becomes the maximum width
                    // for tick labels, and so sets where they wrap.
                    System.Drawing.Size sample = TextMeasurer3.MeasureText(canvas, StringPool.Lookup(-187829861), categoryAxis.GetTickLabels().GetFont());
                    categoryAxis.GetTickLabels().SetMaxWidth(sample.Width / 2);
                    categoryLineHeight = categoryAxis.GetTickLabels().GetLineHeight();
                    // Keeps the largest wrapped width and height over all labels. The category and
                    // value loops share maxWidth and maxHeight, so the larger of the two axes
                    // wins.
                    for (int labelIndex = 0; labelIndex < categoryAxis.Labels.Count; labelIndex++)
                    {
                        string text = categoryAxis.Labels[labelIndex].ToString();
                        Font font = categoryAxis.GetTickLabels().GetFont();
                        int rotation = categoryAxis.GetTickLabels().GetRotation();
                        System.Drawing.Size textSize = TextMeasurer3.MeasureWrapped(chart.GetCanvas(), text, rotation, font, maxSize, TextAlignment2.Center, TextAlignment2.Center, chart.GetWrapText());
                        if (textSize.Width > maxWidth)
                        {
                            maxWidth = textSize.Width;
                        }
                        if (textSize.Height > maxHeight)
                        {
                            maxHeight = textSize.Height;
                        }
                    }
                    // The label box stored on the axis is the maxSize limit, not the largest
                    // measured size.
                    categoryAxis.LabelWidth = maxSize.Width;
                    categoryAxis.LabelHeight = maxSize.Height;
                }
                if (second.IsRadarType() && valueLabels)
                {
                    Axis2 valueAxis = chart.GetValueAxis();
                    System.Drawing.Size sample = TextMeasurer3.MeasureText(canvas, StringPool.Lookup(-187829861), valueAxis.GetTickLabels().GetFont());
                    valueAxis.GetTickLabels().SetMaxWidth(sample.Width / 2);
                    valueLineHeight = valueAxis.GetTickLabels().GetLineHeight();
                    for (int labelIndex = 0; labelIndex < valueAxis.Labels.Count; labelIndex++)
                    {
                        string text = valueAxis.Labels[labelIndex].ToString();
                        Font font = valueAxis.GetTickLabels().GetFont();
                        int rotation = valueAxis.GetTickLabels().GetRotation();
                        System.Drawing.Size textSize = TextMeasurer3.MeasureWrapped(chart.GetCanvas(), text, rotation, font, maxSize, TextAlignment2.Center, TextAlignment2.Center, chart.GetWrapText());
                        if (textSize.Width > maxWidth)
                        {
                            maxWidth = textSize.Width;
                        }
                        if (textSize.Height > maxHeight)
                        {
                            maxHeight = textSize.Height;
                        }
                    }
                    valueAxis.LabelWidth = maxSize.Width;
                    valueAxis.LabelHeight = maxSize.Height;
                }
                // One line height is added to the height, taken from whichever axis has the taller
                // line. This only happens when some label was measured.
                if (maxHeight > 0)
                {
                    if (categoryLineHeight < valueLineHeight)
                    {
                        categoryLineHeight = valueLineHeight;
                    }
                    maxHeight += categoryLineHeight;
                }
                // Inflating by negative amounts removes maxWidth from each side, so the total
                // width drops by twice maxWidth, and the same applies to the height.
                r.Inflate(-maxWidth, -maxHeight);
            }
            else
            {
                // When chart labels are hidden, no room is made. Only the label boxes are recorded
                // on the axes.
                if (first.IsRadarType() && categoryLabels)
                {
                    chart.GetCategoryAxis().LabelWidth = maxSize.Width;
                    chart.GetCategoryAxis().LabelHeight = maxSize.Height;
                }
                if (second.IsRadarType() && valueLabels)
                {
                    chart.GetValueAxis().LabelWidth = maxSize.Width;
                    chart.GetValueAxis().LabelHeight = maxSize.Height;
                }
            }
            ExportHelper.MakeSquareInside(ref r);
            // The 15-pixel floor is applied after squaring, so a very small area ends up at least
            // 15 by 15 with its top-left corner unchanged.
            int minimumSize = 15;
            if (r.Width < minimumSize)
            {
                r.Width = minimumSize;
            }
            if (r.Height < minimumSize)
            {
                r.Height = minimumSize;
            }
        }
    }

    /// <summary>
    /// Extends an axis so every error bar end fits. Tick values are added past the current max or
    /// min, and the bound moves to the outermost added tick. The code treats axis.Labels as ordered
    /// from the highest value at index 0 to the lowest at the end.
    /// </summary>
    private static void GenerateAxisTicks(Axis2 axis, SeriesCollection3 seriesCollection)
    {
        ArrayList ticks = axis.Labels;
        bool isValueAxis;
        // Value and secondary value axes use Y error bars and Y values. Any other axis kind uses X
        // error bars and X values.
        if ((axis.GetAxisKind() == AxisKind.Value) || (axis.GetAxisKind() == AxisKind.SecondaryValue))
        {
            isValueAxis = true;
        }
        else
        {
            isValueAxis = false;
        }
        IList seriesList = seriesCollection.GetSeries();
        for (int seriesIndex = 0; seriesIndex < seriesList.Count; seriesIndex++)
        {
            ChartSeries3 series = (ChartSeries3)seriesList[seriesIndex];
            ChartType2 seriesType = series.GetSeriesType();
            DataLabel3 errorBar;
            if (isValueAxis)
            {
                errorBar = series.GetYErrorBar();
            }
            else
            {
                errorBar = series.GetXErrorBar();
            }
            // Series without an error bar, or whose bar display type is None, add nothing.
            if (errorBar != null && errorBar.GetDisplayType() != LabelMode2.None)
            {
                for (int pointIndex = 0; pointIndex < series.GetPoints().Count; pointIndex++)
                {
                    DataPoint2 point = series.GetPoints().GetItem(pointIndex);
                    double value;
                    if (isValueAxis)
                    {
                        value = point.GetValue();
                    }
                    else
                    {
                        value = point.GetXValue();
                    }
                    double minus = 0.0;
                    double plus = 0.0;
                    // A fixed amount is used as is. A percentage is taken of the point value, so
                    // 10% of 50 gives 5. Custom values are read per point and default to 0 when
                    // the list is too short. Any other value type leaves both at 0 and adds no
                    // ticks.
                    switch (errorBar.GetValueType())
                    {
                        case ValueMode.FixedValue:
                            minus = errorBar.GetAmount();
                            plus = minus;
                            break;

                        case ValueMode.Percentage:
                            minus = (errorBar.GetAmount() * value) / 100;
                            plus = minus;
                            break;

                        case ValueMode.Custom:
                            minus = (errorBar.GetMinusValues().Count > pointIndex) ? errorBar.ToDouble(errorBar.GetMinusValues()[pointIndex]) : 0.0;
                            plus = (errorBar.GetPlusValues().Count > pointIndex) ? errorBar.ToDouble(errorBar.GetPlusValues()[pointIndex]) : 0.0;
                            break;
                    }
                    // For stacked columns and bars the value is raised to the top of its stack by
                    // adding earlier series' values of the same sign. Zero counts with the
                    // negatives. Example: earlier values 20 and 30 with a current value of 10 give
                    // 60.
                    if (isValueAxis && ((seriesType == ChartType2.ColumnStacked) || (seriesType == ChartType2.BarStacked)))
                    {
                        double stacked = value;
                        for (int previous = 0; previous < seriesIndex; previous++)
                        {
                            DataPoint2 previousPoint = ((ChartSeries3)seriesList[previous]).GetPoints().GetItem(pointIndex);
                            if (previousPoint != null)
                            {
                                double previousValue = previousPoint.GetValue();
                                if ((previousValue > 0.0) && (value > 0.0))
                                {
                                    stacked += previousValue;
                                }
                                if ((previousValue <= 0.0) && (value <= 0.0))
                                {
                                    stacked += previousValue;
                                }
                            }
                        }
                        value = stacked;
                    }
                    else if (isValueAxis && ((seriesType == ChartType2.Column100PercentStacked) || (seriesType == ChartType2.Bar100PercentStacked)))
                    {
                        double stacked = value;
                        double total = 0.0;
                        for (int previous = 0; previous < seriesIndex; previous++)
                        {
                            DataPoint2 previousPoint = ((ChartSeries3)seriesList[previous]).GetPoints().GetItem(pointIndex);
                            if (previousPoint != null)
                            {
                                double previousValue = previousPoint.GetValue();
                                if ((previousValue > 0.0) && (value > 0.0))
                                {
                                    stacked += previousValue;
                                }
                                if ((previousValue <= 0.0) && (value <= 0.0))
                                {
                                    stacked += previousValue;
                                }
                            }
                        }
                        for (int other = 0; other < seriesList.Count; other++)
                        {
                            DataPoint2 otherPoint = ((ChartSeries3)seriesList[other]).GetPoints().GetItem(pointIndex);
                            if (otherPoint != null)
                            {
                                double otherValue = otherPoint.GetValue();
                                total += System.Math.Abs(otherValue);
                            }
                        }
                        value = (stacked * 100) / total;
                        plus = (plus * 100) / total;
                        minus = (minus * 100) / total;
                    }
                    // Example: max 100, unit 20, bar end 115. The loop adds 120 and stops at 140 >
                    // 135, and ticks[0] = 120 becomes the new max. An end exactly at the max still
                    // adds one tick, because the test is >=.
                    if ((plus > 0.0) && ((plus + value) >= axis.GetMaxValue()))
                    {
                        if ((errorBar.GetDisplayType() == LabelMode2.Both) || (errorBar.GetDisplayType() == LabelMode2.Plus))
                        {
                            for (double tick = axis.GetMaxValue() + axis.GetMajorUnit(); tick <= ((plus + value) + axis.GetMajorUnit()); tick += axis.GetMajorUnit())
                            {
                                ticks.Insert(0, tick);
                            }
                            axis.SetMaxValue((double)ticks[0]);
                        }
                    }
                    // A negative minus amount reaches upward, so it is handled like a plus
                    // extension, but only when the minus side is displayed.
                    if ((minus < 0.0) && ((-minus + value) >= axis.GetMaxValue()))
                    {
                        if ((errorBar.GetDisplayType() == LabelMode2.Both) || (errorBar.GetDisplayType() == LabelMode2.Minus))
                        {
                            for (double tick = axis.GetMaxValue() + axis.GetMajorUnit(); tick <= ((-minus + value) + axis.GetMajorUnit()); tick += axis.GetMajorUnit())
                            {
                                ticks.Insert(0, tick);
                            }
                            axis.SetMaxValue((double)ticks[0]);
                        }
                    }
                    // Lower ticks are appended, so the last element is the smallest tick and
                    // becomes the new min. Example: min 0, unit 10, end -15 adds -10 and -20, and
                    // the min becomes -20.
                    if ((minus > 0.0) && ((value - minus) <= axis.GetMinValue()))
                    {
                        if ((errorBar.GetDisplayType() == LabelMode2.Both) || (errorBar.GetDisplayType() == LabelMode2.Minus))
                        {
                            for (double tick = axis.GetMinValue() - axis.GetMajorUnit(); tick >= ((value - minus) - axis.GetMajorUnit()); tick -= axis.GetMajorUnit())
                            {
                                ticks.Add(tick);
                            }
                            axis.SetMinValue((double)ticks[ticks.Count - 1]);
                        }
                    }
                    // A negative plus amount reaches below the min and extends the axis downward
                    // when the plus side is displayed.
                    if ((plus < 0.0) && ((value + plus) <= axis.GetMinValue()))
                    {
                        if ((errorBar.GetDisplayType() == LabelMode2.Both) || (errorBar.GetDisplayType() == LabelMode2.Plus))
                        {
                            for (double tick = axis.GetMinValue() - axis.GetMajorUnit(); tick >= ((value + plus) - axis.GetMajorUnit()); tick -= axis.GetMajorUnit())
                            {
                                ticks.Add(tick);
                            }
                            axis.SetMinValue((double)ticks[ticks.Count - 1]);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The secondary axes get the same reversal flags as their primary axes.
    /// </summary>
    private static void SetAxisReversals(ChartContext chart, bool categoryReversed, bool valueReversed)
    {
        SetLabelAlignment(chart.GetCategoryAxis(), categoryReversed);
        SetLabelAlignment(chart.GetValueAxis(), valueReversed);
        SetLabelAlignment(chart.GetSecondaryCategoryAxis(), categoryReversed);
        SetLabelAlignment(chart.GetSecondaryValueAxis(), valueReversed);
    }

    /// <summary>
    /// Chooses an axis's label placement from the axis it crosses. High placements are used when
    /// that axis crosses at Maximum without being reversed, or is reversed without crossing at
    /// Maximum. Every other case, including both at once, uses Low. Opposite swaps Inside and
    /// Outside, and reversed swaps them again. Nothing changes when no cross axis is found.
    /// </summary>
    internal static void SetLabelAlignment(Axis2 axis, bool reversed)
    {
        Axis2 crossAxis = AxisPainter.GetAxisForPosition(axis);
        if (crossAxis == null)
        {
            return;
        }
        if (crossAxis.GetCrossType() == ScaleMode.Maximum && !crossAxis.IsReversed())
        {
            if (!reversed)
            {
                if (axis.IsOpposite())
                {
                    axis.SetPlacement(LabelPlacement.HighOutside);
                }
                else
                {
                    axis.SetPlacement(LabelPlacement.HighInside);
                }
            }
            else if (axis.IsOpposite())
            {
                axis.SetPlacement(LabelPlacement.HighInside);
            }
            else
            {
                axis.SetPlacement(LabelPlacement.HighOutside);
            }
        }
        else if (crossAxis.GetCrossType() != ScaleMode.Maximum && crossAxis.IsReversed())
        {
            if (!reversed)
            {
                if (axis.IsOpposite())
                {
                    axis.SetPlacement(LabelPlacement.HighOutside);
                }
                else
                {
                    axis.SetPlacement(LabelPlacement.HighInside);
                }
            }
            else if (axis.IsOpposite())
            {
                axis.SetPlacement(LabelPlacement.HighInside);
            }
            else
            {
                axis.SetPlacement(LabelPlacement.HighOutside);
            }
        }
        else if (!reversed)
        {
            if (axis.IsOpposite())
            {
                axis.SetPlacement(LabelPlacement.LowOutside);
            }
            else
            {
                axis.SetPlacement(LabelPlacement.LowInside);
            }
        }
        else if (axis.IsOpposite())
        {
            axis.SetPlacement(LabelPlacement.LowInside);
        }
        else
        {
            axis.SetPlacement(LabelPlacement.LowOutside);
        }
        // A High tick label position then swaps Low and High and keeps Inside or Outside. Example:
        // LowInside becomes HighInside.
        if (axis.GetTickLabelPosition() == AxisKind2.High)
        {
            switch (axis.GetPlacement())
            {
                case LabelPlacement.LowOutside:
                    axis.SetPlacement(LabelPlacement.HighOutside);
                    break;

                case LabelPlacement.HighOutside:
                    axis.SetPlacement(LabelPlacement.LowOutside);
                    break;

                case LabelPlacement.LowInside:
                    axis.SetPlacement(LabelPlacement.HighInside);
                    break;

                case LabelPlacement.HighInside:
                    axis.SetPlacement(LabelPlacement.LowInside);
                    break;

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Applies the same placement-to-side mapping to all four axes.
    /// </summary>
    private static void ResetAllAxisAlignments(ChartContext chart)
    {
        NormalizeAxisAlignment(chart.GetCategoryAxis());
        NormalizeAxisAlignment(chart.GetValueAxis());
        NormalizeAxisAlignment(chart.GetSecondaryCategoryAxis());
        NormalizeAxisAlignment(chart.GetSecondaryValueAxis());
    }

    /// <summary>
    /// Maps Inside placements to a left or right side and Outside placements to a bottom or top
    /// side. Mirrored axes get Left or Bottom, others Right or Top. Other placements are left
    /// unchanged. The four checks run in order, and each reads the placement again.
    /// </summary>
    private static void NormalizeAxisAlignment(Axis2 axis)
    {
        if (axis.GetPlacement() == LabelPlacement.LowInside)
        {
            if (axis.IsMirrored)
            {
                axis.SetPlacement(Side.Left);
            }
            else
            {
                axis.SetPlacement(Side.Right);
            }
        }
        if (axis.GetPlacement() == LabelPlacement.HighInside)
        {
            if (axis.IsMirrored)
            {
                axis.SetPlacement(Side.Left);
            }
            else
            {
                axis.SetPlacement(Side.Right);
            }
        }
        if (axis.GetPlacement() == LabelPlacement.LowOutside)
        {
            if (axis.IsMirrored)
            {
                axis.SetPlacement(Side.Bottom);
            }
            else
            {
                axis.SetPlacement(Side.Top);
            }
        }
        if (axis.GetPlacement() == LabelPlacement.HighOutside)
        {
            if (axis.IsMirrored)
            {
                axis.SetPlacement(Side.Bottom);
                return;
            }
            axis.SetPlacement(Side.Top);
        }
    }

    #endregion Axis Methods

    #region Payload Methods

    /// <summary>
    /// Appends one layout item per series, in list order. Each item's index is the series' position
    /// in the list, and it is bound to the chart's default context. The items collection is not
    /// cleared first, so these items follow any that are already there.
    /// </summary>
    internal static void BuildSeriesItems(ChartContext chart)
    {
        ArrayList seriesList = chart.GetSeriesCollection().GetSeries();
        RunCollection items = chart.GetLayout().GetItems();
        for (int index = 0; index < seriesList.Count; index++)
        {
            ChartSeries3 series = (ChartSeries3)seriesList[index];
            LayoutItem item = new LayoutItem(chart, chart.GetDefaultContext(), index);
            item.SetText(series.GetName());
            item.SetFlag(ElementFlag.Series);
            item.Attach(series);
            items.Append(item);
        }
    }

    /// <summary>
    /// Builds items in two phases: one per series, then the auxiliary items of the series
    /// collection. Items are looked up by index among the existing items. A customized existing
    /// item stops a new one being made, and an uncustomized one passes its format, style and cell
    /// style to the new item.
    /// </summary>
    internal static void BuildCategoryItems(ChartContext chart)
    {
        ArrayList seriesList = chart.GetSeriesCollection().GetSeries();
        LayoutContext2 context = chart.GetLayoutContext();
        RunCollection existingItems = context.GetExistingItems();
        RunCollection items = context.GetItems();
        bool primaryFirst = true;
        bool stopAdding = false;
        for (int seriesIndex = 0; seriesIndex < seriesList.Count; seriesIndex++)
        {
            ChartSeries3 series = (ChartSeries3)seriesList[seriesIndex];
            // Only the first series decides the order of the auxiliary phase. If it is inverted,
            // secondary items come before primary items.
            if (seriesIndex == 0)
            {
                if (series.IsInverted())
                {
                    primaryFirst = false;
                }
            }
            int index = series.GetIndex();
            LayoutItem existing = existingItems.FirstAfter(index);
            if (existing == null)
            {
                LayoutItem item = new LayoutItem(chart, context, index);
                item.SetText(series.GetName());
                item.SetFlag(ElementFlag.Series);
                item.Attach(series);
                CellStyleData.CopyStyle(context.GetDefaults().GetCellStyle(), item.GetCellStyle());
                // After the first Pie series has been appended, later series items are still built
                // but not appended. The pie item itself is kept because stopAdding is set after
                // the append.
                if (!stopAdding)
                {
                    items.Append(item);
                }
                if (series.IsType(ChartType2.Pie))
                {
                    stopAdding = true;
                }
            }
            else if (!existing.IsCustomized())
            {
                LayoutItem item = new LayoutItem(chart, context, index);
                item.SetText(series.GetName());
                item.SetFlag(ElementFlag.Series);
                item.Attach(series);
                item.Apply(existing.GetFormat());
                item.Apply(existing.GetStyle());
                CellStyleData.CopyStyle(existing.GetCellStyle(), item.GetCellStyle());
                if (!stopAdding)
                {
                    items.Append(item);
                }
                if (series.IsType(ChartType2.Pie))
                {
                    stopAdding = true;
                }
            }
        }
        ArrayList extraItems = new ArrayList();
        if (primaryFirst)
        {
            extraItems.AddRange(chart.GetSeriesCollection().GetPrimaryItems());
            extraItems.AddRange(chart.GetSeriesCollection().GetSecondaryItems());
        }
        else
        {
            extraItems.AddRange(chart.GetSeriesCollection().GetSecondaryItems());
            extraItems.AddRange(chart.GetSeriesCollection().GetPrimaryItems());
        }
        // Sorted inserts start at the last item appended so far, so auxiliary items are only
        // ordered among themselves and that last item. Indices are offset by the series count:
        // with 3 series, an auxiliary index of 1 becomes 4.
        int startIndex = (items.Count > 0) ? (items.Count - 1) : 0;
        for (int extraIndex = 0; extraIndex < extraItems.Count; extraIndex++)
        {
            CollectionItem extra = (CollectionItem)extraItems[extraIndex];
            int index = seriesList.Count + extra.GetIndex();
            LayoutItem existing = existingItems.FirstAfter(index);
            if (existing == null)
            {
                LayoutItem item = new LayoutItem(chart, context, index);
                item.SetText(extra.GetName());
                item.SetFlag(ElementFlag.Auxiliary);
                item.Attach(extra.GetOwner().GetSeries());
                item.Attach(extra);
                CellStyleData.CopyStyle(context.GetDefaults().GetCellStyle(), item.GetCellStyle());
                InsertSortedItem(item, items, startIndex);
            }
            else if (!existing.IsCustomized())
            {
                LayoutItem item = new LayoutItem(chart, context, index);
                item.SetText(extra.GetName());
                item.SetFlag(ElementFlag.Auxiliary);
                item.Attach(extra.GetOwner().GetSeries());
                item.Attach(extra);
                item.Apply(existing.GetFormat());
                item.Apply(existing.GetStyle());
                CellStyleData.CopyStyle(existing.GetCellStyle(), item.GetCellStyle());
                InsertSortedItem(item, items, startIndex);
            }
        }
    }

    /// <summary>
    /// Inserts item before the first item, from startIndex on, whose order is strictly greater.
    /// Equal orders therefore keep arrival order, and with no greater order the item is appended.
    /// Items before startIndex are never compared.
    /// </summary>
    private static void InsertSortedItem(LayoutItem item, RunCollection items, int startIndex)
    {
        if (items.Count == 0)
        {
            items.Append(item);
            return;
        }
        bool inserted = false;
        for (int index = startIndex; index < items.Count; index++)
        {
            if (items[index].GetOrder() > item.GetOrder())
            {
                items.InsertAt(index, item);
                inserted = true;
                break;
            }
        }
        if (!inserted)
        {
            items.Append(item);
        }
    }

    /// <summary>
    /// Appends one item per data point of the series, looked up by point index among the existing
    /// items and skipped when the existing item is customized. The text is the formatted category
    /// from the series' axis group. Where there is no category, it is the 1-based point number, so
    /// point 0 shows "1".
    /// </summary>
    internal static void BuildSeriesLabels(ChartContext chart, ChartSeries3 series)
    {
        LayoutContext2 context = chart.GetLayoutContext();
        RunCollection existingItems = context.GetExistingItems();
        RunCollection items = context.GetItems();
        ArrayList categories;
        if (series.GetAxisGroup() == AxisGroup.Secondary)
        {
            categories = chart.GetSeriesCollection().GetSecondaryCategories();
        }
        else
        {
            categories = chart.GetSeriesCollection().GetPrimaryCategories();
        }
        for (int index = 0; index < series.GetPoints().Count; index++)
        {
            LayoutItem existing = existingItems.FirstAfter(index);
            string text = (index + 1).ToString();
            if (categories.Count > index)
            {
                StyleNode category = (StyleNode)categories[index];
                text = BorderStyleFactory.FormatItemText(chart, category, chart.GetUseFormatting());
            }
            if (existing == null)
            {
                LayoutItem item = new LayoutItem(chart, context, index);
                item.SetText(text);
                item.SetFlag(ElementFlag.Series);
                item.Attach(series);
                CellStyleData.CopyStyle(context.GetDefaults().GetCellStyle(), item.GetCellStyle());
                items.Append(item);
            }
            else if (!existing.IsCustomized())
            {
                LayoutItem item = new LayoutItem(chart, context, index);
                item.SetText(text);
                item.SetFlag(ElementFlag.Series);
                item.Attach(series);
                item.Apply(existing.GetFormat());
                item.Apply(existing.GetStyle());
                CellStyleData.CopyStyle(existing.GetCellStyle(), item.GetCellStyle());
                items.Append(item);
            }
        }
    }

    /// <summary>
    /// Returns the largest point count among the series by sorting the counts and taking the last.
    /// An empty list returns 0.
    /// </summary>
    internal static int GetMaxPointCount(IList seriesList)
    {
        ArrayList counts = new ArrayList();
        for (int index = 0; index < seriesList.Count; index++)
        {
            counts.Add(((ChartSeries3)seriesList[index]).GetPoints().Count);
        }
        counts.Sort();
        if (counts.Count == 0)
        {
            return 0;
        }
        return (int)counts[counts.Count - 1];
    }

    /// <summary>
    /// Combines the ranges of the groups built by GroupSeriesBySign. Leading groups with no data
    /// are skipped until one sets the starting min and max. Later groups widen the range even when
    /// they have no data, and a plain group with no points reports 0 for both bounds. Fixed axis
    /// bounds then override the data range. The bool returned comes from AllPointsPassFirstTest,
    /// not from the range.
    /// </summary>
    internal static bool GetValueRange(IList seriesList, out double min, out double max, Axis2 axis)
    {
        ArrayList groups = GroupSeriesBySign(seriesList);
        min = 0;
        max = 0;
        int firstGroup = 0;
        for (int groupIndex = 0; groupIndex < groups.Count; groupIndex++)
        {
            double groupMin;
            double groupMax;
            bool hasData = GetGroupRange((ArrayList)groups[groupIndex], out groupMin, out groupMax, axis);
            if (groupIndex == firstGroup && !hasData)
            {
                firstGroup++;
            }
            else if (groupIndex == firstGroup)
            {
                min = groupMin;
                max = groupMax;
            }
            else
            {
                if (groupMin < min)
                {
                    min = groupMin;
                }
                if (groupMax > max)
                {
                    max = groupMax;
                }
            }
        }
        if (!axis.IsAutoMin())
        {
            min = axis.IsLogScale() ? ExportHelper.SafeLog10(axis.GetMinValue()) : axis.GetMinValue();
        }
        if (!axis.IsAutoMax())
        {
            max = axis.IsLogScale() ? ExportHelper.SafeLog10(axis.GetMaxValue()) : axis.GetMaxValue();
        }
        return AllPointsPassFirstTest(seriesList);
    }

    /// <summary>
    /// Splits the series into at most three groups. The first holds series compatible with the
    /// first series' chart type, the second those compatible with the first leftover series, and
    /// the third all others together. Groups keep list order, and empty groups are not added. The
    /// list must hold at least one series, because element 0 is read unconditionally.
    /// </summary>
    private static ArrayList GroupSeriesBySign(IList seriesList)
    {
        ChartSeries3 reference = (ChartSeries3)seriesList[0];
        ArrayList groups = new ArrayList();
        ArrayList remaining = new ArrayList();
        ArrayList firstGroup = new ArrayList();
        foreach (ChartSeries3 series in seriesList)
        {
            if (series.IsCompatibleWith(reference.GetChartType()))
            {
                firstGroup.Add(series);
                continue;
            }
            remaining.Add(series);
        }
        if (firstGroup.Count > 0)
        {
            groups.Add(firstGroup);
        }
        ArrayList secondGroup = new ArrayList();
        if (remaining.Count > 0)
        {
            reference = (ChartSeries3)remaining[0];
            ArrayList pending = new ArrayList();
            pending.AddRange(remaining);
            remaining.Clear();
            foreach (ChartSeries3 series in pending)
            {
                if (series.IsCompatibleWith(reference.GetChartType()))
                {
                    secondGroup.Add(series);
                    continue;
                }
                remaining.Add(series);
            }
        }
        if (secondGroup.Count > 0)
        {
            groups.Add(secondGroup);
        }
        if (remaining.Count > 0)
        {
            groups.Add(remaining);
        }
        return groups;
    }

    /// <summary>
    /// Sorts the group in place with SeriesComparer and chooses the range rule from the first
    /// series after sorting: stacked, percent-stacked or plain. Within a point, the stacking loops
    /// stop at the first series in sorted order that does not share the first series' stacking
    /// kind.
    /// </summary>
    private static bool GetGroupRange(ArrayList group, out double min, out double max, Axis2 axis)
    {
        bool hasData = false;
        SeriesComparer comparer = new SeriesComparer();
        group.Sort(comparer);
        min = 0;
        max = 0;
        ChartSeries3 first = (ChartSeries3)group[0];
        if (first.IsStacked())
        {
            hasData = true;
            // Stacked lines and areas take the range of the running sum as series are added.
            // Example: 5, -3 and 4 give sums 5, 2 and 6. If this is the first point, min is 2 and
            // max is 6. Area3DStacked adds absolute values, so its sums only grow.
            if (first.IsStackedLine() || first.IsStackedArea())
            {
                int pointCount = GetMaxPointCount(group);
                for (int pointIndex = 0; pointIndex < pointCount; pointIndex++)
                {
                    double sum = 0;
                    for (int seriesIndex = 0; seriesIndex < group.Count; seriesIndex++)
                    {
                        ChartSeries3 series = (ChartSeries3)group[seriesIndex];
                        if (!series.IsStacked())
                        {
                            break;
                        }
                        DataPoint2 point = series.GetPoints().GetItem(pointIndex);
                        if (point != null)
                        {
                            double value = axis.IsLogScale() ? point.GetScaledValue() : point.GetValue();
                            if (first.GetChartType() == ChartType2.Area3DStacked)
                            {
                                value = System.Math.Abs(value);
                            }
                            sum += value;
                            // Only series 0 at point 0 seeds the bounds. If that point is missing,
                            // the bounds start at 0, which puts zero inside the range.
                            if (seriesIndex == 0 && pointIndex == 0)
                            {
                                min = sum;
                                max = sum;
                            }
                            else
                            {
                                if (sum < min)
                                {
                                    min = sum;
                                }
                                if (sum > max)
                                {
                                    max = sum;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Other stacked types sum positives and negatives apart. Example: 10, -4 and 6
                // give +16 and -4. With all-positive data (pattern 1) the min follows the first
                // series' values, and with all-negative data (pattern 2) the max does. Mixed data
                // keeps the bound at 0.
                int signPattern = GetSignPattern(group, axis);
                int pointCount = GetMaxPointCount(group);
                for (int pointIndex = 0; pointIndex < pointCount; pointIndex++)
                {
                    double positiveSum = 0;
                    double negativeSum = 0;
                    bool hasPositive = false;
                    bool hasNegative = false;
                    for (int seriesIndex = 0; seriesIndex < group.Count; seriesIndex++)
                    {
                        ChartSeries3 series = (ChartSeries3)group[seriesIndex];
                        if (!series.IsStacked())
                        {
                            break;
                        }
                        DataPoint2 point = series.GetPoints().GetItem(pointIndex);
                        if (point != null)
                        {
                            double value = axis.IsLogScale() ? point.GetScaledValue() : point.GetValue();
                            if (seriesIndex == 0 && pointIndex == 0)
                            {
                                if (signPattern == 1)
                                {
                                    min = value;
                                }
                                else if (signPattern == 2)
                                {
                                    max = value;
                                }
                            }
                            else if (seriesIndex == 0)
                            {
                                if (signPattern == 1 && value < min)
                                {
                                    min = value;
                                }
                                else if (signPattern == 2 && value > max)
                                {
                                    max = value;
                                }
                            }
                            if (value < 0)
                            {
                                hasNegative = true;
                                negativeSum += value;
                            }
                            if (value > 0)
                            {
                                hasPositive = true;
                                positiveSum += value;
                            }
                        }
                    }
                    if (hasNegative && negativeSum < min)
                    {
                        min = negativeSum;
                    }
                    if (hasPositive && positiveSum > max)
                    {
                        max = positiveSum;
                    }
                }
            }
            // Log scaling uses the scaled point values for the sums, then converts only the final
            // bounds to log10.
            if (axis.IsLogScale())
            {
                max = ExportHelper.SafeLog10(max);
                min = ExportHelper.SafeLog10(min);
            }
        }
        else if (first.IsPercentStacked())
        {
            hasData = true;
            // Percent-stacked lines track the lowest and highest running sums against the absolute
            // total and truncate the percentage to an integer. Example: 30, 50 and 20 reach a
            // highest sum of 100 out of 100, so max is 100. The lowest starts at 0, so min never
            // rises above 0.
            if (first.IsPercentStackedLine())
            {
                int pointCount = GetMaxPointCount(group);
                for (int pointIndex = 0; pointIndex < pointCount; pointIndex++)
                {
                    double sum = 0;
                    double total = 0;
                    double lowest = 0;
                    double highest = 0;
                    for (int seriesIndex = 0; seriesIndex < group.Count; seriesIndex++)
                    {
                        ChartSeries3 series = (ChartSeries3)group[seriesIndex];
                        if (!series.IsPercentStacked())
                        {
                            break;
                        }
                        DataPoint2 point = series.GetPoints().GetItem(pointIndex);
                        if (point != null)
                        {
                            double value = point.GetValue();
                            if (first.GetChartType() == ChartType2.Area3D100PercentStacked)
                            {
                                value = System.Math.Abs(value);
                            }
                            sum += value;
                            total += System.Math.Abs(value);
                            if (sum < lowest)
                            {
                                lowest = sum;
                            }
                            if (sum > highest)
                            {
                                highest = sum;
                            }
                        }
                    }
                    // Points whose values are all zero, or which have no values, are skipped so
                    // the division never meets a zero total.
                    if (total != 0)
                    {
                        int percent = (int)((100.0 * lowest) / total);
                        if (percent < min)
                        {
                            min = percent;
                        }
                        percent = (int)((100.0 * highest) / total);
                        if (percent > max)
                        {
                            max = percent;
                        }
                    }
                }
            }
            else
            {
                // Other percent-stacked types take the shares of the positive and negative sums.
                // Example: 60 and -40 give a total of 100, so max is 60 and min is -40. min and
                // max start at 0 and can only widen from there.
                int pointCount = GetMaxPointCount(group);
                for (int pointIndex = 0; pointIndex < pointCount; pointIndex++)
                {
                    double total = 0;
                    double positiveSum = 0;
                    double negativeSum = 0;
                    for (int seriesIndex = 0; seriesIndex < group.Count; seriesIndex++)
                    {
                        ChartSeries3 series = (ChartSeries3)group[seriesIndex];
                        if (!series.IsPercentStacked())
                        {
                            break;
                        }
                        DataPoint2 point = series.GetPoints().GetItem(pointIndex);
                        if (point != null)
                        {
                            double value = point.GetValue();
                            total += System.Math.Abs(value);
                            if (value < 0)
                            {
                                negativeSum += value;
                            }
                            if (value > 0)
                            {
                                positiveSum += value;
                            }
                        }
                    }
                    if (total != 0)
                    {
                        if ((int)((100.0 * negativeSum) / total) < min)
                        {
                            min = (int)((100.0 * negativeSum) / total);
                        }
                        if ((int)((100.0 * positiveSum) / total) > max)
                        {
                            max = (int)((100.0 * positiveSum) / total);
                        }
                    }
                }
            }
        }
        else
        {
            // Plain series take the range of their point values. Excluded points are skipped. Null
            // points count as 0. Placeholder points mark the group as having data but add no value
            // to the range.
            bool isFirst = true;
            for (int seriesIndex = 0; seriesIndex < group.Count; seriesIndex++)
            {
                ItemCollection7 points = ((ChartSeries3)group[seriesIndex]).GetPoints();
                for (int pointIndex = 0; pointIndex < points.Count; pointIndex++)
                {
                    if (points[pointIndex] == null || !points[pointIndex].IsExcluded())
                    {
                        if (points[pointIndex] != null && points[pointIndex].IsPlaceholder())
                        {
                            hasData = true;
                            continue;
                        }
                        double value = points[pointIndex] == null ? 0 : points[pointIndex].GetValue();
                        if (isFirst)
                        {
                            min = value;
                            max = value;
                            hasData = true;
                            isFirst = false;
                        }
                        else
                        {
                            if (value < min)
                            {
                                min = value;
                            }
                            if (value > max)
                            {
                                max = value;
                            }
                        }
                    }
                }
            }
        }
        return hasData;
    }

    /// <summary>
    /// Returns 1 when the nonzero values are all positive and 2 when they are all negative. It
    /// returns 3 when the signs are mixed, and also when every value is zero or there are no
    /// points. Log scales test the scaled values.
    /// </summary>
    internal static int GetSignPattern(ArrayList group, Axis2 axis)
    {
        bool hasPositive = false;
        bool hasNegative = false;
        for (int seriesIndex = 0; seriesIndex < group.Count; seriesIndex++)
        {
            ItemCollection7 points = ((ChartSeries3)group[seriesIndex]).GetPoints();
            for (int pointIndex = 0; pointIndex < points.Count; pointIndex++)
            {
                DataPoint2 point = points.GetItem(pointIndex);
                if (point != null)
                {
                    double value = axis.IsLogScale() ? point.GetScaledValue() : point.GetValue();
                    if (value > 0)
                    {
                        hasPositive = true;
                    }
                    else if (value < 0)
                    {
                        hasNegative = true;
                    }
                }
            }
        }
        if ((hasPositive && !hasNegative))
        {
            return 1;
        }
        if ((!hasPositive & hasNegative))
        {
            return 2;
        }
        return 3;
    }

    /// <summary>
    /// Merges per-series X-value ranges, skipping null and missing points. Each range is widened by
    /// the largest lower and upper extents of that series' inside-positioned data labels. Example:
    /// X from 2 to 8 with extents 1 and 3 gives 1 to 11. A series with no usable points adds the
    /// range 0 to 0, widened by its extents. Fixed axis bounds override, and the result comes from
    /// AllPointsPassSecondTest.
    /// </summary>
    private static bool GetStackedRange(IList seriesList, out double min, out double max, Axis2 axis)
    {
        min = 0;
        max = 0;
        bool isFirst = true;
        for (int seriesIndex = 0; seriesIndex < seriesList.Count; seriesIndex++)
        {
            ChartSeries3 series = (ChartSeries3)seriesList[seriesIndex];
            ItemCollection7 points = series.GetPoints();
            double low = 0;
            double high = 0;
            bool firstPoint = true;
            for (int pointIndex = 0; pointIndex < points.Count; pointIndex++)
            {
                if (points[pointIndex] != null && !points[pointIndex].IsMissing())
                {
                    double value = points[pointIndex].GetXValue();
                    if (firstPoint)
                    {
                        low = value;
                        high = value;
                        firstPoint = false;
                    }
                    if (value < low)
                    {
                        low = value;
                    }
                    if (value > high)
                    {
                        high = value;
                    }
                }
            }
            double upperExtent = 0;
            double lowerExtent = 0;
            for (int labelIndex = 0; labelIndex < series.GetDataLabels().Count; labelIndex++)
            {
                CollectionItem label = series.GetDataLabels().GetItem(labelIndex);
                if (label.GetPosition().IsInside())
                {
                    if (label.GetUpperExtent() > upperExtent)
                    {
                        upperExtent = label.GetUpperExtent();
                    }
                    if (label.GetLowerExtent() > lowerExtent)
                    {
                        lowerExtent = label.GetLowerExtent();
                    }
                }
            }
            low = low - lowerExtent;
            high = high + upperExtent;
            if (isFirst)
            {
                min = low;
                max = high;
                isFirst = false;
            }
            if (low < min)
            {
                min = low;
            }
            if (high > max)
            {
                max = high;
            }
        }
        if (!axis.IsAutoMin())
        {
            min = axis.IsLogScale() ? ExportHelper.SafeLog10(axis.GetMinValue()) : axis.GetMinValue();
        }
        if (!axis.IsAutoMax())
        {
            max = axis.IsLogScale() ? ExportHelper.SafeLog10(axis.GetMaxValue()) : axis.GetMaxValue();
        }
        return AllPointsPassSecondTest(seriesList);
    }

    #endregion Payload Methods
    #endregion Methods
}
