/*
 * Maps value pairs onto a plot through two axes, jak for x and jal for y, sizes the space around
 * the plot so axis labels and an optional data table fit, and emits gridlines, tick marks and tick
 * labels into drawing groups. ComputeLayout sets the order: ordinate labels, abscissa labels,
 * KdiFO, ratio-based edge scaling, the data table, then minimum floors. Those steps write the four
 * edge fields jag, jah, jai and jaj, and ConvertToPoint adds jag to each x and jai to each y, so
 * every point drawn afterwards depends on that layout. Label sizes are cached in hxw and hxx, and
 * hxy, set by RecalculateLayout, feeds the edge and spacing measurements.
 */
using System;
using System.Drawing;
using System.Linq;
using ZenbeMex.Drawing.Charts;

internal class ChartAxesLayout : ChartLayoutBase
{
    public override void RenderLayout()
    {
        B();
    }

    /// <summary>
    /// Returns the point where the axes cross.
    /// </summary>
    public override PointF GetOriginPoint()
    {
        // Both coordinates come from K3().e() of their axes. The same values are the fallbacks for
        // NaN input in ToPlotPointWithOffset and the fixed crossing coordinate for gridlines and
        // tick marks.
        return ToPoint(jak.K3().e(),
                       jal.K3().e());
    }

    public override PointF ToPlotPointWithOffset(double first,
                                                 double second,
                                                 bool fit)
    {
        // When jam is false the pair is swapped, so first feeds the ordinate: (3, 7) becomes
        // abscissa 7, ordinate 3.
        double abscissa = jam ? first : second;
        double ordinate = jam ? second : first;
        // A NaN coordinate falls back to the axis' K3().e() value, so the point lands on the
        // crossing line instead of carrying NaN into the float math.
        if (Double.IsNaN(abscissa))
            abscissa = jak.K3().e();
        if (Double.IsNaN(ordinate))
            ordinate = jal.K3().e();

        PointF point = ConvertToPoint(abscissa, ordinate, fit);
        // x moves right by GetCenterOffset (half a category when jak.I()). y is reduced by
        // GetOrdinateCenterOffset, which moves the point up because ConvertToPoint measures y
        // downward from the top.
        return new PointF(point.X + GetCenterOffset(abscissa),
                          point.Y - GetOrdinateCenterOffset());
    }

    public override void ArrangeLayout(float x,
                                       float y,
                                       float width,
                                       float height)
    {
        base.ArrangeLayout(x, y, width, height);

        // The relayout runs only when hya.T(), TdiFU() and hxz.Y().K() are all false and
        // hxz.Y().U() holds more than one entry. It recomputes hxy and may widen jag and jah after
        // the base arrange.
        if (!hya.T() &&
            !TdiFU() &&
            !hxz.Y().K() &&
            hxz.Y().U().Count > 1)
        {
            RecalculateLayout();
        }
    }

    internal PointF ToPoint(double abscissa,
                            double ordinate)
    {
        return ConvertToPoint(abscissa, ordinate, false);
    }

    protected PointF ConvertToPoint(double abscissa,
                                    double ordinate,
                                    bool fit)
    {
        // Only with fit set and jak.K() true is the abscissa first passed through jak.K3().d
        // before it is measured.
        if (fit && jak.K())
            abscissa = jak.K3().d(abscissa);

        // jak.B() selects the calendar-based offset. Otherwise the offset is linear from the axis'
        // K3().g() value.
        float offsetX = jak.B() ? GetTimeAxisOffset(abscissa) :
            GetAbscissaOffset(abscissa - jak.K3().g());

        // ReverseOrder mirrors x inside TdiFm(): an offset of 10 in a width of 100 becomes 90. jag
        // is then added as the left edge of the plot.
        float x = jak.ReverseOrder ? TdiFm() - offsetX : offsetX;
        x += jag;

        float offsetY = GetOrdinateOffset(ordinate - jal.K3().g());
        // Without ReverseOrder, larger values rise: with TdiFO() 200 and an offset of 50, y is 150
        // before jai is added. Reversed order uses the offset directly.
        float y = jal.ReverseOrder ? offsetY : TdiFO() - offsetY;
        y += jai;

        return new PointF(x, y);
    }

    private float GetTimeAxisOffset(double value)
    {
        // Day and automatic units keep the linear mapping, because one OADate unit is one day.
        if (jak.K3().U() == AxisTimeUnit.Days ||
            jak.K3().U() == AxisTimeUnit.Automatic)
            return GetAbscissaOffset(value - jak.K3().g());

        // Each major tick interval is one period, so 5 ticks across 400 give 100 per period.
        // Example in months: start Jan 1, value Mar 16 gives 2 whole periods plus a value fraction
        // of 15/30 = 0.5 and a start fraction of 0, so the offset is 2.5 * 100 = 250.
        float unitWidth = TdiFm() / (jak.K3().t().Length - 1);
        DateTime startDate = DateTime.FromOADate(jak.K3().g()).Date;
        DateTime valueDate = DateTime.FromOADate(value).Date;
        // Any unit other than Years is counted in calendar months here, with year differences
        // times 12 plus the month difference.
        float periods = jak.K3().U() == AxisTimeUnit.Years ? valueDate.Year - startDate.Year : (valueDate.Year - startDate.Year) * 12 + (valueDate.Month - startDate.Month);
        float startFraction = GetPeriodFraction(jak.K3().g()), valueFraction = GetPeriodFraction(value);
        return (periods + valueFraction - startFraction) * unitWidth;
    }

    /// <summary>
    /// Returns where value falls between the first and last day of its year or month. Time of day
    /// is kept, because value itself, not its date, is compared with the period bounds.
    /// </summary>
    private float GetPeriodFraction(double value)
    {
        DateTime date = DateTime.FromOADate(value).Date;
        DateTime periodStart, periodEnd;
        if (jak.K3().U() == AxisTimeUnit.Years)
        {
            periodStart = new DateTime(date.Year, 1, 1);
            periodEnd = periodStart.AddYears(1).AddDays(-1);
        }
        else
        {
            periodStart = new DateTime(date.Year, date.Month, 1);
            periodEnd = periodStart.AddMonths(1).AddDays(-1);
        }
        float start = (float)periodStart.ToOADate();
        float end = (float)periodEnd.ToOADate();
        // When NumericComparer.c accepts the period length, the fraction is 0 and no division
        // happens.
        return (float)(NumericComparer.c(end - start) ? 0 : (value - start) / (end - start));
    }

    internal float GetAbscissaOffset(double value)
    {
        return ChartLayoutBase.d(value, GetAbscissaScale(), jak);
    }

    internal float GetOrdinateOffset(double value)
    {
        return ChartLayoutBase.d(value, GetOrdinateScale(), jal);
    }

    protected override void BuildAbscissaGridlines()
    {
        // Each vertical gridline spans from the ordinate's K3().g() to its K3().u() position.
        // DrawGridlines keeps these y values and takes x from each tick.
        PointF start = ToPoint(jak.K3().e(), jal.K3().g());
        PointF end = ToPoint(jak.K3().e(), jal.K3().u());

        // jak.l() gates the minor pass and jak.z() the major pass. DrawGridlines reads the line
        // format from the same member, l().v() or z().v().
        if (jak.l() != null)
            DrawGridlines(start, end, false, false);

        if (jak.z() != null)
            DrawGridlines(start, end, false, true);
    }

    protected override void BuildOrdinateGridlines()
    {
        PointF start = ToPoint(jak.K3().g(), jal.K3().e());
        PointF end = ToPoint(jak.K3().u(), jal.K3().e());

        if (jal.l() != null)
            DrawGridlines(start, end, true, false);

        if (jal.z() != null)
            DrawGridlines(start, end, true, true);
    }

    protected virtual void DrawGridlines(PointF start,
                                         PointF end,
                                         bool isOrdinate,
                                         bool isMajor)
    {
        ChartAxis axis = isOrdinate ? jal : jak;
        // Major passes use the K3().t() ticks and minor passes the K3().n() ticks.
        AxisTick[] ticks = isMajor ? axis.K3().t() : axis.K3().n();

        AxisLineFormat lineFormat = isMajor ? axis.z().v() : axis.l().v();
        for (int index = 0; index < ticks.Length; index++)
        {
            AxisTick tick = ticks[index];
            // A tick is drawn only when tick.lXiFB() holds and TickMarkSpacing does not skip its
            // index. With spacing 3, indices 0, 3 and 6 are drawn.
            if (tick.lXiFB() && !IsSkipped(index, 0, axis.TickMarkSpacing))
            {
                double abscissa = isOrdinate ? jak.K3().e() : tick.lXiFg();
                double ordinate = isOrdinate ? tick.lXiFg() : jal.K3().e();
                PointF tickPoint = ToPoint(abscissa, ordinate);
                // Only the coordinate along the axis comes from the tick. The perpendicular extent
                // comes from start and end, so all lines span the full plot.
                PointF lineStart = isOrdinate ? new PointF(start.X, tickPoint.Y) : new PointF(tickPoint.X, start.Y);
                PointF lineEnd = isOrdinate ? new PointF(end.X, tickPoint.Y) : new PointF(tickPoint.X, end.Y);
                DrawGridline(lineStart, lineEnd, lineFormat, isMajor, axis.T());
            }
        }
    }

    protected virtual void DrawGridline(PointF start,
                                        PointF end,
                                        AxisLineFormat lineFormat,
                                        bool isMajor,
                                        bool crossBetween)
    {
        // Overridable per-line hook. This version forwards the start point, end point, format and
        // major flag to the base drawing call.
        d(start, end, lineFormat, isMajor);
    }

    protected override ChartDrawingGroup BuildAbscissaTicks()
    {
        PointF start = ToPoint(jak.K3().g(), jal.K3().e());
        PointF end = ToPoint(jak.K3().u(), jal.K3().e());

        // The group is registered in the Abscissa element layer before anything is drawn into it.
        ChartDrawingGroup group = new ChartDrawingGroup(null);
        ((IDrawingSink)jan.d(ChartElementKind.Abscissa)).d((IDrawingElement)group);
        // When hya.T() holds, a new default AxisLineFormat replaces jak.x() for the axis line
        // only.
        AxisLineFormat lineFormat = hya.T() ? new AxisLineFormat() : jak.x();
        d(start, end, jak.I3(), group, lineFormat);

        // When LayoutDataTable has created hyb, jam is set and jak.B() is false, only the axis
        // line is kept. Tick marks and labels are left out.
        if (hyb != null && jam && !jak.B())
            return group;

        if (jak.MajorTickMark != AxisTickMark.None)
            DrawTickMarks(true, group, false);

        if (jak.MinorTickMark != AxisTickMark.None)
            DrawTickMarks(false, group, false);

        // Labels are drawn only when jak.u() holds. The label style is reset afterwards, which
        // clears the data source of jak.D().m() unless hyc is set.
        if (jak.u())
        {
            DrawTickLabels(false);
            ResetLabelStyle();
        }

        return group;
    }

    /// <summary>
    /// Unlike the abscissa, the ordinate always draws its labels and has no data-table early exit.
    /// </summary>
    protected override ChartDrawingGroup BuildOrdinateTicks()
    {
        PointF start = ToPoint(jak.K3().e(), jal.K3().g());
        PointF end = ToPoint(jak.K3().e(), jal.K3().u());

        ChartDrawingGroup group = new ChartDrawingGroup(null);
        ((IDrawingSink)jan.d(ChartElementKind.Ordinate)).d((IDrawingElement)group);
        AxisLineFormat lineFormat = hya.T() ? new AxisLineFormat() : jal.x();
        d(start, end, jal.I3(), group, lineFormat);

        if (jal.MajorTickMark != AxisTickMark.None)
            DrawTickMarks(true, group, true);

        if (jal.MinorTickMark != AxisTickMark.None)
            DrawTickMarks(false, group, true);

        DrawTickLabels(true);

        return group;
    }

    private void DrawTickLabels(bool isOrdinate)
    {
        ChartAxis axis = GetAxis(isOrdinate);

        int index, visibleIndex;
        AxisTick tick;

        // At least one major tick is needed here. A None offset mode makes counting start at 1.
        // With spacing 2, positions 1, 3 and 5 are labelled, and position 0 is also kept because
        // C# gives (0 - 1) % 2 = -1.
        TickOffsetMode offsetMode = axis.K3().t()[0].m();
        int skipOffset = offsetMode == TickOffsetMode.None ? 1 : 0;

        int spacing = isOrdinate ? GetOrdinateLabelSpacing() : GetAbscissaLabelSpacing();

        visibleIndex = 0;
        // For an abscissa with axis.b() true, axis.T() false and a series type other than
        // Waterfall, GridlineBuilder produces all labels and this loop is bypassed.
        if (!isOrdinate && axis.b() && !axis.T() && axis.U3().N() != ChartSeriesType.Waterfall)
        {
            GridlineBuilder builder = new GridlineBuilder(jan, jak, jal, this, hyd, hxy);
            builder.d();
            return;
        }
        for (index = 0; index < axis.K3().t().Length; index++)
        {
            tick = axis.K3().t()[index];
            // On a B() abscissa, skipping counts only ticks that passed the visibility test, so
            // hidden ticks do not shift the label pattern.
            int position = axis.B() && !isOrdinate ? visibleIndex : index;
            if (TickVisibility.v(tick.lXiFO()))
            {
                bool skipped = IsSkipped(position, skipOffset, spacing);
                // Ordinate labels are also added when skipped if hxz.Y().V() holds, because &&
                // binds tighter than ||.
                if (!skipped || isOrdinate && hxz.Y().V())
                    AddDataLabel(tick, isOrdinate);

                visibleIndex++;
            }
        }
    }

    // Draws tick marks for specified base axis and orientation.
    private void DrawTickMarks(bool major,
                               ChartDrawingGroup group,
                               bool isOrdinate)
    {
        ChartAxis axis = GetAxis(isOrdinate);
        int visibleIndex;
        AxisTickMark tickMark = major ? axis.MajorTickMark : axis.MinorTickMark;
        AxisTick[] ticks = major ? axis.K3().t() : axis.K3().n();
        // With exactly two major ticks, every tick in the array is considered even if lXiFB() is
        // false. This holds in the minor pass too.
        bool hasTwoTicks = axis.K3().t().Length == 2;
        // A B() axis uses the label spacing so its marks line up with its labels. Other axes use
        // TickMarkSpacing.
        int spacing = axis.B() ? GetAbscissaLabelSpacing() : axis.TickMarkSpacing;
        visibleIndex = 0;
        foreach (AxisTick tick in ticks)
        {
            int position = axis.B() ? visibleIndex : tick.c();
            if (tick.lXiFB() || hasTwoTicks)
            {
                if (!IsSkipped(position, 0, spacing))
                {
                    DrawTickMark(tick, tickMark, isOrdinate, group);
                }

                // visibleIndex advances for every considered tick, including skipped ones, so
                // spacing counts considered ticks only.
                visibleIndex++;
            }
        }
    }

    // Draws single tick mark crossing specified axis base.
    private void DrawTickMark(AxisTick tick,
                              AxisTickMark tickMark,
                              bool isOrdinate,
                              ChartDrawingGroup group)
    {
        double abscissa = isOrdinate ? jak.K3().e() : tick.lXiFg();
        double ordinate = isOrdinate ? tick.lXiFg() : jal.K3().e();
        ChartAxis axis = GetAxis(isOrdinate);
        float startY, endY, startX, endX, crossOffset, leadingOffset, trailingOffset;
        PointF point = ToPoint(abscissa, ordinate);
        startY = point.Y;
        endY = point.Y;
        startX = point.X;
        endX = point.X;
        // Example with M3() of 5 on a Bottom axis: Outside runs from y+5 to y, Inside from y-5 to
        // y, and Cross from y+5 to y-5. Top and Left use the leading offset, Right and Bottom the
        // trailing one.
        leadingOffset = tickMark == AxisTickMark.Outside ? -axis.M3() : axis.M3();
        trailingOffset = tickMark == AxisTickMark.Inside ? -axis.M3() : axis.M3();
        crossOffset = tickMark == AxisTickMark.Cross ? -axis.M3() : 0;

        // Any side other than Top, Left or Right is drawn as Bottom.
        AxisSide side = axis.H();
        switch (side)
        {
            case AxisSide.Top:
                startY += leadingOffset;
                endY += crossOffset;
                break;
            case AxisSide.Left:
                startX += leadingOffset;
                endX += crossOffset;
                break;
            case AxisSide.Right:
                startX += trailingOffset;
                endX += crossOffset;
                break;
            case AxisSide.Bottom:
            default:
                startY += trailingOffset;
                endY += crossOffset;
                break;
        }

        d(new PointF(startX, startY), new PointF(endX, endY), axis.I3(), group, axis.x());
    }

    private static bool IsSkipped(int index, int offset, int spacing)
    {
        // A spacing of 0 skips nothing. An index below offset gives a negative remainder and is
        // never skipped.
        return spacing != 0 && ((index - offset) % spacing) > 0;
    }

    protected override void AddDataLabel(AxisTick tick, bool isOrdinate)
    {
        ChartAxis axis;
        LabelMeasure label;

        // Labels sit at K3().N() of the other axis, whereas ticks and gridlines use K3().e().
        double abscissa = isOrdinate ? jak.K3().N() : tick.lXiFg();
        PointF point;
        double ordinate = isOrdinate ? tick.lXiFg() : jal.K3().N();
        axis = GetAxis(isOrdinate);
        point = ToPoint(abscissa, ordinate);

        DisplayUnitTick displayUnitTick = tick as DisplayUnitTick;
        // When jal.T() is false, the tick is a DisplayUnitTick and DisplayUnit.B() holds, the
        // label shows a new item whose value is converted by DisplayUnitTick.d. Otherwise the tick
        // is used as is.
        AxisTick labelTick = !axis.T() && displayUnitTick != null && axis.DisplayUnit.B() ?
                new DisplayUnitTickItem(tick.c(), DisplayUnitTick.d(tick.lXiFg(), axis.t(), axis.E())) : tick;

        int labelAngle = isOrdinate ? 22 : hxv;
        // Ordinate labels get a minimum size: the larger of the unit height and LabelSizing.t.
        // Abscissa labels get none.
        float minimumSize = isOrdinate ? Math.Max(GetOrdinateUnitHeight(), LabelSizing.t(axis.D(), jan)) : 0;
        float extent = isOrdinate ? GetOrdinateLabelExtent() : hxy;
        bool fit = hyd.n() && !isOrdinate;
        label = hyd.d(labelTick, extent, fit, minimumSize, TdiFm(), labelAngle, axis);

        ChartDrawingGroup layer;
        PointF position = isOrdinate ? GetOrdinateLabelPosition(label, point) : GetLabelAnchor(label, abscissa, point);
        layer = isOrdinate ? jan.d(ChartElementKind.OrdinateDataLabels) : jan.d(ChartElementKind.AbscissaDataLabels);
        // The position is stored with left alignment before the label element goes into its
        // data-labels layer.
        label.t().n0iFd().v(position.X, position.Y, TextAlignment.Left);
        ((IDrawingSink)layer).d((IDrawingElement)label.t());
    }

    protected override void AddDataTable()
    {
        // Nothing is drawn unless LayoutDataTable created hyb.
        if (hyb == null)
            return;

        ChartDrawingGroup layer = jan.d(ChartElementKind.DataTable2D);

        ((IDrawingSink)layer).d();
        ((IDrawingSink)layer).d((IDrawingElement)BuildDataTableGroup());
    }

    protected ChartDrawingGroup BuildDataTableGroup()
    {
        SizeF labelSize = GetAbscissaLabelSize();
        // The table starts below the abscissa labels: a label height of 20 with T3() 4 and M3() 3
        // gives an offset of 27.
        float offset = labelSize.Height + jak.T3() + jak.M3();
        return hyb.d(jag, jah, jaj, jam, offset);
    }

    private PointF GetOrdinateLabelPosition(LabelMeasure label,
                                            PointF point)
    {
        float x = point.X;
        float y = point.Y;

        RectangleF bounds = TdiFb();

        // Room left of the plot (TdiFb().X, plus jag when labels are truncated) minus the widest
        // ordinate label. When this minus T3() is negative, the shift is cut to the available
        // room, floored at 0.
        float available = bounds.X + (IsLabelTruncated() ? jag : 0) - GetOrdinateLabelSize().Width;

        float labelOffset = jal.T3();
        bool vertical = jal.V();
        // Compensate tick label shift if spaces are too small.
        float shift = (TdiFU()
                        && hyb == null
                        && vertical
                        && available - labelOffset < 0) ?
                Math.Max(available, 0.0f) : labelOffset;

        RectangleF labelBounds = label.n();
        // Centres the label vertically on its tick and applies the same ordinate centre offset as
        // ToPlotPointWithOffset. A label 10 high moves up 5.
        y += -GetOrdinateCenterOffset() - labelBounds.Height / 2.0f;

        // With jal.V() the label sits to the left of the axis, ending shift units before it.
        // Otherwise it starts labelOffset units to the right.
        if (vertical)
        {
            x += -(labelBounds.Width + shift);
        }
        else
        {
            x += labelOffset;
        }

        return new PointF(x, y);
    }

    internal PointF GetLabelAnchor(LabelMeasure label,
                                   double abscissa,
                                   PointF point)
    {
        float x = point.X;
        float y = point.Y;

        float baselineOffset = GetLabelBaselineOffset(false);
        y += baselineOffset;
        // With jak.V() the label hangs T3() below the point. Otherwise it rises above it by its
        // own height plus T3().
        y += jak.V() ?
                  jak.T3() : -(label.n().Height + jak.T3());

        x += GetCenterOffset(abscissa) + hyd.t(label.n().Width);

        return new PointF(x, y);
    }

    public override float GetTickSpacing(int count, int gap, int overlap)
    {
        // Example: a category width of 120, count 3, gap 150 and overlap 0 give 120 / 4.5 = 26.7.
        // With overlap 50 the divisor becomes 3.5, giving 34.3.
        return ((jam ?
                        GetCategoryWidth()
                        : GetOrdinateUnitHeight())
                / (count + gap / 100.0f - overlap / 100.0f * (count - 1)));
    }

    protected override void ComputeLayout()
    {
        // Order matters: ordinate labels set jag and jah first. The abscissa step reruns
        // RecalculateLayout, which reads them. The data table can then widen jag and replace jaj,
        // and ApplyMinimumEdges restores the floors last.
        LayoutOrdinateAxis();
        LayoutAbscissaAxis();
        KdiFO();
        AdjustAutoRanges();
        LayoutDataTable();
        ApplyMinimumEdges();
    }

    private void AdjustAutoRanges()
    {
        // When jak.X() holds, the vertical edge on the label side (jaj with jak.V(), else jai) is
        // rescaled by the share of the ordinate span beyond the crossing value. The jal.X() branch
        // does the same for the horizontal edges.
        if (jak.X())
        {
            if (jak.V())
                this.jaj = ScaleEdge(this.jaj,
                            jao.Height,
                            GetOrdinateLowerSpan(),
                            jal.K3().HHiFO(),
                            base.N());
            else
                this.jai = ScaleEdge(this.jai,
                            jao.Height,
                            GetOrdinateUpperSpan(),
                            jal.K3().HHiFO(),
                            base.N());
        }
        if (jal.X())
        {
            if (jal.V())
                this.jag = ScaleEdge(this.jag,
                            jao.Width,
                            GetAbscissaLowerSpan(),
                            jak.K3().HHiFO(),
                            GetEdgeMagnitude(true));
            else
                this.jah = ScaleEdge(this.jah,
                            jao.Width,
                            GetAbscissaUpperSpan(),
                            jak.K3().HHiFO(),
                            GetEdgeMagnitude(false));
        }
    }

    private void ApplyMinimumEdges()
    {
        EnsureMinimumHorizontalEdges();
        EnsureMinimumVerticalEdges();
    }

    private void EnsureMinimumHorizontalEdges()
    {
        jag = Math.Max(jag,
                       base.e());
        jah = Math.Max(jah,
                        base.e());
    }

    private void EnsureMinimumVerticalEdges()
    {
        jai = Math.Max(jai, base.N());
        jaj = Math.Max(jaj, base.N());
    }

    /// <summary>
    /// Example: edge 40 of size 400 gives 0.1, and span 25 of 100 gives 0.25. Unless
    /// NumericComparer.v accepts the pair, the result is (1 - 0.25) * 40 = 30. Otherwise minimum is
    /// returned.
    /// </summary>
    private static float ScaleEdge(float edge,
                                   float size,
                                   double span,
                                   double total,
                                   float minimum)
    {
        float relativeEdge = edge / size;
        double relativeSpan = span / total;
        if (!NumericComparer.v(relativeEdge, relativeSpan))
            return (1 - (float)relativeSpan) * edge;

        return minimum;
    }

    protected virtual void LayoutOrdinateAxis()
    {
        if (!jal.Hidden &&
            jal.u())
        {
            // In the TdiFU() branch only the overflow past the space outside TdiFb() is reserved.
            // A label width of 60 with TdiFb().Left at 45 sets jag to 15.
            float labelWidth = GetOrdinateLabelSize().Width + jal.T3();
            if (TdiFU() &&
                !IsLabelTruncated())
            {
                bool rightAligned = jal.T() &&
                                    jal.a() == AxisSide.Right;
                bool leftAligned = jal.T() &&
                                   jal.a() == AxisSide.Left;

                float leftOverflow = labelWidth - TdiFb().Left;
                float rightOverflow = labelWidth - jan.b().Width + TdiFb().Right;

                if (leftOverflow > 0 && leftAligned && jal.V())
                    jag = leftOverflow;

                if (rightOverflow > 0 && rightAligned && !jal.V())
                    jah = rightOverflow;
            }
            else
            {
                // Otherwise the whole label width goes on one side (left with jal.V()) and the
                // base minimum on the other.
                jag = jal.V() ? labelWidth : base.e();
                jah = jal.V() ? base.e() : labelWidth;
            }
        }
        // Runs even for a hidden or unlabelled axis, so jag and jah always end at or above
        // base.e().
        EnsureMinimumHorizontalEdges();
    }

    protected virtual void LayoutAbscissaAxis()
    {
        // Runs before the hidden check, so hxy and the side edges are refreshed even when no
        // abscissa labels are drawn.
        RecalculateLayout();

        if (jak.Hidden ||
            !jak.u())
            return;

        bool fit = hyd.t();
        // Overwrites the cached hxx, so later GetAbscissaLabelSize calls return this fitted size.
        hxx = hyd.d(hxy,
                    fit, jak,
                    TdiFm());
        float labelHeight = hxx.Height + jak.T3();
        // Labels below (jak.V()) reserve height plus inset in jaj and leave jai at the floor.
        // Otherwise the label height goes into jai.
        jai = jak.V() ?
                  base.N() : labelHeight;
        jaj = jak.V() ?
                  labelHeight + GetAbscissaInset(hxx.Height) : base.N();
    }

    private float GetAbscissaInset(float labelHeight)
    {
        // (hya.T() && jam) || hya.V() yields no inset. Otherwise the 17145 constant applies unless
        // NumericComparer.c accepts the label height, and the baseline offset is added.
        if (hya.T() &&
            jam ||
            hya.V())
            return 0.0f;

        float inset = NumericComparer.c(labelHeight) ? 0.0f : 17145.0f;
        inset += GetLabelBaselineOffset(true);
        return inset;
    }

    private float GetLabelBaselineOffset(bool extended)
    {
        float offset;
        // Rotation of ±90, or jak.V3().B(), needs no baseline offset. Otherwise the offset is the
        // V3().X() - V3().N() difference, or V3().I() when hyd.m() is false and extended is not
        // set.
        if (NumericComparer.d(Math.Abs(jak.c()), 90.0) ||
            jak.V3().B())
        {
            offset = 0;
        }
        else
        {
            float descent = jak.V3().X() -
                            jak.V3().N();
            if (hyd.m())
            {
                offset = !extended && jak.V() ?
                            0.0f : descent;
            }
            else
            {
                offset = extended ? descent : jak.V3().I();
            }
        }
        return offset;
    }

    private void LayoutDataTable()
    {
        if (hxz.Y().s() == null)
            return;

        // Axis labels are kept beside the table when jak.B() holds or jam is false.
        bool includeLabels = jak.B() ||
                             !jam;
        ChartAxis categoryAxis = jam ? jak : jal;

        hyb = new DataTableLayout(hxz.Y(), categoryAxis, jan, jao, jap);
        float tableWidth = hyb.c();
        // Example: a table 500000 wide reserves 576200 with labels and 652400 without. jag only
        // grows.
        float leftEdge = tableWidth + 76200 * (includeLabels ? 1 : 2);
        jag = Math.Max(jag, leftEdge);
        hyb.d(jam, jah, jag);
        // jaj is replaced, not grown, by the table height. With labels, 152400 + Y3() + T3() is
        // added, plus UnitConverter.x(2.5) when jam is false.
        jaj = hyb.t();
        if (includeLabels)
        {
            jaj += 152400 + jak.Y3() + jak.T3();
            jaj += jam ? 0 : UnitConverter.x(2.5);
        }
    }

    internal void RecalculateLayout()
    {
        ResetLabelStyle();

        // hxy is derived from the unit width, both plot extents and the label spacing.
        // AdjustSideEdges then sizes jag and jah from it.
        float unitWidth = GetUnitWidth();
        hxy = hyd.d(unitWidth,
                    TdiFm(),
                    TdiFO(),
                    GetAbscissaLabelSpacing());

        AdjustSideEdges();
    }

    private void ResetLabelStyle()
    {
        if (!hyc)
            jak.D().m().d((ChartDataSource)null);
    }

    private void AdjustSideEdges()
    {
        // Skipped when TdiFU() holds without hya.T(), or when a data table exists.
        if (TdiFU() && !hya.T() ||
            hxz.Y().s() != null)
            return;

        // Both magnitudes are re-read each pass after the edges grow; the loop ends only once both
        // edges reach them, and edges never shrink inside it.
        while (true)
        {
            float left = (float)GetEdgeMagnitude(true);
            float right = (float)GetEdgeMagnitude(false);
            if ((jag > left || NumericComparer.c(jag, left)) && (jah > right || NumericComparer.c(jah, right)))
                break;

            jag = Math.Max(jag, left);
            jah = Math.Max(jah, right);
        }
    }

    private float GetEdgeMagnitude(bool left)
    {
        return hyd.d(left, hxy,
                     GetCategoryWidth(),
                     TdiFm());
    }

    private float GetUnitWidth()
    {
        int count = hyd.t() ?
                 jak.K3().I() : jak.K3().K() - 1;

        int units;
        // With label spacing above 1, units count label slots: count 11 and spacing 3 give
        // round(12 / 3) = 4. Count 9 and spacing 4 give Math.Round(2.5) = 2, because it rounds to
        // even.
        if (GetAbscissaLabelSpacing() > 1)
        {
            units = (int)Math.Round((count + 1) / (double)GetAbscissaLabelSpacing());
        }
        else
        {
            units = jak.I() ? count : count + 1;
        }

        // !jap with jak.K() divides TdiFm(); other cases divide jao.Width. Zero units are treated
        // as 1.
        return ((!jap && jak.K() ?
                    TdiFm() : jao.Width)
                / (float)(units == 0 ? 1.0f : units));
    }

    private SizeF MeasureAbscissaLabels(float extent)
    {
        return hyd.d(extent, false,
                     jak,
                     TdiFm());
    }

    private SizeF MeasureOrdinateLabels(float extent)
    {
        return hyd.d(extent, false,
                     jal,
                     TdiFm());
    }

    private ChartAxis GetAxis(bool isOrdinate)
    {
        return isOrdinate ? jal : jak;
    }

    /// <summary>
    /// Returns dimensions of the plot area.
    /// </summary>
    internal RectangleF GetPlotBounds()
    {
        // Returns Empty when a data table exists, and also in the two fit cases below. Otherwise
        // it returns a rectangle moved or cut to make room for axis labels.
        if (!HasNoDataTable())
            return RectangleF.Empty;

        double labelRotation = jak.D().m().p().n();
        SizeF leadingLabelSize = hyd.d(true, hxy);
        SizeF trailingLabelSize = hyd.d(false, hxy);
        float minimumLeft = hyd.n(leadingLabelSize.Width);
        bool secondaryOnRight = hxz.Y().U().Count > 1 && jal.H() == AxisSide.Right;

        float leftMargin = GetLeftMargin(leadingLabelSize.Width, labelRotation);
        // Side effect: jan.v receives the left margin unless a secondary axis sits on the right.
        if (!secondaryOnRight)
            jan.v(leftMargin);

        float rightMargin = secondaryOnRight || !jak.Hidden && jak.u() ?
                GetRightMargin(trailingLabelSize.Width, leftMargin, labelRotation) : 0;

        // Positive when the plot plus the right margin passes jan.b().Width. Negative means spare
        // room.
        float overflow = TdiFb().Right + rightMargin - jan.b().Width;

        if (leftMargin < TdiFb().X && overflow < 0 &&
            (!jak.U3().A() || secondaryOnRight))
        {
            return RectangleF.Empty;
        }

        float left;
        // Example: chart width 1000, right margin 100, plot X 200 and width 750 give min(150, 200)
        // = 150. With a secondary axis on the right, the plot shifts left by the overflow but
        // stays at or above jan.Y().
        if (!secondaryOnRight)
            left = Math.Min(jan.b().Width - rightMargin - TdiFb().Width, TdiFb().X);
        else
            left = Math.Max(TdiFb().X - overflow, jan.Y());

        left = Math.Max(left, minimumLeft);
        left = Math.Max(left, leftMargin);

        float bottomMargin = !jak.Hidden && jak.U() && jak.V() ?
                    leadingLabelSize.Height + jak.T3() :
                    0;
        float bottomSpace = jan.b().Height - TdiFb().Bottom - bottomMargin;
        // A negative bottom space shrinks the height. Spare space leaves it unchanged.
        float height = TdiFb().Height + (bottomSpace < 0 ? bottomSpace : 0);

        if (leftMargin < TdiFb().X && overflow < 0 && bottomSpace > 0)
            return RectangleF.Empty;

        // Continuing the example, 150 + 750 + 100 does not exceed 1000, so the width stays 750.
        float width = left + TdiFb().Width + rightMargin > jan.b().Width ?
                            jan.b().Width - rightMargin - left :
                            TdiFb().Width;

        return new RectangleF(left, TdiFb().Y, width, height);
    }

    private float GetLeftMargin(float labelWidth,
                                double rotation)
    {
        bool leftLabels = jal.T() &&
                          jal.u() &&
                          jal.H() == AxisSide.Left;

        // A hidden jal needs no axis margin. Otherwise 17145 is reserved, plus label width and
        // T3() when its labels are on the left.
        float axisMargin = jal.Hidden ? 0 :
                  17145.0f + (leftLabels ?
                                   (GetOrdinateLabelSize().Width + jal.T3()) : 0);

        // Negative rotation reserves the full label width, other rotations half. On I() axes half
        // a category is subtracted: 80 wide at rotation 0 with a 60 category gives 40 - 30 = 10.
        float labelMargin = jak.I() ?
                Math.Max(0.0f, labelWidth * (rotation < 0.0f ? 1.0f : 0.5f) - GetCategoryWidth() / 2.0f) :
                labelWidth * (rotation < 0 ? 1.0f : 0.5f);

        return Math.Max(axisMargin, labelMargin);
    }

    private float GetRightMargin(float labelWidth,
                                 float leftMargin,
                                 double rotation)
    {
        float margin = jak.I() ?
                GetCategoryLabelOverhang(labelWidth, leftMargin, rotation) :
                GetLabelOverhang(labelWidth, rotation);

        if (!jal.Hidden &&
            jal.H() == AxisSide.Right &&
            jal.u())
        {
            float axisMargin = 17145.0f + GetOrdinateLabelSize().Width + jal.T3();
            margin = Math.Max(margin, axisMargin);
        }

        return margin;
    }

    private float GetCategoryLabelOverhang(float labelWidth,
                                           float leftMargin,
                                           double rotation)
    {
        float overhang;
        if (NumericComparer.d(Math.Abs(rotation), 90.0))
        {
            overhang = 0;
        }
        else
        {
            // Applies only when K3().K() equals the major tick count. Positive non-vertical
            // rotation then leaves the overhang at 0.
            if (jak.K3().K() == jak.K3().t().Length)
            {
                overhang = 0;
                if (NumericComparer.O(rotation) && hyd.b())
                {
                    float left = Math.Max(TdiFb().X, leftMargin);
                    float plotWidth = (left + TdiFb().Width > jan.b().Width) ?
                            jan.b().Width - left :
                            TdiFb().Width;

                    float categoryWidth = plotWidth / jak.K3().I();
                    float excess = categoryWidth - labelWidth;
                    // Example: a category of 100000 and a label of 60000 give excess 40000, so the
                    // overhang is -19272 + 54700 = 35428. An excess of about 113533 or more gives
                    // 0.
                    overhang = Math.Max(0.0f, -0.4818f * excess + 54700.0f);
                }
                else if (rotation < 0)
                {
                    float categoryWidth = jan.b().Width / jak.K3().K();
                    float cosine = (float)Math.Cos(NumericComparer.v(NumericComparer.t(rotation)));
                    float projectedHeight = LabelSizing.d(jak.D(), jan) * cosine;
                    // Rotated labels: 1.5 times the projected text height minus half a category
                    // plus 50800, floored at 0.
                    overhang = Math.Max(0.0f, 1.5f * projectedHeight - categoryWidth * 0.5f + 50800.0f);
                }
            }
            else
            {
                overhang = GetLabelOverhang(labelWidth, rotation);
            }
        }

        return overhang;
    }

    private static float GetLabelOverhang(float labelWidth,
                                          double rotation)
    {
        float overhang;
        // For a label 170 wide: 100 when NumericComparer.O accepts the rotation, 238 at ±90, 204
        // for positive and 113.3 for negative rotation. 0 only when no test matches.
        if (NumericComparer.O(rotation))
            overhang = labelWidth / 1.7f;
        else if (NumericComparer.d(Math.Abs(rotation), 90.0))
            overhang = labelWidth * 1.4f;
        else if (rotation > 0)
            overhang = labelWidth * 1.2f;
        else
            overhang = rotation < 0 ? labelWidth / 1.5f : 0;

        return overhang;
    }

    private float GetCenterOffset(double abscissa)
    {
        // On a log-scaled category axis the half-category offset is measured between
        // K3().d(abscissa) and the halfway point to the neighbouring unit, so its pixel size
        // varies along the axis.
        if (jak.s() && jak.K() && jak.I())
        {
            double lower = jak.K3().d(abscissa);
            double upper = lower + (NumericComparer.c(abscissa, lower) ? 1 : -1);
            double middle = (lower + upper) / 2;
            return GetPixelDistance(lower, middle);
        }

        if (!jak.I())
            return 0;

        return GetCategoryWidth() / 2.0f;
    }

    internal float GetPixelDistance(double from, double to)
    {
        float start = GetAbscissaOffset(from - jak.K3().g());
        float end = GetAbscissaOffset(to - jak.K3().g());
        // The absolute value makes the order of from and to irrelevant.
        return Math.Abs(start - end);
    }

    private bool HasNoDataTable()
    {
        return hxz.Y().s() == null;
    }

    public override ScaleKind GetScaleKind()
    {
        return ScaleKind.Cartesian;
    }

    public override AxisScaling GetScaling()
    {
        return jal.Scaling.n();
    }

    public override AxisScaling GetUnsupportedScaling()
    {
        // GetUnsupportedScaling, GetUnsupportedExtent and GetUnsupportedOffset all throw the same
        // NotSupportedException.
        throw new NotSupportedException(StringLookup.d(-2007893525));
    }

    public override AxisTick[] Ticks
    {
        // Returns jal's major ticks, not jak's.
        get { return jal.K3().t(); }
    }

    public override float GetUnsupportedExtent()
    {
        throw new NotSupportedException(StringLookup.d(-2007893525));
    }

    public override float GetUnsupportedOffset()
    {
        throw new NotSupportedException(StringLookup.d(-2007893525));
    }

    private float GetOrdinateLabelExtent()
    {
        // Outside TdiFU() the width from jan.e() is used. A non-V() axis gets the full chart
        // width. A V() axis gets left room plus one label and character width only when a unit is
        // over twice the LabelSizing.n height.
        if (!TdiFU())
            return jan.e();

        if (!jal.V())
            return jan.b().Width;

        float labelWidth = jal.D().m().V();
        float charWidth = jal.D().m().I();
        if (GetOrdinateUnitHeight() > LabelSizing.n(jal.D(), jan) * 2)
            return (TdiFb().Left + jal.T3() + labelWidth + charWidth);
        else
            return jan.e();
    }

    private double GetOrdinateScale()
    {
        // Pixels per value unit: a height of 300 over an HHiFO() of 60 gives 5.
        return TdiFO() / jal.K3().HHiFO();
    }

    private double GetAbscissaScale()
    {
        double maximum, logBase, scale;
        if (jak.s() && jak.K())
        {
            logBase = jak.Scaling.LogBase;
            maximum = jak.K3().u();
            if (jak.I())
            {
                // Category axes stretch the log maximum to 2 * max - 1.
                maximum = maximum * 2 - 1;
            }
            double minimum = jak.K3().g();
            // Example with base 10, K3().g() 1, maximum 100 and width 400: two powers of ten, 200
            // per power.
            scale = Math.Log(maximum, logBase) - Math.Log(minimum, logBase);
            scale = TdiFm() / scale;
        }
        else
        {
            scale = TdiFm() / jak.K3().HHiFO();
        }
        return scale;
    }

    private double GetOrdinateLowerSpan()
    {
        // Distance from the crossing value e() to the near end: g() 0, u() 100 and e() 20 give 20,
        // or 80 when reversed.
        return Math.Abs(jal.ReverseOrder ?
                        (jal.K3().u() - jal.K3().e()) :
                        (jal.K3().e() - jal.K3().g()));
    }

    private double GetOrdinateUpperSpan()
    {
        return jal.K3().HHiFO() - GetOrdinateLowerSpan();
    }

    private double GetAbscissaLowerSpan()
    {
        return Math.Abs(jak.ReverseOrder ?
                        (jak.K3().u() - jak.K3().e()) :
                        (jak.K3().e() - jak.K3().g()));
    }

    private double GetAbscissaUpperSpan()
    {
        return Math.Abs(jak.ReverseOrder ?
                        (jak.K3().e() - jak.K3().g()) :
                        (jak.K3().u() - jak.K3().e()));
    }

    private float GetOrdinateUnitHeight()
    {
        return TdiFO() / (jal.K3().t().Length - 1);
    }

    private float GetOrdinateFractionHeight()
    {
        return TdiFO() / (jal.K3().I() - 1);
    }

    private int GetOrdinateLabelSpacing()
    {
        // The X() height is used only when NumericComparer.O accepts the label angle and
        // NumericComparer.v accepts the cached height against X(). Otherwise N() is used.
        float labelHeight = NumericComparer.O(jak.c()) && NumericComparer.v(hxx.Height, jak.V3().X()) ?
                jak.V3().X() : jak.V3().N();

        // A data table doubles the height available per label.
        float available = hxz.Y().s() != null ?
                GetOrdinateFractionHeight() * 2f :
                GetOrdinateFractionHeight();
        return LabelSizing.d(available, labelHeight);
    }

    protected float GetCategoryWidth()
    {
        return TdiFm() /
                (jak.K3().t().Length - 1);
    }

    private float GetFractionWidth()
    {
        return TdiFm() /
                (jak.K3().I() - 1);
    }

    protected bool IsLabelTruncated()
    {
        return hya.T() && TdiFU() &&
               !NumericComparer.d((float)TdiFX().c(), 100f);
    }

    private int GetAbscissaLabelSpacing()
    {
        // An explicit label spacing wins. A fixed major unit gives 1, and only the fully automatic
        // case measures labels.
        if (!jak.TickLabels.IsAutoSpacing)
            return jak.TickLabels.Spacing;

        if (!jak.MajorUnitIsAuto)
            return 1;

        return ComputeAbscissaLabelSpacing();
    }

    private int ComputeAbscissaLabelSpacing()
    {
        float labelWidth = jak.I() ?
                   0.0f :
                   GetAbscissaLabelSize().Width;

        // Non-I() axes add one label width to the available width before splitting it across
        // K3().I() slots.
        float available = (TdiFU() && !IsLabelTruncated() ?
                   TdiFb().Width :
                   TdiFm()) + labelWidth;
        float perCategory = available / jak.K3().I();
        return hyd.d(perCategory,
                     GetFractionWidth(),
                     GetAbscissaLabelSize());
    }

    private float GetOrdinateCenterOffset()
    {
        // Half an ordinate unit when jal.I() holds. ToPlotPointWithOffset and the label positions
        // both apply it.
        return jal.I() ? GetOrdinateUnitHeight() / 2 : 0;
    }

    private SizeF GetOrdinateLabelSize()
    {
        // A measured size of zero width and height counts as empty, so it is remeasured on each
        // call.
        if (hxw.IsEmpty) // Avoid unnecessary recalculations.
            hxw = MeasureOrdinateLabels(GetOrdinateLabelExtent());

        return hxw;
    }

    protected SizeF GetAbscissaLabelSize()
    {
        // LayoutAbscissaAxis also writes hxx, so once set this returns that fitted size without
        // measuring.
        if (hxx.IsEmpty) // Avoid unnecessary recalculations.
            hxx = MeasureAbscissaLabels(TdiFm());

        return hxx;
    }
}
