/*
 * Builds the tick and range model for one chart axis. Create picks a subclass from the axis type
 * and its date-category or logarithmic flag. Data arrives through ApplySeriesTicks, AddTick or
 * CopyTicksTo into the shared points list. Category and series axes store points by index; value
 * axes keep only the lowest point in slot 0 and the highest in slot 1. The first GetTicks call
 * sorts those points into a tick array, passes it through the subclass's AdjustTicks and caches
 * it. Minimum, maximum, span, snapping, minor ticks, counts and the cross point all derive from
 * that cache, so points added later do not change them.
 */
using System;
using System.Collections.Generic;

/// <summary>Implements methods, shared by all axes, and abstract methods that differ in implementation.</summary>
abstract class AxisScale2
{
    /// <summary>
    /// Minus one means the count is not computed yet; the getters fill these once from the cached
    /// ticks.
    /// </summary>
    private int majorTickCount = -1;
    private int labelCount = -1;
    [ZenbeMex.XAttr.ExposedField]
    internal readonly ZenbeMex.Drawing.Charts.ChartAxis axis;
    private ZenbeMex.Drawing.Charts.AxisTimeUnit baseTimeUnit;
    private ZenbeMex.Drawing.Charts.AxisTimeUnit majorUnitScale;
    private double majorUnit;
    /// <summary>
    /// Major ticks and all ticks are built lazily on first request, and nothing shown here resets
    /// them.
    /// </summary>
    private DataPoint[] ticks;
    private DataPoint[] allTicks;
    /// <summary>
    /// On category and series axes this is keyed by point index; on value axes slot 0 holds the
    /// minimum point and slot 1 the maximum.
    /// </summary>
    private readonly NodeList2<DataPoint> points = new NodeList2<DataPoint>();
    /// <summary>
    /// Set after the first AddPoints pass, so only the first state's first point can supply an
    /// automatic title.
    /// </summary>
    private bool titleApplied;
    /// <summary>
    /// NaN marks the cross point as not yet computed; a computed NaN would be recomputed on each
    /// call.
    /// </summary>
    private double crossPoint = double.NaN;

    protected abstract DataPoint[] AdjustTicks(DataPoint[] ticks);

    protected AxisScale2(ZenbeMex.Drawing.Charts.ChartAxis chartAxis)
    {
        axis = chartAxis;
        // Time units and the major unit are copied from the axis once, so later setters change
        // only this scale's copy.
        this.SetBaseTimeUnit(axis.BaseTimeUnit);
        SetMajorUnitScale(axis.MajorUnitScale);
        SetMajorUnit(axis.MajorUnit);
    }

    internal static AxisScale2 Create(ZenbeMex.Drawing.Charts.ChartAxis chartAxis)
    {
        switch (chartAxis.Type)
        {
            case ZenbeMex.Drawing.Charts.ChartAxisType.Category:
                if (chartAxis.IsDateCategory())
                {
                    return new CategoryTimeScale(chartAxis);
                }

                return new CategoryScale(chartAxis);
            case ZenbeMex.Drawing.Charts.ChartAxisType.Value:
                if (chartAxis.IsLogarithmic())
                {
                    return new LogarithmicAxisScaling(chartAxis);
                }

                return new LinearValueScale(chartAxis);
            case ZenbeMex.Drawing.Charts.ChartAxisType.Series:
            // Series axes and any unknown type fall back to a plain category scale.
            default:
                return new CategoryScale(chartAxis);
        }
    }

    /// <summary>
    /// The main state is added first, then the source's optional first and second states, each read
    /// up to the same count.
    /// </summary>
    internal void ApplySeriesTicks(ParagraphFormatState state, SeriesSource source, int count)
    {
        this.AddPoints(state, count);

        if (source == null)
        {
            return;
        }

        if (source.HasFirstState())
        {
            this.AddPoints(source.GetFirstState(), count);
        }

        if (source.HasSecondState())
        {
            this.AddPoints(source.GetSecondState(), count);
        }
    }

    /// <summary>
    /// Method is calculating minimum and maximum for crossing Value Axis Y.
    /// </summary>
    internal void ExtendEndpoints()
    {
        // Runs only for bubble series on a value axis whose min and max slots are both filled; it
        // widens the range at both ends by one bubble offset.
        if (axis.GetSeries() is not BubbleChartSeries { } bubbleSeries)
        {
            return;
        }

        if (this.GetAxisType() != ZenbeMex.Drawing.Charts.ChartAxisType.Value)
        {
            return;
        }

        if (points.GetCount() < 2)
        {
            return;
        }

        GridTick min = points[0] as GridTick;
        GridTick max = points[1] as GridTick;
        if (DataPoint.IsEmpty(min) || DataPoint.IsEmpty(max))
        {
            return;
        }

        float offset;
        // The range is measured from the maximum down to zero or the minimum, whichever is lower:
        // min 5 and max 85 give 85, while min -10 gives 95.
        float range = (float)(max.GetValue() - Math.Min(min.GetValue(), 0.0));
        offset = CalculateBubbleOffset(bubbleSeries, bubbleSeries.GetMaxBubbleSize(), range);
        // AddTick replaces slot 0 only with a strictly lower value and slot 1 only with a strictly
        // higher one, so an offset of zero leaves both unchanged.
        this.AddTick(new GridTick(0, min.GetValue() - offset, min.GetLabel()));
        this.AddTick(new GridTick(1, max.GetValue() + offset, max.GetLabel()));
    }

    private static float CalculateBubbleOffset(BubbleChartSeries series, float bubbleSize, float range)
    {
        // The step is one eighth of the range. Size representation 0 gives step times the square
        // root of ratio; any other value scales step linearly. Both results are then multiplied by
        // the bubble scale percent. Range 80, ratio 1 and scale 100 give 10.
        float step = range / 8f;
        float ratio = bubbleSize / series.GetMaxBubbleSize();
        return (float)((int)series.GetSizeRepresentation() == 0 ? Math.Sqrt(ratio * step * step) : ratio * step) * (series.GetBubbleScale() / 100f);
    }

    /// <summary>Adds/replaces min/max to/from <see cref="points"/> by calculation for the other adaptors.</summary>
    internal void CopyTicksTo(AxisScale2 target)
    {
        // Each point goes through the target's own AddTick, so the target's axis-type rules decide
        // whether it is stored by index or as min or max.
        foreach (DataPoint point in points.GetValues())
        {
            target.AddTick(point);
        }
    }

    /// <summary>
    /// Binary search for the last tick at or below the value, then picks the nearer of it and the
    /// next tick; ties go to the higher one. With ticks 0, 10, 20, value 14 gives 10 and value 15
    /// gives 20. Values outside the tick range come back unchanged, after AdjustValue.
    /// </summary>
    public double SnapToTick(double value)
    {
        value = AdjustValue(value);

        if (value < GetMinValue() || value > GetMaxValue())
        {
            return value;
        }

        int low = -1;
        int high = ticks.Length;
        while (high - low > 1)
        {
            int mid = (int)Math.Round((low + high) / 2.0);
            if (MathUtil.IsLessOrEqual(ticks[mid].GetValue(), value))
            {
                low = mid;
            }
            else
            {
                high = mid;
            }
        }

        // A value equal to the last tick leaves high at the array length, so it is clamped back to
        // the last index.
        if (high >= ticks.Length)
        {
            high = ticks.Length - 1;
        }

        if (low < 0)
        {
            low = 0;
        }

        double highDistance = Math.Abs(ticks[high].GetValue() - value);
        double lowDistance = Math.Abs(ticks[low].GetValue() - value);
        return !(highDistance > lowDistance) ? this.GetTicks()[high].GetValue() : ticks[low].GetValue();
    }

    /// <summary>
    /// Subclass hook that maps a raw value onto the axis's scale before it is compared with tick
    /// values.
    /// </summary>
    protected virtual double AdjustValue(double value)
    {
        return value;
    }

    /// <summary>
    /// Extracts, fixes and adds length for ranges.
    /// </summary>
    private void AddPoints(ParagraphFormatState state, int count)
    {
        // Reads points 0 to count-1 from the state; only point 0 is offered to the title logic.
        for (int index = 0; index < count; index++)
        {
            DataPoint point = state.GetPoint(index);

            if (index == 0)
            {
                this.UpdateAxisTitle(state, point);
            }

            this.AddTick(point);
        }

        this.titleApplied = true;
    }

    private void UpdateAxisTitle(ParagraphFormatState state, DataPoint point)
    {
        // A title that exists and is not automatic always wins, and a title is never taken again
        // after the first pass.
        if (axis.GetTitle() is { } title && !title.IsAuto() || this.titleApplied)
        {
            return;
        }

        GridTick tick = point as GridTick;
        string text;

        // Title source order: the shared default value-axis string, then the first point's label,
        // then the state header text. If none gives non-blank text, the title stays untouched.
        if (axis.GetSeries().UsesDefaultValueTitle() && axis.Type == ZenbeMex.Drawing.Charts.ChartAxisType.Value)
        {
            text = StringTable.GetString(1247267181);
        }
        else if (tick != null && tick.GetLabel() != null)
        {
            text = tick.GetLabel();
        }
        else if (state.GetHeader() != null && state.GetHeader().GetText() != null)
        {
            text = state.GetHeader().GetText();
        }
        else
        {
            text = string.Empty;
        }

        if (NameNormalizer.IsNullOrBlank(text))
        {
            return;
        }

        axis.SetTitleText(text);
    }

    /// <summary>
    /// Null points are ignored. On category and series axes a point with a duplicate index replaces
    /// the earlier one. Other axis types store nothing.
    /// </summary>
    internal void AddTick(DataPoint point)
    {
        if (point == null)
        {
            return;
        }

        ZenbeMex.Drawing.Charts.ChartAxisType axisType = this.GetAxisType();

        // ReSharper disable once SwitchStatementMissingSomeCases
        switch (axisType)
        {
            case ZenbeMex.Drawing.Charts.ChartAxisType.Series:
            case ZenbeMex.Drawing.Charts.ChartAxisType.Category:
                this.points[point.GetIndex()] = point;
                return;
            case ZenbeMex.Drawing.Charts.ChartAxisType.Value:
                break;
            default:
                return;
        }

        // Value points are skipped when the label helper returns true or the point is blank.
        if (ChartRenderHelper.ShouldShowAxisLabel(axis, point.GetValue()) || point.IsBlank())
        {
            return;
        }

        // The first accepted point fills both slots, since both are still null.
        DataPoint min = this.points[0];
        if (min == null || point.GetValue() < min.GetValue())
        {
            this.points[0] = point;
        }

        DataPoint max = this.points[1];
        if (max == null || point.GetValue() > max.GetValue())
        {
            this.points[1] = point;
        }
    }

    /// <summary>
    /// Uses every stored point when the axis is between categories and has any, or when there are
    /// more than two; otherwise it uses exactly two slots. Empty slots get boundary ticks one above
    /// the previous value. No points give 0 and 1; one point of value 5.7 gets a filler of 6,
    /// because of the int cast.
    /// </summary>
    private DataPoint[] BuildTicks()
    {
        int index;
        int count = this.IsBetweenCategories() && this.points.GetCount() != 0 || this.points.GetCount() > 2 ? points.GetCount() : 2;

        DataPoint[] items = new DataPoint[count];

        int filled = 0;

        foreach (DataPoint point in this.points.GetValues())
        {
            items[filled++] = point;
        }

        for (index = filled; index < count; index++)
        {
            // Index 0 is reached here only when no point was stored at all.
            int value = index == 0 ? 0 : (int)items[index - 1].GetValue() + 1;
            items[index] = new BoundaryTick(index, value);
        }

        // Sorting uses DataPoint's own ordering, and the subclass adjusts the ticks only after
        // they are sorted.
        Array.Sort(items);

        return AdjustTicks(items);
    }

    /// <summary>
    /// Adds a new item to the <c>array</c> (rendering element), connected with LABELS.
    /// </summary>
    /// <param name="ticks">Result of <see cref="BuildTicks"/> method.</param>
    /// <returns>A new list of values, closest to the labels.</returns>
    protected DataPoint[] AppendTick(DataPoint[] ticks)
    {
        // Between categories, one extra end tick is added past the last category. When reversed,
        // the existing ticks shift right one slot and the new tick goes to slot 0.
        if (!this.IsBetweenCategories())
        {
            return ticks;
        }

        DataPoint[] items = new DataPoint[ticks.Length + 1];
        ticks.CopyTo(items, IsReversed() ? 1 : 0);

        int endIndex = this.GetEndIndex(items);
        items[endIndex] = this.CreateEndTick(ticks);

        return items;
    }

    /// <summary>
    /// Extra value equals to: end item position plus width of the item.
    /// </summary>
    protected virtual BoundaryTick CreateEndTick(DataPoint[] ticks)
    {
        // The new tick's index is the free slot: 0 when reversed, otherwise one past the old last
        // index.
        int index = IsReversed() ? 0 : (ticks.Length);
        DataPoint endTick = this.GetEndTick(ticks);
        return new BoundaryTick(index, this.ComputeStep(endTick, ticks), true);
    }

    protected float ComputeStep(DataPoint endTick, DataPoint[] ticks)
    {
        // The step is 1 for an automatic major unit or date categories, otherwise the major unit.
        // Date ticks with an automatic base unit use the mean spacing instead: positions 0, 31, 59
        // give 59/2 = 29.5. Reversal negates the step, so the end tick lands before the first
        // tick.
        float step = axis.MajorUnitIsAuto || axis.IsDateCategory() ? 1.0f : (float)axis.MajorUnit;

        if (ticks[0].IsDateValue() && axis.BaseTimeUnit == ZenbeMex.Drawing.Charts.AxisTimeUnit.Automatic && ticks.Length > 1)
        {
            int last = (int)ticks.Length - 1;
            step = (ticks[last].GetPosition() - ticks[0].GetPosition()) / last;
        }

        if (this.IsReversed())
        {
            step = -step;
        }

        return endTick.GetPosition() + step;
    }

    protected int GetEndIndex(DataPoint[] ticks)
    {
        return this.IsReversed() ? 0 : ticks.Length - 1;
    }

    protected DataPoint GetEndTick(DataPoint[] ticks)
    {
        return ticks[this.GetEndIndex(ticks)];
    }

    /// <summary>
    /// Fills up the whole value range with the minor ticks.
    /// </summary>
    protected virtual DataPoint[] BuildMinorTicks()
    {
        // Minor spacing starts from the gap between the first two major ticks. An automatic unit
        // or a date axis gives half that gap on category axes and a fifth otherwise, with a floor
        // of one hundredth of the gap. With ticks 0 to 50 every 10, the step is 2, giving 25
        // intervals before the fit limit.
        double step = axis.MinorUnit;
        int tickMarkSpacing = axis.IsTickSpacingAuto() ? 1 : axis.TickMarkSpacing;
        double width = Math.Abs(this.GetTicks()[1].GetValue() - this.GetTicks()[0].GetValue());

        if (axis.MinorUnitIsAuto || axis.IsDateCategory())
        {
            step = axis.IsCategoryType() ? width / 2 : width / 5;
        }

        if (step < width / 100.0)
        {
            step = width / 100.0;
        }

        int num = (int)Math.Round(this.GetSpan() / step);

        int newNum = this.ComputeMinorCount(num, tickMarkSpacing);
        // When the fit limit lowers the count, the step is stretched so the reduced count still
        // spans the whole range.
        step = num != newNum ? this.GetSpan() / newNum : step;

        DataPoint[] items = new DataPoint[newNum + 1];

        for (int counter = 0; counter <= newNum; counter++)
        {
            double position = this.GetMinValue() + (step * counter);
            // Rounding can push a position past the maximum; such slots become a boundary tick
            // pinned at the maximum.
            items[counter] = !(position > this.GetMaxValue())
                ? new GridTick(counter, position, axis.GetTickFormat(), axis.GetTickLabelStyle())
                : new BoundaryTick(counter, this.GetMaxValue(), false);
        }

        return items;
    }

    /// <summary>Calculates and returns maximum of ticks we can fit to the axis.</summary>
    /// <param name="count">Number of possible ticks.</param>
    /// <param name="spacing">Step of showing ticks (1; 2; 3..).</param>
    protected int ComputeMinorCount(int count, int spacing)
    {
        // Measures the axis length along its direction and allows at least 635 units per visible
        // tick. Length 6350 with 25 ticks and spacing 1 gives 254 per tick, so the count drops to
        // 10. The result is never below 1.
        float width = !axis.IsVertical() ? axis.GetBounds().Width : axis.GetBounds().Height;
        double minWidth = 635.0;
        int visibleCount = count / spacing;
        int result;

        // A zero or negative length gives a fixed count of 2.
        if (MathUtil.IsLessOrEqual(width, 0f))
        {
            result = 2;
        }
        else if ((width / visibleCount) < minWidth)
        {
            result = (int)(width / minWidth);
        }
        else
        {
            result = count;
        }

        return Math.Max(1, result);
    }

    private double GetCrossValue()
    {
        // Reads the crossing mode from the cross axis and resolves it against the cross scale's
        // range; unknown modes act like Automatic.
        switch (axis.GetCrossAxis().Crosses)
        {
            case ZenbeMex.Drawing.Charts.AxisCrosses.Minimum:
                return axis.GetCrossScale().GetMinValue();
            case ZenbeMex.Drawing.Charts.AxisCrosses.Maximum:
                return axis.GetCrossScale().GetMaxValue();
            case ZenbeMex.Drawing.Charts.AxisCrosses.Custom:
                return GetCustomCrossValue();
            case ZenbeMex.Drawing.Charts.AxisCrosses.Automatic:
            default:
                return GetAutoCrossValue();
        }
    }

    private double GetCustomCrossValue()
    {
        double min = axis.GetCrossScale().GetMinValue();
        double max = axis.GetCrossScale().GetMaxValue();
        double crossesAt = axis.GetCrossAxis().CrossesAt;
        // On series and non-date category axes, CrossesAt is a 1-based category number counted
        // from min, with values below 1 treated as 1: CrossesAt 3 and min 1 give 3. Otherwise it
        // is clamped into min..max, so 150 on a 0 to 100 range gives 100.
        if (this.GetAxisType() == ZenbeMex.Drawing.Charts.ChartAxisType.Series || (axis.IsCategoryType() && !axis.IsDateCategory()))
        {
            return Math.Max(crossesAt, 1) + min - 1;
        }

        return Math.Min(Math.Max(crossesAt, min), max);
    }

    /// <summary>
    /// Subclass hook; by default the crossing sits at the minimum.
    /// </summary>
    protected virtual double GetAutoCrossValue()
    {
        return GetMinValue();
    }

    internal DataPoint[] GetTicks()
    {
        if (ticks == null)
        {
            ticks = BuildTicks();
        }

        return ticks;
    }

    /// <summary>
    /// Major ticks are built first, because minor tick spacing and range read them.
    /// </summary>
    internal DataPoint[] GetAllTicks()
    {
        if (ticks == null)
        {
            ticks = BuildTicks();
        }

        if (allTicks == null)
        {
            allTicks = BuildMinorTicks();
        }

        return allTicks;
    }

    internal virtual double GetSpan()
    {
        return Math.Abs(this.GetMaxValue() - this.GetMinValue());
    }

    /// <summary>
    /// Minimum and maximum are the first and last entries of the sorted, adjusted tick array.
    /// </summary>
    internal double GetMaxValue()
    {
        return GetTicks()[GetTicks().Length - 1].GetValue();
    }

    internal double GetMinValue()
    {
        return GetTicks()[0].GetValue();
    }

    internal bool HasPoints()
    {
        return points.GetCount() > 0;
    }

    internal int GetMajorTickCount()
    {
        if (majorTickCount < 0)
        {
            majorTickCount = 0;
            foreach (DataPoint item in GetTicks())
            {
                if (item.IsMajor())
                {
                    majorTickCount++;
                }
            }
        }

        return majorTickCount;
    }

    /// <summary>
    /// Counts ticks whose kind is not the zero value, and never reports fewer than 2.
    /// </summary>
    internal int GetLabelCount()
    {
        if (labelCount < 0)
        {
            labelCount = 0;
            foreach (DataPoint item in this.GetTicks())
            {
                if (item.GetKind() != (AxisKind2)0)
                {
                    labelCount++;
                }
            }

            labelCount = Math.Max(2, labelCount);
        }

        return labelCount;
    }

    /// <summary>
    /// Cached crossing position of the axis.
    /// </summary>
    internal double GetCrossPoint()
    {
        if (double.IsNaN(crossPoint))
        {
            crossPoint = GetCrossValue();
        }

        return crossPoint;
    }

    /// <summary>
    /// Returns the target axis position for tick labels.
    /// </summary>
    internal double GetTickLabelValue()
    {
        // Position comes from the cross axis's label setting: High uses the maximum, Low the
        // minimum, and anything else the cached cross point.
        switch (axis.GetCrossAxis().TickLabels.Position)
        {
            case ZenbeMex.Drawing.Charts.AxisTickLabelPosition.High:
                return this.GetMaxValue();
            case ZenbeMex.Drawing.Charts.AxisTickLabelPosition.Low:
                return this.GetMinValue();
            case ZenbeMex.Drawing.Charts.AxisTickLabelPosition.NextToAxis:
            default:
                return this.GetCrossPoint();
        }
    }

    /// <summary>
    /// Defines how to render tick marks.
    /// </summary>
    /// <remarks>
    /// If it is true - the bars should be placed between the ticks, otherwise - withing the ticks.
    /// </remarks>
    internal bool IsBetweenCategories()
    {
        // Returns true at once for a visible category axis whose first point has kind 3. In every
        // other case it follows the cross axis's between-categories flag, and failing that whether
        // the series is bar-kind.
        if (axis.IsHidden() || !axis.IsCategoryType() || points.GetCount() <= 0 || points[0] == null || points[0].GetKind() != (AxisKind2)3)
        {
            if (!axis.GetCrossAxis().AxisBetweenCategories)
            {
                return axis.GetSeries().IsBarKind();
            }
        }

        return true;
    }

    internal bool IsReversed()
    {
        // Reverse order is ignored for bar-kind series.
        return axis.ReverseOrder && !axis.GetSeries().IsBarKind();
    }

    /// <summary>
    /// Returns the live list itself, so callers that change it change this scale's points.
    /// </summary>
    internal NodeList2<DataPoint> GetPoints()
    {
        return points;
    }

    internal ZenbeMex.Drawing.Charts.AxisTimeUnit GetBaseTimeUnit()
    {
        return baseTimeUnit;
    }

    internal void SetBaseTimeUnit(ZenbeMex.Drawing.Charts.AxisTimeUnit value)
    {
        baseTimeUnit = value;
    }

    internal ZenbeMex.Drawing.Charts.AxisTimeUnit GetMajorUnitScale()
    {
        return majorUnitScale;
    }

    internal void SetMajorUnitScale(ZenbeMex.Drawing.Charts.AxisTimeUnit value)
    {
        majorUnitScale = value;
    }

    internal double GetMajorUnit()
    {
        return majorUnit;
    }

    internal void SetMajorUnit(double value)
    {
        majorUnit = value;
    }

    internal ZenbeMex.Drawing.Charts.ChartAxisType GetAxisType()
    {
        return axis.Type;
    }
}
