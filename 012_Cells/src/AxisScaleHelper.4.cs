/*
 * Works out numeric axis ranges and major tick values for a chart and writes them back to the axis
 * objects. ComputeSeriesBounds and GetMinMax gather the data extremes of two series lists; a bound
 * that is not auto is replaced by the axis's fixed value. LayoutAxis first repairs empty or
 * inverted ranges. It then calls AdjustScaleRange to choose padded bounds, a step and a generation
 * mode typ, and GenerateTickValues to fill majorCoords. It keeps widening the step while
 * MeasureLabelExtent reports labels longer than the space available. GetNiceBounds,
 * GetNiceStepPair and ScaleStepUp turn raw numbers into round steps and bounds from their leading
 * digits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms.VisualStyles;
using System.Drawing.Drawing2D;
using Microsoft.SqlServer.Server;
using System.Drawing;
using System.Windows.Forms;


internal sealed partial class AxisScaleHelper
{
    /// <summary>
    /// Returns true only when both lists are non-empty and the first series of each belongs to the
    /// same group of chart types, and not both axes report aaxp(). The groups are the four ANCHOR
    /// task/project/resource/assignment types, the three budgeted types, and DATE_FORMAT_TYPE_57 on
    /// its own. Only element 0 of each list is inspected, and it is cast to ChartSeries3, so
    /// another element type there throws InvalidCastException.
    /// </summary>
    private static bool CanShareAxis(ChartContext context, IList firstList, IList secondList)
    {
        // Checked before the [0] indexing below, which would throw on an empty list.
        if (secondList.Count <= 0 || firstList.Count <= 0)
            return false;
        Axis2 xScale = context.axns();
        Axis2 yScale = context.axnt();
        ChartSeries3 firstSeries = (ChartSeries3)firstList[0];
        ChartSeries3 secondSeries = (ChartSeries3)secondList[0];
        // If the first series is in the anchor group, the second must be too; a budgeted second
        // series therefore rejects the pair.
        if (firstSeries.bwyz() == ChartType2.ANCHOR_TASK || firstSeries.bwyz() == ChartType2.ANCHOR_PROJECT_INFO || firstSeries.bwyz() == ChartType2.ANCHOR_RESOURCE || firstSeries.bwyz() == ChartType2.ANCHOR_ASSIGNMENT)
        {
            if (
                secondSeries.bwyz() != ChartType2.ANCHOR_TASK &&
                secondSeries.bwyz() != ChartType2.ANCHOR_PROJECT_INFO && 
                secondSeries.bwyz() != ChartType2.ANCHOR_RESOURCE && 
                secondSeries.bwyz() != ChartType2.ANCHOR_ASSIGNMENT)
            {
                return false;
            }
        }
        else if (firstSeries.bwyz() == ChartType2.ANCHOR_BUDGETED_COST || 
            firstSeries.bwyz() == ChartType2.ANCHOR_BUDGETED_WORK || 
            firstSeries.bwyz() == ChartType2.ANCHOR_BUDGETED_WORK_INVESTED)
        {
            if (secondSeries.bwyz() != ChartType2.ANCHOR_BUDGETED_COST && 
                secondSeries.bwyz() != ChartType2.ANCHOR_BUDGETED_WORK && 
                secondSeries.bwyz() != ChartType2.ANCHOR_BUDGETED_WORK_INVESTED)
            {
                return false;
            }
        }
        else if (firstSeries.bwyz() == ChartType2.DATE_FORMAT_TYPE_57)
        {
            if (secondSeries.bwyz() != ChartType2.DATE_FORMAT_TYPE_57)
            {
                return false;
            }
        }
        else
        {
            // A first series outside all three groups rejects the pair, whatever the second series
            // is.
            return false;
        }
        // Even with matching types, sharing is refused when both the x and y axes report aaxp().
        if (xScale.aaxp() && yScale.aaxp())
            return false;
        else
            return true;
    }

    /// <summary>
    /// Picks the y axis only in the single case where x reports aaxp() false and y reports true;
    /// every other combination yields the x axis.
    /// </summary>
    private static Axis2 GetPrimaryRange(ChartContext context)
    {
        Axis2 xScale = context.axns();
        Axis2 yScale = context.axnt();
        if (!xScale.aaxp())
            if (yScale.aaxp())
                return yScale;
        return xScale;
    }
    /// <summary>
    /// Mirror of GetPrimaryRange over the same test, so the two methods always return the two axes
    /// in opposite roles.
    /// </summary>
    private static Axis2 GetSecondaryRange(ChartContext context)
    {
        Axis2 xScale = context.axns();
        Axis2 yScale = context.axnt();
        if (!xScale.aaxp())
            if (yScale.aaxp())
                return xScale;
        return yScale;
    }
	
    /// <summary>
    /// caculate the range max value of all scale with setting of Auto.
    /// </summary>
    internal static bool ComputeSeriesBounds(ArrayList firstList, ArrayList secondList, out double min, out double max, Axis2 scale)
    {
        // The two lists are reduced separately and then merged. For example, a first list spanning
        // 2..8 and a second spanning -1..5 give min -1 and max 8.
        double firstMin, firstMax;
        GetMinMax(firstList, out firstMin, out firstMax, scale);
        double secondMin, secondMax;
        GetMinMax(secondList, out secondMin, out secondMax, scale);
        if (firstMin < secondMin)
            min = firstMin;
        else
            min = secondMin;
        if (firstMax < secondMax)
            max = secondMax;
        else
            max = firstMax;
        if (!scale.aayi())
        {
            min = scale.aaxl() ? ExportHelper.SafeLog10(scale.aaya()) : scale.aaya();
        }
        if (!scale.aayh())
        {
            max = scale.aaxl() ? ExportHelper.SafeLog10(scale.aaxw()) : scale.aaxw();
        }
        // The bounds are computed regardless. The return value is true only if every series in
        // both lists passes bwyx(), and it is true for empty lists.
        return AllPointsPassFirstTest(firstList) && AllPointsPassFirstTest(secondList);
    }
    /// <summary>
    /// Takes the overall extreme across the ranges that GroupSeriesBySign and GetGroupRange
    /// produce. If the grouping yields no groups, both outputs stay 0.0.
    /// </summary>
    internal static void GetMinMax(ArrayList list, out double min, out double max, Axis2 scale)
    {
        ArrayList groups = GroupSeriesBySign(list);
        min = 0.0d;
        max = 0.0d;
        for (int i = 0; i < groups.Count; i++)
        {
            double groupMin;
            double groupMax;
            GetGroupRange((ArrayList)groups[i], out groupMin, out groupMax, scale);
            // The first group seeds min and max instead of comparing against the 0.0 defaults, so
            // all-positive data does not get a false minimum of 0.
            if (i == 0)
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
    }
    /// <summary>
    /// Copies the aaur value and the getter/setter pairs of bounds and step values from source into
    /// target, calling each setter in the order written.
    /// </summary>
    private static void CopyScale(Axis2 target, Axis2 source)
    {
        target.aaur = source.aaur;
        target.aawy(source.aaxw());
        target.aaxb(source.aaya());
        target.aawv(source.aaxv());
        target.aawx(source.aaxu());
        target.aawx(source.aaxz());
        target.aawz(source.aaxy());
    }
    /// <summary>
    /// Snapshots aaur, aaxw(), aaya(), aaxu() and aaxy() into the axis's own aavb to aavf fields.
    /// </summary>
    private static void BackupScale(Axis2 scale)
    {
        scale.aavb = scale.aaur;
        scale.aavc = scale.aaxw();
        scale.aavd = scale.aaya();
        scale.aave = scale.aaxu();
        scale.aavf = scale.aaxy();
    }
    /// <summary>
    /// True only if every series reports bwyx(). It stops at the first failure, returns true for an
    /// empty list, and throws InvalidCastException on an element that is not a ChartSeries3.
    /// </summary>
    private static bool AllPointsPassFirstTest(System.Collections.IList list)
    {
        bool auto = true;
        foreach (ChartSeries3 scale in list)
        {
            if (!scale.bwyx())
            {
                auto = false;
                break;
            }
        }
        return auto;
    }
    /// <summary>
    /// Same scan as AllPointsPassFirstTest, but on bwyw().
    /// </summary>
    private static bool AllPointsPassSecondTest(System.Collections.IList list)
    {
        bool maxAuto = true;
        foreach (ChartSeries3 scale in list)
        {
            if (!scale.bwyw())
            {
                maxAuto = false;
                break;
            }
        }
        return maxAuto;
    }
    /// <summary>
    /// Order matters here. Degenerate ranges are repaired first, then AdjustScaleRange chooses
    /// bounds, step and typ. GenerateTickValues fills majorCoords, and a thinning loop coarsens the
    /// step while labels do not fit. Finally the first and last ticks become the axis max and min.
    /// The aaxl() case bypasses all of this and is handled by LayoutAxisValues.
    /// </summary>
    internal static void LayoutAxis(Canvas canvas, Axis2 scale, double maxValue, double minValue, bool allowPadding, ArrayList majorCoords, ChartType2 chartType, Rectangle rect, bool isXScale, ChartSeries3 series)
    {
        if (scale.aaxl())
        {
            LayoutAxisValues(canvas, scale, maxValue, minValue, majorCoords, chartType, rect, isXScale, series);
            return;
        }
        double majorSpace;
        bool isCategoryScale = scale.aays();
        // These keep the data extremes as they were before any padding; tick generation uses them
        // later to decide whether to add or drop an end tick.
        double maxValueShowing = maxValue;
        double minValueShowing = minValue;
        ChartContext context = scale.bnuk();
        // An all-zero range gets a default top of 1.2 for headroom. It gets 1.0 for special or
        // date chart types, category scales, when the context reports axny(), or when padding is
        // not allowed. The axis min is set to 0.
        if (maxValue == minValue)
        {
            if (maxValue == 0.0)
            {
                double defaultMax = 1.2;
                if (IsSpecialDataType(chartType) || isCategoryScale || scale.bnuk().axny() || IsDateType(chartType) || !allowPadding)
                    defaultMax = 1.0;
                scale.aawy(defaultMax);
                maxValue = defaultMax;
                maxValueShowing = defaultMax;
                scale.aaxb(0.0);
                if (isCategoryScale)
                {
                    // On a category scale whose aayc() text is empty, a pooled string and a false
                    // flag are set through the two cbve overloads.
                    if (scale.aayc().cbvf() == string.Empty)
                    {
                        scale.aayc().cbve(StringPool.Lookup(-187824832));
                        scale.aayc().cbve(false);
                    }
                }
            }
        }
        // Handles max <= min, such as both equal to 5, by rebuilding the side whose auto flag is
        // set from a step.
        if (maxValue <= minValue)
        {
            if (!scale.aayh() && scale.aayi())
            {
                double step;
                if (scale.aayj())
                {
                    double bound;
                    GetNiceBounds(maxValue, out step, out bound);
                }
                else
                {
                    step = scale.aaxu();
                }
                // Only max is fixed here. With aaxw() positive the minimum becomes 0. Otherwise it
                // sits ten steps below: for max -3, GetNiceBounds(-3) gives step -0.5, so min = -3
                // - 0.5*10 = -8.
                if (scale.aaxw() > 0.0)
                    minValue = 0.0;
                else if (step == 0.0)
                    minValue = -1.0;
                else
                    minValue = maxValue - System.Math.Abs(step) * 10.0;
            }
            else if (scale.aayh() && !scale.aayi())
            {
                double step;
                if (scale.aayj())
                {
                    double bound;
                    GetNiceBounds(minValue, out step, out bound);
                }
                else
                {
                    step = scale.aaxu();
                }
                // Mirror case with only min fixed: a negative fixed min puts max at 0, a zero step
                // gives 1, otherwise max is ten steps above.
                if (scale.aaya() < 0.0)
                    maxValue = 0.0;
                else if (step == 0.0)
                    maxValue = 1.0;
                else
                    maxValue = minValue + System.Math.Abs(step) * 10.0;
            }
            else if ((!scale.aayh() && !scale.aayi()) && (scale.aaxw() == scale.aaya() && scale.aaxw() != 0.0))
            {
                // Both bounds are fixed and equal but nonzero. The top is doubled and written
                // back, so 4..4 becomes 4..8.
                scale.aawy(maxValue = minValue * 2);
            }
        }
        bool maxAuto = scale.aayh();
        bool minAuto = scale.aayi();
        majorSpace = 0.0;
        // This is only a default; AdjustScaleRange always overwrites typ.
        int typ = 1;
        if (isCategoryScale)
        {
            // Category scales pin an auto bound that lands exactly on 100 or -100 into the axis
            // itself.
            if (maxValue == 100.0 && scale.aayh())
                scale.aawy(100);
            if (minValue == -100.0 && scale.aayi())
                scale.aaxb(-100);
        }

        double max = 0.0;
        double min = 0.0;
        // Outputs min/max as the tick-generation bounds, plus majorSpace and typ. It may also
        // rewrite minValue/maxValue and the axis's fixed bounds through aaxb/aawy.
        AdjustScaleRange(ref max, ref min, ref minValue, ref maxValue, ref majorSpace, ref typ, scale, isXScale, maxValueShowing, minValueShowing, maxAuto, minAuto, isCategoryScale);

        // When aayk() is false, a fixed step aaxu() smaller than aaxy() is rejected with
        // ArgumentException. Any step is then raised to at least aaxy().
        if (! scale.aayk())
        {
            if (!scale.aayj() && scale.aaxu() < scale.aaxy())
            {
                throw new ArgumentException(StringPool.Lookup(-188059482));
            }
            if (majorSpace < scale.aaxy())
            {
                majorSpace = scale.aaxy();
            }
        }

        GenerateTickValues(scale, typ, majorSpace, min, max, majorCoords, maxValueShowing, minValueShowing, maxAuto, minAuto, isCategoryScale);

        int majorLength = MeasureLabelExtent(canvas, scale, isXScale, series, rect);
        int availableLength = 0;

        // The length the labels must fit into comes from the context's axnw() sizes when axny() is
        // set, otherwise from rect: its width for an x axis, its height for a y axis.
        if (scale.bnuk().axny())
        {
            if (isXScale)
                availableLength = (int)scale.bnuk().axnw().awkx();
            else
                availableLength = (int)scale.bnuk().axnw().awkz();
        }
        else
        {
            if (isXScale)
                availableLength = rect.Width;
            else
                availableLength = rect.Height;
        }
        #region thin the count
        // A rect at most 15 high, or no taller than the x axis label font, lowers the tick count
        // at which thinning stops from 3 to 2.
        bool isSmallHeightOfFont = false;
        if (rect.Height <= 15 || rect.Height <= context.axns().aayc().omi().Height)
            isSmallHeightOfFont = true;
        int dec = (int)(3);
        if (isSmallHeightOfFont)
            dec = (int)(2);

        // These hold the previous pass's step, tick count and label length, so the loop can detect
        // a pass that changed nothing.
        double lastValue = majorSpace;
        int lastCount = majorCoords.Count;
        int lastMajorCount = majorLength;
        // GetLabelScale is given the measured label length, the available length, bwpg() and
        // rno(). It widens the tolerated length to 1.3x or 1.5x for some category cases.
        float overlap = GetLabelScale(majorLength, availableLength,
            scale.bnuk().adfm().bwpg(), context.rno());
        // Runs only with an auto step (aayj()). Each pass moves the step up one notch:
        // GetNiceBounds gives a step one order lower, and multiplying by 10 lands on the next
        // value, so 1→2, 2→5, 5→10, 10→20. The ticks are then regenerated and remeasured.
        while (scale.aayj() && (majorCoords.Count > dec) && (majorLength > availableLength * overlap && availableLength != 0))
        {
            double bound;
            GetNiceBounds(majorSpace, out majorSpace, out bound);
            majorSpace *= 10;
            GenerateTickValues(scale, typ, majorSpace, min, max, majorCoords, maxValueShowing, minValueShowing, maxAuto, minAuto, isCategoryScale);
            majorLength = MeasureLabelExtent(canvas, scale, isXScale, series, rect);
            // If a pass leaves the step unchanged the loop simply stops. If only the count or
            // length stayed the same, the previous step is restored and the ticks are regenerated
            // before stopping, so a coarsening that bought nothing is undone.
            if (lastValue == majorSpace || lastCount == majorCoords.Count || lastMajorCount == majorLength)
            {
                if (majorSpace == lastValue)
                    break;
                majorSpace = lastValue;
                GenerateTickValues(scale, typ, majorSpace, min, max, majorCoords, maxValueShowing, minValueShowing, maxAuto, minAuto, isCategoryScale);
                break;
            }
            lastValue = majorSpace;
            lastCount = majorCoords.Count;
            lastMajorCount = majorLength;
        }
        #endregion		
        // GenerateTickValues always leaves the list largest-first, so element 0 becomes the axis
        // max and the last element the min. An auto step is stored, and when aayk() is set the
        // minor value becomes a fifth of aaxu().
        if (majorCoords.Count >= 2)
        {
            scale.aawy((double)majorCoords[0]);
            scale.aaxb((double)majorCoords[majorCoords.Count - 1]);
            if (scale.aayj())
                scale.aawx(majorSpace);
            if (scale.aayk())
                scale.aawz(scale.aaxu() / 5);
        }
    }
    /// <summary>
    /// Returns 1.0 except on category scales whose first argument lies strictly between 90 and 150.
    /// There it returns 1.3, plus 0.2 when the last argument is true.
    /// </summary>
    private static float GetLabelScale(int majorCount, int majorSpace, bool isCategorySacale, bool isXScale)
    {
        float overlap = 1.0F;
        if (isCategorySacale)
        {
            if (majorCount > 90 && majorCount < 150)
            {
                overlap = 1.3F;
                if (isXScale)
                    overlap += 0.2F;
            }
        }
        return overlap;
    }
    /// <summary>
    /// Splits first on aayj() (auto step versus fixed step aaxu()) and then on the sign of the
    /// data: all positive, all negative, or straddling zero. Data lying far from zero, where
    /// min/range is at least 5, gets tight bounds around it; otherwise the range is anchored at
    /// zero. typ then tells GenerateTickValues where to start: 1 counts down from max, 2 counts up
    /// from min, 3 grows outward from zero.
    /// </summary>
    private static void AdjustScaleRange(ref double max, ref double min, ref double minValueFromAll, ref double maxValueFromAll, ref double majorSpace, ref int typ, Axis2 scaleDef, bool xShow, double maxValueShowing, double minValueShowing, bool maxAuto, bool minAuto, bool isCategoryScale)
    {
        // Rounded copies used only in the maxValue != minValue tests that gate the sign cases
        // below; the unrounded values feed every calculation.
        double maxValue = ExportHelper.RoundToSignificant(maxValueFromAll, ExportHelper.CountSignificantDecimals(maxValueFromAll));
        double minValue = ExportHelper.RoundToSignificant(minValueFromAll, ExportHelper.CountSignificantDecimals(minValueFromAll));
        if (scaleDef.aayj())
        {
            double minStep = 0.0;
            double minBound = 0.0;
            double maxStep = 0.0;
            double maxBound = 0.0;
            bool bSwap = true;
            // For data 3..47, GetNiceBounds gives (0.5, 3.5) and (5, 50). min keeps the smaller of
            // 3 and 3.5, which is 3, and max the larger of 47 and 50, which is 50. The step is the
            // larger magnitude, 5.
            GetNiceBounds(minValueFromAll, out minStep, out minBound);
            GetNiceBounds(maxValueFromAll, out maxStep, out maxBound);
            min = minValueFromAll < minBound ? minValueFromAll : minBound;
            max = maxValueFromAll > maxBound ? maxValueFromAll : maxBound;
            if (System.Math.Abs(maxStep) > System.Math.Abs(minStep))
            {
                majorSpace = System.Math.Abs(maxStep);
                if (IsPercentType(scaleDef.bnuk().addw()) && scaleDef.aawx() && majorSpace > 1)
                {
                    majorSpace = System.Math.Floor((maxStep + minStep) / 2);
                }
            }
            else
            {					
                majorSpace = System.Math.Abs(minStep);
            }
            // All-positive case. The range is measured with SubtractPrecise, and its nice step and
            // bound drive everything in this block.
            if (maxValue != minValue && maxValueFromAll > 0 && minValueFromAll > 0)
            {
                double magnifierByOneOrder = ExportHelper.SubtractPrecise(maxValueFromAll, minValueFromAll);
                GetNiceBounds(magnifierByOneOrder, out double rangeStep, out double magnifierForCaculate);
                // Data 100..110 has range 10, giving nice step 2 and bound 12. Because 100/10 >=
                // 5, the bounds become 94..112 instead of starting at zero, with step 2.
                if (minValueFromAll / magnifierByOneOrder >= 5)
                {
                    min = ExportHelper.SubtractPrecise(minValueFromAll, magnifierForCaculate / 2);
                    max = minValueFromAll + magnifierForCaculate;

                    majorSpace = System.Math.Abs(rangeStep);
                    float overlap_CS = 8;
                    if (scaleDef.aaxf() == AxisKind.WEEK_DAY_TYPE_4 || scaleDef.aaxf() == AxisKind.WEEK_DAY_TYPE_6)
                        overlap_CS = 9;
                    else if (IsPercentType(scaleDef.bnuk().addw()))
                        overlap_CS = 8.2f;
                    // Roughly eight steps (nine for the WEEK_DAY kinds, 8.2 for percent types) is
                    // the most allowed before the step is moved up one notch.
                    if (ExportHelper.SubtractPrecise(maxValueFromAll, minValueFromAll) / majorSpace >= overlap_CS)
                    {
                        ScaleStepUp(ref majorSpace);
                    }
                    int tempUnit = ExportHelper.CountSignificantDecimals(majorSpace);

                    double temp = 0;
                    // (3*min - max)/(2*step) floored and multiplied back by the step. For 100..110
                    // with step 2 this is floor(47.5)*2 = 94, before RoundToSignificant. Percent
                    // types use RoundTick instead, which lands about one step below the rounded
                    // minimum.
                    temp = ExportHelper.RoundToSignificant(System.Math.Floor((3 * minValueFromAll - maxValueFromAll) / (2 * majorSpace)) * majorSpace, tempUnit);
                    if (IsPercentType(scaleDef.bnuk().addw()))
                    {
                        double majorSpaceNew = majorSpace;
                        temp = RoundTick(minValueFromAll, majorSpaceNew);
                    }

                    if (scaleDef.aayi() && scaleDef.aayh())
                    {
                        scaleDef.aaxb(temp);
                        min = temp;
                    }
                }
                else
                {
                    if (scaleDef.aayi())
                        min = 0;
                    if (scaleDef.aayi() && scaleDef.aayh())
                    {
                        scaleDef.aaxb(0);
                    }
                    else if (scaleDef.aayi() == false && scaleDef.aayh() == true)
                    {
                        majorSpace = System.Math.Abs(rangeStep);
                        double i;
                        for (i = min; i <= maxValueFromAll; i += majorSpace)
                            ;
                        max = i;

                    }
                }
            }
            else if (maxValue != minValue && maxValueFromAll < 0 && minValueFromAll < 0)
            {
                // All-negative case. The range is taken as min - max, which is negative, so the
                // nice step and bound come back negative. The ratio min/range is still positive.
                double magnifierByOneOrder = minValueFromAll - maxValueFromAll;
                GetNiceBounds(magnifierByOneOrder, out double magnifierForCaculate, out double magnifyCalBase);
                if (minValueFromAll / magnifierByOneOrder >= 5)
                {
                    // Data -110..-100 gives step -2 and bound -12, so max = -100 + 6 = -94 and min
                    // = -112, mirroring the positive case.
                    max = maxValueFromAll - magnifyCalBase / 2;
                    min = maxValueFromAll + magnifyCalBase;

                    majorSpace = System.Math.Abs(magnifierForCaculate);

                    if ((maxValueFromAll - minValueFromAll) / majorSpace >= 8)
                    {
                        ScaleStepUp(ref majorSpace);
                    }
                    int tempUnit = ExportHelper.CountSignificantDecimals(majorSpace);

                    double temp = 0;
                    // Walks down from 0 in steps until three steps below the tick no longer lies
                    // above the data maximum. For -110..-100 with step 2 this stops at -94, which
                    // becomes the axis max when both bounds are auto.
                    while (temp - 3 * majorSpace > maxValueFromAll)
                    {
                        temp = ExportHelper.RoundToSignificant(temp, tempUnit);
                        temp -= majorSpace;
                    }

                    if (scaleDef.aayh() && scaleDef.aayi())
                    {
                        scaleDef.aawy(temp);
                        max = temp;
                    }
                }
                else
                {
                    if (scaleDef.aayh())
                        max = 0;
                    if (scaleDef.aayh() && scaleDef.aayi())
                    {
                        scaleDef.aawy(0);
                    }
                    else if (scaleDef.aayh() == false && scaleDef.aayi() == true)
                    {
                        majorSpace = System.Math.Abs(magnifierForCaculate);
                    }
                }
            }
            else if (maxValue != minValue && maxValueFromAll > 0 && minValueFromAll < 0)
            {
                GetNiceBounds(maxValueFromAll - minValueFromAll, out double majorSpacem, out double last);
                majorSpace = System.Math.Abs(majorSpacem);
                if ((maxValueFromAll - minValueFromAll) / majorSpace > 9.5)
                {
                    ScaleStepUp(ref majorSpace);
                }
            }
            // Both auto gives typ 3 (outward from zero). A zero minimum, or equal positive
            // extremes, switches to typ 2 from 0. A zero maximum, or equal negative extremes,
            // switches to typ 1 down from 0. If both extremes are zero, typ ends as 1.
            if (scaleDef.aayh() && scaleDef.aayi())
            {
                typ = 3;
                if (minValueFromAll == 0 || (maxValueFromAll == minValueFromAll && maxValueFromAll > 0))
                {
                    scaleDef.aaxb(0);
                    typ = 2;
                    min = 0;
                }
                if (maxValueFromAll == 0 || (maxValueFromAll == minValueFromAll && maxValueFromAll < 0))
                {
                    scaleDef.aawy(0);
                    typ = 1;
                    max = 0;
                }
            }
            else if (scaleDef.aayh() == false && scaleDef.aayi() == true)
            {
                typ = 1;
                max = scaleDef.aaxw();
                maxValueFromAll = scaleDef.aaxw();
            }
            else if (scaleDef.aayh() == true && scaleDef.aayi() == false)
            {
                typ = 2;
                min = scaleDef.aaya();
                minValueFromAll = scaleDef.aaya();
            }
            else
            {
                typ = 2;
                min = scaleDef.aaya();
                max = scaleDef.aaxw();
                minValueFromAll = scaleDef.aaya();
                maxValueFromAll = scaleDef.aaxw();
                double fixedStep = 0;
                double fixedBound = 0;
                GetNiceBounds(ExportHelper.SubtractPrecise(maxValueFromAll, minValueFromAll), out fixedStep, out fixedBound);
                majorSpace = fixedStep;
            }
            // For a y axis or a decimal chart type, ComputeAxisBounds takes over the final bounds
            // and the method returns. WEEK_DAY_TYPE_4 is handed over only once the step is at
            // least 5; otherwise the values computed above stand.
            if ((!xShow || IsDecimalType(scaleDef.bnuk().addw())) && bSwap)
            {
                if (scaleDef.bnuk().addw() == ChartType2.WEEK_DAY_TYPE_4)
                {
                    if (majorSpace >= 5)
                    {
                        ComputeAxisBounds(scaleDef, min, max, ref majorSpace, typ, maxValueShowing, minValueShowing, maxAuto, minAuto, isCategoryScale);
                        return;
                    }
                }
                else
                {
                    ComputeAxisBounds(scaleDef, min, max, ref majorSpace, typ, maxValueShowing, minValueShowing, maxAuto, minAuto, isCategoryScale);
                    return;
                }
            }
        }
        else
        {
            // Fixed-step branch: the step is aaxu(), and min/max start as the raw data extremes.
            majorSpace = scaleDef.aaxu();
            min = minValueFromAll;
            max = maxValueFromAll;
            if (maxValue != minValue && maxValueFromAll > 0 && minValueFromAll > 0)
            {
                double magnifierForCaculate = maxValueFromAll - minValueFromAll;
                GetNiceBounds(magnifierForCaculate, out double magnifyCalBase, out double magnifyCalBase1);
                if (minValueFromAll / magnifierForCaculate >= 5)
                {
                    // Same far-from-zero test as the auto branch, padding by half the nice bound
                    // below and a whole bound above. Data 100..110 gives 94..112.
                    min = minValueFromAll - magnifyCalBase1 / 2;
                    max = minValueFromAll + magnifyCalBase1;
                    int tempUnit = ExportHelper.CountSignificantDecimals(System.Math.Abs(magnifyCalBase));
                    if (scaleDef.aayi() && scaleDef.aayh())
                    {
                        tempUnit = ExportHelper.CountSignificantDecimals(majorSpace);
                        double temp = 0;
                        // Counts up from 0 in fixed steps to the first tick above min. With step 5
                        // and min 94 it stops at 95. The axis min is then one step lower, 90,
                        // except for the WEEK_DAY kinds, which step back only if the tick exceeds
                        // the data minimum (95 does not exceed 100, so they keep 95).
                        for (; temp <= min; temp += majorSpace)
                        {
                            temp = ExportHelper.RoundToSignificant(temp, tempUnit);
                        }
                        if (scaleDef.aaxf() == AxisKind.WEEK_DAY_TYPE_4 || scaleDef.aaxf() == AxisKind.WEEK_DAY_TYPE_6)
                        {
                            if (temp > minValueFromAll)
                                temp -= majorSpace;
                            scaleDef.aaxb(temp);
                        }
                        else
                        {
                            scaleDef.aaxb(temp - majorSpace);
                        }

                        minValueFromAll = scaleDef.aaya();
                        min = scaleDef.aaya();
                    }
                }
                else
                {
                    if (scaleDef.aayi() && scaleDef.aayh())
                    {
                        scaleDef.aaxb(0);
                        minValueFromAll = scaleDef.aaya();
                    }
                    min = 0;
                }
            }
            else if (maxValue != minValue && maxValueFromAll < 0 && minValueFromAll < 0)
            {
                double magnifierForCaculate = minValueFromAll - maxValueFromAll;
                GetNiceBounds(magnifierForCaculate, out double magnifyCalBase, out double magnifyCalBase1);
                if (minValueFromAll / magnifierForCaculate >= 5)
                {
                    max = maxValueFromAll - magnifyCalBase1 / 2;
                    min = maxValueFromAll + magnifyCalBase1;
                    double majorSpace1 = System.Math.Abs(magnifyCalBase);
                    int tempUnit = ExportHelper.CountSignificantDecimals(majorSpace1);
                    double temp = 0;
                    while (temp > max)
                    {
                        temp = ExportHelper.RoundToSignificant(temp, tempUnit);
                        temp -= majorSpace1;
                    }
                    if (scaleDef.aayh() && scaleDef.aayi())
                    {
                        tempUnit = ExportHelper.CountSignificantDecimals(majorSpace);
                        double value = 0;
                        // Walks down from 0 in fixed steps while the value stays at or above temp.
                        // With step 5 it ends at -95, so the axis max becomes -90, or -95 for the
                        // WEEK_DAY kinds.
                        for (; value >= temp; value -= majorSpace)
                        {
                            value = ExportHelper.RoundToSignificant(value, tempUnit);
                        }
                        if (scaleDef.aaxf() == AxisKind.WEEK_DAY_TYPE_4 || scaleDef.aaxf() == AxisKind.WEEK_DAY_TYPE_6)
                        {
                            scaleDef.aawy(value);
                        }
                        else
                        {
                            scaleDef.aawy(value + majorSpace);
                        }
                        maxValueFromAll = scaleDef.aaxw();
                        max = scaleDef.aaxw();
                    }
                }
                else
                {
                    if (scaleDef.aayh() && scaleDef.aayi())
                    {
                        scaleDef.aawy(0);
                        maxValueFromAll = scaleDef.aaxw();
                    }
                    max = 0;
                }

            }
            // Same typ rules as the auto-step branch, except that only exact zeros trigger the
            // switch to typ 2 or 1. Every path returns here, so ComputeAxisBounds is never used
            // with a fixed step.
            if (scaleDef.aayh() && scaleDef.aayi())
            {
                typ = 3;
                if (minValueFromAll == 0)
                {
                    scaleDef.aaxb(0);
                    typ = 2;
                    min = 0;
                }
                if (maxValueFromAll == 0)
                {
                    scaleDef.aawy(0);
                    typ = 1;
                    max = 0;
                }
                return;
            }
            else if (scaleDef.aayh() == false && scaleDef.aayi() == true)
            {
                typ = 1;
                max = scaleDef.aaxw();
                maxValueFromAll = scaleDef.aaxw();
                return;
            }
            else if (scaleDef.aayh() == true && scaleDef.aayi() == false)
            {
                typ = 2;
                min = scaleDef.aaya();
                minValueFromAll = scaleDef.aaya();
                return;
            }
            else
            {
                typ = 2;
                min = scaleDef.aaya();
                max = scaleDef.aaxw();
                minValueFromAll = scaleDef.aaya();
                maxValueFromAll = scaleDef.aaxw();
                return;
            }
        }
    }

    /// <summary>
    /// Rounds the first argument (to a whole number above 1, to 3 decimals otherwise) and subtracts
    /// the second. It truncates to a multiple of 10 when the second argument exceeds 1 and the
    /// difference exceeds 10, then to a whole number above 1, or to 2 decimals otherwise.
    /// RoundTick(47.6, 5) gives 48 - 5 = 43, then 40.
    /// </summary>
    private static double RoundTick(double max, double average)
    {
        if (max>1)
            max = System.Math.Round(max);
        else
            max = System.Math.Round(max,3);
        double result = max - average;
        if (average>1)
        {
            if (result>10)
            {
                result = ((int)(result/10)) * 10;
            }
        }
        if (result > 1)
            result = (int)(result);
        else
            result = System.Math.Round(result, 2);
        return result;
    }

    /// <summary>
    /// DATE_FORMAT_TYPE_5 and _4 return false before axny() is consulted. Otherwise axny() alone is
    /// enough, and without it only DATE_FORMAT_TYPE_57, _58 and _59 return true.
    /// </summary>
    private static bool IsTimeAxis(ChartContext str)
    {
        if (str.addw() == ChartType2.DATE_FORMAT_TYPE_5 ||
            str.addw() == ChartType2.DATE_FORMAT_TYPE_4)
            return false;
        if (str.axny())
            return true;
        if (
            str.addw() == ChartType2.DATE_FORMAT_TYPE_57 ||
            str.addw() == ChartType2.DATE_FORMAT_TYPE_59 ||
            str.addw() == ChartType2.DATE_FORMAT_TYPE_58
            )
            return true;
        else
            return false;
    }

    /// <summary>
    /// Rebuilds majorCoords, always largest first. typ 1 walks down from max. typ 2 walks up from
    /// min and then reverses. typ 3 walks up from 0, reverses, then appends values from -step
    /// downward. Each loop may overshoot its bound by up to one step. When a bound is not auto,
    /// values past the axis's fixed value are replaced by that fixed value.
    /// </summary>
    private static void GenerateTickValues(Axis2 scaleD,
        int typ,
        double majorSpace,
        double min,
        double max,
        ArrayList majorCoords,
        double maxValueFromAll,
        double minValueFromAll,
        bool maxAuto,
        bool minAuto,
        bool isCategoryScale)
    {
        bool isXsAclle = IsDecimalType(scaleD.bnuk().addw()) && scaleD.aawx();
        bool isHorizen = IsTimeAxis(scaleD.bnuk());
        
        Convert.ToChar(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
        majorCoords.Clear();
        // With max 50, min 0 and step 5, this yields 50, 45, …, 0. The loop also continues while
        // min is within one step below the current value, so a minimum between ticks still gets a
        // tick under it.
        if (typ == 1)
        {
            double value = max;
            int unit = ExportHelper.CountSignificantDecimals(majorSpace);
            for (; value >= min || ExportHelper.SubtractPrecise(min, value) < majorSpace ||
                    (min == majorSpace && value > 0) ||
                    (min == value || ((ExportHelper.SubtractPrecise(min, value) == majorSpace) && (majorCoords.Count < 3)));
                value = value - majorSpace)
            {
                //decimal error do in TORMENEX
                value = ExportHelper.RoundToSignificant(value, unit);
                if (!scaleD.aayi())
                    if (value < scaleD.aaya())
                    {
                        majorCoords.Add(scaleD.aaya());
                        continue;
                    }
                majorCoords.Add(value);
            }
            // If the lowest tick is more than a step below the data minimum, it is dropped when
            // the ratio test after moving it up one step is at or under 0.95238095238095233. If
            // the data instead come close to the lowest tick, one more step is added below it.
            if (minAuto && majorCoords.Count > 0)
            {
                double tempHasFixed = (double)majorCoords[majorCoords.Count - 1];
                if (ExportHelper.SubtractPrecise(minValueFromAll, tempHasFixed) > majorSpace && (tempHasFixed != 0 || isXsAclle))
                {
                    tempHasFixed += majorSpace;
                    if ((minValueFromAll - max) / (tempHasFixed - max) <= 0.95238095238095233)
                    {
                        majorCoords.RemoveAt(majorCoords.Count - 1);
                    }
                }
                else if ((minValueFromAll - max) / (tempHasFixed - max) > 0.95238095238095233 && (tempHasFixed != 0 || isXsAclle))
                {
                    value = ExportHelper.RoundToSignificant(tempHasFixed - majorSpace, unit);
                    majorCoords.Add(value);
                }
            }
        }
        else if (typ == 2)
        {
            double value = min;
            int unit = ExportHelper.CountSignificantDecimals(majorSpace);
            // For min 0, max 47 and step 5, the loop runs while value < 52, so 0..50 is produced.
            // 55 fails every term and ends it.
            for (; value <= max || value < max + majorSpace ||
                    (value == majorSpace && max > 0) ||
                    (value == max || value == max + majorSpace && majorCoords.Count < 3); value += majorSpace)
            {
                //decimal error do in TORMENEX
                value = ExportHelper.RoundToSignificant(value, unit);
                if (!scaleD.aayh() && value > scaleD.aaxw())
                {
                    majorCoords.Add(scaleD.aaxw());
                }
                else
                    majorCoords.Add(value);
            }
            // With ticks up to 50 and data max 47 the ratio is 47/50 = 0.94, so nothing changes.
            // With data max 48 it is 0.96, which exceeds 0.95238095238095233, so 55 is added. A
            // tick more than one step above the data is dropped under the reverse test.
            if (maxAuto)
            {
                // The very low seed keeps the first comparison false when no tick was produced.
                double tempHasFixed = int.MinValue;
                if (majorCoords.Count > 0)
                {
                    tempHasFixed = (double)majorCoords[majorCoords.Count - 1];
                }
                if (ExportHelper.SubtractPrecise(tempHasFixed, maxValueFromAll) > majorSpace && (tempHasFixed != 0 || isXsAclle))
                {
                    tempHasFixed -= majorSpace;
                    if ((maxValueFromAll - min) / (tempHasFixed - min) <= 0.95238095238095233)
                    {
                        majorCoords.RemoveAt(majorCoords.Count - 1);
                    }
                }
                else if ((maxValueFromAll - min) / (tempHasFixed - min) > 0.95238095238095233 && (tempHasFixed != 0 || isXsAclle))
                {
                    value = ExportHelper.RoundToSignificant(tempHasFixed + majorSpace, unit);
                    majorCoords.Add(value);
                }
            }
            // Ticks were collected bottom-up, so reversing gives the largest-first order that
            // LayoutAxis relies on.
            majorCoords.Reverse();
        }
        else
        {
            double value = 0;
            int unit = ExportHelper.CountSignificantDecimals(majorSpace);
            for (; value <= max || ExportHelper.SubtractPrecise(value, max) < majorSpace ||
                    (value == majorSpace && max > 0) || 
                    (value == max || (ExportHelper.SubtractPrecise(value, max) == majorSpace && majorCoords.Count < 3));
                value = value + majorSpace)
            {
                //decimal error do in TORMENEX
                value = ExportHelper.RoundToSignificant(value, unit);
                if (!scaleD.aayh() && value > scaleD.aaxw())
                {
                    majorCoords.Add(scaleD.aaxw());
                }
                else
                    majorCoords.Add(value);
            }
            if (maxAuto)
            {
                double tempHasFixed = int.MinValue;
                if (majorCoords.Count > 0)
                {
                    tempHasFixed = (double)majorCoords[majorCoords.Count - 1];
                }
                if (tempHasFixed - maxValueFromAll > majorSpace)
                {
                    tempHasFixed -= majorSpace;
                    if ((maxValueFromAll - minValueFromAll) / (tempHasFixed - minValueFromAll) <= 0.95238095238095233)
                    {
                        majorCoords.RemoveAt(majorCoords.Count - 1);
                    }
                }
                else if ((maxValueFromAll - minValueFromAll) / (tempHasFixed - minValueFromAll) > 0.95238095238095233)
                {
                    value = ExportHelper.RoundToSignificant(tempHasFixed + majorSpace, unit);
                    majorCoords.Add(value);
                }
            }
            // The positive half is reversed before the negative half is appended from -step
            // downward, so the whole list stays largest-first and 0 appears once.
            majorCoords.Reverse();
            value = 0 - majorSpace;
            for (; value >= min || ExportHelper.SubtractPrecise(min, value) < majorSpace ||
                    (min == majorSpace && value > 0) || 
                    (min == value || (ExportHelper.SubtractPrecise(min, value) == majorSpace && majorCoords.Count < 3));
                value = value - majorSpace)
            {
                //decimal error do in TORMENEX caculate
                value = ExportHelper.RoundToSignificant(value, unit);
                if (!scaleD.aayi() && value < scaleD.aaya())
                    majorCoords.Add(scaleD.aaya());
                else
                    majorCoords.Add(value);
            }

            // Same trimming as typ 1 for the bottom end, but measured against the data extremes,
            // not the tick bounds.
            if (minAuto && majorCoords.Count > 0)
            {
                double tempHasFixed = (double)majorCoords[majorCoords.Count - 1];
                if ((minValueFromAll - tempHasFixed) > majorSpace)
                {
                    tempHasFixed += majorSpace;
                    if ((minValueFromAll - maxValueFromAll) / (tempHasFixed - maxValueFromAll) <= 0.95238095238095233)
                    {
                        majorCoords.RemoveAt(majorCoords.Count - 1);
                    }
                }
                else if ((minValueFromAll - maxValueFromAll) / (tempHasFixed - maxValueFromAll) > 0.95238095238095233)
                {
                    value = ExportHelper.RoundToSignificant(tempHasFixed - majorSpace, unit);
                    majorCoords.Add(value);
                }
            }
        }
        #region if line value is 0, the serie line must show.
        // On category or time axes with an auto bound, an extra nonzero end tick lying a full step
        // or more beyond the data is removed, but only while at least three ticks remain.
        if (majorCoords.Count >= 2)
        {
            //lineSeries value canot overlap the axies.;
            if ((isCategoryScale || isHorizen) && maxValueFromAll > 0 && ((double)majorCoords[0] >= maxValueFromAll + majorSpace && (double)majorCoords[0] != 0) && maxAuto && (majorCoords.Count >= 3))
            {
                majorCoords.RemoveAt(0);
            }
            if ((isCategoryScale || isHorizen) && minValueFromAll < 0 && ((double)majorCoords[majorCoords.Count - 1] <= ExportHelper.SubtractPrecise(minValueFromAll, majorSpace) && (double)majorCoords[majorCoords.Count - 1] != 0) && minAuto && (majorCoords.Count >= 3))
            {
                majorCoords.RemoveAt(majorCoords.Count - 1);
            }
        }
        #endregion
    }
    /// <summary>
    /// Estimates the total label span along the axis: every value in aaur is formatted, the longest
    /// string is kept (first one on ties), and its size is measured once. That width (x axis) or
    /// height (y axis) is multiplied by Count-1 gaps, doubled for date types 57/58/59, and rounded.
    /// Six labels with a longest width of 30 give 150. OPTION_BLANK labels cost 0.
    /// </summary>
    internal static int MeasureLabelExtent(Canvas canvas, Axis2 scale, bool isXScale, ChartSeries3 series, Rectangle rect)
    {
        ChartContext context = scale.bnuk();
        if (scale.aayb() == AxisKind2.OPTION_BLANK)
            return 0;
        ChartType2 type = series.bwyz();
        LabelStyle2 labelStyle = scale.bnup();
        // The first data point of the series supplies the number format. Without one the format
        // stays null and the currency path is never taken.
        DataPoint2 firstPoint = series.bwyn().afqb(0);
        string numberFormat = firstPoint != null ? firstPoint.bnry() : null;
        bool isCurrency = false;
        if (labelStyle.cbvg())
            if (firstPoint != null)
                isCurrency = true;

        string biggerString = string.Empty;
        int i;
        string major;
        double tempM;
        for (i = 0; i < scale.aaur.Count; i++)
        {
            tempM = Convert.ToDouble(scale.aaur[i]);
            // Category-scale values are divided by 100 and formatted with a pooled format string,
            // replacing the data point's format.
            if (scale.aays())
            {
                tempM = tempM / 100;
                numberFormat = StringPool.Lookup(-187824775);
            }
            major = string.Empty;
            // Each value is scaled by 10 to the power abob() before formatting, so the measured
            // text matches the displayed scale.
            tempM = tempM * System.Math.Pow(10d, (double)scale.bnur().abob());
            if (isCurrency)
                major = CellRenderer.FormatValue(scale.bnuk().adex(), tempM, numberFormat, firstPoint.bnrz(), context.aded());
            else
                major = AxisPainter.FormatLabelText(scale, tempM); 
            if (major.Length > biggerString.Length)
                biggerString = major;
        }

        System.Drawing.Size tempSize = new System.Drawing.Size(rect.Width, rect.Height);
        System.Drawing.Size majorSize = TextMeasurer3.MeasureSized(context.rnj(), biggerString, labelStyle.cbvi(), labelStyle.omi(), tempSize, TextAlignment2.FLAG_SPET_ISSCALE, TextAlignment2.FLAG_SPET_ISSCALE, context.rno());
        float overlap = 0;
        int gapCount = scale.aaur.Count - 1;
        if (isXScale)
        {
            overlap = majorSize.Width * gapCount;
        }
        else
        {
            overlap = majorSize.Height * gapCount;
        }
        if (type == ChartType2.DATE_FORMAT_TYPE_57 || type == ChartType2.DATE_FORMAT_TYPE_58 || type == ChartType2.DATE_FORMAT_TYPE_59)
            overlap = overlap * 2;
        return (int)(overlap + 0.5);
    }
    /// <summary>
    /// Handles the sign separately and restores it at the end. Values above 1 go straight to
    /// GetNiceStepPair, and zero yields (0, 0). Values in (0, 1], including exactly 1, are scaled
    /// up by 10^CountSignificantDecimals, processed, then scaled back. For 47 the result is step 5
    /// and bound 50.
    /// </summary>
    private static void GetNiceBounds(double value, out double step, out double bound)
    {
        bool positive = true;
        if (value < 0)
        {
            positive = false;
        }
        value = System.Math.Abs(value);
        step = 0;
        bound = 0;
        if (value > 1)
        {
            GetNiceStepPair(value, out step, out bound);
        }
        else
        {
            if (value == 0)
                return;
            int i = ExportHelper.CountSignificantDecimals(value);
            GetNiceStepPair(value * (double)System.Math.Pow(10, (double)i), out step, out bound);
            step = step / (double)System.Math.Pow(10, (double)i);
            bound = bound / (double)System.Math.Pow(10, (double)i);
        }
        if (!positive)
        {
            step = -step;
            bound = -bound;
        }
    }
    /// <summary>
    /// Works on the decimal text of the value using its first two digits. A leading 1 gives step 2
    /// and rounds the second digit up to the next even value: 12 gives 14. A leading 2 to 4 gives
    /// step 5 and rounds up to x5 or the next whole leading digit: 25 stays 25, 47 becomes 50. A
    /// leading 5 to 9 gives step 10 and the next whole digit: 8 gives 9. Both are scaled by
    /// 10^(integer digits - 2).
    /// </summary>
    private static void GetNiceStepPair(double value, out double step, out double bound)
    {
        char decimalChar = Convert.ToChar(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
        value = System.Math.Abs(value);
        step = 1;
        bound = 1;
        string aString = Convert.ToString(value);
        int aint;
        int bint = 0;
        int location;
        string tail=string.Empty;	
        // Exponent notation is split off so the digit logic sees only the mantissa. The exponent,
        // prefixed with a pooled string, is appended back to both results, which are then
        // reparsed.
        if(aString.IndexOf('E')>0)
        {
            string[] CrackReturn = aString.Split('E');
            aString = CrackReturn[0];
            tail = StringPool.Lookup(-187953263) + CrackReturn[1];
        }

        char a1 = aString[0];
        aint = int.Parse(a1.ToString());
        bint = 0;
        if (aString.Length > 1)
        {
            // When the second character is the culture's decimal separator, the digit after it is
            // used, so "3.7" reads as 3 and 7.
            if (aString[1] != decimalChar)
            {
                a1 = aString[1];
                bint = int.Parse(a1.ToString());
            }
            else
            {
                a1 = aString[2];
                bint = int.Parse(a1.ToString());
            }
        }
        if (aint == 1)
        {
            bint = bint / 2 + 1;
            bint = bint * 2;
            step = 2;
        }
        else if (aint < 5)
        {
            if (bint % 5 > 0)
            {
                aint++;
                bint = 0;
            }
            else
                bint = 5;
            step = 5;
        }
        else
        {
            aint++;
            step = 10;
            bint = 0;
        }
        // location counts the digits before the separator, or the whole length if there is none.
        // For 47 that is 2, so the factor is 10^0.
        location = aString.Length;
        int i = aString.IndexOf(decimalChar, 0);
        if (i > 0)
            location = i;
        if(tail==string.Empty)
        {
            step = step * System.Math.Pow(10, location-2);
            bound = (aint*10+bint)*System.Math.Pow(10, location-2);
        }
        else
        {
            step = step * System.Math.Pow(10, location-2);
            bound = (aint*10+bint)*System.Math.Pow(10, location-2);
            step = Convert.ToDouble(step.ToString()+tail);
            bound = Convert.ToDouble(bound.ToString()+tail);
        }
    }


    /// <summary>
    /// Moves a step up one notch on the 1-2-5 ladder, based on the first nonzero digit: 1 or 5
    /// doubles (1→2, 5→10), anything else is multiplied by 2.5 (2→5, 20→50). Zero stays 0 and the
    /// sign is preserved.
    /// </summary>
    private static void ScaleStepUp(ref double value)
    {
        int i;
        int far;
        string temp;
        bool positive;
        char decimalChar = Convert.ToChar(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
        positive = true;
        if (value < 0)
        {
            positive = false;
        }
        value = System.Math.Abs(value);
        far = 1;
        if (value > 1)
        {
            far = int.Parse(value.ToString()[0].ToString());
        }
        else if (value == 0)
        {
            value = 0;
            return;
        }
        // Below 1 the leading character is '0', so the text is scanned for the first digit that is
        // neither '0' nor the decimal separator: 0.05 reads as 5 and becomes 0.1.
        if (value < 1)
        {
            temp = value.ToString();
            for (i = 0; i < temp.Length; i++)
            {
                if (temp[i] != '0' && temp[i] != decimalChar)
                {
                    far = int.Parse(temp[i].ToString());
                    break;
                }
            }
        }
        if (far == 1 || far == 5)
        {
            value = 2*value;
        }
        else
        {
            value = value*5/2;
        }
        if (!positive)
        {
            value = -value;
        }
    }
    /// <summary>
    /// Reverse of ScaleStepUp: a leading 1 or 2 halves the step (2→1, 1→0.5), anything else is
    /// multiplied by 0.4 (5→2). Zero stays 0 and the sign is preserved.
    /// </summary>
    private static void ScaleStepDown(ref double value)
    {
        int i;
        int far;
        string temp;
        bool positive;
        char decimalChar = Convert.ToChar(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
        positive = true;
        if (value < 0)
        {
            positive = false;
        }
        value = System.Math.Abs(value);
        far = 1;
        if (value > 1)
        {
            far = int.Parse(value.ToString()[0].ToString());
        }
        else if (value == 0)
        {
            value = 0;
            return;
        }
        if (value < 1)
        {
            temp = value.ToString();
            for (i = 0; i < temp.Length; i++)
            {
                if (temp[i] != '0' && temp[i] != decimalChar)
                {
                    far = int.Parse(temp[i].ToString());
                    break;
                }
            }
        }		
        if (far == 1 || far == 2)
        {
            value = value / 2;
        }
        else
        {
            value = value * 2 / 5;
        }
        if (!positive)
        {
            value = -value;
        }
    }		
    /// <summary>
    /// True only for the seven listed ChartType2 values.
    /// </summary>
    internal static bool IsNumericDataType(ChartType2 typ)
    {
        if (typ == ChartType2.DATE_FORMAT_TYPE_12 ||
            typ == ChartType2.DATE_FORMAT_TYPE_13 ||
            typ == ChartType2.ANCHOR_ASSIGNMENT ||
            typ == ChartType2.TIME_TYPE_61 ||
            typ == ChartType2.TIME_TYPE_62 ||
            typ == ChartType2.WEEK_DAY_TYPE_4 ||
            typ == ChartType2.WEEK_DAY_TYPE_6)
            return true;
        return false;
    }

    /// <summary>
    /// The range tests rely on the underlying ordering of the ChartType2 values, so each list of
    /// cases is checked only inside its band. Reordering the enum would change the result.
    /// </summary>
    private static bool IsSpecialDataType(ChartType2 typ)
    {
        if (typ==ChartType2.DATE_FORMAT_TYPE_1)
            return true;
        if (typ <= ChartType2.ANCHOR_BUDGETED_WORK)
        {
            if (typ == ChartType2.DATE_FORMAT_TYPE_1 || typ == ChartType2.DATE_FORMAT_TYPE_4 || typ == ChartType2.ANCHOR_BUDGETED_WORK)
                return true;
        }
        else if (typ <= ChartType2.DATE_FORMAT_TYPE_22)
        {
            if (typ == ChartType2.DATE_FORMAT_TYPE_10 || typ == ChartType2.ANCHOR_PROJECT_INFO || typ == ChartType2.DATE_FORMAT_TYPE_19 || typ == ChartType2.DATE_FORMAT_TYPE_22)
                return true;
        }
        else
        {
            switch (typ)
            {
                case ChartType2.DATE_FORMAT_TYPE_25:
                case ChartType2.DATE_FORMAT_TYPE_29:
                case ChartType2.DATE_FORMAT_TYPE_32:
                case ChartType2.DATE_FORMAT_TYPE_38:
                case ChartType2.DATE_FORMAT_TYPE_41:
                case ChartType2.DATE_FORMAT_TYPE_51:
                case ChartType2.DATE_FORMAT_TYPE_54:
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True only for WEEK_DAY_TYPE_4 and WEEK_DAY_TYPE_6; AdjustScaleRange uses it for its special
    /// step and minimum handling.
    /// </summary>
    private static bool IsPercentType(ChartType2 typ)
    {
        if (typ == ChartType2.WEEK_DAY_TYPE_4 || typ == ChartType2.WEEK_DAY_TYPE_6)
            return true;
        return false;
    }
    /// <summary>
    /// True only for DATE_FORMAT_TYPE_12 and _13; these send y-like handling through
    /// ComputeAxisBounds even on an x axis.
    /// </summary>
    private static bool IsDecimalType(ChartType2 dateType)
    {
        if (dateType == ChartType2.DATE_FORMAT_TYPE_13 ||
            dateType == ChartType2.DATE_FORMAT_TYPE_12)
            return true;
        return false;
    }
    /// <summary>
    /// True only for DATE_FORMAT_TYPE_57, _58 and _59, the same three whose label extent
    /// MeasureLabelExtent doubles.
    /// </summary>
    private static bool IsDateType(ChartType2 dateType)
    {
        if (dateType == ChartType2.DATE_FORMAT_TYPE_57 ||
            dateType == ChartType2.DATE_FORMAT_TYPE_58 ||
            dateType == ChartType2.DATE_FORMAT_TYPE_59)
            return true;
        return false;
    }
}
