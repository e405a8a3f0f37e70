/*
 * Chooses the minimum, maximum and step of a value axis and fills the tick list so that the tick
 * labels fit the space the plot gives them. LayoutValueAxis drives the process. It handles zero or
 * inverted data ranges, asks AdjustScaleBounds for starting bounds, a step and a mode, and builds
 * the first ticks through LayoutAxisSimple. It then measures the labels, and while they overflow
 * it keeps coarsening the step and recomputing ticks. The axis object holds the shared state:
 * bounds are written back to it and read from it between steps, and the final first and last ticks
 * become its stored bounds.
 */
using System;
using System.Collections;
using System.Drawing;

internal partial struct AxisLabelLayout
{
    /// <summary>
    /// Fills ticks in place and writes the chosen bounds and step back onto axis. When axis.aaxl()
    /// is true, all of this is handed to ComputeAxisScale. maxValue and minValue are the data
    /// extremes; allowPadding lets an all-zero range get headroom above 1.
    /// </summary>
    internal static void LayoutValueAxis(Canvas canvas, ValueAxis axis, double maxValue, double minValue, bool allowPadding, ArrayList ticks, ChartType2 chartType, Rectangle bounds, bool horizontal, SeriesCollection seriesCollection)
    {
        // Only the first series decides the type-specific choices below, such as line versus
        // column and the stagger test.
        Series firstSeries = seriesCollection.aeyn(0);
        Rectangle bodyRect = new Rectangle(bounds.X, bounds.Y, bounds.Width, bounds.Height);
        // Height is reduced by adfe() only when it stays positive. A 300-pixel body with adfe 20
        // becomes 280, but a 15-pixel body is left at 15.
        if (bodyRect.Height > axis.bxru().adfe())
        {
            bodyRect.Height -= axis.bxru().adfe();
        }
        // This path returns at once, so none of the zero-range handling, overflow loop or
        // write-back below runs for such axes.
        if (axis.aaxl())
        {
            ComputeAxisScale(canvas, axis, maxValue, minValue, ticks, chartType, bodyRect, horizontal, firstSeries);
            return;
        }
        // dataMax and dataMin keep the data range separate from maxValue and minValue, which are
        // reshaped below. AdjustScaleBounds may still pad them by reference for bubble charts.
        double dataMax = maxValue;
        double dataMin = minValue;
        ChartArea chartArea = axis.bxru();
        bool unitRange = axis.aays();
        bool padMaximum = false;
        // An all-zero data set would give no span to divide, so the axis is given 0 to 1.2, or 0
        // to 1 when padding is not allowed, the first series is a line type, or unitRange is set.
        // padMaximum records that the 1.2 headroom was used, and the overflow loop later rounds
        // the top up to a whole step because of it.
        if (maxValue == minValue && maxValue == 0.0)
        {
            double initialMax = 1.2;
            padMaximum = true;
            if (!allowPadding || IsLineType(firstSeries.GetKey()))
            {
                initialMax = 1.0;
                padMaximum = false;
            }
            if (unitRange)
            {
                initialMax = 1.0;
                padMaximum = false;
            }
            axis.aawy(initialMax);
            maxValue = initialMax;
            dataMax = initialMax;
            axis.aaxb(0.0);
        }
        // The range is empty or inverted, so the bound whose flag is off is rebuilt from the other
        // bound, using ten steps as the default span.
        if (maxValue <= minValue)
        {
            if (!axis.aayh() && axis.aayi())
            {
                double maxStep;
                if (axis.aayj())
                {
                    double maxBound;
                    SplitNiceStep(maxValue, out maxStep, out maxBound);
                }
                else
                {
                    maxStep = axis.aaxu();
                }
                // When aaxw() is positive the minimum drops to zero. Otherwise it lies ten steps
                // below the maximum: maxValue 5 with step 1 gives minValue -5. A zero step falls
                // back to -1 so the range is not empty.
                if (axis.aaxw() > 0.0)
                {
                    minValue = 0.0;
                }
                else if (maxStep == 0.0)
                {
                    minValue = -1.0;
                }
                else
                {
                    minValue = maxValue - Math.Abs(maxStep) * 10.0;
                }
            }
            else if (axis.aayh() && !axis.aayi())
            {
                double minStep;
                if (axis.aayj())
                {
                    double minBound;
                    SplitNiceStep(minValue, out minStep, out minBound);
                }
                else
                {
                    minStep = axis.aaxu();
                }
                // This mirrors the minimum case. maxValue becomes 0 when aaya() is negative, 1
                // when the step is zero, or ten steps above the minimum, capped at one step past
                // the old maximum when the old maximum was not below the minimum.
                if (axis.aaya() < 0.0)
                {
                    maxValue = 0.0;
                }
                else if (minStep == 0.0)
                {
                    maxValue = 1.0;
                }
                else
                {
                    double newMax = minValue + Math.Abs(minStep) * 10.0;
                    if (newMax > maxValue + minStep && maxValue >= minValue)
                    {
                        newMax = maxValue + minStep;
                    }
                    maxValue = newMax;
                }
            }
            else if (!axis.aayh() && !axis.aayi() && axis.aaxw() == axis.aaya())
            {
                // When both flags are off and the two stored bounds are equal, the maximum is
                // doubled from the minimum: a fixed 3 to 3 becomes 3 to 6. The new value is also
                // stored on the axis.
                axis.aawy(maxValue = minValue * 2.0);
            }
        }
        bool isMaxAuto = axis.aayh();
        bool isMinAuto = axis.aayi();
        double step = 0.0;
        int mode = 1;
        // With unitRange, a bound that landed exactly on 1 or -1 is pinned on the axis when its
        // flag is set, keeping the symmetric unit scale.
        if (unitRange)
        {
            if (maxValue == 1.0 && axis.aayh())
            {
                axis.aawy(1.0);
            }
            if (minValue == -1.0 && axis.aayi())
            {
                axis.aaxb(-1.0);
            }
        }
        Rectangle plotArea = new Rectangle(bodyRect.X, bodyRect.Y, bodyRect.Width, bodyRect.Height);
        // Radar plots are square, so the measuring area is made square before lengths are taken
        // from it.
        switch (chartType)
        {
            case ChartType2.Radar:
            case ChartType2.RadarFilled:
            case ChartType2.RadarWithDataMarkers:
                ExportHelper.MakeSquareInside(ref plotArea);
                break;
        }
        // preciseStep is set only when the primary group has more than one series,
        // chartArea.addr().aaxp() is on, the max-to-min ratio exceeds 10, and every model in the
        // first series is a Column or Line. Any other model type clears it.
        bool preciseStep = false;
        if (axis.aayj() && axis.aayi())
        {
            // Dividing by a zero minimum is avoided by using maxValue itself as the ratio, so 0 to
            // 50 yields 50.
            double ratio = ((minValue != 0.0) ? (maxValue / minValue) : maxValue);
            if (firstSeries.kpa() == AxisGroup.Primary && seriesCollection.Count > 1 && chartArea.addr().aaxp() && ratio > 10.0)
            {
                preciseStep = true;
                foreach (IPageModel item in firstSeries.kpd())
                {
                    if (item.GetKey() != ChartType2.Column && item.GetKey() != ChartType2.Line)
                    {
                        preciseStep = false;
                        break;
                    }
                }
            }
        }
        double axisMax = 0.0;
        double axisMin = 0.0;
        // This fills axisMin, axisMax, step and mode and may rewrite minValue, maxValue, dataMax
        // and dataMin. mode tells the tick generator which bound is fixed: 1 for the top, 2 for
        // the bottom, 3 for neither.
        AdjustScaleBounds(ref axisMax, ref axisMin, ref minValue, ref maxValue, ref step, ref mode, axis, horizontal, ref dataMax, ref dataMin, isMaxAuto, isMinAuto, firstSeries, plotArea, preciseStep);
        // When aayk() is off, aaxy() acts as a lower limit. A fixed step that falls below it is
        // pushed to the axis, and a computed step is raised to it.
        if (!axis.aayk())
        {
            if (!axis.aayj() && axis.aaxu() < axis.aaxy())
            {
                axis.aawz(axis.aaxu());
            }
            else if (step < axis.aaxy())
            {
                step = axis.aaxy();
            }
        }
        // This first tick pass always uses halfStep false and a minimum of three ticks. The loop
        // below refines the ticks only if the labels do not fit.
        LayoutAxisSimple(axis, mode, step, axisMin, axisMax, ticks, dataMax, dataMin, isMaxAuto, isMinAuto, unitRange);
        int labelExtent = MeasureLabelExtent(canvas, axis, horizontal, firstSeries, plotArea);
        int available;
        int across;
        // available is the length along the axis and across is the length perpendicular to it.
        // They come from the addx() frame when adei() is set, and otherwise from the plot area,
        // swapped by orientation.
        if (axis.bxru().adei())
        {
            if (horizontal)
            {
                available = (int)axis.bxru().addx().acgj();
                across = (int)axis.bxru().addx().acgl();
            }
            else
            {
                available = (int)axis.bxru().addx().acgl();
                across = (int)axis.bxru().addx().acgj();
            }
        }
        else if (horizontal)
        {
            available = plotArea.Width;
            across = plotArea.Height;
        }
        else
        {
            available = plotArea.Height;
            across = plotArea.Width;
        }
        float spacingScale = 1f;
        // The ratio handed over is dataMax/dataMin, or dataMax when dataMin is zero, so that the
        // ratio-based Column factors never divide by zero.
        float spacing = ComputeLabelSpacing(available, chartType, (dataMin == 0.0) ? ((float)dataMax) : ((float)(dataMax / dataMin)), across, ref spacingScale);
        // reserved is the total spacing for all ticks. For example, 6 ticks at spacing 2.16 give
        // 12.96, truncated to 12.
        int reserved = (int)(ticks.Count * spacing);
        // For a Column first series on a tall axis (over 80% of the chart height) with more than
        // three ticks, the consecutive labels are formatted and identical texts are counted.
        if (ticks.Count > 3 && firstSeries.kpb() == ChartType2.Column && axisMax >= dataMax)
        {
            double availableLength = available;
            Rectangle chartBounds = chartArea.adew();
            if (availableLength > chartBounds.Height * 0.8)
            {
                double labelStep = (axis.aayj() ? step : axis.aaxu());
                labelStep = (axis.aaxl() ? axis.aaxq(labelStep) : labelStep);
                double previousTick = (double)ticks[0];
                int duplicates = 0;
                for (int i = 1; i < ticks.Count; i++)
                {
                    double currentTick = (double)ticks[i];
                    double previousValue = (axis.aaxl() ? axis.aaxp(previousTick) : previousTick);
                    double currentValue = (axis.aaxl() ? axis.aaxp(currentTick) : currentTick);
                    if (!axis.bxrz().cbvg() && firstSeries.knl().aqjd(0) != null)
                    {
                        if (axis.aayb() != AxisKind2.Date)
                        {
                            int firstDecimals = ExportHelper.CountSignificantDecimals((double)ticks[0]);
                            int lastDecimals = ExportHelper.CountSignificantDecimals((double)ticks[ticks.Count - 1]);
                            int decimals = ExportHelper.CountSignificantDecimals(labelStep);
                            // The rounding precision is the step's digits, limited by the first
                            // tick's and raised to the last tick's. Counts of 2, 0 and 1 give
                            // Max(Min(2,0),1) = 1.
                            decimals = Math.Max(Math.Min(decimals, firstDecimals), lastDecimals);
                            // At 15 or more decimals no rounding is applied, and the raw values
                            // are formatted.
                            if (decimals < 15)
                            {
                                previousValue = ExportHelper.RoundToSignificant(previousValue, decimals);
                                currentValue = ExportHelper.RoundToSignificant(currentValue, decimals);
                            }
                        }
                        string previousText = AxisGridPainter.FormatCellText(axis, (object)previousValue);
                        string currentText = AxisGridPainter.FormatCellText(axis, (object)currentValue);
                        if (previousText == currentText)
                        {
                            duplicates++;
                        }
                        previousTick = currentTick;
                    }
                }
                // When at least half of the steps repeat a label (3 of 6 ticks, for example), the
                // labels are treated as wider by 25% and no spacing is reserved. This makes the
                // overflow test below more likely to coarsen the step.
                if (duplicates >= ticks.Count / 2)
                {
                    labelExtent = (int)(labelExtent * 1.25);
                    reserved = 0;
                }
            }
        }
        double previousStep = step;
        int previousCount = ticks.Count;
        int previousExtent = labelExtent;
        // A Column chart may shrink to two ticks when the step is under twice the data span or the
        // minimum flag is off. Otherwise the loop stops at three ticks.
        int minTicks = ((chartType == ChartType2.Column && (step < 2.0 * (dataMax - dataMin) || !isMinAuto)) ? 2 : 3);
        // The loop repeats while the step is computed, more than minTicks ticks remain, and one of
        // three tests holds. The general test is label extent times spacingScale, minus reserved,
        // exceeding the available length. The bar test requires more than 10 ticks with four label
        // extents exceeding the length. The third is the scatter stagger test. A zero length never
        // triggers the first two tests.
        while (axis.aayj() && ticks.Count > minTicks && (((!IsBarLikeType(chartType) || !axis.aawx()) && (labelExtent * spacingScale - reserved > available - GetNoRotation(labelExtent) && available != 0)) || (IsBarLikeType(chartType) && axis.aawx() && ticks.Count > 10 && labelExtent * 4f > available && available != 0) || ShouldStaggerLabels(chartType, axis, ticks, labelExtent, available, firstSeries, step)))
        {
            double stepBound;
            // The step is replaced by SplitNiceStep's first output scaled by ten. stepBound is not
            // used here.
            SplitNiceStep(step, out step, out stepBound);
            step *= 10.0;
            // halfStep is set when the scaled step has 5 as its leading digit, for a Column chart
            // with 4 to 8 ticks whose label extent exceeds the length by over a third of it.
            bool halfStep = step / Math.Pow(10.0, (double)(ExportHelper.RoundToIntSigned(step) - 1)) % 10.0 == 5.0 && ticks.Count > 3 && ticks.Count < 9 && chartType == ChartType2.Column && labelExtent - available > available / 3f;
            // For the padded all-zero range, axisMax is raised so the span becomes a whole number
            // of steps. For span 1.2 and step 0.5, the remainder falls 1.2 to 0.7 to 0.2, so 0.3
            // is added and the top becomes 1.5.
            if (padMaximum)
            {
                double excess = axisMax - axisMin;
                while (excess > step)
                {
                    excess -= step;
                }
                if (excess != 0.0 && excess < step)
                {
                    axisMax += step - excess;
                    axis.aawy(axisMax);
                }
            }
            // ComputeTickValues may hand back a different step and may change halfStep, which is
            // why minTicks is recalculated right after.
            step = ComputeTickValues(axis, mode, step, axisMin, axisMax, ticks, dataMax, dataMin, isMaxAuto, isMinAuto, unitRange, ref halfStep, minTicks);
            minTicks = ((chartType == ChartType2.Column && ((!halfStep && step - 2.0 < 2.0 * (dataMax - dataMin)) || !isMinAuto)) ? 2 : 3);
            labelExtent = MeasureLabelExtent(canvas, axis, horizontal, firstSeries, plotArea);
            // The bounds are read back from the axis's tick list, whose first element is the top
            // and last element the bottom, so the next iteration works from the regenerated range.
            axisMin = (double)axis.aaur[axis.aaur.Count - 1];
            axisMax = (double)axis.aaur[0];
            reserved = (int)(ticks.Count * spacing);
            // If the step, the tick count or the label extent stopped changing, further passes
            // would not help. A changed step is undone and the ticks rebuilt, and the loop ends
            // once the count is at its minimum or both the step and the count are unchanged.
            if (previousStep == step || previousCount == ticks.Count || previousExtent == labelExtent)
            {
                if (step != previousStep)
                {
                    step = previousStep;
                    LayoutAxisSimple(axis, mode, step, axisMin, axisMax, ticks, dataMax, dataMin, isMaxAuto, isMinAuto, unitRange);
                    minTicks = ((chartType == ChartType2.Column && ((!halfStep && step < 2.0 * (dataMax - dataMin)) || !isMinAuto)) ? 2 : 3);
                }
                if (ticks.Count <= minTicks || (previousStep == step && previousCount == ticks.Count))
                {
                    break;
                }
            }
            previousStep = step;
            previousCount = ticks.Count;
            previousExtent = labelExtent;
        }
        // With at least two ticks, the first tick goes to aawy and the last to aaxb, the same
        // setters used for the top and bottom in the all-zero case. A computed step is stored, and
        // the aayk() case sets aawz to a fifth of aaxu().
        if (ticks.Count >= 2)
        {
            axis.aawy((double)ticks[0]);
            axis.aaxb((double)ticks[ticks.Count - 1]);
            if (axis.aayj())
            {
                axis.aawx(step);
            }
            if (axis.aayk())
            {
                axis.aawz(axis.aaxu() / 5.0);
            }
        }
    }

    /// <summary>
    /// This applies only to Scatter charts whose axis has aawx() set. It asks for staggering when
    /// there are more than 7 ticks, the step is under 20, and labelExtent times a tick-count factor
    /// exceeds a nonzero available length.
    /// </summary>
    private static bool ShouldStaggerLabels(ChartType2 chartType, ValueAxis axis, ArrayList ticks, int labelExtent, int available, Series series, double step)
    {
        bool stagger = false;
        float factor = 1f;
        ShapeNode3 firstShape = series.knl().aqjd(0);
        if (chartType == ChartType2.Scatter)
        {
            // The factor is 1.9 above 10 ticks, 2.1 at 8 or fewer, and 2.0 for 9 or 10. Date-time
            // data lowers it by 0.8, so at 9 ticks an extent of 60 needs an available length under
            // 72 instead of under 120.
            factor = ((ticks.Count > 10) ? 1.9f : ((ticks.Count <= 8) ? 2.1f : 2f));
            if (axis.aawx())
            {
                if ((firstShape != null && firstShape.bnrq() == DataType.DateTime) || axis.bxru().adex().bryl(axis.bxrz().cbvf(), false).pac() == FormatKind.DateTime)
                {
                    factor -= 0.8f;
                }
                if (ticks.Count > 7 && (float)labelExtent * factor > (float)available && available != 0 && step < 20.0)
                {
                    stagger = true;
                }
            }
        }
        return stagger;
    }

    /// <summary>
    /// This returns zero for every extent, so subtracting it in the overflow test leaves the
    /// available length as it is.
    /// </summary>
    private static float GetNoRotation(int labelExtent)
    {
        return 0f;
    }

    /// <summary>
    /// Returns the per-tick spacing as factor divided by the axis length, limited to the range -0.8
    /// to 4.5. The factor is picked by chart type and length band. scale is written only by a few
    /// bands, otherwise the caller's value stays.
    /// </summary>
    private static float ComputeLabelSpacing(int length, ChartType2 chartType, float ratio, int crossLength, ref float scale)
    {
        float minSpacing = -0.8f;
        float maxSpacing = 4.5f;
        float factor = 290f;
        switch (chartType)
        {
            case ChartType2.Area3D:
            case ChartType2.Area3D100PercentStacked:
            case ChartType2.Column3DClustered:
            case ChartType2.Column3DStacked:
            case ChartType2.Column3D100PercentStacked:
                if (length <= 60)
                {
                    factor = 140f;
                }
                else if (length > 60 && length <= 80)
                {
                    factor = 170f;
                }
                else if (length > 80 && length <= 100)
                {
                    factor = 140f;
                }
                else if (length > 100)
                {
                    factor = 220f;
                    if (ChartType2.Column3DClustered == chartType)
                    {
                        scale = 1.2f;
                    }
                }
                break;
            case ChartType2.Bubble:
                factor = 145f;
                break;
            case ChartType2.ColumnStacked:
                if (length <= 100)
                {
                    factor = 90f;
                }
                else if (length > 100 && length <= 150)
                {
                    factor = 120f;
                    if (length > 118 && length < 122)
                    {
                        scale = 0.84f;
                    }
                }
                else
                {
                    factor = 150f;
                }
                break;
            case ChartType2.Column:
                if (length < 40)
                {
                    factor = 50f;
                }
                else if (length <= 45)
                {
                    factor = 90f;
                }
                else if (length > 45 && length <= 55)
                {
                    factor = 108f;
                }
                else if (length > 55 && length <= 65)
                {
                    factor = 145f;
                }
                else if (length > 65 && length <= 81)
                {
                    // For these Column lengths the factor grows with the data max-to-min ratio. A
                    // ratio of 3 gives 180, which at length 70 is a spacing of about 2.57.
                    factor = 60f * ratio;
                    if (crossLength < 222)
                    {
                        scale = 1.46f;
                    }
                }
                else if (length > 81 && length <= 87)
                {
                    factor = 60f * ratio;
                }
                else if (length > 87 && length <= 90)
                {
                    factor = 135f;
                }
                else if (length > 90 && length <= 104)
                {
                    factor = 115f * ratio;
                }
                else if (length > 104 && length <= 110)
                {
                    factor = 150f;
                }
                else if (length > 110 && length <= 130)
                {
                    factor = 180f;
                    if (ratio > 500f)
                    {
                        factor = 120f;
                    }
                }
                else if (length > 130 && length <= 147)
                {
                    factor = 130f;
                }
                else if (length > 147 && length <= 160)
                {
                    factor = 200f;
                }
                else if (length > 160)
                {
                    factor = 290f;
                    if (length > 282)
                    {
                        factor = 600f;
                    }
                }
                break;
            case ChartType2.Scatter:
                if (length <= 120)
                {
                    factor = 170f;
                }
                else if (length > 120 && length <= 150)
                {
                    factor = 200f;
                }
                else
                {
                    factor = 200f;
                }
                break;
            case ChartType2.ParetoLine:
                factor = 175f;
                break;
            case ChartType2.Cylinder:
                factor = 135f;
                break;
            default:
                if (length <= 81)
                {
                    factor = 90f;
                }
                else if (length > 81 && length <= 84)
                {
                    factor = 120f;
                }
                else if (length > 84 && length <= 90)
                {
                    factor = 140f;
                }
                else if (length > 90 && length <= 100)
                {
                    factor = 320f;
                }
                else if (length > 100 && length <= 120)
                {
                    factor = 180f;
                }
                else if (length > 120 && length <= 125)
                {
                    factor = 125f;
                }
                else if (length > 125 && length <= 157)
                {
                    factor = 290f;
                }
                else if (length > 157 && length <= 160)
                {
                    factor = 160f;
                }
                else if (length > 160)
                {
                    factor = 290f;
                }
                break;
        }
        // A zero length makes 1/length infinite, and every factor that can be picked at that
        // length is positive, so the result is clamped to 4.5. For example, Column at length 50
        // gives 108/50 = 2.16, inside the limits.
        float spacing = 1f / (float)length * factor;
        if (spacing < minSpacing)
        {
            spacing = minSpacing;
        }
        if (spacing > maxSpacing)
        {
            spacing = maxSpacing;
        }
        return spacing;
    }

    /// <summary>
    /// Returns true when upper exceeds 50 or when upper is at most 8% above lower. For instance, 10
    /// and 10.5 give 1.05, so the result is true.
    /// </summary>
    private static bool IsRatioWithinLimit(double lower, double upper)
    {
        bool result = true;
        if (upper > 50.0)
        {
            return result;
        }
        if (upper / lower > 1.08)
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Sets the starting bounds, step and mode for LayoutValueAxis. The computed-step branch (aayj)
    /// derives a step from the data, pads bubble charts, and pulls the bounds toward the data when
    /// all values share a sign and sit far from zero. The other branch keeps the stored step aaxu()
    /// and only snaps the bounds to it. Both branches then pin whichever bounds are fixed and set
    /// mode to match.
    /// </summary>
    private static void AdjustScaleBounds(ref double axisMax, ref double axisMin, ref double minValue, ref double maxValue, ref double step, ref int mode, ValueAxis axis, bool horizontal, ref double dataMax, ref double dataMin, bool maxAuto, bool minAuto, Series series, Rectangle plotArea, bool preciseStep)
    {
        double roundedMax = ExportHelper.RoundToSignificant(maxValue, ExportHelper.CountSignificantDecimals(maxValue));
        double roundedMin = ExportHelper.RoundToSignificant(minValue, ExportHelper.CountSignificantDecimals(minValue));
        if (axis.aayj())
        {
            double minStep;
            double minBound;
            SplitNiceStep(minValue, out minStep, out minBound);
            double maxStep;
            double maxBound;
            SplitNiceStepWithMode(maxValue, out maxStep, out maxBound, preciseStep);
            // The larger of the two step magnitudes wins, so the step suits whichever extreme is
            // bigger.
            step = ((Math.Abs(maxStep) <= Math.Abs(minStep)) ? Math.Abs(minStep) : Math.Abs(maxStep));
            bool hasBubble = false;
            // allBubble can be true only with more than one chart group, and any group that is not
            // a bubble group clears it.
            bool allBubble = axis.bxru().addk().Count > 1;
            for (int i = 0; i < axis.bxru().addk().Count; i++)
            {
                if (axis.bxru().addk()[i].GetKey() == ChartType2.Bubble)
                {
                    hasBubble = true;
                }
                else
                {
                    allBubble = false;
                }
            }
            if (hasBubble)
            {
                if (axis.aavg || axis.bxru().adcl().aavg)
                {
                    // Bubble padding adds a full step when the nice bound leaves less than a step
                    // of room, and half a step otherwise, on both ends. The data range itself is
                    // widened as well.
                    double padding = ((maxBound - maxValue < step) ? step : (step / 2.0));
                    maxBound += padding;
                    maxValue += padding;
                    dataMax += padding;
                    padding = ((minBound - minValue < step) ? step : (step / 2.0));
                    minBound -= padding;
                    minValue -= padding;
                    dataMin -= padding;
                }
                else if (allBubble && maxBound - maxValue < step * 0.99 && maxBound - maxValue > step / 2.0 && minValue < minBound && IsRatioWithinLimit(minValue, minBound))
                {
                    maxBound += step;
                    maxValue += step;
                    dataMax += step;
                }
            }
            axisMin = ((minValue < minBound) ? minValue : minBound);
            axisMax = ((maxValue > maxBound) ? maxValue : maxBound);
            // Case for all-positive values with distinct rounded extremes.
            if (roundedMax != roundedMin && maxValue > 0.0 && minValue > 0.0)
            {
                double range = ExportHelper.SubtractPrecise(maxValue, minValue);
                double rangeStep;
                double rangeBound;
                SplitNiceStepWithMode(range, out rangeStep, out rangeBound, preciseStep);
                // The minimum is at least five spans above zero (100 to 110 gives 10), so starting
                // the axis at zero would flatten the data. The axis starts near the data instead.
                if (minValue / range >= 5.0)
                {
                    if (axis.aayh())
                    {
                        axisMin = ExportHelper.SubtractPrecise(minValue, rangeBound) / 2.0;
                        axisMax = minValue + rangeBound;
                    }
                    else
                    {
                        axisMax = maxValue;
                        axisMin = minValue - rangeBound;
                        if ((axis.aaxf() == AxisKind.Auto || axis.aaxf() == AxisKind.Custom) && series.kpb() == ChartType2.Scatter)
                        {
                            // axisMin is moved up by whole steps while a further step still stays
                            // below minValue, so at most one step of empty space remains under the
                            // data.
                            while (axisMin + rangeStep < minValue)
                            {
                                axisMin += rangeStep;
                            }
                        }
                    }
                    step = Math.Abs(rangeStep);
                    // More than 9 steps for Auto or Custom axes (8 for the others) prompts
                    // StepUpNice to enlarge the step.
                    if (axis.aaxf() == AxisKind.Auto || axis.aaxf() == AxisKind.Custom)
                    {
                        if (ExportHelper.SubtractPrecise(maxValue, minValue) / step >= 9.0)
                        {
                            StepUpNice(ref step);
                        }
                    }
                    else if (ExportHelper.SubtractPrecise(maxValue, minValue) / step >= 8.0)
                    {
                        StepUpNice(ref step);
                    }
                    int decimals = ExportHelper.CountSignificantDecimals(step);
                    double start = 0.0;
                    // The start lies half the span below the minimum, floored to a step. For min
                    // 100, max 110 and step 2, (300-110)/4 = 47.5 floors to 47, so the start is
                    // 94.
                    start = ExportHelper.RoundToSignificant(Math.Floor((3.0 * minValue - maxValue) / (2.0 * step)) * step, decimals);
                    if (axis.aayi() && axis.aayh())
                    {
                        if (axis.aaxf() == AxisKind.Auto || axis.aaxf() == AxisKind.Custom)
                        {
                            // The start climbs toward dataMin while more than a step separates
                            // them. A zero start stops the loop, keeping a zero baseline.
                            while (ExportHelper.SubtractPrecise(dataMin, start) > step && start != 0.0)
                            {
                                start += step;
                            }
                        }
                        else if (series.kpr())
                        {
                            // Only when the tick count from this start would reach 11 (6 for
                            // Scatter) is a start closer to the data tried. It is accepted only if
                            // AdjustStepSize keeps the step unchanged at that start.
                            int maxTicks = 11;
                            if (series.kpb() == ChartType2.Scatter)
                            {
                                maxTicks = 6;
                            }
                            if (ExportHelper.SubtractPrecise(axisMax, start) / step >= (double)maxTicks)
                            {
                                double candidate = start;
                                while (ExportHelper.SubtractPrecise(dataMin, candidate) > step && candidate != 0.0)
                                {
                                    candidate += step;
                                }
                                double candidateStep = step;
                                AdjustStepSize(axis, candidate, axisMax, ref candidateStep, 2, dataMax, dataMin, maxAuto, minAuto, true, series, plotArea);
                                if (candidateStep == step)
                                {
                                    start = candidate;
                                }
                            }
                        }
                        axis.aaxb(start);
                        axisMin = start;
                    }
                }
                else
                {
                    // The span is large next to the minimum, so the axis may start at zero.
                    if (axis.aayi())
                    {
                        axisMin = 0.0;
                    }
                    if (axis.aayi() && axis.aayh())
                    {
                        axis.aaxb(0.0);
                    }
                    else if (!axis.aayi() && axis.aayh())
                    {
                        step = Math.Abs(rangeStep);
                        // The loop finds the first step multiple above maxValue counted from
                        // axisMin. For axisMin 0, step 3 and max 10, the top is 12.
                        double top = axisMin;
                        for (; top <= maxValue; top += step)
                        {
                        }
                        axisMax = top;
                    }
                }
            }
            else if (roundedMax != roundedMin && maxValue < 0.0 && minValue < 0.0)
            {
                // range is negative here, so with both values negative the ratio is positive. For
                // -110 to -100, range is -10 and the ratio is 11.
                double range = minValue - maxValue;
                double rangeStep;
                double rangeBound;
                SplitNiceStep(range, out rangeStep, out rangeBound);
                if (minValue / range >= 5.0)
                {
                    axisMax = maxValue - rangeBound / 2.0;
                    axisMin = maxValue + rangeBound;
                    step = Math.Abs(rangeStep);
                    if ((maxValue - minValue) / step >= 8.0)
                    {
                        StepUpNice(ref step);
                    }
                    int decimals = ExportHelper.CountSignificantDecimals(step);
                    int maxDecimals = ExportHelper.CountSignificantDecimals(maxValue);
                    if (maxDecimals > decimals)
                    {
                        decimals = maxDecimals;
                    }
                    double top = 0.0;
                    // The downward walk normally starts at zero. When the top is over 10000 steps
                    // away it starts three steps beyond axisMax/step instead, so the loop stays
                    // short.
                    if (Math.Abs(axisMax / step) > 10000.0)
                    {
                        top = (axisMax / step + 3.0) * step;
                    }
                    // The top moves down one rounded step at a time until it is no more than three
                    // steps above maxValue.
                    while (top - 3.0 * step > maxValue)
                    {
                        top = ExportHelper.RoundToSignificant(top, decimals);
                        top -= step;
                    }
                    if (axis.aayh() && axis.aayi())
                    {
                        if (axis.aaxf() == AxisKind.Auto || axis.aaxf() == AxisKind.Custom)
                        {
                            // For Auto or Custom axes the top is trimmed toward dataMax until it
                            // is within a step of it. A zero top is left alone.
                            while (ExportHelper.SubtractPrecise(top, dataMax) > step && top != 0.0)
                            {
                                top -= step;
                            }
                        }
                        axis.aawy(top);
                        axisMax = top;
                    }
                }
                else
                {
                    if (axis.aayh())
                    {
                        axisMax = 0.0;
                    }
                    if (axis.aayh() && axis.aayi())
                    {
                        axis.aawy(0.0);
                    }
                    else if (!axis.aayh() && axis.aayi())
                    {
                        step = Math.Abs(rangeStep);
                    }
                }
            }
            else if (roundedMax != roundedMin && maxValue > 0.0 && minValue < 0.0)
            {
                // For ranges that cross zero, the step comes from the whole span and is enlarged
                // once when the span would need more than 9.5 steps.
                double span = maxValue - minValue;
                double spanStep;
                double spanBound;
                SplitNiceStep(span, out spanStep, out spanBound);
                step = Math.Abs(spanStep);
                if (span / step > 9.5)
                {
                    StepUpNice(ref step);
                }
            }
            // With both flags on, the generator is left free (mode 3). A zero or positive
            // single-value minimum fixes the bottom at 0 (mode 2), and a zero or negative
            // single-value maximum fixes the top at 0 (mode 1). If both apply, mode 1 is the one
            // that remains.
            if (axis.aayh() && axis.aayi())
            {
                mode = 3;
                if (minValue == 0.0 || (maxValue == minValue && maxValue > 0.0))
                {
                    axis.aaxb(0.0);
                    mode = 2;
                    axisMin = 0.0;
                }
                if (maxValue == 0.0 || (maxValue == minValue && maxValue < 0.0))
                {
                    axis.aawy(0.0);
                    mode = 1;
                    axisMax = 0.0;
                }
            }
            else if (!axis.aayh() && axis.aayi())
            {
                mode = 1;
                if (axis.aaxw() != 0.0)
                {
                    // When the data maximum is more than five times the stored top, the step is
                    // divided by that ratio. Max 100 against a top of 10 divides the step by 10.
                    double shrink = maxValue / axis.aaxw();
                    if (shrink > 5.0)
                    {
                        step /= shrink;
                    }
                }
                axisMax = (maxValue = axis.aaxw());
            }
            else if (axis.aayh() && !axis.aayi())
            {
                mode = 2;
                axisMin = (minValue = axis.aaya());
            }
            else
            {
                mode = 2;
                axisMin = axis.aaya();
                axisMax = axis.aaxw();
                minValue = axis.aaya();
                maxValue = axis.aaxw();
                double fixedRange = ExportHelper.SubtractPrecise(maxValue, minValue);
                double fixedStep;
                double fixedBound;
                SplitNiceStep(fixedRange, out fixedStep, out fixedBound);
                // When the nice step for the fixed range contains a 5 and the nice bound
                // overshoots the range by exactly one step, 40% of that step is used instead, so a
                // step of 5 becomes 2.
                if (fixedStep.ToString().IndexOf('5') >= 0 && ExportHelper.SubtractPrecise(fixedBound, fixedRange) == fixedStep)
                {
                    step = fixedStep * 0.4;
                }
                else if (series.kpb() != ChartType2.Scatter || axis.aaxf() != AxisKind.Auto || plotArea.Width >= 500 || !(maxValue < 80.0) || !(maxValue > 19.0))
                {
                    step = fixedStep;
                }
            }
            double unadjustedStep = step;
            if (series.kpb() != ChartType2.Scatter || axis.aaxf() != AxisKind.Auto || plotArea.Width >= 500 || !(maxValue < 80.0) || !(maxValue > 19.0))
            {
                AdjustStepSize(axis, axisMin, axisMax, ref step, mode, dataMax, dataMin, maxAuto, minAuto, horizontal, series, plotArea);
            }
            // With preciseStep and a fixed bottom, AdjustStepSize is not allowed to shrink the
            // step.
            if (preciseStep && mode == 2 && unadjustedStep > step)
            {
                step = unadjustedStep;
            }
        }
        else
        {
            // The stored step aaxu() is used unchanged, and only the bounds are aligned to it.
            step = axis.aaxu();
            axisMin = minValue;
            axisMax = maxValue;
            if (roundedMax != roundedMin && maxValue > 0.0 && minValue > 0.0)
            {
                double range = maxValue - minValue;
                double rangeStep;
                double rangeBound;
                SplitNiceStep(range, out rangeStep, out rangeBound);
                if (minValue / range >= 5.0)
                {
                    axisMin = minValue - rangeBound / 2.0;
                    axisMax = minValue + rangeBound;
                    int decimals = ExportHelper.CountSignificantDecimals(Math.Abs(rangeStep));
                    if (axis.aayi() && axis.aayh())
                    {
                        decimals = ExportHelper.CountSignificantDecimals(step);
                        if ((axis.aaxf() == AxisKind.Auto || axis.aaxf() == AxisKind.Custom) && series.kpb() == ChartType2.Scatter)
                        {
                            while (axisMin + rangeStep < minValue)
                            {
                                axisMin += rangeStep;
                            }
                            for (axisMax = maxValue + rangeBound / 2.0; axisMax - rangeStep > maxValue; axisMax -= rangeStep)
                            {
                            }
                        }
                        double start;
                        // The start counts up from zero in rounded steps to the first multiple
                        // above axisMin. With axisMin 97 and step 5 it ends at 100.
                        for (start = 0.0; start <= axisMin; start += step)
                        {
                            start = ExportHelper.RoundToSignificant(start, decimals);
                        }
                        if (axis.aaxf() == AxisKind.Auto || axis.aaxf() == AxisKind.Custom)
                        {
                            // Auto and Custom axes go back one step when the start would lie above
                            // the data minimum. The other kinds always go back one step. The
                            // result is read back from the axis into minValue and axisMin.
                            if (start > minValue)
                            {
                                start -= step;
                            }
                            axis.aaxb(start);
                        }
                        else
                        {
                            axis.aaxb(start - step);
                        }
                        minValue = (axisMin = axis.aaya());
                    }
                }
                else
                {
                    if (axis.aayi() && axis.aayh())
                    {
                        axis.aaxb(0.0);
                        minValue = axis.aaya();
                    }
                    axisMin = 0.0;
                }
            }
            else if (roundedMax != roundedMin && maxValue < 0.0 && minValue < 0.0)
            {
                double range = minValue - maxValue;
                double rangeStep;
                double rangeBound;
                SplitNiceStep(range, out rangeStep, out rangeBound);
                if (minValue / range >= 5.0)
                {
                    axisMax = maxValue - rangeBound / 2.0;
                    axisMin = maxValue + rangeBound;
                    double absStep = Math.Abs(rangeStep);
                    int decimals = ExportHelper.CountSignificantDecimals(absStep);
                    double limit = 0.0;
                    // limit walks down from zero in rounded steps to the first value at or below
                    // axisMax.
                    while (limit > axisMax)
                    {
                        limit = ExportHelper.RoundToSignificant(limit, decimals);
                        limit -= absStep;
                    }
                    if (axis.aayh() && axis.aayi())
                    {
                        decimals = ExportHelper.CountSignificantDecimals(step);
                        double top;
                        // The top walks down from zero to the first step multiple below limit.
                        // Axes that are not Auto or Custom then go up one step, and the value read
                        // back from the axis becomes both maxValue and axisMax.
                        for (top = 0.0; top >= limit; top -= step)
                        {
                            top = ExportHelper.RoundToSignificant(top, decimals);
                        }
                        if (axis.aaxf() == AxisKind.Auto || axis.aaxf() == AxisKind.Custom)
                        {
                            axis.aawy(top);
                        }
                        else
                        {
                            axis.aawy(top + step);
                        }
                        maxValue = (axisMax = axis.aaxw());
                    }
                }
                else
                {
                    if (axis.aayh() && axis.aayi())
                    {
                        axis.aawy(0.0);
                        maxValue = axis.aaxw();
                    }
                    axisMax = 0.0;
                }
            }
            // This is the same mode choice as in the computed branch, but only an exact zero bound
            // pins the bottom or the top.
            if (axis.aayh() && axis.aayi())
            {
                mode = 3;
                if (minValue == 0.0)
                {
                    axis.aaxb(0.0);
                    mode = 2;
                    axisMin = 0.0;
                }
                if (maxValue == 0.0)
                {
                    axis.aawy(0.0);
                    mode = 1;
                    axisMax = 0.0;
                }
            }
            else if (!axis.aayh() && axis.aayi())
            {
                mode = 1;
                axisMax = (maxValue = axis.aaxw());
            }
            else if (axis.aayh() && !axis.aayi())
            {
                mode = 2;
                axisMin = (minValue = axis.aaya());
            }
            else
            {
                mode = 2;
                axisMin = axis.aaya();
                axisMax = axis.aaxw();
                minValue = axis.aaya();
                maxValue = axis.aaxw();
            }
        }
    }

    /// <summary>
    /// Returns true when adei() is set or the area's chart type is one of the three radar types,
    /// and false otherwise.
    /// </summary>
    private static bool IsDateTimeType(ChartArea chartArea)
    {
        if (!chartArea.adei() && chartArea.addw() != ChartType2.Radar && chartArea.addw() != ChartType2.RadarFilled && chartArea.addw() != ChartType2.RadarWithDataMarkers)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Builds ticks with halfStep false and a three-tick minimum. The step returned by
    /// ComputeTickValues is dropped, so callers keep their own step.
    /// </summary>
    private static void LayoutAxisSimple(ValueAxis axis, int mode, double step, double minimum, double maximum, ArrayList ticks, double dataMax, double dataMin, bool isMaxAuto, bool isMinAuto, bool unitRange)
    {
        bool halfStep = false;
        ComputeTickValues(axis, mode, step, minimum, maximum, ticks, dataMax, dataMin, isMaxAuto, isMinAuto, unitRange, ref halfStep, 3);
    }
}
