/*
 * Builds histogram bins from the first series of a chart group while the object is being
 * constructed. ComputeRange finds the smallest and largest data positions. CalculateBinCount and
 * CalculateBinWidth then choose the bins from the binning spec: a fixed count, a fixed width, or
 * Scott's rule. Optional underflow and overflow limits each fold the values beyond them into one
 * extra end bin. BuildBins counts the points in each bin and passes the new category/value series
 * to the group's context. RenderSeries later draws the group's second series as columns through a
 * temporary ChartBuilder and copies data labels from the source series.
 */
using System;
using ZenbeMex.Drawing.Charts;

//-----------------------------------------------------------------------------------

internal sealed class HistogramSeriesBuilder : ChartSeriesRenderer
{
    //-----------------------------------------------------------------------------------

    public HistogramSeriesBuilder(ChartGroupBase group) : base(group)
    {
        chartGroup = (ChartAxisCollection) group;
        sourceSeries = group.GetSeries2()[0];

        // The bins are built here, so the range fields still hold their sentinel values until
        // ComputeRange runs.
        BuildBins();
    }

    private void BuildBins()
    {
        ComputeRange();

        // binCount must be set before CalculateBinWidth, because a fixed count is split using it.
        binCount = CalculateBinCount();

        ChartSeries series = new ChartSeries(chartGroup);
        series.fedw().cfli(new NodeCollection2(AxisKind2.Category));
        series.fedx().cfli(new NodeCollection2(AxisKind2.Value));

        double width = CalculateBinWidth();
        double lower = minValue;

        for (int i = 0; i < binCount; i++)
        {
            bool isFirst = i == 0;
            bool isLast = i == binCount - 1;

            bool isUnderflow = isFirst && HasUnderflow() && minValue < UnderflowLimit();
            bool isOverflow = isLast && HasOverflow() && maxValue > OverflowLimit();

            // The upper bound is taken before lower is clamped, so it uses the running edge. With
            // min 2, width 3 and an underflow limit of 5, bin 0 spans (double.MinValue, 5] and bin
            // 1 spans 5 to 8.
            double upper = UpperBound(isUnderflow, isOverflow, lower + width);
            lower = LowerBound(isUnderflow, isOverflow, lower);

            string label = BuildLabel(isFirst, isLast, isUnderflow, isOverflow, lower, upper);
            double count = CountInBin(lower, upper, isFirst, isLast);

            lower = upper;

            AddCategory(series, i, label);
            AddValue(series, i, count);
        }

        // When feeh() is false the new series is dropped and the group is left unchanged.
        if (!series.feeh())
            return;

        series.fedg(0);
        chartGroup.bojf().fdmw(Mode.Category);
        chartGroup.GetContext().fblh(series);
        chartGroup.ResetCaches();
    }

    private double LowerBound(bool isUnderflow, bool isOverflow, double value)
    {
        return Bound(isUnderflow, isOverflow, value, true);
    }

    private double UpperBound(bool isUnderflow, bool isOverflow, double value)
    {
        return Bound(isUnderflow, isOverflow, value, false);
    }

    private double Bound(bool isUnderflow, bool isOverflow, double value, bool isLower)
    {
        // An underflow bin reaches down to double.MinValue and an overflow bin up to
        // double.MaxValue. Regular bins are capped at the overflow limit.
        if (isUnderflow)
            return isLower ? double.MinValue : UnderflowLimit();

        if (isOverflow)
            return isLower ? OverflowLimit() : double.MaxValue;

        return HasOverflow() ? Math.Min(value, OverflowLimit()) : value;
    }

    private double CountInBin(double lower, double upper, bool isFirst, bool isLast)
    {
        double count = 0;

        foreach (DataPoint point in sourceSeries.fedw().cflk())
        {
            double value = point.Position();
            bool inBin;

            // Values strictly inside a bin always count. The lower edge counts when bins are
            // closed on the left or this is the first bin, and the upper edge counts otherwise or
            // in the last bin, so each end bin includes its outer edge. Every point is scanned
            // once per bin.
            if (value > lower && value < upper)
                inBin = true;
            else if ((IsClosedLeft() || isFirst) && MathUtil.adye(value, lower))
                inBin = true;
            else
                inBin = (!IsClosedLeft() || isLast) && MathUtil.adye(value, upper);

            if (inBin)
                count++;
        }

        return count;
    }

    private string BuildLabel(bool isFirst, bool isLast, bool isUnderflow, bool isOverflow, double lower, double upper)
    {
        return LabelPrefix(isFirst, isUnderflow, isOverflow) + LabelRange(isUnderflow, isOverflow, lower, upper) + LabelSuffix(isLast, isUnderflow, isOverflow);
    }

    private string LabelPrefix(bool isFirst, bool isUnderflow, bool isOverflow)
    {
        string prefix;

        if (isUnderflow)
            prefix = IsClosedLeft() ? StringTable.cgza(1247145165) : StringTable.cgza(1247161334);
        else if (isOverflow)
            prefix = IsClosedLeft() ? StringTable.cgza(1247161325) : StringTable.cgza(1247037665);
        else
            prefix = IsClosedLeft() || isFirst ? StringTable.cgza(1247211564) : StringTable.cgza(1247083904);

        return prefix;
    }

    private string LabelSuffix(bool isLast, bool isUnderflow, bool isOverflow)
    {
        if (isUnderflow || isOverflow)
            return string.Empty;

        if (!IsClosedLeft() || isLast)
            return StringTable.cgza(1247145217);

        return StringTable.cgza(1247083896);
    }

    private static string LabelRange(bool isUnderflow, bool isOverflow, double lower, double upper)
    {
        string lowerText = ChartRenderHelper.FormatNumberAuto(lower);
        string upperText = ChartRenderHelper.FormatNumberAuto(upper);

        // An underflow label shows only its upper limit, and an overflow label shows only its
        // lower limit.
        return isUnderflow ? upperText : isOverflow ? lowerText : lowerText + StringTable.cgza(1247083913) + upperText;
    }

    private static void AddCategory(ChartSeries series, int index, string label)
    {
        LabeledCategory category = new LabeledCategory(index, label);
        series.XValues.fegf(index, ChartXValue.FromString(label));
        series.fedw().cflk().Add(category);
    }

    private static void AddValue(ChartSeries series, int index, double count)
    {
        GridTick tick = new GridTick(index, count);
        series.YValues.fegq(index, ChartYValue.FromDouble(count));
        series.fedx().cflk().Add(tick);
    }

    private void ComputeRange()
    {
        foreach (DataPoint point in sourceSeries.fedw().cflk())
        {
            if (point.Position() > maxValue)
                maxValue = point.Position();

            if (point.Position() < minValue)
                minValue = point.Position();
        }
    }

    private int CalculateBinCount()
    {
        // A positive fixed bin count overrides both width and limits.
        if (Binning().ahdt() > 0)
            return Binning().ahdt();

        double lower = minValue;
        double upper = maxValue;
        int extraBins = 0;

        double width = HasFixedBinWidth() ? Binning().ahdu() : CalculateAutoBinWidth();

        if (HasUnderflow() && minValue < UnderflowLimit())
        {
            lower = UnderflowLimit();
            extraBins++;
        }

        if (HasOverflow() && maxValue > OverflowLimit())
        {
            upper = OverflowLimit();
            extraBins++;
        }

        // A width of zero or less gives one regular bin plus the end bins.
        if (width <= 0)
            return 1 + extraBins;

        // With min 0, max 10, width 3 and no limits this gives ceil(10/3) = 4 bins. An overflow
        // limit of 8 gives ceil(8/3) + 1 = 4.
        return (int) Math.Ceiling((upper - lower) / width) + extraBins;
    }

    private double CalculateAutoBinWidth()
    {
        const double ScottFactor = 3.49;
        const double CubeRootExponent = (double) 1/3;

        int count = sourceSeries.fedw().cflk().GetNodeCount();
        double[] values = new double[count];

        for (int i = 0; i < count; i++)
        {
            DataPoint point = sourceSeries.fedw().cflk()[i];

            if (!DataPoint.aamj(point))
                values[i] = point.Position();
        }

        double deviation = MathUtil.adyg(values);
        // Scott's rule gives width = 3.49 × deviation / n^(1/3). With a deviation of 2 and 8
        // points this is 3.49, which rounds to 3 when the range is 5 or more.
        double width = ScottFactor * deviation / Math.Pow(count, CubeRootExponent);
        double range = maxValue - minValue;

        int digits;

        if (range < 1)
            digits = 3;
        else if (range < 5)
            digits = 1;
        else
            digits = 0;

        double rounded = Math.Round(width, digits);
        // If rounding gives zero, for example 0.4 with 0 digits, the unrounded width is used
        // instead.
        return rounded > 0 ? rounded : width;
    }

    private double CalculateBinWidth()
    {
        if (HasFixedBinWidth())
            return Binning().ahdu();

        // A fixed count is spread over the range inside the limits. Count 5, range 0 to 10 and an
        // overflow limit of 8 give (8 - 0) / 4 = 2.
        if (Binning().ahdt() <= 0)
            return CalculateAutoBinWidth();

        double bins = binCount;
        double lower = minValue;
        double upper = maxValue;

        if (HasOverflow() && maxValue > OverflowLimit())
        {
            upper = OverflowLimit();
            bins--;
        }

        if (HasUnderflow() && minValue < UnderflowLimit())
        {
            lower = UnderflowLimit();
            bins--;
        }

        return (upper - lower) / bins;
    }

    //-----------------------------------------------------------------------------------

    protected override void RenderSeries(ChartScale scale, ChartContext context)
    {
        binChart = new ChartBuilder();
        binChart.emot(SerialMode.Column);
        // The scaling value is multiplied by 100 and truncated to an int.
        binChart.emot((int) (chartGroup.boje().Scaling.fdka().duoy() * 100));
        binChart.SetDocument(chartGroup.bojc());
        binChart.SetPropertyBag(chartGroup.bojd());
        binChart.SetChartContext(chartGroup.GetContext());

        chartGroup.GetSeries2()[1].fedg(0);
        binChart.GetSeries2().buor(chartGroup.GetSeries2()[1]);

        binChart.GetSeries2()[0].fedg(binChart);
        binChart.InitializeChart();

        CopyDataLabels();

        binChart.AttachHandler(scale, context);

        binChart.FlushUpdates();
        chartGroup.GetSeries2().buor(1);
    }

    private void CopyDataLabels()
    {
        ChartSeries series = binChart.GetPrimarySeries();

        // The label settings are copied only when the source series has data labels.
        if (!sourceSeries.HasDataLabels)
            return;

        series.fedg(sourceSeries.DataLabels);
        series.fedg(true);
        series.DataLabels.fdsk(binChart, series);
    }

    //-----------------------------------------------------------------------------------

    private bool HasOverflow()
    {
        // A limit counts as active when its spec's dupb() is false.
        return !Binning().ahdw().dupb();
    }

    private bool HasUnderflow()
    {
        return !Binning().ahdv().dupb();
    }

    private bool HasFixedBinWidth()
    {
        // A NaN width means no fixed width was given.
        return !double.IsNaN(Binning().ahdu());
    }

    private AxisScaleSpec Binning()
    {
        return sourceSeries.fees().bviw();
    }

    private double OverflowLimit()
    {
        // A disabled limit returns an extreme value, so checks such as maxValue > OverflowLimit()
        // are false.
        return HasOverflow() ? Binning().ahdw().duoy() : double.MaxValue;
    }

    private double UnderflowLimit()
    {
        return HasUnderflow() ? Binning().ahdv().duoy() : double.MinValue;
    }

    private bool IsClosedLeft()
    {
        object value = Binning().ahdr(PropertyId2.IntervalClosed);
        // If the property is missing, bins are treated as closed on the right.
        return value != null && (ToggleValue) value == ToggleValue.Left;
    }

    //-----------------------------------------------------------------------------------

    private int binCount;
    private readonly ChartSeries sourceSeries;
    private readonly ChartAxisCollection chartGroup;

    private ChartBuilder binChart;
    /// <summary>
    /// These sentinel values make the first point seen become both the maximum and the minimum.
    /// </summary>
    private double maxValue = double.MinValue;
    private double minValue = double.MaxValue;
}

//-----------------------------------------------------------------------------------
