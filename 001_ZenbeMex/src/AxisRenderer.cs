/*
 * Lays out and draws a chart with a depth direction, in which each entry of the series list
 * jfv.x() is set one step hnf across and hng up from the last. UpdateScale derives those steps
 * from the rotation and elevation angles, and the margin fields abkc, abkd, abke and abkf are
 * widened by the depth they span. The layout hooks release margin reserved under the old steps,
 * call UpdateScale, then reserve again, so each reserve is undone with the same hnf and hng that
 * made it. Drawing maps front points through the cached full-depth transform to get back points
 * for walls, floor, gridlines, ticks and labels, and adds each shape to a group fetched from abkj
 * by an rU key.
 */
using System;
using System.Drawing;
using ZenbeMex.Drawing.Charts;

internal partial class AxisRenderer : Jd
{
    internal AxisRenderer(ChartContext context, ChartPanel panel, PlotArea plotArea, RectangleF bounds, bool flag)
        : base(context, panel, plotArea, bounds, flag)
    {
        // When WdiFX().b() is false, construction still completes; it only reports a
        // FormattingLoss entry in the Layout category.
        if (!WdiFX().b())
        {
            abkj.n().wPiFd().UNiFd(sN.FormattingLoss, yN.Layout, ErrorMessages.d(-1277374214));
        }
    }

    public override void LayoutChart()
    {
        base.LayoutChart();
        // Runs after the base layout so the clamps to the depth-derived minimum margins are the
        // last word on abkc to abkf.
        this.EnsureMinimumMargins();
    }

    public override PointF[] GetSeriesPoints(ChartSeries series)
    {
        // Entries skipped below keep the default PointF (0,0), so the array length always equals
        // series.O().
        PointF[] array = new PointF[series.O()];
        for (int i = 0; i < series.O(); i++)
        {
            i6 category = series.i().d(i);
            i6 value = series.H().d(i);
            // A point is produced only when the value exists and i6.d rejects the category;
            // otherwise the slot is left at its default.
            if (value != null && !i6.d(category))
            {
                array[i] = this.WdiFd(category.i6iFg(), value.i6iFg());
            }
        }
        return array;
    }

    public override void DrawAxes()
    {
        // Four front corners are built from the ordinate and abscissa scale ends g() and u(), and
        // each is mapped through GetFullDepthTransform to get its matching back corner.
        PointF origin = this.d(abkg.K3().g(), abkh.K3().g());
        PointF yEnd;
        PointF xEnd = this.d(abkg.K3().u(), abkh.K3().g());
        yEnd = this.d(abkg.K3().g(), abkh.K3().u());
        PointF corner = this.d(abkg.K3().u(), abkh.K3().u());
        PointF backOrigin = this.GetFullDepthTransform().d(origin);
        PointF backXEnd = this.GetFullDepthTransform().d(xEnd);
        PointF backYEnd = this.GetFullDepthTransform().d(yEnd);
        PointF backCorner = this.GetFullDepthTransform().d(corner);
        // The back and side walls may be absent and are then not drawn, while the floor falls back
        // to a new TH in GetFloor.
        if (this.GetBackWall() != null)
        {
            // The last argument picks the primary shading source in CreateWallShape; the side wall
            // and floors use the secondary one.
            this.DrawWall(backOrigin, backXEnd, backCorner, backYEnd, this.GetBackWall().c(), this.GetBackWall().v(), 100, false);
        }
        if (this.GetSideWall() != null)
        {
            this.DrawWall(origin, yEnd, backYEnd, backOrigin, this.GetSideWall().c(), this.GetSideWall().v(), 50, true);
        }
        // With abki set, the floor lies along the top edge when abkh.ReverseOrder holds and along
        // the bottom edge otherwise.
        if (abki)
        {
            if (abkh.ReverseOrder)
            {
                this.DrawWall(yEnd, corner, backCorner, backYEnd, this.GetFloor().c(), this.GetFloor().v(), 75, true);
            }
            else
            {
                this.DrawWall(origin, xEnd, backXEnd, backOrigin, this.GetFloor().c(), this.GetFloor().v(), 75, true);
            }
        }
        // The crossing floor is added unless abki is set and abkh's e() and g() pass NJ.d, so with
        // abki clear it is always drawn.
        if (!abki || !NJ.d(abkh.K3().e(), abkh.K3().g()))
        {
            this.DrawCrossingFloor();
        }
    }

    protected override void PrepareLayout()
    {
        // The base preparation runs only when jfv.h() is not 1; the aspect ratio is applied in
        // every case.
        if (!this.IsSingleCategory())
        {
            base.PrepareLayout();
        }
        this.ApplyAspectRatio();
    }

    private void DrawCrossingFloor()
    {
        // With abki set the strip runs along abkg from g() to u() at abkh's e() value; otherwise
        // it runs along abkh at abkg's e() value.
        PointF start = (abki ? this.d(abkg.K3().g(), abkh.K3().e()) : this.d(abkg.K3().e(), abkh.K3().g()));
        PointF end = (abki ? this.d(abkg.K3().u(), abkh.K3().e()) : this.d(abkg.K3().e(), abkh.K3().u()));
        PointF backStart = this.GetFullDepthTransform().d(start);
        PointF backEnd = this.GetFullDepthTransform().d(end);
        this.DrawWall(start, end, backEnd, backStart, this.GetFloor().c(), this.GetFloor().v(), 75, true);
    }

    private void DrawWall(PointF point1, PointF point2, PointF point3, PointF point4, bH fill, o6 outline, int lightness, bool useSecondaryShading)
    {
        y0 shape = this.CreateWallShape(point1, point2, point3, point4, fill, outline, useSecondaryShading);
        // The shape's v() value is passed with the lightness to Ad.d, and the result is set back
        // on the shape through d.
        shape.d(Ad.d(shape.v(), (float)lightness));
    }

    protected override void UpdateDataTable()
    {
        // Nothing is added to the DataTable3D group when jfu.Y().s() is null.
        if (jfu.Y().s() == null)
        {
            return;
        }

        ((O0)abkj.d(rU.DataTable3D)).d((Gi)base.g());
    }

    /// <summary>
    /// Widens the plot rectangle by the full depth run on the side it goes. Example: hnf = -5, hng
    /// = 4, four series: left = abkc - 20, top = abke - 16, width = WdiFm() + 20, height = WdiFO()
    /// + 16.
    /// </summary>
    public override RectangleF GetPlotBounds()
    {
        float left = ((hnf < 0f) ? (abkc + hnf * (float)this.GetCategoryCount()) : abkc);
        float top = ((hng > 0f) ? (abke - hng * (float)this.GetCategoryCount()) : abke);
        float width = this.WdiFm() + Math.Abs(hnf) * (float)this.GetCategoryCount();
        float height = this.WdiFO() + Math.Abs(hng) * (float)this.GetCategoryCount();
        return new RectangleF(left, top, width, height);
    }

    /// <summary>
    /// Offsets series seriesIndex by whole steps plus a gap share. Example: gapDepth 150,
    /// seriesIndex 2, hnf 10: gapCount = 1, halfGap = 0.75, offsetX = 10/2*0.75 + 20 = 23.75; the Y
    /// offset is passed negated.
    /// </summary>
    public override Qe GetDepthTransform(int seriesIndex, int gapDepth)
    {
        // Integer division, so gapDepth 0 to 99 gives gapCount 0 and a divisor of 1.
        int gapCount = gapDepth / 100;
        float halfGap = (float)gapDepth / 200f;
        float offsetX = hnf / (float)(1 + gapCount) * halfGap + hnf * (float)seriesIndex;
        float offsetY = hng / (float)(1 + gapCount) * halfGap + hng * (float)seriesIndex;
        Qe transform = new Qe();
        transform.d(offsetX, 0f - offsetY, xFS.Prepend);
        return transform;
    }

    /// <summary>
    /// Same step split as GetDepthTransform with no series index or half-gap term; gapDepth 250
    /// gives gapCount 2, so the offset is hnf/3 and -hng/3.
    /// </summary>
    public override Qe GetRotationTransform(int gapDepth)
    {
        int gapCount = gapDepth / 100;
        float offsetX = hnf / (float)(1 + gapCount);
        float offsetY = hng / (float)(1 + gapCount);
        Qe transform = new Qe();
        transform.d(offsetX, 0f - offsetY, xFS.Prepend);
        return transform;
    }

    protected override void AdjustPlotMargins()
    {
        // When the depth scale shrank the steps, this centres the horizontal space left over.
        // Example: WdiFm() 400, scale 0.75: shift 50 is added to both abkd and abkc.
        if (this.GetCategoryCount() > 1)
        {
            float shift = (this.WdiFm() - this.WdiFm() * this.GetDepthScale()) / 2f;
            abkd += shift;
            abkc += shift;
        }
        this.LayoutTickLabels();
    }

    private void ApplyAspectRatio()
    {
        // Skipped when WdiFU() is false or when the WdiFX().c() percentage and 100 pass NJ.d.
        if (!this.WdiFU() || NJ.d((float)this.WdiFX().c(), 100f))
        {
            return;
        }
        // For bar charts the roles of width WdiFm() and height WdiFO() swap, so length always runs
        // along the category direction.
        bool isBar = jfv.r() && ((j1)(object)jfv).d() == OU3.Bar;
        float length = ((!isBar) ? this.WdiFm() : this.WdiFO());
        float breadth = (isBar ? this.WdiFm() : this.WdiFO());
        float ratio = (float)this.WdiFX().c() * 0.01f;
        // Example: length 400, breadth 300, ratio 0.5: breadthShift = 50, so abke and abkf each
        // grow by 50. With ratio 2, breadthShift = -250 is negative, so lengthShift = (400 -
        // 150)/2 = 125 goes to abkd and abkc instead.
        float breadthShift = (breadth - length * ratio) / 2f;
        float lengthShift = (length - breadth / ratio) / 2f;
        bool isOverflow = breadthShift < 0f;
        float shift = (isOverflow ? lengthShift : breadthShift);
        if ((!isOverflow && !isBar) || (isOverflow & isBar))
        {
            abke += shift;
            abkf += shift;
        }
        else if ((!isOverflow & isBar) || (isOverflow && !isBar))
        {
            abkd += shift;
            abkc += shift;
        }
    }

    protected virtual void LayoutTickLabels()
    {
        // Does nothing when abkh.K3().I() and 1 pass NJ.d, when there is no axis, or when the
        // series list is empty.
        if (NJ.d((float)abkh.K3().I(), 1f) || this.GetChartAxis() == null || this.GetCategoryCount() == 0)
        {
            return;
        }
        // Both reserves are undone before UpdateScale changes hnf and hng, then redone with the
        // new steps; reversing this order leaves the old reserve in the margins.
        this.ReleaseHorizontalMargins();
        this.ReleaseVerticalMargins();
        this.UpdateScale();
        this.ReserveHorizontalMargins();
        this.ReserveVerticalMargins();
        if (this.IsSingleCategory())
        {
            this.CenterSingleCategory();
            return;
        }
        // GetCategoryCount() counts the series list, while IsSingleCategory tests jfv.h(), so a
        // single series uses the one-third ratio on this path.
        float heightRatio = ((this.GetCategoryCount() != 1) ? 0.5f : 0.33333334f);
        float plotHeight = this.WdiFO();
        RectangleF rectangleF = abkk;
        // Centres the depth band vertically. Example: plotHeight 300, abkk height 400, ratio 0.5:
        // offset = 50 is added to both abke and abkf.
        float offset = (plotHeight - rectangleF.Height * heightRatio) / 2f;
        abke += offset;
        abkf += offset;
        float labelSpace = base.a().Height + abkg.T3();
        this.EnsureAbscissaSpace(labelSpace);
        // When abkf passes NJ.v against 0 it is folded into abke and set to 0, and the steps are
        // recomputed for the new height.
        if (NJ.v(abkf, 0f))
        {
            abke += abkf;
            abkf = 0f;
            this.UpdateScale();
        }
    }

    protected override void OnLayoutComplete()
    {
        base.OnLayoutComplete();
        // Only the horizontal reserve is redone here; vertical margins keep the reserve made
        // during tick layout.
        this.ReleaseHorizontalMargins();
        this.UpdateScale();
        this.ReserveHorizontalMargins();
    }

    protected override void OnPreLayout()
    {
        base.OnPreLayout();
        if (this.WdiFU())
        {
            // When WdiFU() holds, the top and bottom margins are reset to the same base value, and
            // the vertical reserve below is then added without a prior release.
            abke = abkj.t().mmi;
            abkf = abkj.t().mmi;
        }
        this.ReleaseHorizontalMargins();
        this.UpdateScale();
        this.ReserveHorizontalMargins();
        this.ReserveVerticalMargins();
    }

    protected override N0 BuildAbscissaLabels()
    {
        N0 labels = base.BuildAbscissaLabels();
        // For negative elevation with the abscissa at the bottom, d() is called on both the label
        // group and the AbscissaDataLabels group.
        if (this.GetElevation() < 0 && abkg.Q() == Edge.Bottom)
        {
            ((O0)labels).d();
            ((O0)abkj.d(rU.AbscissaDataLabels)).d();
        }
        // With the abscissa at the top and at least one label, the first label goes to the
        // Abscissa group and both label groups are shifted to the back plane.
        if (abkg.Q() == Edge.Top && ((O0)labels).v() > 0)
        {
            Gi firstLabel = ((O0)labels)[0].v();
            ((O0)abkj.d(rU.Abscissa)).d(firstLabel);
            N0 dataLabels = abkj.d(rU.AbscissaDataLabels);
            this.ApplyDepthOffset(labels);
            this.ApplyDepthOffset(dataLabels);
        }
        return labels;
    }

    private void ApplyDepthOffset(N0 group)
    {
        // A fresh Qe replaces the group's existing one before the full-depth transform is
        // prepended, so repeated calls do not add up the offset.
        group.g0iFd(new Qe());
        group.g0iFd().d(this.GetFullDepthTransform(), xFS.Prepend);
    }

    protected override N0 BuildOrdinateLabels()
    {
        N0 labels = base.BuildOrdinateLabels();
        // Ordinate labels move to the back plane when the depth runs toward the axis edge:
        // rotation 180 or more with a left axis, or under 180 with a right axis.
        if ((this.GetRotation() >= 180 && abkh.Q() == Edge.Left) || (this.GetRotation() < 180 && abkh.Q() == Edge.Right))
        {
            N0 dataLabels = abkj.d(rU.OrdinateDataLabels);
            this.ApplyDepthOffset(labels);
            this.ApplyDepthOffset(dataLabels);
        }
        return labels;
    }

    protected override void DrawSegment(PointF start, PointF end, bH line, bool isMajor, bool alongDepth)
    {
        PointF backStart = this.GetFullDepthTransform().d(start);
        PointF backEnd = this.GetFullDepthTransform().d(end);
        // The strict > 180 here means rotation exactly 180 takes the start, backStart, backEnd
        // path, though IsDepthRightward already counts 180 as leftward.
        PointF[] array = ((alongDepth && this.GetRotation() > 180) ? new PointF[3] { backStart, backEnd, end } : new PointF[3] { start, backStart, backEnd });
        this.d(array, line, isMajor);
    }

    protected override void DrawMajorTicks()
    {
        if (this.GetElevation() < 0 || this.GetChartAxis() == null || this.GetChartAxis().Hidden)
        {
            return;
        }
        PointF first = this.d(abkg.K3().g(), abkh.K3().e());
        PointF last = this.d(abkg.K3().u(), abkh.K3().e());
        // The two endpoints are sorted by X so the walk starts from whichever end the depth grows
        // away from.
        PointF leftPoint = ((!(first.X < last.X)) ? last : first);
        PointF rightPoint = ((!(first.X > last.X)) ? last : first);
        PointF start = (this.IsDepthRightward() ? rightPoint : leftPoint);
        // Direction -1 for rightward depth flips which side of the axis the Inside and default
        // tick marks fall on.
        float direction = (float)((!this.IsDepthRightward()) ? 1 : (-1));
        Qe step = new Qe();
        step.d(hnf, 0f - hng, xFS.Prepend);
        N0 zAxisGroup = abkj.d(rU.ZAxis);
        PointF current = start;
        PointF previous = current;
        // The loop runs GetCategoryCount() + 1 times, one tick per series boundary; for three
        // series it marks four positions.
        for (int i = 0; i <= this.GetCategoryCount(); i++)
        {
            float tickStart = current.X;
            float tickEnd = current.X;
            switch (this.GetChartAxis().MajorTickMark)
            {
                case AxisTickMark.Inside:
                    tickStart += direction * abkh.M3();
                    break;
                case AxisTickMark.Cross:
                    tickStart += abkh.M3();
                    tickEnd -= abkh.M3();
                    break;
                default:
                    // Every tick mark other than Inside and Cross, including None, takes this
                    // branch, but DrawTick draws nothing for None.
                    tickStart -= direction * abkh.M3();
                    break;
            }
            this.DrawTick(tickStart, current, tickEnd, zAxisGroup);
            previous = current;
            current = step.d(current);
            // The label for step i sits between ticks i and i+1; the extra index from the last
            // pass is dropped by the range check in DrawSeriesLabel.
            this.DrawCategoryLabel(i, previous, current);
        }
        // After the loop previous is the last tick position, so this line joins the first and last
        // ticks.
        this.d(start, previous, this.GetChartAxis().I3(), zAxisGroup, new bH());
    }

    protected override void DrawGridlines()
    {
        if (this.GetChartAxis() == null || this.GetChartAxis().Hidden)
        {
            return;
        }
        // Auto units default to a major unit of 1 and a minor unit of half the major, so depth
        // gridlines fall on every series boundary and midpoint.
        double majorUnit = ((!this.GetChartAxis().MajorUnitIsAuto) ? this.GetChartAxis().MajorUnit : 1.0);
        double minorUnit = ((!this.GetChartAxis().MinorUnitIsAuto) ? this.GetChartAxis().MinorUnit : (majorUnit / 2.0));
        if (this.GetChartAxis().z() != null)
        {
            // Minor lines are drawn before major lines so the major ones end up above them.
            this.DrawDepthGridlines(this.GetChartAxis().z().v(), minorUnit, false);
        }
        if (this.GetChartAxis().w() != null)
        {
            this.DrawDepthGridlines(this.GetChartAxis().w().v(), majorUnit, true);
        }
        base.DrawGridlines();
    }

    protected virtual void UpdateScale()
    {
        float length = this.GetDepthLength();
        // hnl is the space per depth slot. Example: depth length 600 with jfv.h() = 4 gives hnl =
        // 150 before bU.d converts it to an extent.
        float count = (this.IsSingleCategory() ? ((float)this.GetCategoryCount()) : ((float)jfv.h()));
        hnl = length / count;
        float extent = bU.d(jfv, hnl, this.WdiFX().v());
        this.SetAxisExtent(extent);
    }

    protected void SetAxisExtent(float extent)
    {
        // Both steps scale extent by the sine of the angle converted by NJ.v; the elevation step
        // is later passed negated, so a positive hng moves points upward on screen.
        hnf = extent * (float)Math.Sin(NJ.v((double)this.GetRotation()));
        hng = extent * (float)Math.Sin(NJ.v((double)this.GetElevation()));
        // Caps the vertical depth and scales both steps by the same factor. Example: WdiFO() 400,
        // three series: cap 100; hng 150 gives scale 0.667, so hng becomes 100 and hnf shrinks
        // likewise.
        if (Math.Abs(this.GetMaxVerticalDepth()) < Math.Abs(hng))
        {
            this.SetDepthScale(this.GetMaxVerticalDepth() / Math.Abs(hng));
            hng *= this.GetDepthScale();
            hnf *= this.GetDepthScale();
        }
    }

    private void DrawTick(float tickStart, PointF position, float tickEnd, N0 group)
    {
        if (this.GetChartAxis().MajorTickMark != AxisTickMark.None)
        {
            PointF startPoint = new PointF(tickStart, position.Y);
            PointF endPoint = new PointF(tickEnd, position.Y);
            this.d(startPoint, endPoint, this.GetChartAxis().I3(), group, this.GetChartAxis().l());
        }
    }

    private void DrawCategoryLabel(int index, PointF start, PointF end)
    {
        // With jfv.h() = 1 every step gets a label; otherwise only steps whose index is a multiple
        // of GetLabelSpacing() do.
        if (this.IsSingleCategory() || index % this.GetLabelSpacing() == 0)
        {
            int seriesIndex = jfv.v(index);
            this.DrawSeriesLabel(seriesIndex, start, end);
        }
    }

    private void EnsureAbscissaSpace(float requiredSpace)
    {
        float shift;
        float available;
        // When abkg.V() holds the labels need room in abkf, otherwise in abke; any shortfall is
        // moved from the opposite margin so their total stays the same.
        if (abkg.V())
        {
            available = abkf;
            shift = abkf - requiredSpace;
        }
        else
        {
            available = abke;
            shift = requiredSpace - abke;
        }
        if (available < requiredSpace)
        {
            // Example: required 30, abkf 10 under V(): shift = -20, so abke drops by 20 and abkf
            // becomes 30.
            abke += shift;
            abkf -= shift;
        }
    }

    private void DrawDepthGridlines(bH line, double unit, bool isMajor)
    {
        if (line == null)
        {
            return;
        }
        Qe step = new Qe();
        step.d(hnf * (float)unit, 0f - hng * (float)unit, xFS.Prepend);
        PointF horizontalStart = this.d(abkg.K3().g(), abkh.K3().e());
        PointF horizontalEnd = this.d(abkg.K3().u(), abkh.K3().e());
        PointF verticalStart = this.d(abkg.K3().e(), abkh.K3().g());
        PointF verticalEnd = this.d(abkg.K3().e(), abkh.K3().u());
        // Integer count of units across the depth. Example: five series and unit 2 give num 2, so
        // the loop draws three sets of horizontal and vertical lines, two steps apart.
        int num = (int)((double)this.GetCategoryCount() / unit);
        for (int i = 0; i <= num; i++)
        {
            this.d(horizontalStart, horizontalEnd, line, isMajor);
            this.d(verticalStart, verticalEnd, line, isMajor);
            horizontalStart = step.d(horizontalStart);
            horizontalEnd = step.d(horizontalEnd);
            verticalStart = step.d(verticalStart);
            verticalEnd = step.d(verticalEnd);
        }
    }

    private float GetDepthLength()
    {
        float length;
        // With abki clear the depth is measured against height; with WdiFU() and jfv.h() = 1
        // against the larger of width and 1.3 times height; otherwise against width.
        if (!abki)
        {
            length = this.WdiFO();
        }
        else if (this.WdiFU() && this.IsSingleCategory())
        {
            length = Math.Max(this.WdiFm(), this.WdiFO() * 1.3f);
        }
        else
        {
            length = this.WdiFm();
        }
        return length;
    }

    private void ReserveHorizontalMargins()
    {
        this.ShiftHorizontalMargins(1f);
    }

    private void ReleaseHorizontalMargins()
    {
        this.ShiftHorizontalMargins(-1f);
    }

    private void ShiftHorizontalMargins(float sign)
    {
        this.ShiftHorizontalDepthMargin(sign);
        this.ShiftSeriesLabelMargin(sign);
    }

    private void ShiftSeriesLabelMargin(float sign)
    {
        // No series label margin is kept when labels are hidden or WdiFU() holds, so reserve and
        // release both do nothing then.
        if (!this.AreSeriesLabelsVisible() || this.WdiFU())
        {
            return;
        }
        if (this.IsDepthRightward())
        {
            abkd += sign * this.GetSeriesLabelWidth();
        }
        else
        {
            abkc += sign * this.GetSeriesLabelWidth();
        }
    }

    private void CenterSingleCategory()
    {
        if (!this.IsSingleCategory())
        {
            return;
        }
        // Centres one hnl-wide slot in the plot width by adding half the spare width to each side.
        float shift = (this.WdiFm() - hnl) / 2f;
        abkd += shift;
        abkc += shift;
    }

    private void ShiftHorizontalDepthMargin(float sign)
    {
        // The depth run goes right for positive hnf and left otherwise. Example: hnf = -5, four
        // series, sign 1: abkc -= -20, so it grows by 20.
        if (hnf > 0f)
        {
            abkd += sign * hnf * (float)this.GetCategoryCount();
        }
        else
        {
            abkc -= sign * hnf * (float)this.GetCategoryCount();
        }
    }

    private void ReserveVerticalMargins()
    {
        this.ShiftVerticalDepthMargin(1f);
    }

    private void ReleaseVerticalMargins()
    {
        this.ShiftVerticalDepthMargin(-1f);
    }

    private void ShiftVerticalDepthMargin(float sign)
    {
        // Positive hng adds the run to abke; negative hng adds its magnitude to abkf when sign is
        // 1.
        if (hng > 0f)
        {
            abke += sign * hng * (float)this.GetCategoryCount();
        }
        else
        {
            abkf -= sign * hng * (float)this.GetCategoryCount();
        }
    }

    private void EnsureMinimumMargins()
    {
        abkc = Math.Max(abkc, this.GetMinLeftMargin());
        abkd = Math.Max(abkd, this.GetMinRightMargin());
        abke = Math.Max(abke, this.GetMinTopMargin());
        abkf = Math.Max(abkf, this.GetMinBottomMargin());
    }

    private y0 CreateWallShape(PointF point1, PointF point2, PointF point3, PointF point4, bH fill, o6 outline, bool useSecondaryShading)
    {
        // The four corners are passed in order, so callers give them going around the quad.
        y0 result = y0.d(new PointF[4] { point1, point2, point3, point4 }, false, true);
        if (useSecondaryShading)
        {
            bU.d(result, fill, outline, (zH)abkj.t().g(), 0);
        }
        else
        {
            bU.d(result, fill, outline, (zH)abkj.t().j(), 0);
        }
        ((O0)abkj.d(rU.Gridlines)).d((Gi)result);
        return result;
    }

    private void DrawSeriesLabel(int index, PointF start, PointF end)
    {
        if (!this.AreSeriesLabelsVisible())
        {
            return;
        }
        // Guards the index produced by jfv.v, including the extra index from the final pass of the
        // tick loop.
        if (index >= jfv.x().c() || index < 0)
        {
            return;
        }
        YU label = this.CreateSeriesLabel(jfv.x()[index]);
        float num;
        if (!this.IsDepthRightward())
        {
            float labelWidth = label.n().Width;
            // For leftward depth the label sits fully left of the point, one T3() gap away; for
            // rightward depth it starts one gap to the right.
            num = 0f - (labelWidth + this.GetChartAxis().T3());
        }
        else
        {
            num = this.GetChartAxis().T3();
        }
        float offset = num;
        // Here ShouldOffsetLabels is false, so labels centre on the segment midpoint; overrides
        // can anchor them to start instead.
        PointF position = (this.ShouldOffsetLabels() ? new PointF(start.X + offset, start.Y) : new PointF((start.X + end.X) / 2f + offset, (start.Y + end.Y) / 2f));
        Qe transform = label.t().g0iFd();
        float x = position.X;
        float y = position.Y;
        RectangleF rectangleF = label.n();
        // The height is halved so the label is vertically centred on the point.
        transform.d(x, y - rectangleF.Height / 2f, xFS.Prepend);
        ((O0)abkj.d(rU.SeriesDataLabels)).d((Gi)label.t());
    }

    /// <summary>
    /// Returns the widest label over all series, or 0 with no series; GetSeriesLabelWidth holds the
    /// result in hni after the first call.
    /// </summary>
    private float MeasureSeriesLabelWidth()
    {
        float num = 0f;
        foreach (ChartSeries series in jfv.x())
        {
            YU label = this.CreateSeriesLabel(series);
            num = Math.Max(num, label.n().Width);
        }
        return num;
    }

    private YU CreateSeriesLabel(ChartSeries series)
    {
        XH text = bU.d(series.Name);
        uU style = new uU(this.GetChartAxis().q(), this.GetChartAxis().l(), abkj.t().d().v(), abkj.t().d().B(), abkj.t().n(), this.GetSeriesLabelMaxWidth());
        return YU.d(text, style, abkj, false);
    }

    private float GetSeriesLabelMaxWidth()
    {
        // With WdiFU() and jfv.h() = 1, the width limit is the room outside abkk on the side the
        // depth runs to, plus that side's margin.
        if (this.WdiFU() && this.IsSingleCategory())
        {
            RectangleF rectangleF;
            if (!this.IsDepthRightward())
            {
                rectangleF = abkk;
                return rectangleF.Left + abkc;
            }
            float width = abkj.b().Width;
            rectangleF = abkk;
            return width - rectangleF.Right + abkd;
        }
        return abkj.g();
    }

    private float GetBottomLabelSpace()
    {
        // With an axis present this always returns N(); without one, N() is returned only when V()
        // and U() hold and the space below WdiFb() is under Y3() + T3().
        if (this.GetChartAxis() != null)
        {
            return ((od)this).N();
        }
        SizeF size = abkj.b();
        float height = size.Height;
        RectangleF bounds = this.WdiFb();
        float space = height - bounds.Bottom;
        float required = abkg.Y3() + abkg.T3();
        if (abkg.V() && abkg.U() && space < required)
        {
            return ((od)this).N();
        }
        return 0f;
    }

    public override float GetXStep()
    {
        return hnf;
    }

    public override float GetYStep()
    {
        return hng;
    }

    internal ChartAxis GetChartAxis()
    {
        return ((X1)jfv).X1iFv();
    }

    private Qe GetFullDepthTransform()
    {
        if (hne == (Qe)null)
        {
            hne = new Qe();
            hne.d(hnf * (float)this.GetCategoryCount(), 0f - hng * (float)this.GetCategoryCount(), xFS.Prepend);
        }
        return hne;
    }

    protected virtual int GetCategoryCount()
    {
        // Counts entries in the series list jfv.x(), and gives 1 when there is no axis so that
        // dividing by it stays finite.
        return ((this.GetChartAxis() == null) ? 1 : jfv.x().c());
    }

    protected virtual bool ShouldOffsetLabels()
    {
        return false;
    }

    protected virtual int GetElevation()
    {
        return this.WdiFX().n();
    }

    protected virtual int GetRotation()
    {
        return this.WdiFX().B();
    }

    private float GetMaxVerticalDepth()
    {
        // The vertical depth cap is three quarters of WdiFO() shared over the series.
        return this.WdiFO() * 3f / 4f / (float)this.GetCategoryCount();
    }

    private float GetMinLeftMargin()
    {
        // The side the depth runs to needs the whole run, |hnf| times the count; the other side
        // needs only e().
        return (!(hnf > 0f)) ? Math.Abs(hnf * (float)this.GetCategoryCount()) : ((od)this).e();
    }

    private float GetMinRightMargin()
    {
        return (!(hnf < 0f)) ? Math.Abs(hnf * (float)this.GetCategoryCount()) : ((od)this).e();
    }

    private float GetMinTopMargin()
    {
        // Same rule for vertical margins: top gets the run when hng is 0 or more, bottom when hng
        // is 0 or less, and the other side gets N() or the bottom label space.
        return (!(hng < 0f)) ? Math.Abs(hng * (float)this.GetCategoryCount()) : ((od)this).N();
    }

    private float GetMinBottomMargin()
    {
        return (!(hng > 0f)) ? Math.Abs(hng * (float)this.GetCategoryCount()) : this.GetBottomLabelSpace();
    }

    private TH GetFloor()
    {
        // A missing floor is replaced by a new TH so floor drawing always has fill and outline
        // values.
        return (jfu.O() != null) ? jfu.O() : new TH();
    }

    private TH GetBackWall()
    {
        return jfu.m();
    }

    private TH GetSideWall()
    {
        return jfu.u();
    }

    private bool IsDepthRightward()
    {
        return this.GetRotation() < 180;
    }

    private bool AreSeriesLabelsVisible()
    {
        return this.GetElevation() >= 0 && this.GetChartAxis() != null && this.GetChartAxis().u() && !this.GetChartAxis().Hidden;
    }

    private int GetLabelSpacing()
    {
        // Uses the axis tick label spacing when set, otherwise bU.d picks one from the vertical
        // step size.
        return (!this.GetChartAxis().TickLabels.IsAutoSpacing) ? this.GetChartAxis().TickLabels.Spacing : bU.d(Math.Abs(hng), this.GetChartAxis().q(), abkj);
    }

    private float GetSeriesLabelWidth()
    {
        // Measured once and then served from hni while hnh stays true.
        if (!hnh)
        {
            hni = this.MeasureSeriesLabelWidth();
            hnh = true;
        }
        return hni;
    }

    private float GetDepthScale()
    {
        // Defaults to 1 until SetDepthScale stores a value, which then persists on later reads.
        if (!hnj)
        {
            hnk = 1f;
            hnj = true;
        }
        return hnk;
    }

    private void SetDepthScale(float scale)
    {
        hnk = scale;
        hnj = true;
    }

    private bool IsSingleCategory()
    {
        return jfv.h() == 1;
    }
}
