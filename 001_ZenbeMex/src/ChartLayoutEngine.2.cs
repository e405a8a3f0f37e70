/*
 * Lays out a chart's axes and plot area. For each series group that has axes, it swaps hidden axes
 * for the visible axis of the same direction, feeds the shown series' category and value data into
 * those axes' scaling definitions, and takes one plot rectangle from the first such group. After
 * that pass it gives data-less value axes default ranges, points groups from hidden axes to
 * visible ones, pads zero bounds next to smoothed peaks, and gives every axis one shrunken plot
 * area. All state lives in the axes and groups reached through the ChartContext4, and Layout must
 * run its steps in order because later steps read bounds and bindings set by earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex.Drawing.Charts;

internal sealed class ChartLayoutEngine
{
    /// <summary>
    /// Set to true by ConvertToDateAxis when an axis is given date scaling; nothing in this class
    /// sets it back to false.
    /// </summary>
    internal bool AxisReplaced;

    /// <summary>
    /// Outer rectangle from the constructor; under inner layout its height replaces the plot height
    /// in AdjustPlotArea.
    /// </summary>
    private RectangleF m_area;
    /// <summary>
    /// Supplies chart size, layout margin, font size and the chart space from which every group and
    /// axis is read.
    /// </summary>
    private readonly ChartContext4 m_chartLayoutInfo;

    internal ChartLayoutEngine(RectangleF area, ChartContext4 chartLayoutInfo)
    {
        m_area = area;
        m_chartLayoutInfo = chartLayoutInfo;
    }

    internal void Layout()
    {
        // Axes get the layout context before any of their definitions are read or filled.
        InitAxes();

        ChartAxis hAxis, vAxis;
        IChartAxisPair axisPair;
        bool hasHorizontalDateAxis = false;
        RectangleF plotArea = RectangleF.Empty;

        // Binding must come first, because ApplyTimeScales, GetActualAxis and the data steps all
        // read axis.GetGroup().
        BindGroupsToAxes();
        // Date axes with no category data get time scaling here, before any series data is added
        // to them.
        ApplyTimeScales();

        foreach (ChartContext chartSeriesGroup in GetSeriesGroups())
        {
            if (!chartSeriesGroup.HasAxes())
                continue;

            axisPair = (IChartAxisPair)chartSeriesGroup;

            // A hidden axis is swapped for the visible axis drawn in its place, so data from
            // several groups collects on one axis.
            hAxis = GetActualAxis(axisPair.GetCategoryAxis());
            vAxis = GetActualAxis(axisPair.GetValueAxis());

            // Runs before scaling so that the data added below goes into the replacement date
            // definition when a swap happens.
            ConvertToDateAxis(hAxis);

            // When the category axis was swapped and there is more than one group, the hidden
            // axis's series take the visible axis's categories so both groups line up on one set
            // of categories.
            if (!chartSeriesGroup.IsScatter() && axisPair.GetCategoryAxis() != hAxis && !chartSeriesGroup.Is3D() &&
                GetSeriesGroups().Count > 1)
                CopyCategoryValues(hAxis, axisPair.GetCategoryAxis());

            if (!hasHorizontalDateAxis && !hAxis.IsVertical() && hAxis.IsDateAxis())
                hasHorizontalDateAxis = true;

            // For several groups this is the largest count among groups whose base axis has the
            // same orientation.
            int pointCount = GetMaxPointCount(chartSeriesGroup);

            ScaleGroupSeries(chartSeriesGroup, hAxis, vAxis, pointCount);

            // Only the first group with axes computes the plot rectangle; every later group reuses
            // it.
            if (plotArea.IsEmpty)
                plotArea = CalcPlotArea(chartSeriesGroup, vAxis, hAxis);

            vAxis.SetPlotArea(plotArea);

            // Bounds built up so far on both axes are dropped for groups that ignore bounds.
            if (chartSeriesGroup.IgnoresBounds())
            {
                hAxis.GetDefinition().Reset();
                vAxis.GetDefinition().Reset();
            }

            vAxis.SetDateAxis(chartSeriesGroup.HasDateValues());
            vAxis.SetPercentStacked(chartSeriesGroup.IsPercentStacked() && !chartSeriesGroup.HasDateValues());
            // Flags are ORed so that a 3D or reversed setting from an earlier group sharing this
            // axis stays set.
            vAxis.Set3D(vAxis.Is3D() | chartSeriesGroup.Is3D());
            vAxis.SetReversed(vAxis.IsReversed() | chartSeriesGroup.IsReversed());
        }

        // Runs after every group has added its data, so only axes still without usable bounds get
        // defaults.
        ApplyDefaultRanges();

        // The vertical pass repoints groups from hidden vertical axes; the horizontal pass runs
        // only after plot areas are assigned.
        CalcOtherAxesPlotAreas(true);

        AdjustSmoothedRanges();

        AssignPlotAreas(hasHorizontalDateAxis, plotArea);

        CalcOtherAxesPlotAreas(false);
    }

    /// <summary>
    /// Gives the visible value axes a default range when there is no data to scale them by.
    /// </summary>
    private void ApplyDefaultRanges()
    {
        // Hidden axes and non-value axes keep whatever bounds they have.
        foreach (ChartAxis axis in GetAxes())
        {
            if (axis.Hidden || axis.Type != ChartAxisType.Value)
                continue;

            // Defaults apply when there are no bounds, when both bounds are the placeholder pair
            // checked by HasDegenerateBounds, or when a percent-stacked axis has only empty
            // points.
            if (axis.GetDefinition().GetBounds().GetCount() == 0 || HasDegenerateBounds(axis.GetDefinition()) ||
                AllValuesEmpty(axis))
            {
                double max;
                double min = 0d;
                // Plain default range is 0 to 1.1; the area and bubble cases below change it.
                max = 1.1;

                // A non-stacked, non-3D area group with any sparse, non-empty series gets a max of
                // 0.9 instead.
                if (axis.GetGroup().GetKind() == OpaqueKind.Area && !axis.GetGroup().IsPercentStacked() &&
                    !axis.GetGroup().Is3D())
                {
                    foreach (ChartSeries series in axis.GetChartSeries())
                    {
                        if (series.GetYValues() != null && !series.GetYValues().IsEmpty() &&
                            series.GetYValues().GetPoints().IsSparse())
                        {
                            max = 0.9;
                            break;
                        }
                    }
                }

                // Bubble groups get -0.1 to 1.25; a group has one kind, so this and the area case
                // never both apply.
                if (axis.GetGroup().GetKind() == OpaqueKind.Bubble)
                {
                    min = -0.1;
                    max = 1.25;
                }

                // Index 0 is the minimum bound and index 1 the maximum, the same layout
                // HasDegenerateBounds and AdjustZeroBound read.
                axis.GetDefinition().SetBound(new AxisBoundItem(0, min));
                axis.GetDefinition().SetBound(new AxisBoundItem(1, max));
            }
        }
    }

    /// <summary>
    /// True only for exactly two bounds, both of kind None with raw value 1, which counts as having
    /// no real range.
    /// </summary>
    private static bool HasDegenerateBounds(AxisDefinition definition)
    {
        return definition.GetBounds().GetCount() == 2 &&
               definition.GetBounds()[0].GetKind() == EntryKind2.None &&
               definition.GetBounds()[0].RawValue() == 1d &&
               definition.GetBounds()[1].GetKind() == EntryKind2.None &&
               definition.GetBounds()[1].RawValue() == 1d;
    }

    /// <summary>
    /// Returns false for any axis that is not a percent-stacked value axis, so only those can get
    /// defaults this way.
    /// </summary>
    private static bool AllValuesEmpty(ChartAxis axis)
    {
        if (!axis.GetGroup().IsPercentStacked() || axis.Type != ChartAxisType.Value)
            return false;

        foreach (ChartSeries series in axis.GetChartSeries())
        {
            // Empty series are skipped; with no series, or only empty ones, the result is true.
            if (series.GetYValues().IsEmpty())
                continue;

            for (int i = 0; i < series.GetYValues().GetPoints().GetCount(); i++)
            {
                // One non-empty point anywhere is enough for the axis to keep its bounds.
                if (!DataPoint.IsNullOrEmpty(series.GetYValues().GetCache().GetValue(i)))
                    return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Starts from the layout rectangle, adjusts its height, fits it to the chart for inner
    /// standard layouts, then lets the chart group turn it into the group's bounds with the value
    /// axis orientation.
    /// </summary>
    private RectangleF CalcPlotArea(ChartContext chartSeriesGroup, ChartAxis valueAxis, ChartAxis categoryAxis)
    {
        RectangleF layoutRect =
            AxisLayoutHelper.GetPlotRect(m_area, GetChartGroup().GetShapeFormat(), m_chartLayoutInfo);
        RectangleF plotArea = AdjustPlotArea(chartSeriesGroup, layoutRect);

        if (NeedsFitToChart(chartSeriesGroup))
            plotArea = FitToChart(plotArea, layoutRect, valueAxis, categoryAxis);

        return GetChartGroup().ComputeGroupBounds(chartSeriesGroup, plotArea, m_chartLayoutInfo,
            valueAxis.IsVertical());
    }

    private RectangleF AdjustPlotArea(ChartContext chartSeriesGroup, RectangleF area)
    {
        // Inner layout in 2D keeps X, Y and width but takes the full height of the outer area.
        if (IsInnerLayout() && !chartSeriesGroup.Is3D())
            return new RectangleF(area.X, area.Y, area.Width, m_area.Height);

        if (!GetChartGroup().LastGroupHasFlag())
            return area;

        // Inflate with a negative height takes depth off both top and bottom, so the height
        // shrinks by twice the depth.
        float depth = LayoutMath.GetDepth(area.Width, area.Height);
        return RectangleF.Inflate(area, 0f, -depth);
    }

    private bool NeedsFitToChart(ChartContext chartSeriesGroup)
    {
        // Fitting applies only to inner layouts of series nodes with standard grouping.
        return IsInnerLayout() && chartSeriesGroup.IsSeriesNode() &&
               ((ChartSeriesNode)chartSeriesGroup).GetGrouping() == ChoiceSetFour.Standard;
    }

    /// <summary>
    /// Keeps the plot area inside the chart when the layout rectangle reaches beyond it.
    /// </summary>
    private RectangleF FitToChart(RectangleF area, RectangleF layoutRect, ChartAxis firstAxis, ChartAxis secondAxis)
    {
        // The non-vertical one of the two axes is used for the label and title space below.
        ChartAxis horizontalAxis = firstAxis.IsVertical() ? secondAxis : firstAxis;
        // The vertical partner receives the unfitted area before any space is measured.
        horizontalAxis.GetOtherAxis().SetPlotArea(area);

        float titleSpace = horizontalAxis.GetLabelOffset() + horizontalAxis.GetTitleFrame().GetHeight();
        // Title space counts only when the horizontal axis has a title and it is shown.
        float bottomSpace = horizontalAxis.HasTitle() && horizontalAxis.IsTitleShown() ? titleSpace : 0f;
        // Free space is chart size minus the layout edge, minus bottom title space for height,
        // minus a fixed reserve of 25000. Example: width 500000 and right edge 480000 give -5000,
        // so the area is refitted.
        float freeHeight = m_chartLayoutInfo.GetSize().Height - layoutRect.Bottom - bottomSpace - 25000f;
        float freeWidth = m_chartLayoutInfo.GetSize().Width - layoutRect.Right - 25000f;

        // If both directions still have room, the area is returned unchanged.
        if (freeHeight >= 0f && freeWidth >= 0f)
            return area;

        // The fallback is the whole chart inset by the margin on all sides, with the area's own
        // height kept.
        RectangleF chartBounds = new RectangleF(new PointF(0f, 0f), m_chartLayoutInfo.GetSize());
        chartBounds.Inflate(-m_chartLayoutInfo.GetLayoutOptions().Margin,
            -m_chartLayoutInfo.GetLayoutOptions().Margin);
        return new RectangleF(chartBounds.X, chartBounds.Y, chartBounds.Width, area.Height);
    }

    private void BindGroupsToAxes()
    {
        // When groups share an axis, the group that comes last in the list is the one left bound
        // to it.
        foreach (ChartContext chartSeriesGroup in GetSeriesGroups())
        {
            if (!chartSeriesGroup.HasAxes())
                continue;

            IChartAxisPair axisPair = (IChartAxisPair)chartSeriesGroup;
            axisPair.GetCategoryAxis().SetGroup(chartSeriesGroup);
            axisPair.GetValueAxis().SetGroup(chartSeriesGroup);
            axisPair.GetCategoryAxis().SetContext(m_chartLayoutInfo);
            axisPair.GetValueAxis().SetContext(m_chartLayoutInfo);
        }
    }

    private void ScaleGroupSeries(ChartContext chartSeriesGroup, ChartAxis hAxis, ChartAxis vAxis, int pointCount)
    {
        foreach (ChartSeries series in chartSeriesGroup.GetSeries())
        {
            // Hidden series add nothing to either axis.
            if (series.IsShown())
                ScaleSeries(series, hAxis, vAxis, pointCount);
        }
    }

    private void InitAxes()
    {
        foreach (ChartAxis axis in GetAxes())
            axis.SetContext(m_chartLayoutInfo);
    }

    private static int GetMaxPointCount(ChartContext chartSeriesGroup)
    {
        int result = 0;

        // With more than one group under the owner, the count is shared across groups so that axes
        // of the same orientation get the same number of points.
        if (chartSeriesGroup.GetOwner() != null && chartSeriesGroup.GetOwner().GetGroupList() != null &&
            chartSeriesGroup.GetOwner().GetGroupList().Count > 1)
        {
            foreach (ChartContext otherGroup in chartSeriesGroup.GetOwner().GetGroupList())
            {
                if (!otherGroup.HasAxes())
                    continue;

                // The group itself always counts; other groups count only if their base axis has
                // the same orientation. Example: 5-point line and 8-point column groups with
                // horizontal base axes both get 8.
                if (chartSeriesGroup == otherGroup ||
                    chartSeriesGroup.GetBaseAxis().IsVertical() == otherGroup.GetBaseAxis().IsVertical())
                {
                    int count = GetGroupPointCount(otherGroup);
                    result = Math.Max(result, count);
                }
            }
        }
        else
        {
            // With no owner list or a single group, only this group's own count is used.
            result = GetGroupPointCount(chartSeriesGroup);
        }

        return result;
    }

    private static int GetGroupPointCount(ChartContext chartSeriesGroup)
    {
        int result = 0;

        foreach (ChartSeries series in chartSeriesGroup.GetSeries())
        {
            if (!series.IsShown())
                continue;

            int count = series.GetPointCount();
            // When literal X and Y values are both sparse, the count is one past the smaller last
            // index. Example: X last index 9 and Y last index 6 give 7.
            if (series.GetXValues().IsLiteral() && !series.GetXValues().IsEmpty() &&
                series.GetXValues().GetPoints().IsSparse() && !series.GetYValues().IsEmpty() &&
                series.GetYValues().GetPoints().IsSparse())
            {
                count = Math.Min(series.GetXValues().GetPoints().GetLastIndex(),
                    series.GetYValues().GetPoints().GetLastIndex()) + 1;
            }

            result = Math.Max(result, count);
        }

        return result;
    }

    private void ScaleSeries(ChartSeries series, ChartAxis hAxis, ChartAxis vAxis, int pointCount)
    {
        // Category and X values are formatted before any of them is added to the horizontal axis.
        ApplyCategoryFormat(series.GetCategoryValues(), hAxis);
        ApplyCategoryFormat(series.GetXValues(), hAxis);

        // Category data is considered only when the series has X values or the axis has no bounds
        // yet.
        if (!series.GetXValues().IsEmpty() || !hAxis.GetDefinition().HasBounds())
        {
            ApplyTimeScale(hAxis, series);

            // Categories are added when the axis has no bounds, for the first series, or when
            // numeric categories meet a first bound that is also a number.
            if (!hAxis.GetDefinition().HasBounds() || series.GetIndex() == 0 ||
                series.HasNumericCategories() && series.GetXValues().GetKind() == EntryKind2.Number &&
                hAxis.GetDefinition().GetBounds().GetCount() > 0 &&
                hAxis.GetDefinition().GetBounds()[0].GetKind() == EntryKind2.Number)
            {
                hAxis.GetDefinition().AddData(series.GetCategoryValues(), series.GetXLabelOptions(), pointCount);
            }
        }

        // Display units are applied after the value data has been added to the value axis.
        ScaleValueAxis(series, vAxis, pointCount);
        ApplyDisplayUnit(vAxis, series);
        AddValueSets(hAxis, vAxis, series);
    }

    private void ScaleValueAxis(ChartSeries series, ChartAxis axis, int pointCount)
    {
        // Waterfall and funnel ranges are the two-entry tables from CreateRange, so their count
        // stays 2.
        int count = 2;
        PointSeriesData values;

        if (series.SeriesType == ChartSeriesType.Waterfall)
        {
            // Skipped waterfall series add nothing to the value axis.
            if (series.IsSkipped())
                return;

            values = GetWaterfallRange(series);
        }
        else if (series.SeriesType == ChartSeriesType.Funnel)
        {
            values = GetFunnelRange(series, axis);
        }
        else
        {
            // A single visible group without smoothing uses the shared point count; otherwise each
            // series uses its own count.
            count = GetChartGroup().GetVisibleGroups().Count == 1 && !series.Smooth
                ? pointCount
                : series.GetPointCount();
            values = series.GetYValues();
        }

        axis.GetDefinition().AddData(values, series.GetYLabelOptions(), count);
    }

    private static PointSeriesData GetFunnelRange(ChartSeries series, ChartAxis axis)
    {
        // Max starts at 0, so all-negative values give a 0 to 0 range.
        double max = 0d;
        foreach (DataPoint point in series.GetYValues().GetPoints())
            max = Math.Max(point.RawValue(), max);

        // Besides returning the range, this fixes the axis scaling to 0 through that maximum.
        axis.Scaling.Minimum = new AxisBound(0d);
        axis.Scaling.Maximum = new AxisBound(max);

        return CreateRange(0d, max);
    }

    private static PointSeriesData GetWaterfallRange(ChartSeries series)
    {
        // A null subtotal list is treated as empty, so every point adds to the running total.
        List<int> subtotalIndices = series.GetWaterfall().GetSubtotalIndices() == null
            ? new List<int>()
            : series.GetWaterfall().GetSubtotalIndices();

        double previous = 0d;
        double max = 0d;
        double min = 0d;

        for (int i = 0; i < series.GetPointCount(); i++)
        {
            bool isSubtotal = subtotalIndices.Contains(i);
            DataPoint point = series.GetYValues().GetPoint(i);
            // Blank points add 0 but still carry the previous total; subtotal points start from 0.
            // Example: 5, -8, then subtotal 4 give totals 5, -3, 4 and a range of -3 to 5.
            double total = (DataPoint.IsBlank(point) ? 0d : point.RawValue()) + (isSubtotal ? 0d : previous);

            // Min and max start at 0, so the range always includes zero.
            max = Math.Max(max, total);
            min = Math.Min(min, total);
            previous = total;
        }

        return CreateRange(min, max);
    }

    private static PointSeriesData CreateRange(double min, double max)
    {
        // Builds a two-entry numeric cache with min at index 0 and max at index 1.
        TableCache cache = new TableCache();
        ChartCacheTable table = new ChartCacheTable(EntryKind2.Number);
        table.SetCount(2);
        table.Add(new FormattedValue(0, min));
        table.Add(new FormattedValue(1, max));
        cache.SetTable(table);

        return new PointSeriesData(cache);
    }

    /// <summary>
    /// Returns the visible axis of the same direction that a hidden axis is drawn with.
    /// </summary>
    private ChartAxis GetActualAxis(ChartAxis axis)
    {
        // Visible axes, axes of 3D groups and axes of groups with their own axes are returned as
        // they are.
        if (!axis.Hidden || axis.GetGroup().Is3D() || axis.GetGroup().UsesOwnAxes())
            return axis;

        ChartAxis result = null;
        foreach (ChartAxis candidate in GetAxes())
        {
            if (candidate.IsVertical() != axis.IsVertical())
                continue;

            // A hidden vertical category axis is matched only with category candidates.
            if (axis.IsCategory() && axis.IsVertical() && !candidate.IsCategory())
                continue;

            // For vertical axes the first matching candidate is kept; for horizontal axes the last
            // one seen is kept.
            result = axis.IsVertical() ? (result == null ? candidate : result) : candidate;

            // The first visible candidate not owned by a horizontal bar group is returned at once,
            // unless the hidden axis is a vertical axis of a bar group, in which case the scan
            // goes on.
            if (!candidate.Hidden && !candidate.GetGroup().IsHorizontalBar())
            {
                if (axis.GetGroup().GetKind() != OpaqueKind.Bar || !axis.IsVertical())
                    return candidate;
            }
        }

        return result;
    }

    private static void ApplyCategoryFormat(PointSeriesData values, ChartAxis axis)
    {
        // Only category axes outside scatter groups are formatted.
        if (!axis.IsCategory() || axis.GetGroup().IsScatter())
            return;

        // Skipped for literal values on a date axis, and for numeric whole-number values on a time
        // axis.
        if (axis.IsDateAxis() && values.IsLiteral() ||
            axis.CategoryType == AxisCategoryType.Time && !values.IsEmpty() &&
            values.GetKind() == EntryKind2.Number && AreWholeNumbers(values))
            return;

        // Empty values are skipped, as are non-numeric caches unless the group is a funnel.
        if (values.IsEmpty() || values.GetCache().GetKind() != EntryKind2.Number &&
            axis.GetGroup().GetSeriesType() != ChartSeriesType.Funnel)
            return;

        // This is the case ConvertToDateAxis handles for automatic axes with literal numbers and a
        // non-date format, so the values keep their form.
        if (axis.CategoryType == AxisCategoryType.Automatic && values.IsLiteral() &&
            !axis.GetGroup().IsHorizontalBar() && axis.GetNumberFormat() != null &&
            !DateFormatter2.IsDateFormat(axis.GetNumberFormat().GetFormatCode()) &&
            axis.GetGroup().GetSeries().GetCount() > 0 &&
            !axis.GetGroup().GetSeries()[0].GetXValues().IsEmpty())
            return;

        // The second argument is true when the axis has no number format or its format is
        // source-linked.
        values.GetCache().ApplyFormat(axis.GetFormat(),
            axis.GetNumberFormat() == null || axis.GetNumberFormat().IsSourceLinked());
    }

    private static bool AreWholeNumbers(PointSeriesData values)
    {
        // An empty set counts as whole numbers.
        foreach (DataPoint point in values.GetPoints())
        {
            if (!DictionaryHelper.IsWhole(point.RawValue()))
                return false;
        }

        return true;
    }

    private static void ApplyTimeScale(ChartAxis axis, ChartSeries series)
    {
        // Per series: only date axes without bounds whose series has non-literal, date-kind X
        // values.
        if (axis.IsDateAxis() && !axis.GetDefinition().HasBounds() && !series.GetXValues().IsEmpty() &&
            !series.GetXValues().IsLiteral() && series.GetXValues().GetKind() == EntryKind2.Date)
            SetTimeScale(axis);
    }

    private void ApplyTimeScales()
    {
        foreach (ChartAxis axis in GetAxes())
        {
            // Visible date axes without bounds get time scaling only if none of their series has X
            // values.
            if (!axis.Hidden && !axis.GetDefinition().HasBounds() && axis.IsDateAxis() && HasNoCategories(axis))
                SetTimeScale(axis);
        }
    }

    private void ConvertToDateAxis(ChartAxis axis)
    {
        // Groups with their own axes are never converted.
        if (axis.GetGroup().UsesOwnAxes())
            return;

        // Conversion needs an automatic category axis that is not yet a date axis and has no
        // bounds, a first series with literal numeric X values, no horizontal bar group, and a
        // number format that is not a date format.
        if (axis.CategoryType == AxisCategoryType.Automatic && !axis.IsDateAxis() &&
            !axis.GetDefinition().HasBounds() && axis.GetGroup().GetSeries().GetCount() > 0 &&
            !axis.GetGroup().GetSeries()[0].GetXValues().IsEmpty() &&
            axis.GetGroup().GetSeries()[0].GetXValues().IsLiteral() &&
            axis.GetGroup().GetSeries()[0].GetXValues().GetKind() == EntryKind2.Number &&
            !axis.GetGroup().IsHorizontalBar() && axis.GetNumberFormat() != null &&
            !DateFormatter2.IsDateFormat(axis.GetNumberFormat().GetFormatCode()))
        {
            AxisReplaced = true;
            axis.GetProperties().SetProperty(AxisPropertyKey.AutoDate, true);
            // The AutoDate property is set before the definition is replaced.
            axis.SetDefinition(new DateAxisScaling(axis));
        }
    }

    private static void SetTimeScale(ChartAxis axis)
    {
        axis.SetDefinition(new TimeAxisScale(axis));

        // Explicit units are cut to whole numbers with a floor of 1. Example: a major unit of 0.5
        // gives a label spacing of 1.
        if (!axis.MajorUnitIsAuto)
            axis.TickLabels.Spacing = Math.Max(1, (int)axis.MajorUnit);

        if (!axis.MinorUnitIsAuto)
            axis.TickMarkSpacing = Math.Max(1, (int)axis.MinorUnit);
    }

    private static bool HasNoCategories(ChartAxis axis)
    {
        // An axis with no series counts as having no categories.
        foreach (ChartSeries series in axis.GetChartSeries())
        {
            if (!series.GetXValues().IsEmpty())
                return false;
        }

        return true;
    }

    private static void ApplyDisplayUnit(ChartAxis axis, ChartSeries series)
    {
        // Nothing changes unless the axis has a display unit.
        if (!axis.DisplayUnit.IsSet())
            return;

        for (int i = 0; i < series.GetPointCount(); i++)
        {
            // Only cache entries that are FormattedValue and not empty get the display unit's
            // scale.
            FormattedValue value = series.GetYValues().GetCache().GetValue(i) as FormattedValue;
            if (!DataPoint.IsNullOrEmpty(value))
                value.SetScale(axis.DisplayUnit.GetScale());
        }
    }

    private static void AddValueSets(ChartAxis hAxis, ChartAxis vAxis, ChartSeries series)
    {
        foreach (AxisValueSet valueSet in series.GetAxisValueSets())
        {
            if (!valueSet.IsVisible())
                continue;

            // A set's X values are added only when its owning series has X values; each set adds
            // its full cache count.
            if (!valueSet.GetSeries().GetXValues().IsEmpty())
                hAxis.GetDefinition().AddData(valueSet.GetXValues(), null,
                    valueSet.GetXValues().GetCache().GetCount());

            vAxis.GetDefinition().AddData(valueSet.GetYValues(), null,
                valueSet.GetYValues().GetCache().GetCount());
        }
    }

    private void AdjustSmoothedRanges()
    {
        foreach (ChartContext chartSeriesGroup in GetSeriesGroups())
        {
            if (!chartSeriesGroup.HasAxes())
                continue;

            ChartSeriesBase seriesBase = chartSeriesGroup as ChartSeriesBase;
            IChartAxisPair axisPair = (IChartAxisPair)chartSeriesGroup;

            ChartAxis hAxis = GetActualAxis(axisPair.GetCategoryAxis());
            ChartAxis vAxis = GetActualAxis(axisPair.GetValueAxis());

            foreach (ChartSeries series in chartSeriesGroup.GetSeries())
            {
                // Applies when either the group is smoothed or the single series is.
                if (seriesBase != null && seriesBase.IsSmoothed() || series.Smooth)
                {
                    // Max bounds are handled first, then min bounds, on both axes.
                    AdjustZeroBound(hAxis, series.GetXValues(), true);
                    AdjustZeroBound(vAxis, series.GetYValues(), true);
                    AdjustZeroBound(hAxis, series.GetXValues(), false);
                    AdjustZeroBound(vAxis, series.GetYValues(), false);
                }
            }
        }
    }

    /// <summary>
    /// Moves a zero bound away from a smoothed peak so that the curve is not cut off.
    /// </summary>
    private static void AdjustZeroBound(ChartAxis axis, PointSeriesData values, bool isMax)
    {
        // Only value axes with exactly one zero bound take part.
        if (!HasSingleZeroBound(axis))
            return;

        double current;
        int i;
        double previous;
        FormattedValue point;
        DataPoint next;

        double bound = isMax
            ? axis.GetDefinition().GetBounds()[1].RawValue()
            : axis.GetDefinition().GetBounds()[0].RawValue();

        // Only the bound being adjusted must be zero.
        if (!MathUtil.IsZero(bound))
            return;

        if (values.GetCache() == null)
            return;

        previous = double.NaN;
        // The loop ends one before the last entry because each point is compared with the next
        // one.
        for (i = 0; i < values.GetCache().GetCount() - 1; i++)
        {
            point = values.GetPoint(i) as FormattedValue;
            if (DataPoint.IsNullOrEmpty(point))
                continue;

            current = point.RawValue();
            next = values.GetPoint(i + 1);

            // A point counts only if it equals the zero bound, has a previous and a next value,
            // and is not flat on both sides.
            if (double.IsNaN(previous) || DataPoint.IsNullOrEmpty(next) || !MathUtil.AreEqual(current, bound) ||
                MathUtil.AreEqual(current, previous) && MathUtil.AreEqual(current, next.RawValue()))
            {
                previous = current;
            }
            else
            {
                // Positive differences mean the neighbours lie below. Example for max: previous
                // -2, point 0, next -4 give 4 and 2, so the max becomes 0.2.
                double toNext = current - next.RawValue();
                double toPrevious = current - previous;

                if (IsSameDirection(isMax, toNext, toPrevious))
                {
                    SetPaddedBound(isMax, toNext, toPrevious, axis, point);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// With isMax the point must be above both neighbours; otherwise the sign flips and it must be
    /// below both.
    /// </summary>
    private static bool IsSameDirection(bool isMax, double toNext, double toPrevious)
    {
        double sign = isMax ? 1 : -1;
        return MathUtil.IsGreater(sign * toNext, 0d) && MathUtil.IsGreater(sign * toPrevious, 0d);
    }

    private static void SetPaddedBound(bool isMax, double toNext, double toPrevious, ChartAxis axis,
        FormattedValue point)
    {
        // A zero difference is replaced by the other one, so one flat side does not cancel the
        // padding.
        toNext = MathUtil.IsZero(toNext) ? toPrevious : toNext;
        toPrevious = MathUtil.IsZero(toPrevious) ? toNext : toPrevious;

        // Padding is a tenth of the nearer neighbour's distance. Example for min: differences -1
        // and -3 give max -1, then -0.1 as the new min.
        double padding = isMax ? Math.Min(toNext, toPrevious) : Math.Max(toNext, toPrevious);
        padding /= 10d;

        axis.GetDefinition().SetBound(new FormattedValue(isMax ? 1 : 0, padding, point.GetFormat()));
    }

    /// <summary>
    /// Needs bounds on a value-type definition.
    /// </summary>
    private static bool HasSingleZeroBound(ChartAxis axis)
    {
        if (!axis.GetDefinition().HasBounds() || axis.GetDefinition().GetAxisType() != ChartAxisType.Value)
            return false;

        // XOR: bounds 0 and 10 give true; 0 and 0, or 2 and 10, give false.
        return MathUtil.IsZero(axis.GetDefinition().GetBounds()[0].RawValue()) ^
               MathUtil.IsZero(axis.GetDefinition().GetBounds()[1].RawValue());
    }

    private void CalcOtherAxesPlotAreas(bool isVertical)
    {
        // With fewer than two groups there are no other groups to repoint.
        if (GetSeriesGroups().Count < 2)
            return;

        if (GetAxes().Count == 0)
            return;

        CalcAxesVisibility(isVertical);
    }

    private void CalcAxesVisibility(bool isVertical)
    {
        // Collects hidden axes whose orientation matches isVertical.
        List<ChartAxis> axesWithOtherDirection = new List<ChartAxis>();
        foreach (ChartAxis axis in GetAxes())
        {
            if (axis.IsVertical() == isVertical && axis.Hidden)
                axesWithOtherDirection.Add(axis);
        }

        // needn't process the axes pair whose axes are actual axes.
        ChartAxis realAxis;
        foreach (ChartAxis invisibleAxis in axesWithOtherDirection)
        {
            realAxis = GetActualAxis(invisibleAxis);
            if (realAxis != invisibleAxis)
                DuplicateAttributes(realAxis, invisibleAxis);
        }
    }

    /// <summary>
    /// Moves the field values from the source axis to the visible axis.
    /// </summary>
    private void DuplicateAttributes(ChartAxis visAxis, ChartAxis invisAxis)
    {
        // All changes go to the visible axis's layout axis, not to the visible axis itself.
        ChartAxis visAxisLayout = visAxis.GetLayoutAxis();
        visAxisLayout.SetOppositePosition(invisAxis.GetOppositePosition());
        visAxisLayout.SetOppositeAuto(invisAxis.GetOppositeAuto());
        // Opposite settings are cleared so only the position and auto values copied from the
        // hidden axis apply.
        visAxisLayout.SetOppositeSettings(null);
        visAxisLayout.SetOppositeAutoSettings(null);
        visAxisLayout.SetDuplicated(true);

        visAxisLayout.SetAutoCross(invisAxis.GetAutoCross());

        ChartAxis invisOtheraxis = null;
        // When the partner axes cross differently, the hidden partner's layout axis takes the
        // visible partner's cross type, keeps its own auto-cross, and is stored as the copy.
        if (visAxis.GetOtherAxis().GetCrossType() != invisAxis.GetOtherAxis().GetCrossType())
        {
            invisOtheraxis = invisAxis.GetOtherAxis().GetLayoutAxis();
            invisOtheraxis.SetCrossType(visAxis.GetOtherAxis().GetCrossType());
            invisOtheraxis.SetAutoCross(invisAxis.GetOtherAxis().GetAutoCross());

            visAxisLayout.SetCopyOtherAxis(invisOtheraxis);
        }

        // Every group that points at the hidden axis is repointed to the layout axis.
        foreach (ChartContext chartSeriesGroup in GetChartGroup().GetGroups())
            ReplaceGroupAxes(chartSeriesGroup, invisAxis, visAxisLayout, invisOtheraxis);
    }

    private static void ReplaceGroupAxes(ChartContext chartSeriesGroup, ChartAxis oldAxis, ChartAxis newAxis,
        ChartAxis newOtherAxis)
    {
        IChartAxisPair axisPair = chartSeriesGroup as IChartAxisPair;

        // When the old axis is a group's category axis, its value axis becomes the copied partner
        // if one exists; the value-axis case mirrors this.
        if (axisPair.GetCategoryAxis() == oldAxis)
        {
            if (newOtherAxis != null)
                axisPair.SetValueAxis(newOtherAxis);

            axisPair.SetCategoryAxis(newAxis);
        }

        if (axisPair.GetValueAxis() == oldAxis)
        {
            if (newOtherAxis != null)
                axisPair.SetCategoryAxis(newOtherAxis);

            axisPair.SetValueAxis(newAxis);
        }
    }

    private static void CopyCategoryValues(ChartAxis actualAxis, ChartAxis hiddenAxis)
    {
        // Categories come from the first series of the visible axis's group; with no series there
        // are none.
        PointSeriesData categories = actualAxis.GetGroup().GetSeriesList().Count > 0
            ? actualAxis.GetGroup().GetFirstSeries().GetCategoryValues()
            : null;

        foreach (ChartSeries series in hiddenAxis.GetChartSeries())
        {
            // Without categories, the hidden axis's series X values are formatted by the visible
            // axis instead of replaced.
            if (categories == null)
                ApplyCategoryFormat(series.GetXValues(), actualAxis);
            else
                series.GetXValues().Assign(categories);
        }
    }

    private void AssignPlotAreas(bool hasHorizontalDateAxis, RectangleF plotArea)
    {
        RectangleF area = RectangleF.Empty;

        foreach (ChartAxis axis in GetAxes())
        {
            // The base area is set once, from the first axis: kept as is for inner layout, a
            // horizontal date axis or a 3D group, and shrunk for labels otherwise.
            if (area.IsEmpty)
                area = IsInnerLayout() || hasHorizontalDateAxis || axis.GetGroup().Is3D()
                    ? plotArea
                    : ShrinkForLabels(plotArea);

            // With a horizontal date axis, each visible vertical axis shrinks the running area
            // again, so two such axes shrink it twice.
            if (axis.IsVertical() && !axis.Hidden)
                area = hasHorizontalDateAxis
                    ? ShrinkForValueAxis(area, plotArea, axis.GetGroup(), m_chartLayoutInfo)
                    : area;
        }

        // Every axis, hidden or not, gets the same final area.
        foreach (ChartAxis axis in GetAxes())
            axis.SetPlotArea(area);
    }

    private RectangleF ShrinkForLabels(RectangleF area)
    {
        float x = area.X;
        float width = area.Width;
        // The margin is 11 points converted to layout units.
        float margin = UnitConverter.FromPoints(11);

        // Either way the right edge stays put. Example with margin 10: X 4 and width 100 become X
        // 10 and width 94.
        if (x < margin)
        {
            x = margin;
            width -= margin - area.X;
        }
        else
        {
            x = area.X + margin;
            width -= margin;
        }

        float rightSpace = m_chartLayoutInfo.GetSize().Width - area.Right;
        // If the space to the chart's right edge is less than the margin, the width shrinks by the
        // difference. Example: space 3 with margin 10 takes off 7 more.
        width -= rightSpace < margin ? margin - rightSpace : 0f;

        return new RectangleF(x, area.Y, width, area.Height);
    }

    private RectangleF ShrinkForValueAxis(RectangleF area, RectangleF plotArea, ChartContext chartSeriesGroup,
        ChartContext4 context)
    {
        IChartAxisPair axisPair = (IChartAxisPair)chartSeriesGroup;

        // No shrink for inner layout, horizontal bars, 3D, or a hidden or non-vertical value axis.
        if (IsInnerLayout() || chartSeriesGroup.IsHorizontalBar() || chartSeriesGroup.Is3D() ||
            axisPair.GetValueAxis().Hidden || !axisPair.GetValueAxis().IsVertical())
            return area;

        // Labels are measured from the value axis definition's values against the unshrunk plot
        // area.
        AxisContext axisContext = new AxisContext(context, axisPair.GetCategoryAxis(),
            axisPair.GetValueAxis().GetDefinition().GetValues(), chartSeriesGroup, plotArea);
        SizeF labelSize =
            axisContext.MeasureAxisLabels(context.GetFontSize(), false, axisPair.GetValueAxis(), plotArea.Width);

        float labelSpace = labelSize.Width + axisPair.GetValueAxis().GetLabelOffset();
        // A left value axis pushes X right by the label space; the width shrinks by the same
        // amount either way.
        float x = axisPair.GetValueAxis().GetPosition() == AxisKind.Left ? area.X + labelSpace : area.X;
        float width = area.Width - labelSpace;

        return new RectangleF(x, area.Y, width, area.Height);
    }

    private ChartGroup GetChartGroup()
    {
        return m_chartLayoutInfo.GetChartSpace().GetChart().GetChartGroup();
    }

    private IList<ChartContext> GetSeriesGroups()
    {
        return GetChartGroup().GetGroups();
    }

    private IList<ChartAxis> GetAxes()
    {
        return GetChartGroup().GetAxes();
    }

    private bool IsInnerLayout()
    {
        // A null shape format is never treated as inner layout.
        return GetChartGroup().GetShapeFormat() != null &&
               GetChartGroup().GetShapeFormat().GetKind() == CsvKind.Inner;
    }
}
