/*
 * Converts category/value pairs into plot coordinates for a two-axis chart, with tod as the
 * category axis and toe as the value axis, and builds the axis lines, tick marks, tick labels,
 * per-tick lines and an optional data table from those coordinates. LayoutElements first sets the
 * plot insets tnz, toa, tob and toc in a fixed order, and ValueToPoint adds tnz and tob to every
 * point, so positions are only final after layout has run. The flag tof decides which input
 * coordinate is the category in ToPoint, and which step size GetBarWidth divides. Measured label
 * sizes are kept in aaay and aaaz and reused by later layout and placement steps.
 */
using System;
using System.Drawing;

internal class ChartAxisLayout : ChartLayoutBase {
    public override void ApplyLayout() {
        this.B();
    }

    /// <summary>
    /// Uses tod.K3().e() and toe.K3().e(), the same values ToPoint substitutes when an input is
    /// NaN.
    /// </summary>
    public override PointF GetOrigin() {
        return this.ValueToPoint(tod.K3().e(), toe.K3().e());
    }

    /// <summary>
    /// When tof is true, x is the category and y the value; otherwise the two are swapped. The
    /// point is then moved right by GetCategoryOffset and up by GetValueOffset. For example, with
    /// BUiFm() = 1000 and five major ticks the category step is 250, so when tod.I() is true every
    /// point moves 125 to the right.
    /// </summary>
    public override PointF ToPoint(double x, double y, bool snapToCategory) {
        double category = tof ? x : y;
        double value = tof ? y : x;
        if (double.IsNaN(category)) {
            category = tod.K3().e();
        }
        if (double.IsNaN(value)) {
            value = toe.K3().e();
        }
        PointF point = this.ValueToPoint(category, value, snapToCategory);
        return new PointF(point.X + this.GetCategoryOffset(category), point.Y - this.GetValueOffset());
    }

    /// <summary>
    /// Re-measures the category labels only if the LayoutPlot call changed tod.c(). The inset on
    /// the label side can only grow here, because both branches take Math.Max with the current
    /// value.
    /// </summary>
    public override void LayoutAxis(float x, float y, float width, float height) {
        base.LayoutAxis(x, y, width, height);
        // Returns before the second layout pass in any of these cases, for example when
        // aabb.Y().U() holds one series or none.
        if (aabc.T() || BUiFU() || aabb.Y().K() || aabb.Y().U().Count <= 1) {
            return;
        }
        // Taken before LayoutPlot so the value after that call can be compared with it.
        double rotation = tod.c();
        this.LayoutPlot();
        if (tod.Hidden || !tod.u()) {
            return;
        }
        // An unchanged tod.c() means the earlier measurement still holds. A data table also ends
        // this step, because LayoutDataTable takes care of the bottom inset in that case.
        if (rotation == tod.c() || aabb.Y().s() != null) {
            return;
        }
        float labelsHeight = this.MeasureCategoryLabels();
        if (tod.V()) {
            float bottom = labelsHeight + this.GetExtraLabelSpace(aaaz.Height);
            toc = Math.Max(bottom, toc);
            return;
        }
        tob = Math.Max(labelsHeight, tob);
    }

    internal PointF ValueToPoint(double category, double value) {
        return this.ValueToPoint(category, value, false);
    }

    /// <summary>
    /// Horizontal position is measured from tod.K3().g() and vertical position from toe.K3().g().
    /// Screen y grows downward, so a value axis that is not reversed uses BUiFO() - height. For
    /// example, with BUiFO() = 400 and a scaled height of 100, the result is y = 300 + tob. When
    /// the axis is reversed, y = 100 + tob.
    /// </summary>
    protected PointF ValueToPoint(double category, double value, bool snapToCategory) {
        // When snapping is asked for and tod.K() holds, the category is first replaced by
        // tod.K3().d(category).
        if (snapToCategory && tod.K()) {
            category = tod.K3().d(category);
        }
        float offset = tod.B() ? this.DateToHorizontal(category) : this.ToHorizontal(category - tod.K3().g());
        // A reversed category axis mirrors the offset inside the plot width BUiFm() before the
        // left inset tnz is added.
        float x = (tod.ReverseOrder ? BUiFm() - offset : offset) + tnz;
        float height = this.ToVertical(value - toe.K3().g());
        float y = toe.ReverseOrder ? height : BUiFO() - height;
        y += tob;
        return new PointF(x, y);
    }

    /// <summary>
    /// Days and Automatic units map linearly. Years counts whole years between the dates, and any
    /// other unit counts whole months. In both of those cases the fractional parts within the start
    /// and end periods are added, and the total is multiplied by one major-tick step. Example with
    /// months: start Jan 15 and value Mar 1 give 2 periods, a start fraction of 14/30 and an end
    /// fraction of 0, so the point lands 1.53 steps from the start.
    /// </summary>
    private float DateToHorizontal(double value) {
        if (tod.K3().X() == ZenbeMex.Drawing.Charts.AxisTimeUnit.Days || tod.K3().X() == ZenbeMex.Drawing.Charts.AxisTimeUnit.Automatic) {
            return this.ToHorizontal(value - tod.K3().g());
        }
        // One step is the plot width split over the gaps between major ticks.
        float step = BUiFm() / (tod.K3().t().Length - 1);
        DateTime date = DateTime.FromOADate(tod.K3().g());
        float startFraction, endFraction;
        DateTime startDate = date.Date;
        date = DateTime.FromOADate(value);
        DateTime endDate = date.Date;
        float periods = tod.K3().X() == ZenbeMex.Drawing.Charts.AxisTimeUnit.Years ? endDate.Year - startDate.Year : (endDate.Year - startDate.Year) * 12 + (endDate.Month - startDate.Month);
        startFraction = this.GetPeriodFraction(tod.K3().g());
        endFraction = this.GetPeriodFraction(value);
        return (periods + endFraction - startFraction) * step;
    }

    /// <summary>
    /// Returns the position of value inside its year or month as a fraction. The period runs from
    /// its first day to its last day, so the divisor is the period length minus one day. For
    /// example, Jan 16 in months mode gives 15/30 = 0.5.
    /// </summary>
    private float GetPeriodFraction(double value) {
        float periodStartValue;
        DateTime date = DateTime.FromOADate(value);
        float periodEndValue;
        DateTime periodEnd;
        DateTime day = date.Date;
        DateTime periodStart;
        if (tod.K3().X() == ZenbeMex.Drawing.Charts.AxisTimeUnit.Years) {
            periodStart = new DateTime(day.Year, 1, 1);
            date = periodStart.AddYears(1);
            periodEnd = date.AddDays(-1);
        } else {
            periodStart = new DateTime(day.Year, day.Month, 1);
            date = periodStart.AddMonths(1);
            periodEnd = date.AddDays(-1);
        }
        periodStartValue = (float) periodStart.ToOADate();
        periodEndValue = (float) periodEnd.ToOADate();
        // When FloatMath.c is true for the period length, the method returns 0 and does not
        // divide.
        return (float)(FloatMath.c(periodEndValue - periodStartValue) ? 0 : (value - periodStartValue) / (periodEndValue - periodStartValue));
    }

    /// <summary>
    /// Scales an offset that is already relative to the axis start. The caller must subtract
    /// tod.K3().g() first.
    /// </summary>
    internal float ToHorizontal(double value) {
        return ChartLayoutBase.d(value, this.GetHorizontalScale(), tod);
    }

    internal float ToVertical(double value) {
        return ChartLayoutBase.d(value, this.GetVerticalScale(), toe);
    }

    /// <summary>
    /// Each line runs at a category tick from value toe.K3().g() to toe.K3().u() at the category
    /// crossing position. tod.z() drives the non-major pass and tod.w() drives the major pass.
    /// </summary>
    protected override void DrawCategoryLines() {
        PointF start = this.ValueToPoint(tod.K3().e(), toe.K3().g());
        PointF end = this.ValueToPoint(tod.K3().e(), toe.K3().u());
        if (tod.z() != null) {
            DrawTicks(start, end, false, false);
        }
        if (tod.w() != null) {
            DrawTicks(start, end, false, true);
        }
    }

    /// <summary>
    /// The counterpart of DrawCategoryLines: horizontal lines at value ticks, spanning the category
    /// range from tod.K3().g() to tod.K3().u().
    /// </summary>
    protected override void DrawValueLines() {
        PointF start = this.ValueToPoint(tod.K3().g(), toe.K3().e());
        PointF end = this.ValueToPoint(tod.K3().u(), toe.K3().e());
        if (toe.z() != null) {
            DrawTicks(start, end, true, false);
        }
        if (toe.w() != null) {
            DrawTicks(start, end, true, true);
        }
    }

    /// <summary>
    /// For each tick whose S6iFB() is true and that TickMarkSpacing does not skip, draws a line
    /// across the whole start-to-end span at the tick's position. Only one coordinate is taken from
    /// the tick; the other comes from start and end.
    /// </summary>
    protected virtual void DrawTicks(PointF start, PointF end, bool isValueAxis, bool isMajor) {
        ZenbeMex.Drawing.Charts.ChartAxis axis = isValueAxis ? toe : tod;
        int index;
        AxisTick tick;
        AxisTick[] ticks = isMajor ? axis.K3().t() : axis.K3().n();
        TickLabelInfo lineFormat = isMajor ? axis.w().v() : axis.z().v();
        for (index = 0; index < ticks.Length; index++) {
            tick = ticks[index];
            if (tick.S6iFB() && !ChartAxisLayout.IsSkipped(index, 0, axis.TickMarkSpacing)) {
                double category = isValueAxis ? tod.K3().e() : tick.S6iFg();
                double value = isValueAxis ? tick.S6iFg() : toe.K3().e();
                PointF lineStart, lineEnd;
                PointF point = this.ValueToPoint(category, value);
                lineStart = isValueAxis ? new PointF(start.X, point.Y) : new PointF(point.X, start.Y);
                lineEnd = isValueAxis ? new PointF(end.X, point.Y) : new PointF(point.X, end.Y);
                DrawTickLine(lineStart, lineEnd, lineFormat, isMajor, axis.T());
            }
        }
    }

    protected virtual void DrawTickLine(PointF start, PointF end, TickLabelInfo lineFormat, bool isMajor, bool axisFlag) {
        this.d(start, end, lineFormat, isMajor);
    }

    /// <summary>
    /// The axis line is always added to a group under the Abscissa element. Tick marks and labels
    /// follow only when the axis allows them.
    /// </summary>
    protected override RenderGroup BuildCategoryElements() {
        PointF start = this.ValueToPoint(tod.K3().g(), toe.K3().e());
        PointF end = this.ValueToPoint(tod.K3().u(), toe.K3().e());
        RenderGroup group = new RenderGroup(null);
        ((IRenderParent) tog.d(ChartElementKind.Abscissa)).d((IRenderChild) group);
        // When aabc.T() holds, the line uses a new TickLabelInfo instead of tod.l().
        TickLabelInfo lineFormat = aabc.T() ? new TickLabelInfo() : tod.l();
        this.d(start, end, tod.I3(), group, lineFormat);
        // When a data table exists, tof is set and tod.B() is false, only the axis line is built.
        // No marks or labels are added in that case.
        if (aabd != null && tof && !tod.B()) {
            return group;
        }
        if (tod.MajorTickMark != ZenbeMex.Drawing.Charts.AxisTickMark.None) {
            this.AddTickMarks(true, group, false);
        }
        if (tod.MinorTickMark != ZenbeMex.Drawing.Charts.AxisTickMark.None) {
            this.AddTickMarks(false, group, false);
        }
        // Tick marks are still added when tod.u() is false; only the labels are left out.
        if (!tod.u()) {
            return group;
        }
        this.AddTickLabels(false);
        this.ResetTextFormat();
        return group;
    }

    /// <summary>
    /// Unlike the category side, value labels are always added here, with no check of toe.u() or of
    /// a data table.
    /// </summary>
    protected override RenderGroup BuildValueElements() {
        PointF start = this.ValueToPoint(tod.K3().e(), toe.K3().g());
        PointF end = this.ValueToPoint(tod.K3().e(), toe.K3().u());
        RenderGroup group = new RenderGroup(null);
        ((IRenderParent) tog.d(ChartElementKind.Ordinate)).d((IRenderChild) group);
        TickLabelInfo lineFormat = aabc.T() ? new TickLabelInfo() : toe.l();
        this.d(start, end, toe.I3(), group, lineFormat);
        if (toe.MajorTickMark != ZenbeMex.Drawing.Charts.AxisTickMark.None) {
            this.AddTickMarks(true, group, true);
        }
        if (toe.MinorTickMark != ZenbeMex.Drawing.Charts.AxisTickMark.None) {
            this.AddTickMarks(false, group, true);
        }
        this.AddTickLabels(true);
        return group;
    }

    /// <summary>
    /// The first major tick's m() being TickMarkState.None shifts the spacing pattern by one. For
    /// example, with spacing 3, ticks 1, 4 and 7 get labels instead of 0, 3 and 6.
    /// </summary>
    private void AddTickLabels(bool isValueAxis) {
        ZenbeMex.Drawing.Charts.ChartAxis axis = this.GetAxis(isValueAxis);
        int index, visibleCount;
        AxisTick tick;
        int firstOffset = axis.K3().t()[0].m() == TickMarkState.None ? 1 : 0;
        int spacing = isValueAxis ? this.GetValueLabelSpacing() : this.GetLabelSpacing();
        visibleCount = 0;
        // In this case TickLineRenderer lays out the category labels, and the loop below does not
        // run.
        if (!isValueAxis && axis.b() && !axis.T() && axis.U3().N() != ZenbeMex.Drawing.Charts.ChartSeriesType.Waterfall) {
            TickLineRenderer renderer = new TickLineRenderer(tog, tod, toe, this, aabf, aaba, this.GetLabelSpacing());
            renderer.d();
            return;
        }
        for (index = 0; index < axis.K3().t().Length; index++) {
            tick = axis.K3().t()[index];
            // When axis.B() is true on the category axis, only visible ticks are counted, so the
            // spacing applies to shown labels and not to raw tick indexes.
            int position = axis.B() && !isValueAxis ? visibleCount : index;
            if (TickVisibility.v(tick.S6iFO())) {
                // On the value axis, aabb.Y().V() makes every visible tick get a label regardless
                // of spacing.
                if (!ChartAxisLayout.IsSkipped(position, firstOffset, spacing) || isValueAxis && aabb.Y().V()) {
                    this.AddDataLabel(tick, isValueAxis);
                }
                visibleCount++;
            }
        }
    }

    /// <summary>
    /// Major marks use axis.K3().t() and minor marks use axis.K3().n(). When there are exactly two
    /// major ticks, every tick in the list takes part even if its S6iFB() is false.
    /// </summary>
    private void AddTickMarks(bool isMajor, RenderGroup group, bool isValueAxis) {
        ZenbeMex.Drawing.Charts.ChartAxis axis = this.GetAxis(isValueAxis);
        int visibleCount;
        ZenbeMex.Drawing.Charts.AxisTickMark tickMark = isMajor ? axis.MajorTickMark : axis.MinorTickMark;
        AxisTick[] ticks = isMajor ? axis.K3().t() : axis.K3().n();
        bool hasTwoMajorTicks = axis.K3().t().Length == 2;
        // When axis.B() is true, the marks follow the label spacing and the running count of drawn
        // ticks. Otherwise they follow TickMarkSpacing and the tick's own c() index.
        int spacing = axis.B() ? this.GetLabelSpacing() : axis.TickMarkSpacing;
        visibleCount = 0;
        foreach (AxisTick tick in ticks) {
            int position = axis.B() ? visibleCount : tick.c();
            if (tick.S6iFB() || hasTwoMajorTicks) {
                if (!ChartAxisLayout.IsSkipped(position, 0, spacing)) {
                    this.AddTickMark(tick, tickMark, isValueAxis, group);
                }
                visibleCount++;
            }
        }
    }

    /// <summary>
    /// Draws one mark from the tick's point on the axis, using M3() as the length. For a bottom
    /// axis with Outside and M3() = 5, startY moves +5 and endY stays put, so the mark points down,
    /// away from the plot. Cross moves the start +5 and the end -5, so the mark spans both sides.
    /// </summary>
    private void AddTickMark(AxisTick tick, ZenbeMex.Drawing.Charts.AxisTickMark tickMark, bool isValueAxis, RenderGroup group) {
        ZenbeMex.Drawing.Charts.ChartAxis axis;
        float startY, endY, startX, endX, crossOffset, topLeftOffset, bottomRightOffset;
        double category = isValueAxis ? tod.K3().e() : tick.S6iFg();
        double value = isValueAxis ? tick.S6iFg() : toe.K3().e();
        axis = this.GetAxis(isValueAxis);
        AxisPosition position;
        PointF point = this.ValueToPoint(category, value);
        startY = point.Y;
        endY = point.Y;
        startX = point.X;
        endX = point.X;
        topLeftOffset = tickMark == ZenbeMex.Drawing.Charts.AxisTickMark.Outside ? -axis.M3() : axis.M3();
        bottomRightOffset = tickMark == ZenbeMex.Drawing.Charts.AxisTickMark.Inside ? -axis.M3() : axis.M3();
        crossOffset = tickMark == ZenbeMex.Drawing.Charts.AxisTickMark.Cross ? -axis.M3() : 0;
        position = axis.a();
        // Top and Left use the top-left offset and the other positions use the bottom-right one,
        // so Outside always points away from the plot whichever side the axis is on.
        switch (position) {
        case AxisPosition.Top:
            startY += topLeftOffset;
            endY += crossOffset;
            break;
        case AxisPosition.Left:
            startX += topLeftOffset;
            endX += crossOffset;
            break;
        case AxisPosition.Right:
            startX += bottomRightOffset;
            endX += crossOffset;
            break;
        case AxisPosition.Bottom:
        default:
            startY += bottomRightOffset;
            endY += crossOffset;
            break;
        }
        this.d(new PointF(startX, startY), new PointF(endX, endY), axis.I3(), group, axis.l());
    }

    /// <summary>
    /// A spacing of 0 skips nothing. Otherwise only positions where (index - offset) is a multiple
    /// of spacing are kept. A negative difference gives a remainder of zero or less, so it is never
    /// skipped. Example: index 5, offset 1, spacing 2 gives 4 % 2 = 0, which is kept.
    /// </summary>
    private static bool IsSkipped(int index, int offset, int spacing) {
        return spacing != 0 && (index - offset) % spacing > 0;
    }

    /// <summary>
    /// The label is anchored at the tick value on its own axis and at K3().N() on the other axis.
    /// That anchor is different from the e() value used for marks and lines.
    /// </summary>
    protected override void AddDataLabel(AxisTick tick, bool isValueAxis) {
        ZenbeMex.Drawing.Charts.ChartAxis axis;
        DataLabel label;
        double category = isValueAxis ? tod.K3().N() : tick.S6iFg();
        PointF point;
        double value = isValueAxis ? tick.S6iFg() : toe.K3().N();
        axis = this.GetAxis(isValueAxis);
        point = this.ValueToPoint(category, value);
        ValueTick valueTick = tick as ValueTick;
        // For value ticks with an active display unit, the label shows a ShiftedTick whose value
        // was passed through ValueTick.d with the axis's t() and P() settings.
        AxisTick labelTick = !axis.T() && valueTick != null && axis.DisplayUnit.B() ? new ShiftedTick(tick.c(), ValueTick.d(tick.S6iFg(), axis.t(), axis.P())) : tick;
        int labelLimit = isValueAxis ? 22 : aaax;
        // Value labels get a minimum height of at least one value step. Category labels get none
        // and are limited in width by aaba, the width computed in LayoutPlot.
        float minHeight = isValueAxis ? Math.Max(this.GetValueStepSize(), LayoutMath.t(aabf.d(), tog)) : 0;
        float maxWidth = isValueAxis ? this.GetValueLabelWidth() : aaba;
        bool wrap = aabf.N() && !isValueAxis;
        label = aabf.d(labelTick, maxWidth, wrap, minHeight, BUiFm(), labelLimit, axis);
        PointF position = isValueAxis ? this.GetValueLabelPosition(label, point) : this.GetDataLabelPosition(label, category, point);
        RenderGroup labels = isValueAxis ? tog.d(ChartElementKind.OrdinateDataLabels) : tog.d(ChartElementKind.AbscissaDataLabels);
        label.t().N0iFd().d(position.X, position.Y, TextAlignment.Left);
        ((IRenderParent) labels).d((IRenderChild) label.t());
    }

    /// <summary>
    /// Does nothing until LayoutDataTable has created aabd.
    /// </summary>
    protected override void AddDataTable() {
        if (aabd == null) {
            return;
        }
        RenderGroup group = tog.d(ChartElementKind.DataTable2D);
        ((IRenderParent) group).d();
        ((IRenderParent) group).d((IRenderChild) this.CreateDataTable());
    }

    /// <summary>
    /// The height passed in is the measured category label height plus tod.T3() and tod.M3().
    /// </summary>
    protected RenderGroup CreateDataTable() {
        SizeF titleSize = this.GetTitleSize();
        float labelsHeight = titleSize.Height + tod.T3() + tod.M3();
        return aabd.d(tnz, toa, toc, tof, labelsHeight);
    }

    /// <summary>
    /// The label is centred vertically on the tick after the value offset is applied. A left-side
    /// axis puts the label's right edge a gap away from the point; a right-side axis starts the
    /// label gap to the right.
    /// </summary>
    private PointF GetValueLabelPosition(DataLabel label, PointF point) {
        float x = point.X;
        float y = point.Y;
        float gap;
        RectangleF bounds = BUiFb();
        float available = bounds.X + (this.IsRotatedLabels() ? tnz : 0) - this.GetValueLabelSize().Width;
        gap = toe.T3();
        bool isLeft = toe.V();
        // The gap is cut to the space left of the plot when that space is smaller. For example,
        // available = 30 and gap = 50 gives an offset of 30, and available = -10 gives 0.
        float offset = (BUiFU() && aabd == null) & isLeft && available - gap < 0 ? Math.Max(available, 0) : gap;
        float baseY = y;
        float shift = -this.GetValueOffset();
        bounds = label.n();
        y = baseY + (shift - bounds.Height / 2);
        float dx;
        if (!isLeft) {
            dx = gap;
        } else {
            bounds = label.n();
            dx = -(bounds.Width + offset);
        }
        return new PointF(x + dx, y);
    }

    /// <summary>
    /// Below the axis (tod.V() true) the label starts tod.T3() under the point; otherwise it ends
    /// tod.T3() above it. Horizontally the label moves by the category offset plus aabf.t of its
    /// width.
    /// </summary>
    internal PointF GetDataLabelPosition(DataLabel label, double category, PointF point) {
        float x = point.X;
        float y = point.Y;
        float rotationOffset = this.GetLabelRotationOffset(false);
        y += rotationOffset;
        y += tod.V() ? tod.T3() : -(label.n().Height + tod.T3());
        return new PointF(x + (this.GetCategoryOffset(category) + aabf.t(label.n().Width)), y);
    }

    /// <summary>
    /// Splits one step among count bars, the gap and the overlaps. For example, step 300, three
    /// bars, gap 150 and overlap 0 give 300 / 4.5 = 66.7. With overlap 100 the result is 300 / 2.5
    /// = 120.
    /// </summary>
    public override float GetBarWidth(int count, int gapWidth, int overlap) {
        return (tof ? this.GetCategoryStepSize() : this.GetValueStepSize()) / (count + gapWidth / 100.0f - overlap / 100.0f * (count - 1));
    }

    /// <summary>
    /// The minimum insets are applied last, so none of the earlier steps can leave an inset below
    /// base.e() or base.N().
    /// </summary>
    protected override void LayoutElements() {
        LayoutValueAxisInsets();
        LayoutCategoryInsets();
        bUiFO();
        this.ApplyCrossingInsets();
        this.LayoutDataTable();
        this.ApplyMinimumInsets();
    }

    /// <summary>
    /// When an axis has X() set, the inset on that axis's label side shrinks by the scaled distance
    /// between the plot edge and the crossing point, because the labels now sit inside the plot.
    /// The result never falls below the given minimum.
    /// </summary>
    private void ApplyCrossingInsets() {
        if (tod.X()) {
            double valueRange = toe.K3().x1iFO();
            if (tod.V()) {
                toc = GetCrossingInset(toc, BUiFO(), this.GetValueBelowCross(), valueRange, base.N());
            } else {
                tob = GetCrossingInset(tob, BUiFO(), this.GetValueAboveCross(), valueRange, base.N());
            }
        }
        if (toe.X()) {
            float minimum = this.GetLabelOverhang(toe.V());
            double categoryRange = tod.K3().x1iFO();
            if (toe.V()) {
                tnz = GetCrossingInset(tnz, BUiFm(), this.GetCategoryBeforeCross(), categoryRange, minimum);
                // The return skips the toa branch, so only one horizontal side is changed.
                return;
            }
            toa = GetCrossingInset(toa, BUiFm(), this.GetCategoryAfterCross(), categoryRange, minimum);
        }
    }

    private void ApplyMinimumInsets() {
        this.ApplyMinimumHorizontalInsets();
        this.ApplyMinimumVerticalInsets();
    }

    private void ApplyMinimumHorizontalInsets() {
        tnz = Math.Max(tnz, base.e());
        toa = Math.Max(toa, base.e());
    }

    private void ApplyMinimumVerticalInsets() {
        tob = Math.Max(tob, base.N());
        toc = Math.Max(toc, base.N());
    }

    /// <summary>
    /// scale turns value units into length over the part of the range beyond the crossing. For
    /// example, inset 100, length 400, range 10 and distance 2 give scale 50, and the inset drops
    /// to the larger of 0 and the minimum.
    /// </summary>
    private static float GetCrossingInset(float inset, float length, double distance, double range, float minimum) {
        double scale = length / (range - distance);
        return Math.Max(inset - (float)(scale * distance), minimum);
    }

    /// <summary>
    /// When the plot is placed by BUiFb() and labels are not rotated, only the part of the label
    /// width that spills past the plot bounds is reserved. Otherwise the full label width goes on
    /// the axis side and base.e() on the other side.
    /// </summary>
    protected virtual void LayoutValueAxisInsets() {
        if (!toe.Hidden && toe.u()) {
            float labelsWidth = this.GetValueLabelSize().Width + toe.T3();
            float leftOverflow, rightOverflow;
            if (BUiFU() && !this.IsRotatedLabels()) {
                leftOverflow = labelsWidth - BUiFb().Left;
                rightOverflow = labelsWidth - tog.b().Width + BUiFb().Right;
                if (leftOverflow > 0 && toe.V()) {
                    tnz = leftOverflow;
                }
                if (rightOverflow > 0 && !toe.V()) {
                    toa = rightOverflow;
                }
            } else {
                tnz = toe.V() ? labelsWidth : base.e();
                toa = toe.V() ? base.e() : labelsWidth;
            }
        }
        this.ApplyMinimumHorizontalInsets();
    }

    /// <summary>
    /// Runs LayoutPlot even when the category axis is hidden, so aaba and the horizontal insets are
    /// updated either way.
    /// </summary>
    protected virtual void LayoutCategoryInsets() {
        this.LayoutPlot();
        if (tod.Hidden || !tod.u()) {
            return;
        }
        float labelsHeight = this.MeasureCategoryLabels();
        tob = tod.V() ? base.N() : labelsHeight;
        toc = tod.V() ? labelsHeight + this.GetExtraLabelSpace(aaaz.Height) : base.N();
    }

    /// <summary>
    /// Returns 0 in the aabc cases. Otherwise it adds the fixed 17145 when
    /// FloatMath.c(labelsHeight) is false, plus the full rotation offset.
    /// </summary>
    private float GetExtraLabelSpace(float labelsHeight) {
        if (aabc.T() && tof || aabc.V()) {
            return 0;
        }
        return (FloatMath.c(labelsHeight) ? 0 : 17145.0f) + this.GetLabelRotationOffset(true);
    }

    private float GetLabelRotationOffset(bool full) {
        double rotation = Math.Abs(tod.c());
        bool hasMultipleSeries = aabb.Y().U().Count > 1;
        // By operator precedence this reads as V3().B() && (rotation is not 0 by FloatMath.d, or
        // there is more than one series).
        bool isIgnored = tod.V3().B() && !FloatMath.d(rotation, 0) | hasMultipleSeries;
        if (FloatMath.d(rotation, 90) | isIgnored) {
            return 0;
        }
        // The difference between the V3() F() and Y() sizes is the extra space used when labels
        // are not at 90.
        float difference = tod.V3().F() - tod.V3().Y();
        if (!aabf.T()) {
            if (!full) {
                return tod.V3().V();
            }
            return difference;
        }
        if (full || !tod.V()) {
            return difference;
        }
        return 0;
    }

    /// <summary>
    /// Builds aabd from the chart data. The layouts and drawing above check this field for the data
    /// table. The bottom inset toc is replaced by the table's height, not maxed with it.
    /// </summary>
    private void LayoutDataTable() {
        if (aabb.Y().s() == null) {
            return;
        }
        bool showsCategories = tod.B() || !tof;
        ZenbeMex.Drawing.Charts.ChartAxis axis = tof ? tod : toe;
        aabd = new DataTableLayout(aabb.Y(), axis, tog, toh, toi);
        // Reserves 76200 once beside the table's own width when categories are shown in it, and
        // twice when they are not.
        float inset = aabd.c() + 76200.0f * (showsCategories ? 1 : 2);
        tnz = Math.Max(tnz, inset);
        aabd.d(tof, toa, tnz);
        toc = aabd.t();
        if (showsCategories) {
            toc += 152400.0f + tod.Y3() + tod.T3();
            toc += tof ? 0 : LengthUnits.k(2.5);
        }
    }

    /// <summary>
    /// Sets aaba, the width each category label may use. MeasureCategoryLabels, AddDataLabel and
    /// GetAxisBounds all depend on it, so this must run before them.
    /// </summary>
    internal void LayoutPlot() {
        this.ResetTextFormat();
        float slotWidth = this.GetLabelSlotWidth();
        aaba = aabf.d(slotWidth, BUiFm(), BUiFO(), (float) this.GetLabelSpacing());
        this.FitLabelInsets();
    }

    /// <summary>
    /// Overwrites aaaz, the cached size that GetTitleSize returns, with the latest measurement.
    /// </summary>
    private float MeasureCategoryLabels() {
        bool wrap = aabf.e();
        aaaz = aabf.d(aaba, wrap, tod, BUiFm());
        return aaaz.Height + tod.T3();
    }

    /// <summary>
    /// Unless aabe is set, calls d(null) on tod.q().u().
    /// </summary>
    private void ResetTextFormat() {
        if (!aabe) {
            tod.q().u().d((ChartTextFormat) null);
        }
    }

    private void FitLabelInsets() {
        // Skips the overhang fitting when the plot is placed by BUiFb() without aabc.T(), or when
        // a data table exists.
        if (BUiFU() && !aabc.T() || aabb.Y().s() != null) {
            return;
        }
        // Repeats until the current insets cover both overhangs, because the overhangs can depend
        // on the insets. Each pass only widens tnz and toa, never narrows them.
        while (true) {
            float left = (float) this.GetLabelOverhang(true);
            float right = (float) this.GetLabelOverhang(false);
            if (FloatMath.c(tnz, Math.Max(tnz, left)) && FloatMath.c(toa, Math.Max(toa, right))) {
                break;
            }
            tnz = Math.Max(tnz, left);
            toa = Math.Max(toa, right);
        }
    }

    private float GetLabelOverhang(bool left) {
        return aabf.d(left, aaba, this.GetCategoryStepSize(), BUiFm());
    }

    /// <summary>
    /// For example, lastIndex 9 with spacing 3 gives Math.Round(10 / 3) = 3 slots. Math.Round
    /// rounds halves to even, so lastIndex 4 with spacing 2 gives 2 slots, not 3. With spacing 1, a
    /// between-ticks axis (tod.I()) counts lastIndex slots.
    /// </summary>
    private float GetLabelSlotWidth() {
        int lastIndex = aabf.e() ? tod.K3().V() : tod.K3().I() - 1;
        int slotCount;
        if (this.GetLabelSpacing() > 1) {
            slotCount = (int) Math.Round((double)(lastIndex + 1) / this.GetLabelSpacing());
        } else {
            slotCount = tod.I() ? lastIndex : lastIndex + 1;
        }
        float width;
        if (!toi && tod.K()) {
            width = BUiFm();
        } else {
            RectangleF bounds = toh;
            width = bounds.Width;
        }
        // A count of zero is treated as one, so the whole width becomes a single slot.
        return width / (slotCount == 0 ? 1 : slotCount);
    }

    private SizeF MeasureCategoryLabelSize(float width) {
        return aabf.d(width, false, tod, BUiFm());
    }

    private SizeF MeasureValueLabelSize(float width) {
        return aabf.d(width, false, toe, BUiFm());
    }

    private ZenbeMex.Drawing.Charts.ChartAxis GetAxis(bool isValueAxis) {
        if (!isValueAxis) {
            return tod;
        }
        return toe;
    }

    /// <summary>
    /// Returns RectangleF.Empty when a data table exists or when the current plot bounds already
    /// fit. Otherwise it returns a rectangle moved and narrowed so the first and last category
    /// labels, and any right-side value labels, stay inside tog.b().
    /// </summary>
    internal RectangleF GetAxisBounds() {
        if (!this.HasNoDataTable()) {
            return RectangleF.Empty;
        }
        RectangleF plotBounds;
        float left, leftOverhang;
        bool isRightValueAxis;
        float rightOverhang;
        SizeF chartSize;
        float overflow, bottomSpace;
        double rotation = aabf.d().u().p().n();
        float minLeft, labelsHeight, height, width;
        SizeF firstLabelSize = aabf.d(true, aaba);
        SizeF lastLabelSize = aabf.d(false, aaba);
        minLeft = aabf.n(firstLabelSize.Width);
        isRightValueAxis = aabb.Y().U().Count > 1 && toe.a() == AxisPosition.Right;
        leftOverhang = this.GetLeftOverhang(firstLabelSize.Width, rotation);
        if (!isRightValueAxis) {
            tog.v(leftOverhang);
        }
        rightOverhang = isRightValueAxis || !tod.Hidden && tod.u() ? this.GetRightOverhang(lastLabelSize.Width, leftOverhang, rotation) : 0;
        plotBounds = BUiFb();
        float right = plotBounds.Right + rightOverhang;
        chartSize = tog.b();
        overflow = right - chartSize.Width;
        float requiredLeft = leftOverhang;
        plotBounds = BUiFb();
        // By operator precedence the last part is (!tod.U3().r() | isRightValueAxis). The plot is
        // kept as is when the left overhang fits and nothing spills past the right edge.
        if (requiredLeft < plotBounds.X && overflow < 0 && !tod.U3().r() | isRightValueAxis) {
            return RectangleF.Empty;
        }
        float candidateLeft;
        if (!isRightValueAxis) {
            chartSize = tog.b();
            // Example: chart 1000, plot X 100 and width 800, right overhang 150 give maxLeft = 50.
            // The plot moves to 50, and 50 + 800 + 150 = 1000 still fits, so the width stays 800.
            float available = chartSize.Width - rightOverhang;
            plotBounds = BUiFb();
            float maxLeft = available - plotBounds.Width;
            plotBounds = BUiFb();
            candidateLeft = Math.Min(maxLeft, plotBounds.X);
        } else {
            plotBounds = BUiFb();
            // With a right value axis, the plot moves left by the overflow but not past tog.Y().
            candidateLeft = Math.Max(plotBounds.X - overflow, tog.Y());
        }
        left = candidateLeft;
        left = Math.Max(left, minLeft);
        left = Math.Max(left, leftOverhang);
        labelsHeight = !tod.Hidden && tod.U() && tod.V() ? firstLabelSize.Height + tod.T3() : 0;
        chartSize = tog.b();
        float chartHeight = chartSize.Height;
        plotBounds = BUiFb();
        bottomSpace = chartHeight - plotBounds.Bottom - labelsHeight;
        plotBounds = BUiFb();
        // When the labels under the axis do not fit below the plot, the height shrinks by the
        // shortfall.
        height = plotBounds.Height + (bottomSpace < 0 ? bottomSpace : 0);
        float currentLeft = leftOverhang;
        plotBounds = BUiFb();
        if (currentLeft < plotBounds.X && overflow < 0 && bottomSpace > 0) {
            return RectangleF.Empty;
        }
        float newLeft = left;
        plotBounds = BUiFb();
        float newRight = newLeft + plotBounds.Width + rightOverhang;
        chartSize = tog.b();
        float newWidth;
        // If the moved plot plus the right overhang would pass the chart width, the width is cut
        // to what remains.
        if (!(newRight > chartSize.Width)) {
            plotBounds = BUiFb();
            newWidth = plotBounds.Width;
        } else {
            chartSize = tog.b();
            newWidth = chartSize.Width - rightOverhang - left;
        }
        width = newWidth;
        float x = left;
        plotBounds = BUiFb();
        return new RectangleF(x, plotBounds.Y, width, height);
    }

    /// <summary>
    /// With negative rotation the whole label width overhangs; otherwise half of it does, since the
    /// label is centred on the tick. On a between-ticks axis half a step is taken back, so a width
    /// of 400 with step 300 gives max(0, 200 - 150) = 50. Left value labels raise the minimum to
    /// 17145 plus their width plus toe.T3().
    /// </summary>
    private float GetLeftOverhang(float labelWidth, double rotation) {
        bool hasLeftLabels = toe.T() && toe.u() && toe.a() == AxisPosition.Left;
        float minimum;
        if (toe.Hidden || !toe.u() || !toe.V()) {
            minimum = 0;
        } else {
            minimum = 17145.0f + (hasLeftLabels ? this.GetValueLabelSize().Width + toe.T3() : 0);
        }
        float overhang, extra;
        bool hasMultipleSeries = aabb.Y().U().Count > 1;
        float factor = rotation < 0.0 ? 1.0f : 0.5f;
        overhang = labelWidth * factor;
        extra = 0;
        if (rotation == 0.0 && !tod.Hidden) {
            if (!hasMultipleSeries || !hasLeftLabels) {
                extra = tog.t().sfg;
            }
        }
        float result = tod.I() ? Math.Max(0, overhang - this.GetCategoryStepSize() / 2) : overhang + extra;
        return Math.Max(minimum, result);
    }

    /// <summary>
    /// When value labels sit on the right, the overhang is at least 17145 plus the value label
    /// width plus toe.T3().
    /// </summary>
    private float GetRightOverhang(float labelWidth, float left, double rotation) {
        float overhang = tod.I() ? this.GetBetweenRightOverhang(labelWidth, left, rotation) : ChartAxisLayout.GetRotatedOverhang(labelWidth, rotation);
        if (!toe.Hidden && !toe.V() && toe.u()) {
            float gap = 17145.0f;
            SizeF labelSize = this.GetValueLabelSize();
            float required = gap + labelSize.Width + toe.T3();
            overhang = Math.Max(overhang, required);
        }
        return overhang;
    }

    /// <summary>
    /// Returns 0 at ±90. When tod.K3().I() equals the number of major ticks, only the two formulas
    /// below apply, and any other rotation leaves 0.
    /// </summary>
    private float GetBetweenRightOverhang(float labelWidth, float left, double rotation) {
        float overhang;
        if (FloatMath.d(Math.Abs(rotation), 90)) {
            overhang = 0;
        } else if (tod.K3().I() == tod.K3().t().Length) {
            overhang = 0;
            if (FloatMath.g(rotation) && aabf.M()) {
                RectangleF bounds = BUiFb();
                float plotLeft = Math.Max(bounds.X, left);
                float start = plotLeft;
                bounds = BUiFb();
                float plotWidth;
                if (!(start + bounds.Width > tog.b().Width)) {
                    bounds = BUiFb();
                    plotWidth = bounds.Width;
                } else {
                    plotWidth = tog.b().Width - plotLeft;
                }
                float freeSpace = plotWidth / tod.K3().V() - labelWidth;
                // The overhang falls linearly as free slot space grows: 54700 at no free space,
                // reaching 0 at about 113533.
                overhang = Math.Max(0, -0.4818f * freeSpace + 54700.0f);
            } else if (rotation < 0) {
                float slotWidth = tog.b().Width / tod.K3().I();
                float cosine = (float) Math.Cos(FloatMath.v(FloatMath.t(rotation)));
                float labelHeight = LayoutMath.d(aabf.d(), tog) * cosine;
                // The tilted label's height is measured against half a slot, plus a fixed 50800.
                overhang = Math.Max(0, 1.5f * labelHeight - slotWidth * 0.5f + 50800.0f);
            }
        } else {
            overhang = ChartAxisLayout.GetRotatedOverhang(labelWidth, rotation);
        }
        return overhang;
    }

    /// <summary>
    /// For example, a width of 600 gives 353 when FloatMath.g(rotation) holds, 840 at ±90, 720 for
    /// positive and 400 for negative rotation.
    /// </summary>
    private static float GetRotatedOverhang(float labelWidth, double rotation) {
        float overhang;
        if (FloatMath.g(rotation)) {
            overhang = labelWidth / 1.7f;
        } else if (FloatMath.d(Math.Abs(rotation), 90)) {
            overhang = labelWidth * 1.4f;
        } else if (rotation > 0) {
            overhang = labelWidth * 1.2f;
        } else if (rotation < 0) {
            overhang = labelWidth / 1.5f;
        } else {
            overhang = 0;
        }
        return overhang;
    }

    /// <summary>
    /// On a log category axis the gaps vary, so the offset is half the scaled distance between the
    /// snapped category and its neighbour. The neighbour is the next category when the category
    /// equals its snapped value, and the previous one otherwise. Linear between-ticks axes use half
    /// a step, and on-tick axes use 0.
    /// </summary>
    private float GetCategoryOffset(double category) {
        if (tod.y() && tod.K() && tod.I()) {
            double snapped = tod.K3().d(category);
            double neighbour = snapped + (FloatMath.c(category, snapped) ? 1 : -1);
            double middle = (snapped + neighbour) / 2;
            return this.GetDistance(snapped, middle);
        }
        if (!tod.I()) {
            return 0;
        }
        return this.GetCategoryStepSize() / 2;
    }

    /// <summary>
    /// Measured before reversal and before tnz are applied, so only the size of the gap is
    /// returned.
    /// </summary>
    internal float GetDistance(double from, double to) {
        float fromOffset = this.ToHorizontal(from - tod.K3().g());
        float toOffset = this.ToHorizontal(to - tod.K3().g());
        return Math.Abs(fromOffset - toOffset);
    }

    private bool HasNoDataTable() {
        return aabb.Y().s() == null;
    }

    public override AxisKind GetAxisKind() {
        return AxisKind.Category;
    }

    public override ScalingInfo GetScalingInfo() {
        return toe.Scaling.n();
    }

    /// <summary>
    /// Getting the major unit, the minor unit or the major unit size is not supported by this
    /// layout.
    /// </summary>
    public override ScalingInfo GetMajorUnit() {
        throw new NotSupportedException(ResourceStrings.d(1960596762));
    }

    /// <summary>
    /// Returns the major ticks of the value axis, not of the category axis.
    /// </summary>
    public override AxisTick[] Ticks {
        get {
            return toe.K3().t();
        }
    }

    public override float GetMinorUnit() {
        throw new NotSupportedException(ResourceStrings.d(1960596762));
    }

    public override float GetMajorUnitSize() {
        throw new NotSupportedException(ResourceStrings.d(1960596762));
    }

    /// <summary>
    /// Without plot bounds from BUiFu() the width comes from tog.e(). Right-side labels may use the
    /// whole chart width, and left-side labels half the plot's right edge.
    /// </summary>
    private float GetValueLabelWidth() {
        if (!BUiFU()) {
            return tog.e();
        }
        if (!toe.V()) {
            return tog.b().Width;
        }
        return BUiFb().Right / 2;
    }

    private double GetVerticalScale() {
        return BUiFO() / toe.K3().x1iFO();
    }

    /// <summary>
    /// The log branch spans log(max) - log(min) in LogBase. On a between-ticks axis the maximum
    /// becomes 2·max - 1. For example, min 1 and max 10 in base 10 give a range of log10(19), about
    /// 1.279, and a scale of BUiFm() / 1.279.
    /// </summary>
    private double GetHorizontalScale() {
        double maximum, logBase, scale;
        if (tod.y() && tod.K()) {
            logBase = tod.Scaling.LogBase;
            maximum = tod.K3().u();
            if (tod.I()) {
                maximum = maximum * 2 - 1;
            }
            double minimum = tod.K3().g();
            double range = Math.Log(maximum, logBase) - Math.Log(minimum, logBase);
            scale = BUiFm() / range;
        } else {
            scale = BUiFm() / tod.K3().x1iFO();
        }
        return scale;
    }

    /// <summary>
    /// This and the next three methods give how far the crossing value e() lies from each end of
    /// the range. Reversal swaps which end counts as before.
    /// </summary>
    private double GetValueBelowCross() {
        return Math.Abs(toe.ReverseOrder ? toe.K3().u() - toe.K3().e() : toe.K3().e() - toe.K3().g());
    }

    private double GetValueAboveCross() {
        return toe.K3().x1iFO() - this.GetValueBelowCross();
    }

    private double GetCategoryBeforeCross() {
        return Math.Abs(tod.ReverseOrder ? tod.K3().u() - tod.K3().e() : tod.K3().e() - tod.K3().g());
    }

    private double GetCategoryAfterCross() {
        return Math.Abs(tod.ReverseOrder ? tod.K3().e() - tod.K3().g() : tod.K3().u() - tod.K3().e());
    }

    private float GetValueStepSize() {
        return BUiFO() / (toe.K3().t().Length - 1);
    }

    private float GetValueLabelStep() {
        return BUiFO() / (toe.K3().V() - 1);
    }

    /// <summary>
    /// With a data table the step is doubled before LayoutMath.d compares it with the label height.
    /// </summary>
    private int GetValueLabelSpacing() {
        float labelHeight = FloatMath.g(tod.c()) && FloatMath.v(aaaz.Height, tod.V3().F()) ? tod.V3().F() : tod.V3().Y();
        return LayoutMath.d(aabb.Y().s() != null ? this.GetValueLabelStep() * 2.0f : this.GetValueLabelStep(), labelHeight);
    }

    protected float GetCategoryStepSize() {
        return BUiFm() / (tod.K3().t().Length - 1);
    }

    private float GetCategoryLabelStep() {
        return BUiFm() / (tod.K3().V() - 1);
    }

    protected bool IsRotatedLabels() {
        return aabc.T() && BUiFU() && !FloatMath.d((float) BUiFX().c(), 100.0f);
    }

    /// <summary>
    /// An explicit label spacing wins. A manual major unit labels every category. Only when both
    /// are automatic is the spacing computed.
    /// </summary>
    private int GetLabelSpacing() {
        if (!tod.TickLabels.IsAutoSpacing) {
            return tod.TickLabels.Spacing;
        }
        if (!tod.MajorUnitIsAuto) {
            return 1;
        }
        return this.GetAutoLabelSpacing();
    }

    /// <summary>
    /// Axes that are not between ticks add the width of GetTitleSize to the plot width before
    /// dividing it among the K3().V() labels.
    /// </summary>
    private int GetAutoLabelSpacing() {
        SizeF titleSize;
        float extraWidth;
        if (!tod.I()) {
            titleSize = this.GetTitleSize();
            extraWidth = titleSize.Width;
        } else {
            extraWidth = 0;
        }
        float padding = extraWidth;
        RectangleF bounds;
        float plotWidth;
        if (!BUiFU() || this.IsRotatedLabels()) {
            plotWidth = BUiFm();
        } else {
            bounds = BUiFb();
            plotWidth = bounds.Width;
        }
        float slotWidth = (plotWidth + padding) / tod.K3().V();
        return aabf.d(slotWidth, this.GetCategoryLabelStep(), this.GetTitleSize());
    }

    private float GetValueOffset() {
        if (!toe.I()) {
            return 0;
        }
        return this.GetValueStepSize() / 2;
    }

    /// <summary>
    /// Measured once and then reused while aaay is not empty, so later changes to
    /// GetValueLabelWidth do not alter the cached size.
    /// </summary>
    private SizeF GetValueLabelSize() {
        if (aaay.IsEmpty) {
            aaay = this.MeasureValueLabelSize(this.GetValueLabelWidth());
        }
        return aaay;
    }

    /// <summary>
    /// Fills aaaz only when it is empty. MeasureCategoryLabels overwrites it, so after LayoutPlot
    /// this returns that measurement.
    /// </summary>
    protected SizeF GetTitleSize() {
        if (aaaz.IsEmpty) {
            aaaz = this.MeasureCategoryLabelSize(BUiFm());
        }
        return aaaz;
    }
}
