/*
 * Chooses tick units and tick positions for chart axes before drawing, and holds helpers that copy
 * axis settings, swap series lists and flatten multi-level category items. For date axes, the
 * formatted maximum label sets the space one label needs. Units are then widened, or labels turned
 * to 45 and then 90 degrees, until the period count fits the axis length. For axes whose ticks are
 * kept as exponents (SafeLog10 going in, PowerOfTen coming out), NormalizeAxisBounds picks a range
 * and fill mode, FillAxisTicks lists exponents from largest to smallest, and the step grows until
 * the measured labels fit. The axis bounds and units are then written back. Many steps change the
 * axis or its label style in place, so the order of setter calls matters.
 */
using System;
using System.Collections;
using System.Drawing;

internal sealed partial class AxisScaleHelper
{
    /// <summary>
    /// Sets the major and minor units of a date axis so its labels fit. There are three cases: both
    /// units auto (both picked from the base unit), only the major unit auto (derived from the
    /// fixed minor unit), or a fixed major unit (only an auto minor unit is filled in, and labels
    /// may be turned). The rotation on the label style is changed in place when rotate is true.
    /// </summary>
    private static void ApplyDateAxisScale(Canvas canvas, Axis2 axis, Rectangle bounds, ChartType2 chartType, bool vertical, bool keepRotation)
    {
        ChartContext chart = axis.GetChart();
        LabelStyle2 labels = axis.GetTickLabels();
        // The formatted maximum is taken as the size of every label. It is measured unrotated, so
        // the branches below turn its size into the space one label takes along the axis.
        string maxText = AxisPainter.FormatLabelText(axis, axis.GetMaxValue());
        SizeF available = new SizeF(bounds.Width, bounds.Height);
        bool autoRotate = labels.IsAutoRotation();
        Size textSize = TextMeasurer3.MeasureRotated(chart.GetCanvas(), maxText, 0, labels.GetFont(), available,
            TextAlignment2.Center, TextAlignment2.Center, chart.UseTypographicText());
        // Rotation is changed only when labels rotate automatically and the caller has not asked
        // to keep the current rotation.
        bool rotate = autoRotate && !keepRotation;

        float length;
        float extent;
        if (vertical)
        {
            length = bounds.Height;
            extent = textSize.Height;
        }
        else
        {
            length = bounds.Width;
            // An auto-rotated label is sized as horizontal text first; FitsAfterRotation switches
            // extent to the slanted or vertical size if it turns the labels.
            if (autoRotate || labels.GetRotation() == 0)
            {
                extent = textSize.Width;
            }
            else if (labels.GetRotation() == 90 || labels.GetRotation() == -90)
            {
                extent = textSize.Height;
            }
            else
            {
                extent = GetSlantedExtent(textSize, labels.GetRotation());
            }
        }

        // Date serials are truncated to whole numbers before periods are counted.
        int maxValue = (int)axis.GetMaxValue();
        int minValue = (int)axis.GetMinValue();
        DateUnit baseUnit = axis.GetBaseUnitScale();
        bool date1904 = chart.Is1904Date();
        // Crossing between categories, or a bar chart, needs one more label slot than there are
        // periods (see AdjustCount).
        bool extraSlot = axis.IsCrossBetween() || chart.IsBarChart();
        int count = AdjustCount(AxisPainter.DateDifference(baseUnit, maxValue, minValue, date1904), extraSlot);

        if (axis.IsMajorUnitAuto() && axis.IsMinorUnitAuto())
        {
            // If all periods fit, possibly after a turn to 45 degrees, every period gets a label.
            if (FitsAfterRotation(labels, textSize, count, length, rotate, ref extent))
            {
                SetUnits(axis, 1d, 1d, baseUnit);
                return;
            }
            // steps is the number of periods per label. For 100 days with a length of 400 and an
            // extent of 50, 8 labels fit, so steps = ceil(100 / 8) = 13. That falls in the 14-day
            // branch, with a 7-day minor unit.
            int steps = DivideRoundingUp(count, GetLabelsPerLength(length, extent));
            if (baseUnit == DateUnit.Days)
            {
                if (steps <= 2)
                {
                    SetUnits(axis, steps, 1d, baseUnit);
                }
                else if (steps <= 7)
                {
                    SetUnits(axis, 7d, 1d, baseUnit);
                }
                else if (steps <= 14)
                {
                    SetUnits(axis, 14d, 7d, baseUnit);
                }
                else if (steps <= 30)
                {
                    // From 15 to 30 days per label, there is one label per month.
                    SetUnits(axis, 1d, 1d, DateUnit.Months);
                }
                else if (steps <= 360)
                {
                    // Months are taken as 30 days: 45 days per label gives ceil(45 / 30) = 2
                    // months, and the minor unit becomes 1 month.
                    SetMajorWithHalfMinor(axis, DivideRoundingUp(steps, 30), DateUnit.Months);
                }
                else
                {
                    // Years are taken as 360 days here.
                    SetMajorWithHalfMinor(axis, DivideRoundingUp(steps, 360), DateUnit.Years);
                }
                return;
            }
            if (baseUnit == DateUnit.Months)
            {
                // At 12 or more months per label the scale switches to years, so 18 months gives 2
                // years.
                if (steps < 12)
                {
                    SetMajorWithHalfMinor(axis, steps, DateUnit.Months);
                }
                else
                {
                    SetMajorWithHalfMinor(axis, DivideRoundingUp(steps, 12), DateUnit.Years);
                }
                return;
            }
            // Any other base unit is handled as years.
            SetMajorWithHalfMinor(axis, steps, DateUnit.Years);
            return;
        }

        if (axis.IsMajorUnitAuto())
        {
            DateUnit minorScale = axis.GetMinorUnitScale();
            double minorUnit = axis.GetMinorUnit();
            // The period count comes from the fixed minor unit. If CountFullPeriods returns 24
            // months and the minor unit is 3, there are 8 periods.
            int minorCount = ExportHelper.CeilingToInt(
                (float)(AxisPainter.CountFullPeriods(minorScale, maxValue, minValue, date1904) / minorUnit));
            count = AdjustCount(minorCount, extraSlot);
            // If labels fit at minor spacing, the major unit simply equals the minor unit.
            if (FitsAfterRotation(labels, textSize, count, length, rotate, ref extent))
            {
                axis.SetMajorUnitScale(minorScale);
                axis.SetMajorUnit(minorUnit);
                return;
            }
            // After a turn to a positive angle, the extent is doubled before steps are computed.
            // Fewer labels per length are then assumed, and the chosen major unit is larger.
            if (rotate && labels.GetRotation() > 0)
            {
                extent *= 2f;
            }
            int steps = DivideRoundingUp(count, GetLabelsPerLength(length, extent));
            if (baseUnit == DateUnit.Days)
            {
                if (steps <= 14)
                {
                    // These are the same day thresholds as the all-auto case: 1 or 2 days stay as
                    // they are, up to 7 becomes a week, and up to 14 becomes two weeks.
                    double majorUnit = steps <= 2 ? steps : (steps <= 7 ? 7d : 14d);
                    // A minor scale that compares greater than the base unit in enum order is
                    // copied, with its unit, to the major unit instead.
                    if (minorScale > baseUnit)
                    {
                        axis.SetMajorUnitScale(minorScale);
                        axis.SetMajorUnit(minorUnit);
                        return;
                    }
                    axis.SetMajorUnitScale(baseUnit);
                    axis.SetMajorUnit(majorUnit);
                    // Keeps the major unit's number at least the minor unit's.
                    if (axis.GetMajorUnit() < minorUnit)
                    {
                        axis.SetMajorUnit(minorUnit);
                    }
                }
                else if (steps <= 360)
                {
                    // Up to 30 days per label gives one month; above that, ceil(steps / 30)
                    // months.
                    double majorUnit = steps <= 30 ? 1d : DivideRoundingUp(steps, 30);
                    if (minorScale == DateUnit.Years)
                    {
                        axis.SetMajorUnitScale(minorScale);
                        axis.SetMajorUnit(minorUnit);
                        return;
                    }
                    axis.SetMajorUnitScale(DateUnit.Months);
                    axis.SetMajorUnit(majorUnit);
                    // The minimum is enforced only when the minor unit is also in months, so
                    // numbers from different scales are not compared.
                    if (axis.GetMajorUnit() < minorUnit && minorScale == DateUnit.Months)
                    {
                        axis.SetMajorUnit(minorUnit);
                    }
                }
                else
                {
                    // Beyond 360 days per label, the major unit is counted in years.
                    axis.SetMajorUnit(DivideRoundingUp(steps, 360));
                    axis.SetMajorUnitScale(DateUnit.Years);
                    if (axis.GetMajorUnit() < minorUnit && minorScale == DateUnit.Years)
                    {
                        axis.SetMajorUnit(minorUnit);
                    }
                }
                return;
            }
            if (baseUnit == DateUnit.Months)
            {
                if (steps < 12)
                {
                    if (minorScale == DateUnit.Months)
                    {
                        // The major unit is the larger of steps and the minor unit, both in
                        // months.
                        axis.SetMajorUnit(minorUnit <= steps ? steps : minorUnit);
                        axis.SetMajorUnitScale(DateUnit.Months);
                        return;
                    }
                    // Otherwise the minor unit's number is used as a major unit in years.
                    axis.SetMajorUnit(minorUnit);
                    axis.SetMajorUnitScale(DateUnit.Years);
                    return;
                }
                int years = DivideRoundingUp(steps, 12);
                // A months minor unit always gives the computed year count. A minor unit in
                // another scale replaces that count only when its number is larger.
                axis.SetMajorUnit(minorScale == DateUnit.Months || minorUnit <= years ? years : minorUnit);
                axis.SetMajorUnitScale(DateUnit.Years);
                return;
            }
            // For a year base, the major unit is the larger of steps and the minor unit, in years.
            axis.SetMajorUnit(minorUnit <= steps ? steps : minorUnit);
            axis.SetMajorUnitScale(DateUnit.Years);
            return;
        }

        if (axis.IsMinorUnitAuto())
        {
            // With a fixed major unit, an auto minor unit becomes half the major, in the same
            // scale.
            axis.SetMinorUnit(GetHalfMajorUnit(axis));
            axis.SetMinorUnitScale(axis.GetMajorUnitScale());
        }
        // With a fixed major unit, labels can only be thinned by turning them. An angle of 0 goes
        // to 45 and is rechecked, 45 goes to 90 and stops, and any other angle stops at once.
        if (rotate)
        {
            int majorCount = ExportHelper.CeilingToInt(
                (float)(AxisPainter.CountFullPeriods(axis.GetMajorUnitScale(), maxValue, minValue, date1904) / axis.GetMajorUnit()));
            count = AdjustCount(majorCount, extraSlot);
            while (count * extent > length)
            {
                int rotation = labels.GetRotation();
                if (rotation != 0)
                {
                    if (rotation == 45)
                    {
                        labels.SetRotation(90);
                    }
                    return;
                }
                labels.SetRotation(45);
                extent = GetSlantedExtent(textSize, labels.GetRotation());
            }
        }
    }

    /// <summary>
    /// Returns true once count labels of this extent fit strictly inside length. Otherwise, when
    /// rotate is set, it turns unrotated labels to 45 degrees, updates extent and tests again. From
    /// 45 it turns to 90, sets extent to the text height and returns false without retesting; at
    /// any other angle it returns false. The new rotation stays on the label style and extent is
    /// passed back, so the caller's step count uses the turned size.
    /// </summary>
    private static bool FitsAfterRotation(LabelStyle2 labels, Size textSize, int count, float length, bool rotate, ref float extent)
    {
        while (true)
        {
            if (count * extent < length)
            {
                return true;
            }
            if (!rotate)
            {
                return false;
            }
            int rotation = labels.GetRotation();
            if (rotation != 0)
            {
                if (rotation == 45)
                {
                    labels.SetRotation(90);
                    extent = textSize.Height;
                }
                return false;
            }
            labels.SetRotation(45);
            extent = GetSlantedExtent(textSize, labels.GetRotation());
        }
    }

    /// <summary>
    /// This is the space along the axis taken by text slanted at this angle: its height divided by
    /// the sine of the angle. At 45 degrees a height of 14 gives 14 / 0.707, about 19.8.
    /// </summary>
    private static float GetSlantedExtent(Size textSize, int rotation)
    {
        return (float)(textSize.Height / Math.Sin(Math.Abs(rotation) * Math.PI / 180d));
    }

    /// <summary>
    /// With an extra slot, one more label position is counted; otherwise a count of 0 becomes 1, so
    /// zero periods still give one label.
    /// </summary>
    private static int AdjustCount(int count, bool extraSlot)
    {
        if (extraSlot)
        {
            return count + 1;
        }
        return count == 0 ? 1 : count;
    }

    /// <summary>
    /// The result is at least 1, so DivideRoundingUp never divides by zero even when one label is
    /// longer than the axis.
    /// </summary>
    private static int GetLabelsPerLength(float length, float extent)
    {
        int perLength = (int)(length / extent);
        return perLength == 0 ? 1 : perLength;
    }

    /// <summary>
    /// Ceiling division: (100, 8) gives 13 and (96, 8) gives 12.
    /// </summary>
    private static int DivideRoundingUp(int value, int divisor)
    {
        return value % divisor == 0 ? value / divisor : value / divisor + 1;
    }

    /// <summary>
    /// Half the major unit, truncated and never below 1: a major unit of 5 gives 2, and a major
    /// unit of 1 gives 1.
    /// </summary>
    private static double GetHalfMajorUnit(Axis2 axis)
    {
        int half = (int)(axis.GetMajorUnit() / 2d);
        return half == 0 ? 1 : half;
    }

    private static void SetUnits(Axis2 axis, double majorUnit, double minorUnit, DateUnit scale)
    {
        axis.SetMajorUnit(majorUnit);
        axis.SetMinorUnit(minorUnit);
        axis.SetMajorUnitScale(scale);
        axis.SetMinorUnitScale(scale);
    }

    private static void SetMajorWithHalfMinor(Axis2 axis, double majorUnit, DateUnit scale)
    {
        // The major unit must be set first, because GetHalfMajorUnit reads it back from the axis.
        axis.SetMajorUnit(majorUnit);
        axis.SetMinorUnit(GetHalfMajorUnit(axis));
        axis.SetMajorUnitScale(scale);
        axis.SetMinorUnitScale(scale);
    }

    /// <summary>
    /// Reads an integer from each item. The conversion's result is not checked, so the list always
    /// has one entry per item, in the same order. Each item must be a StyleNode for the cast to
    /// succeed.
    /// </summary>
    internal static ArrayList CollectLabelExtents(IList items, bool strict)
    {
        ArrayList extents = new ArrayList();
        for (int index = 0; index < items.Count; index++)
        {
            int extent;
            AxisScaleHelper.TryConvertToInt(((StyleNode)items[index]).GetValue(), strict, out extent);
            extents.Add(extent);
        }
        return extents;
    }

    /// <summary>
    /// Lays out ticks for an axis whose maxValue and minValue are exponents. It normalizes the
    /// bounds, fills ticks from the largest exponent to the smallest, and raises the step by one
    /// while the labels are too long. The result is then written back to the axis through
    /// PowerOfTen.
    /// </summary>
    internal static void LayoutAxisValues(Canvas canvas, Axis2 axis, double maxValue, double minValue, ArrayList ticks,
        ChartType2 chartType, Rectangle bounds, bool horizontal, ChartSeries3 series)
    {
        double originalMax = maxValue;
        double originalMin = minValue;
        // When both bounds are 0, the axis range becomes 1 to 10, and the local max of 10 is also
        // kept as the original max passed to FillAxisTicks.
        if (maxValue == minValue)
        {
            if (maxValue == 0.0)
            {
                axis.SetMaxValue(10.0);
                maxValue = 10.0;
                originalMax = 10.0;
                axis.SetMinValue(1.0);
            }
        }
        // The auto flags are captured before any bound is set below and are passed to
        // FillAxisTicks as they were.
        bool maxAuto = axis.IsMaxValueAuto();
        bool minAuto = axis.IsMinValueAuto();
        double step = 0.0;
        int mode = 1;
        bool percent = series.IsPercentStacked();
        // For percent-stacked series, an auto max of exactly 100 is fixed at 100, and an auto min
        // of 1 or more is set to 1.
        if (percent)
        {
            if (maxValue == 100.0 && axis.IsMaxValueAuto())
            {
                axis.SetMaxValue(100.0);
            }
            if (minValue >= 1.0 && axis.IsMinValueAuto())
            {
                axis.SetMinValue(1.0);
            }
        }
        double upper = 0.0;
        double lower = 0.0;
        AxisScaleHelper.NormalizeAxisBounds(ref upper, ref lower, ref minValue, ref maxValue, ref step,
            ref mode, axis, horizontal);
        AxisScaleHelper.FillAxisTicks(axis, mode, step, lower, upper, ticks,
            originalMax, originalMin, maxAuto, minAuto, percent);
        int labelLength = AxisScaleHelper.MeasureTotalLabelLength(canvas, axis, horizontal, series, bounds);
        int availableLength;
        // The available length is the inner plot area's width or height when the chart has one,
        // and the bounds' size otherwise.
        if (axis.GetChart().HasInnerPlotArea())
        {
            if (horizontal)
            {
                availableLength = (int)axis.GetChart().GetInnerPlotArea().GetWidth();
            }
            else
            {
                availableLength = (int)axis.GetChart().GetInnerPlotArea().GetHeight();
            }
        }
        else if (horizontal)
        {
            availableLength = bounds.Width;
        }
        else
        {
            availableLength = bounds.Height;
        }
        // Each pass spreads the ticks one exponent further apart, so step 2 means every other
        // power of ten. The loop stops when labels fit, when 3 or fewer ticks remain, when the
        // major unit is fixed, or when the available length is 0.
        while (axis.IsMajorUnitAuto() && ticks.Count > 3 &&
            labelLength > availableLength && availableLength != 0)
        {
            step++;
            AxisScaleHelper.FillAxisTicks(axis, mode, step, lower, upper, ticks,
                originalMax, originalMin, maxAuto, minAuto, percent);
            labelLength = AxisScaleHelper.MeasureTotalLabelLength(canvas, axis, horizontal, series, bounds);
        }

        // ticks is ordered largest first in every fill mode, so its first entry gives the max and
        // its last entry the min. With step 2, an auto major unit becomes PowerOfTen(2).
        if (ticks.Count >= 2)
        {
            axis.SetMaxValue(ExportHelper.PowerOfTen((double)ticks[0]));
            axis.SetMinValue(ExportHelper.PowerOfTen((double)ticks[ticks.Count - 1]));
            if (axis.IsMajorUnitAuto())
            {
                axis.SetMajorUnit(ExportHelper.PowerOfTen(step));
            }
            if (axis.IsMinorUnitAuto())
            {
                // An auto minor unit is set equal to the major unit.
                axis.SetMinorUnit(axis.GetMajorUnit());
            }
        }
    }

    /// <summary>
    /// Sets the exponent range lower to upper, the step and the fill mode for FillAxisTicks: mode 1
    /// fills down from upper, and mode 2 fills up from lower. With an auto major unit the step is 1
    /// and the range is the floor of minValue and the ceiling of maxValue. With a fixed major unit
    /// the step comes from that unit; minValue is truncated, and maxValue is truncated with one
    /// step added. Fixed axis bounds replace the computed ones through SafeLog10, and minValue and
    /// maxValue are updated to match.
    /// </summary>
    private static void NormalizeAxisBounds(ref double upper, ref double lower, ref double minValue,
        ref double maxValue, ref double step, ref int mode, Axis2 axis, bool horizontal)
    {
        // A fixed major unit switched back to auto here sends the code into the auto branch below,
        // with a step of 1.
        if (!axis.IsMajorUnitAuto() && ExportHelper.SafeLog10(axis.GetMajorUnit()) == 0.0)
        {
            axis.SetMajorUnitAuto(true);
        }
        if (!axis.IsMinorUnitAuto() && ExportHelper.SafeLog10(axis.GetMinorUnit()) == 0.0)
        {
            axis.SetMinorUnitAuto(true);
        }
        step = 1.0;
        if (axis.IsMajorUnitAuto())
        {
            // When FloorToInt rounds down, minValue 0.3 and maxValue 2.4 give lower 0 and upper 3.
            double floorValue = AxisScaleHelper.FloorOfMagnitude(minValue);
            double ceilingValue = AxisScaleHelper.CeilingOfMagnitude(maxValue);
            lower = floorValue;
            upper = ceilingValue;
            if (axis.IsMaxValueAuto())
            {
                if (axis.IsMinValueAuto())
                {
                    // When both are non-negative, ticks start at exponent 0 even if the data
                    // starts higher, so minValue 2 still gives lower 0.
                    if ((floorValue >= 0.0) && (ceilingValue >= 0.0))
                    {
                        axis.SetMinValue(ExportHelper.PowerOfTen(0.0));
                        mode = 2;
                        lower = 0.0;
                        return;
                    }
                    axis.SetMinValue(ExportHelper.PowerOfTen(floorValue));
                    mode = 2;
                    lower = floorValue;
                    return;
                }
            }
            // With a fixed max and an auto min, mode 1 counts down from the fixed max's exponent,
            // and lower stays at the computed floor.
            if (!axis.IsMaxValueAuto() && axis.IsMinValueAuto())
            {
                mode = 1;
                upper = ExportHelper.SafeLog10(axis.GetMaxValue());
                maxValue = upper;
                return;
            }
            if (axis.IsMaxValueAuto() && !axis.IsMinValueAuto())
            {
                mode = 2;
                lower = ExportHelper.SafeLog10(axis.GetMinValue());
                // Keeps at least one step between a fixed min and an auto max that fell below it.
                if (upper < lower)
                {
                    upper = lower + step;
                }
                minValue = lower;
                return;
            }
            // With both bounds fixed, the range is the exponents of the two axis bounds.
            mode = 2;
            lower = ExportHelper.SafeLog10(axis.GetMinValue());
            upper = ExportHelper.SafeLog10(axis.GetMaxValue());
            minValue = ExportHelper.SafeLog10(axis.GetMinValue());
            maxValue = ExportHelper.SafeLog10(axis.GetMaxValue());
            return;
        }
        // A fixed major unit gives the step as its SafeLog10, so a unit of 100 gives 2 if that is
        // log10. A result of 0 or less becomes 1.
        step = ExportHelper.SafeLog10(axis.GetMajorUnit());
        if (step <= 0.0)
        {
            step = 1.0;
        }
        // The casts truncate toward zero: minValue -1.5 gives -1, and maxValue 2.7 with step 1
        // gives 3.
        double truncatedMin = (int)minValue;
        double extendedMax = (int)maxValue + step;
        lower = truncatedMin;
        upper = extendedMax;
        if (axis.IsMaxValueAuto())
        {
            if (axis.IsMinValueAuto())
            {
                if ((truncatedMin >= 0.0) && (extendedMax >= 0.0))
                {
                    axis.SetMinValue(ExportHelper.PowerOfTen(0.0));
                    mode = 2;
                    lower = 0.0;
                    return;
                }
                axis.SetMinValue(ExportHelper.PowerOfTen(truncatedMin));
                mode = 2;
                lower = truncatedMin;
                return;
            }
        }
        if (!axis.IsMaxValueAuto() && axis.IsMinValueAuto())
        {
            mode = 1;
            upper = ExportHelper.SafeLog10(axis.GetMaxValue());
            maxValue = upper;
            return;
        }
        if (axis.IsMaxValueAuto() && !axis.IsMinValueAuto())
        {
            mode = 2;
            lower = ExportHelper.SafeLog10(axis.GetMinValue());
            minValue = lower;
            return;
        }
        mode = 2;
        lower = ExportHelper.SafeLog10(axis.GetMinValue());
        upper = ExportHelper.SafeLog10(axis.GetMaxValue());
        minValue = ExportHelper.SafeLog10(axis.GetMinValue());
        maxValue = ExportHelper.SafeLog10(axis.GetMaxValue());
    }

    /// <summary>
    /// Clears ticks and refills it with exponents, largest first in every mode. Mode 1 counts down
    /// from upper. Mode 2 counts up from lower and then reverses. Any other mode counts up from 0,
    /// reverses, then appends negatives down to lower, so 0 is always a tick. Where the max or min
    /// is fixed, a tick beyond it is replaced by that axis bound.
    /// </summary>
    private static void FillAxisTicks(Axis2 axis, int mode, double step, double lower, double upper, ArrayList ticks,
        double maxValue, double minValue, bool maxAuto, bool minAuto, bool percent)
    {
        ticks.Clear();
        double descending;
        double ascending;
        double value;
        if (mode == 1)
        {
            // This goes one tick past lower when the range is not a multiple of step: upper 3,
            // lower 0 and step 2 give 3, 1, -1. The second test also absorbs rounding drift from
            // repeated subtraction.
            for (descending = upper; (descending >= lower) || (ExportHelper.SubtractPrecise(lower, descending) < step); descending -= step)
            {
                if (!axis.IsMinValueAuto() && (descending < axis.GetMinBound()))
                {
                    ticks.Add(axis.GetMinBound());
                    continue;
                }
                ticks.Add(descending);
            }
            return;
        }
        if (mode == 2)
        {
            // The loop runs while ascending is below upper + step, so lower 0, upper 3 and step 2
            // give 0, 2, 4 before reversal.
            for (ascending = lower; (ascending <= upper) || (ascending < (upper + step)); ascending += step)
            {
                if (!axis.IsMaxValueAuto() && (ascending > axis.GetMaxBound()))
                {
                    ticks.Add(axis.GetMaxBound());
                    continue;
                }
                ticks.Add(ascending);
            }
            // The list is reversed so that it is largest first, which LayoutAxisValues relies on.
            ticks.Reverse();
            return;
        }
        for (value = 0.0; (value <= upper) || (ExportHelper.SubtractPrecise(value, upper) < step); value += step)
        {
            if (!axis.IsMaxValueAuto() && (value > axis.GetMaxBound()))
            {
                ticks.Add(axis.GetMaxBound());
                continue;
            }
            ticks.Add(value);
        }
        ticks.Reverse();
        // Negatives start one step below 0, so 0 is not added twice.
        for (value = -step; (value >= lower) || (ExportHelper.SubtractPrecise(lower, value) < step); value -= step)
        {
            if (!axis.IsMinValueAuto() && (value < axis.GetMinBound()))
            {
                ticks.Add(axis.GetMinBound());
                continue;
            }
            ticks.Add(value);
        }
    }

    /// <summary>
    /// Rounds to the next whole number away from zero: 2.1 gives 3, -2.1 gives -3, and whole
    /// numbers are kept.
    /// </summary>
    private static int RoundAwayFromZero(double value)
    {
        if (value >= 0.0)
        {
            return (int) Math.Ceiling(value);
        }
        return -((int) Math.Ceiling(-value));
    }

    /// <summary>
    /// Estimates the axis length taken by all tick labels. It converts axis.TickValues back from
    /// exponents, formats each value as the drawn labels would be, and measures it at the label
    /// rotation. Series axes count as 0.
    /// </summary>
    private static int MeasureTotalLabelLength(Canvas canvas, Axis2 axis, bool horizontal, ChartSeries3 series, Rectangle bounds)
    {
        double value;
        LabelStyle2 labels;
        string text;
        string numberFormat;
        bool sourceLinked;
        bool useSourceFormat;
        if (axis.GetAxisKind() == AxisKind2.Series)
        {
            return 0;
        }
        ChartContext chart = axis.GetChart();
        labels = axis.GetTickLabels();
        // The first point may be null when the series has no data points.
        DataPoint2 firstPoint = series.GetPoints().GetItem(0);
        // The number format comes from the first data point. Source formatting is used only when
        // the labels are linked to the source and a first point exists.
        numberFormat = null != firstPoint ? firstPoint.GetNumberFormat() : null;
        sourceLinked = null != firstPoint && firstPoint.IsSourceLinked();
        useSourceFormat = false;
        if (labels.IsLinkedToSource())
        {
            if (null != firstPoint)
            {
                useSourceFormat = true;
            }
        }
        int total = 0;
        for (int index = 0; index < axis.TickValues.Count; index++)
        {
            value = ExportHelper.PowerOfTen((double) axis.TickValues[index]);
            // Percent-stacked values are divided by 100. The pooled format string takes effect
            // only on the source-format path.
            if (series.IsPercentStacked())
            {
                value /= 100;
                numberFormat = StringPool.Lookup(-187824775);
            }
            text = string.Empty;
            if (useSourceFormat)
            {
                text = CellRenderer.FormatValue(chart.GetFormatSettings(), value,
                    numberFormat, sourceLinked, chart.Is1904Date());
            }
            else
            {
                text = AxisPainter.FormatLabelText(axis, value);
            }
            Size available = new Size(bounds.Width, bounds.Height);
            Size textSize = TextMeasurer3.MeasureSizedRotated(chart.GetCanvas(), text, labels.GetRotation(),
                labels.GetFont(), available, TextAlignment2.Center,
                TextAlignment2.Center, chart.UseTypographicText());
            if (horizontal)
            {
                // End labels count half their size. Three labels 40 wide give 20 + 40 + 20, less 1
                // for each end label and 2 for the inner one, which makes 76.
                if ((index == 0) || (index == (axis.TickValues.Count - 1)))
                {
                    total += textSize.Width / 2;
                }
                else
                {
                    total += textSize.Width;
                }
            }
            else if ((index == 0) || (index == (axis.TickValues.Count - 1)))
            {
                total += textSize.Height / 2;
            }
            else
            {
                total += textSize.Height;
            }
            if ((index == 0) || (index == (axis.TickValues.Count - 1)))
            {
                total--;
                continue;
            }
            total -= 2;
        }
        return (int) (((double) total) + 0.5);
    }

    /// <summary>
    /// Ceiling of value, built from FloorToInt on its magnitude: 2.4 gives 3, 2 gives 2, and -2.4
    /// gives -2, given that FloorToInt(2.4) is 2.
    /// </summary>
    private static double CeilingOfMagnitude(double value)
    {
        bool positive = true;
        if (value < 0.0)
        {
            positive = false;
        }
        value = Math.Abs(value);
        if (positive)
        {
            double rounded = ExportHelper.FloorToInt(value);
            if (rounded != value)
            {
                rounded += 1.0;
            }
            return rounded;
        }
        return -ExportHelper.FloorToInt(value);
    }

    /// <summary>
    /// The floor counterpart: 2.4 gives 2, -2.4 gives -3 and -2 gives -2, under the same condition.
    /// </summary>
    private static double FloorOfMagnitude(double value)
    {
        bool positive = true;
        if (value < 0.0)
        {
            positive = false;
        }
        value = Math.Abs(value);
        if (!positive)
        {
            double rounded = ExportHelper.FloorToInt(value);
            if (rounded != value)
            {
                rounded += 1.0;
            }
            return -rounded;
        }
        return ExportHelper.FloorToInt(value);
    }

    /// <summary>
    /// A chart is eligible only when none of its plot groups is a radar type and at least one group
    /// is visible, so a chart with no groups is not eligible.
    /// </summary>
    private static bool IsLayoutEligible(ChartContext chart)
    {
        for (int index = 0; index < chart.GetPlotGroups().Count; index++)
        {
            IPageModel group = chart.GetPlotGroups()[index];
            if (group.GetKey() == ChartType2.Radar || group.GetKey() == ChartType2.RadarFilled ||
                group.GetKey() == ChartType2.RadarWithMarkers)
            {
                return false;
            }
            continue;
        }
        for (int index = 0; index < chart.GetPlotGroups().Count; index++)
        {
            if ((chart.GetPlotGroups()[index]).IsVisible())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Copies crossing, category and unit settings from source onto target, unless target is
    /// deleted. Explicit values are copied only when the source's matching auto flag is off, so a
    /// target keeps its own stored value when the source is auto.
    /// </summary>
    private static void CopyAxisSettings(AxisSettings target, AxisSettings source)
    {
        if (target.IsDeleted())
        {
            return;
        }
        target.SetCrossBetween(source.IsCrossBetween());
        target.SetCategoryType(source.GetCategoryType());
        target.SetBaseUnitAuto(source.IsBaseUnitAuto());
        if (!source.IsBaseUnitAuto())
        {
            target.SetBaseUnitScale(source.GetBaseUnitScale());
        }
        target.SetMajorUnitScale(source.GetMajorUnitScale());
        target.SetMinorUnitScale(source.GetMinorUnitScale());
        target.SetCrossesAt(source.GetCrossesAt());
        target.SetMajorUnitAuto(source.IsMajorUnitAuto());
        if (!source.IsMajorUnitAuto())
        {
            target.SetMajorUnit(source.GetMajorUnit());
        }
        target.SetMinorUnitAuto(source.IsMinorUnitAuto());
        if (!source.IsMinorUnitAuto())
        {
            target.SetMinorUnit(source.GetMinorUnit());
        }
        target.SetMaxValueAuto(source.IsMaxValueAuto());
        if (!source.IsMaxValueAuto())
        {
            target.SetMaxValue(source.GetMaxValue());
        }
        target.SetMinValueAuto(source.IsMinValueAuto());
        if (!source.IsMinValueAuto())
        {
            target.SetMinValue(source.GetMinValue());
        }
    }

    /// <summary>
    /// Appends copies of the current series items to the previous list, then clears the current
    /// list and fills it with copies of the next items. Each copy is a new StyleNode with the same
    /// value, visibility, lock, read-only flag and caption. The next list is left as it was.
    /// </summary>
    private static void SwapSeriesCollections(ChartContext chart)
    {
        foreach (ValueHolderBase current in chart.GetSeriesLists().GetCurrentItems())
        {
            ValueHolderBase copy = new StyleNode(null, current.GetValue());
            copy.SetVisible(current.GetVisible());
            copy.SetLocked(current.GetLocked());
            copy.SetReadOnly(current.GetReadOnly());
            copy.SetCaption(current.GetCaption());
            chart.GetSeriesLists().GetPreviousItems().Add(copy);
        }
        chart.GetSeriesLists().GetCurrentItems().Clear();
        foreach (ValueHolderBase next in chart.GetSeriesLists().GetNextItems())
        {
            ValueHolderBase copy = new StyleNode(null,
                next.GetValue());
            copy.SetVisible(next.GetVisible());
            copy.SetLocked(next.GetLocked());
            copy.SetReadOnly(next.GetReadOnly());
            copy.SetCaption(next.GetCaption());
            chart.GetSeriesLists().GetCurrentItems().Add(copy);
        }
    }

    /// <summary>
    /// Returns one list per level except the leaf level, level 0 first, or null when the hierarchy
    /// has one level or none.
    /// </summary>
    internal static ArrayList[] GroupItemsByLevel(IItemList items)
    {
        ArrayList[] levels = null;
        int depth = AxisScaleHelper.GetHierarchyDepth(items);
        if (depth > 1)
        {
            levels = new ArrayList[depth - 1];
            for (int level = 0; level < (depth - 1); level++)
            {
                levels[level] = new ArrayList();
                AxisScaleHelper.CollectItemsAtLevel(items, level, 0,
                    levels[level]);
            }
        }
        return levels;
    }

    internal static ArrayList GetLeafItems(IItemList items)
    {
        // Collects the items of the deepest level across every branch. An empty input gives an
        // empty list, because the target level is then -1 and is never reached.
        ArrayList leaves = new ArrayList();
        int depth = AxisScaleHelper.GetHierarchyDepth(items);
        AxisScaleHelper.CollectItemsAtLevel(items, depth - 1, 0, leaves);
        return leaves;
    }

    /// <summary>
    /// Counts levels by following the first child at each level, so year, quarter and month items
    /// give 3; other branches are assumed to be as deep.
    /// </summary>
    private static int GetHierarchyDepth(IItemList items)
    {
        if (items.Count == 0)
        {
            return 0;
        }
        ValueHolderBase item = items[0];
        int depth = 1;
        while (item.GetDescriptor().Count > 0)
        {
            depth++;
            item = item.GetDescriptor()[0];
        }

        return depth;
    }

    /// <summary>
    /// Walks depth-first, so items at targetLevel are added in parent order, and a branch shorter
    /// than targetLevel adds nothing.
    /// </summary>
    private static void CollectItemsAtLevel(IItemList items, int targetLevel, int currentLevel, ArrayList result)
    {
        if (targetLevel == currentLevel)
        {
            for (int index = 0; index < items.Count; index++)
            {
                ValueHolderBase item = items[index];
                result.Add(item);
                continue;
            }

            return;
        }
        for (int index = 0; index < items.Count; index++)
        {
            AxisScaleHelper.CollectItemsAtLevel(items[index].GetDescriptor(), targetLevel, (currentLevel + 1), result);
        }
    }
}
