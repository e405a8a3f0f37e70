/*
 * Lays out and draws a chart plot area with a depth dimension, and also holds three unrelated
 * helpers: an importer that loads an embedded document part, an accessor for a shape's picture
 * fill, and a write-through stream. AxisRenderer turns the view angles into per-series offsets
 * scaleX and scaleY. It then grows or shrinks its margins by that offset times the series count.
 * ComputeScale or SetScale must therefore run before depth margins are added or the cached depth
 * transform is first built. DocumentImporter2 reads attributes and options from a reader, loads
 * the referenced part as its own Document, and queues a PendingImport behind a placeholder node.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using ZenbeMex;
using ZenbeMex.BuildingBlocks;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;
using ZenbeMex.Loading;
using ZenbeMex.Markup;
using ZenbeMex.Tables;

/// <summary>
/// Each series takes one depth step, the vector (scaleX, -scaleY), and the whole depth is that step
/// times GetSeriesCount(). Layout methods remove depth margins with the old scale, recompute the
/// scale, then add the margins back. This keeps the margins matched to the current step instead of
/// piling up across calls.
/// </summary>
internal class AxisRenderer : AxisRenderer2
{
    /// <summary>
    /// Translation by the full depth, built on the first GetDepthTransform call from the scale
    /// values present at that moment; nothing in this class clears it, so later scale changes do
    /// not reach it.
    /// </summary>
    private TransformMatrix depthTransform;
    /// <summary>
    /// Per-series horizontal offset; a positive value puts the depth space on the right margin,
    /// otherwise on the left.
    /// </summary>
    protected float scaleX;
    /// <summary>
    /// Per-series vertical offset; transforms apply -scaleY, so a positive value moves back-and-up
    /// and puts the depth space on the top margin.
    /// </summary>
    protected float scaleY;
    /// <summary>
    /// Flag for labelWidth, which GetLabelWidth measures once from all series labels.
    /// </summary>
    private bool labelWidthComputed;
    private float labelWidth;
    /// <summary>
    /// depthFactor reads as 1 until SetScale stores a shrink factor; once stored, it stays even
    /// when a later SetScale call needs no shrinking.
    /// </summary>
    private bool depthFactorSet;
    private float depthFactor;
    /// <summary>
    /// Depth length given to one series, set by ComputeScale and used by CenterSingleSeries.
    /// </summary>
    private float seriesDepth;

    /// <summary>
    /// Base construction runs first; if GetTransform().ddlw() is false, only a warning is logged
    /// and construction continues.
    /// </summary>
    internal AxisRenderer(ChartContext2 chartContext, ChartContext renderContext, ChartContext4 layoutContext, RectangleF bounds, bool horizontal)
        : base(chartContext, renderContext, layoutContext, bounds, horizontal)
    {
        if (!GetTransform().ddlw())
        {
            context.doob().bruo().beti(LogLevel.Warning, LogCategory.Rendering, StringTable2.Lookup(-2076765899));
        }
    }

    /// <summary>
    /// After the base reset, each margin is raised to its minimum, which on the side the depth
    /// points to is |scale × series count|.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        EnsureMinimumMargins();
    }

    /// <summary>
    /// Slots whose y value is null or whose x value makes DataPoint.bcna true stay at the default
    /// PointF (0, 0), so the array length always equals series.fdwr().
    /// </summary>
    public override PointF[] GetSeriesPoints(ChartSeries series)
    {
        PointF[] points = new PointF[series.fdwr()];
        for (int i = 0; i < series.fdwr(); i++)
        {
            DataPoint xValue = series.fdwv().elpr(i);
            DataPoint yValue = series.fdxb().elpr(i);
            if (yValue != null && !DataPoint.bcna(xValue))
            {
                points[i] = GetPoint(xValue.arbw(), yValue.arbw());
            }
        }
        return points;
    }

    /// <summary>
    /// Builds the four front corners from each axis's eueo and euen values and pushes each one back
    /// by the full depth. Front and back corners are then joined into quads: the back wall at
    /// opacity 100, the side wall along the secondary axis at 50, and the floor at 75.
    /// </summary>
    public override void Invalidate()
    {
        PointF origin = ValueToPoint(primaryAxis.fdhy().eueo(), secondaryAxis.fdhy().eueo());
        PointF xEnd = ValueToPoint(primaryAxis.fdhy().euen(), secondaryAxis.fdhy().eueo());
        PointF yEnd = ValueToPoint(primaryAxis.fdhy().eueo(), secondaryAxis.fdhy().euen());
        PointF xyEnd = ValueToPoint(primaryAxis.fdhy().euen(), secondaryAxis.fdhy().euen());
        PointF depthOrigin = GetDepthTransform().elfp(origin);
        PointF depthXEnd = GetDepthTransform().elfp(xEnd);
        PointF depthYEnd = GetDepthTransform().elfp(yEnd);
        PointF depthXYEnd = GetDepthTransform().elfp(xyEnd);
        if (GetBackWall() != null)
        {
            DrawWall(depthOrigin, depthXEnd, depthXYEnd, depthYEnd, GetBackWall().baxh(), GetBackWall().baxg(), 100, false);
        }
        if (GetSideWall() != null)
        {
            DrawWall(origin, yEnd, depthYEnd, depthOrigin, GetSideWall().baxh(), GetSideWall().baxg(), 50, true);
        }
        // In horizontal layout the floor lies along the primary axis at the secondary axis's euen
        // edge when that axis is reversed, otherwise at its eueo edge.
        if (isHorizontal)
        {
            if (secondaryAxis.ReverseOrder)
            {
                DrawWall(yEnd, xyEnd, depthXYEnd, depthYEnd, GetFloor().baxh(), GetFloor().baxg(), 75, true);
            }
            else
            {
                DrawWall(origin, xEnd, depthXEnd, depthOrigin, GetFloor().baxh(), GetFloor().baxg(), 75, true);
            }
        }
        // The crossing strip is skipped only in horizontal layout when MathUtil.efpg holds for the
        // secondary axis's eues and eueo values.
        if (!isHorizontal || !MathUtil.efpg(secondaryAxis.fdhy().eues(), secondaryAxis.fdhy().eueo()))
        {
            DrawCrossingFloor();
        }
    }

    /// <summary>
    /// When bbsr() reports one series, the base margin step is skipped; the aspect ratio is applied
    /// in every case.
    /// </summary>
    protected override void ApplyMargins()
    {
        if (!IsSingleSeries())
        {
            base.ApplyMargins();
        }
        ApplyAspectRatio();
    }

    /// <summary>
    /// Floor-styled strip through the crossing value eues. Horizontal layout runs it along the
    /// primary axis, vertical layout along the secondary axis, and its back edge is the front edge
    /// moved by the depth transform.
    /// </summary>
    private void DrawCrossingFloor()
    {
        PointF start = isHorizontal
            ? ValueToPoint(primaryAxis.fdhy().eueo(), secondaryAxis.fdhy().eues())
            : ValueToPoint(primaryAxis.fdhy().eues(), secondaryAxis.fdhy().eueo());
        PointF end = isHorizontal
            ? ValueToPoint(primaryAxis.fdhy().euen(), secondaryAxis.fdhy().eues())
            : ValueToPoint(primaryAxis.fdhy().eues(), secondaryAxis.fdhy().euen());
        PointF depthStart = GetDepthTransform().elfp(start);
        PointF depthEnd = GetDepthTransform().elfp(end);
        DrawWall(start, end, depthEnd, depthStart, GetFloor().baxh(), GetFloor().baxg(), 75, true);
    }

    /// <summary>
    /// Opacity is applied after styling: ApplyOpacity gets shape.dbyd() and the integer percentage
    /// as a float, and its result is stored back through dbyc.
    /// </summary>
    private void DrawWall(PointF p1, PointF p2, PointF p3, PointF p4, AttributeValue line, RenderState4 fill, int opacity, bool useSideStyle)
    {
        DrawingShape shape = CreateWallShape(p1, p2, p3, p4, line, fill, useSideStyle);
        shape.dbyc(SeriesRenderer.ApplyOpacity(shape.dbyd(), (float)opacity));
    }

    /// <summary>
    /// Does not call the base; it only adds the data table to the DataTable3D part, and does
    /// nothing when ChartDocument.cerf().cylw() is null.
    /// </summary>
    protected override void DrawGridlines()
    {
        if (ChartDocument.cerf().cylw() == null)
        {
            return;
        }
        context.donx(AxisPart.DataTable3D).ahsr(CreateDataTable());
    }

    /// <summary>
    /// Widens the plot rectangle by the full depth on the side the depth points to. Example: scaleX
    /// -4, scaleY 5 and three series give left = marginLeft - 12, top = marginTop - 15, width + 12
    /// and height + 15.
    /// </summary>
    public override RectangleF GetRectangle()
    {
        float left = scaleX < 0f ? marginLeft + scaleX * GetSeriesCount() : marginLeft;
        float top = scaleY > 0f ? marginTop - scaleY * GetSeriesCount() : marginTop;
        float width = GetWidth() + Math.Abs(scaleX) * GetSeriesCount();
        float height = GetHeight() + Math.Abs(scaleY) * GetSeriesCount();
        return new RectangleF(left, top, width, height);
    }

    /// <summary>
    /// gaps is the whole hundreds of gapDepth, and gapShare is half of gapDepth as a fraction.
    /// Example: gapDepth 150, scaleX 10 and index 2 give gaps 1, gapShare 0.75 and offsetX = 10 / 2
    /// × 0.75 + 20 = 23.75. Y is negated because screen Y grows downward.
    /// </summary>
    public override TransformMatrix GetCell(int index, int gapDepth)
    {
        int gaps = gapDepth / 100;
        float gapShare = gapDepth / 200f;
        float offsetX = scaleX / (1 + gaps) * gapShare + scaleX * index;
        float offsetY = scaleY / (1 + gaps) * gapShare + scaleY * index;
        TransformMatrix transform = new TransformMatrix();
        transform.elfp(offsetX, -offsetY, MatrixOrder.Prepend);
        return transform;
    }

    /// <summary>
    /// The offset is one step divided by 1 + the whole hundreds of gapDepth. Because of integer
    /// division, gapDepth 250 gives scaleX / 3 and anything below 100 gives a full step.
    /// </summary>
    public override TransformMatrix GetColumn(int gapDepth)
    {
        int gaps = gapDepth / 100;
        float offsetX = scaleX / (1 + gaps);
        float offsetY = scaleY / (1 + gaps);
        TransformMatrix transform = new TransformMatrix();
        transform.elfp(offsetX, -offsetY, MatrixOrder.Prepend);
        return transform;
    }

    /// <summary>
    /// With more than one series, each side margin gains half the width removed by the depth
    /// factor; for example, width 400 and factor 0.8 give 40 per side. Label arrangement then
    /// recomputes the depth margins.
    /// </summary>
    protected override void ResetSpacing()
    {
        if (GetSeriesCount() > 1)
        {
            float padding = (GetWidth() - GetWidth() * GetDepthFactor()) / 2f;
            marginRight += padding;
            marginLeft += padding;
        }
        ArrangeAxisLabels();
    }

    /// <summary>
    /// Forces the plot to the ratio ddlu / 100 between breadth and length by padding two opposite
    /// margins. Skipped when not visible or when MathUtil.efpg holds for ddlu and 100.
    /// </summary>
    private void ApplyAspectRatio()
    {
        if (!IsVisible() || MathUtil.efpg((float)GetTransform().ddlu(), 100f))
        {
            return;
        }
        bool isBarChart = seriesGroup.bbtb() && ((ChartSeriesNode)seriesGroup).csst() == ChoiceSetFour.Bar;
        float length = isBarChart ? GetHeight() : GetWidth();
        float breadth = isBarChart ? GetWidth() : GetHeight();
        float ratio = GetTransform().ddlu() * 0.01f;
        // First tries trimming the breadth to length × ratio; if that padding would be negative,
        // it trims the length to breadth / ratio instead. Example (not a bar chart): width 400,
        // height 300 and ratio 0.5 give breadthPadding 50 for top and bottom. Ratio 1 gives -50,
        // so lengthPadding 50 goes to left and right.
        float breadthPadding = (breadth - length * ratio) / 2f;
        float lengthPadding = (length - breadth / ratio) / 2f;
        bool useLength = breadthPadding < 0f;
        float padding = useLength ? lengthPadding : breadthPadding;
        // For bar charts the length is vertical, so the trimmed side maps to top/bottom or
        // left/right the opposite way from other charts; the two conditions together cover all
        // four cases.
        if (!useLength && !isBarChart || useLength && isBarChart)
        {
            marginTop += padding;
            marginBottom += padding;
            return;
        }
        if (!useLength && isBarChart || useLength && !isBarChart)
        {
            marginRight += padding;
            marginLeft += padding;
        }
    }

    /// <summary>
    /// Order matters: depth margins are removed with the old scale, the scale is recomputed from
    /// the freed size, then the margins are added back. Returns early when MathUtil.efph holds for
    /// eueq and 1, when there is no crossing axis, or when there are no series.
    /// </summary>
    protected virtual void ArrangeAxisLabels()
    {
        if (MathUtil.efph((float)secondaryAxis.fdhy().eueq(), 1f) || GetAxis() == null || GetSeriesCount() == 0)
        {
            return;
        }
        RemoveHorizontalDepthMargins();
        RemoveVerticalDepthMargins();
        ComputeScale();
        AddHorizontalDepthMargins();
        AddVerticalDepthMargins();
        if (IsSingleSeries())
        {
            CenterSingleSeries();
            return;
        }
        // The share is one third when GetSeriesCount() is 1, which can happen here because
        // IsSingleSeries checks bbsr() instead. Example: GetHeight 280, plotArea.Height 300 and
        // share 0.5 give 65 added to top and bottom.
        float share = GetSeriesCount() == 1 ? 0.33333334f : 0.5f;
        float padding = (GetHeight() - plotArea.Height * share) / 2f;
        marginTop += padding;
        marginBottom += padding;
        float labelSpace = GetLabelAreaSize().Height + primaryAxis.fdim();
        EnsureBottomSpace(labelSpace);
        // If MathUtil.efph holds for marginBottom and 0, the whole bottom margin moves to the top
        // and the scale is recomputed for the new size.
        if (MathUtil.efph(marginBottom, 0f))
        {
            marginTop += marginBottom;
            marginBottom = 0f;
            ComputeScale();
        }
    }

    /// <summary>
    /// After the base ordinate layout, only the horizontal depth margins are added for the new
    /// scale.
    /// </summary>
    protected override void LayoutOrdinateMargins()
    {
        base.LayoutOrdinateMargins();
        ComputeScale();
        AddHorizontalDepthMargins();
    }

    /// <summary>
    /// When visible, top and bottom are both reset to context.dooa().efqh, dropping whatever the
    /// base set. Horizontal depth margins are removed before the scale changes so the same scaleX
    /// cancels them.
    /// </summary>
    protected override void LayoutAbscissaMargins()
    {
        base.LayoutAbscissaMargins();
        if (IsVisible())
        {
            marginTop = context.dooa().efqh;
            marginBottom = context.dooa().efqh;
        }
        RemoveHorizontalDepthMargins();
        ComputeScale();
        AddHorizontalDepthMargins();
        AddVerticalDepthMargins();
    }

    /// <summary>
    /// With a negative start angle and a bottom axis, ahsr() is called on the axis group and on the
    /// abscissa labels group. A top axis with at least one child hands its first child's dwnh()
    /// result to the Abscissa part, and both axis and labels move back by the full depth.
    /// </summary>
    protected override ShapeGroup DrawPrimaryAxis()
    {
        ShapeGroup axisGroup = base.DrawPrimaryAxis();
        if (GetStartAngle() < 0 && primaryAxis.fdgd() == AxisKind.Bottom)
        {
            axisGroup.ahsr();
            context.donx(AxisPart.AbscissaDataLabels).ahsr();
        }
        if (primaryAxis.fdgd() == AxisKind.Top && axisGroup.ahss() > 0)
        {
            Drawable axisLine = axisGroup[0].dwnh();
            context.donx(AxisPart.Abscissa).ahsr(axisLine);
            ShapeGroup labels = context.donx(AxisPart.AbscissaDataLabels);
            ApplyDepthTransform(axisGroup);
            ApplyDepthTransform(labels);
        }
        return axisGroup;
    }

    /// <summary>
    /// Replaces any existing transform on the group with a fresh matrix, then prepends the depth
    /// translation, so the group is shifted by exactly the full depth.
    /// </summary>
    private void ApplyDepthTransform(ShapeGroup group)
    {
        group.bcgj(new TransformMatrix());
        group.bcgj().elfp(GetDepthTransform(), MatrixOrder.Prepend);
    }

    /// <summary>
    /// The secondary axis and its labels move to the back when the rotation is at least 180 with a
    /// left axis, or below 180 with a right axis.
    /// </summary>
    protected override ShapeGroup DrawSecondaryAxis()
    {
        ShapeGroup axisGroup = base.DrawSecondaryAxis();
        if (GetRotation2() >= 180 && secondaryAxis.fdgd() == AxisKind.Left || GetRotation2() < 180 && secondaryAxis.fdgd() == AxisKind.Right)
        {
            ShapeGroup labels = context.donx(AxisPart.OrdinateDataLabels);
            ApplyDepthTransform(axisGroup);
            ApplyDepthTransform(labels);
        }
        return axisGroup;
    }

    /// <summary>
    /// Draws an L shape from the front point to its back copy and then along the back wall.
    /// Ordinate lines with rotation above 180 run instead from the back start to the back end and
    /// forward to the front end. Rotation of exactly 180 takes the first form.
    /// </summary>
    protected override void DrawGridLine(PointF start, PointF end, AttributeValue line, bool major, bool isOrdinate)
    {
        PointF depthStart = GetDepthTransform().elfp(start);
        PointF depthEnd = GetDepthTransform().elfp(end);
        PointF[] points = isOrdinate && GetRotation2() > 180
            ? new PointF[] { depthStart, depthEnd, end }
            : new PointF[] { start, depthStart, depthEnd };
        DrawPolyline(points, line, major);
    }

    /// <summary>
    /// Draws the depth axis: a tick at each of GetSeriesCount() + 1 boundaries along the front edge
    /// at the secondary axis's eues value, a label for each due step, then one line through all
    /// ticks. Skipped for a negative start angle or a missing or hidden axis.
    /// </summary>
    protected override void LayoutLabels()
    {
        if (GetStartAngle() < 0)
        {
            return;
        }
        if (GetAxis() == null || GetAxis().Hidden)
        {
            return;
        }
        PointF start = ValueToPoint(primaryAxis.fdhy().eueo(), secondaryAxis.fdhy().eues());
        PointF end = ValueToPoint(primaryAxis.fdhy().euen(), secondaryAxis.fdhy().eues());
        PointF leftPoint = start.X < end.X ? start : end;
        PointF rightPoint = start.X > end.X ? start : end;
        // Below 180° rotation the axis starts at the right end of the front edge, and direction -1
        // flips the side that inside and outside ticks extend to.
        PointF origin = IsRotationBelowHalf() ? rightPoint : leftPoint;
        float direction = IsRotationBelowHalf() ? -1 : 1;
        TransformMatrix step = new TransformMatrix();
        step.elfp(scaleX, -scaleY, MatrixOrder.Prepend);
        ShapeGroup axisGroup = context.donx(AxisPart.ZAxis);
        PointF current = origin;
        PointF previous = current;
        // The loop is inclusive, so three series give four ticks; afterwards previous holds the
        // last tick, which becomes the line's end point.
        for (int i = 0; i <= GetSeriesCount(); i++)
        {
            float tickStart = current.X;
            float tickEnd = current.X;
            switch (GetAxis().MajorTickMark)
            {
                case AxisTickMark.Inside:
                    tickStart += direction * secondaryAxis.fdil();
                    break;
                // Cross ticks span both sides regardless of direction.
                case AxisTickMark.Cross:
                    tickStart += secondaryAxis.fdil();
                    tickEnd -= secondaryAxis.fdil();
                    break;
                case AxisTickMark.Outside:
                default:
                    tickStart -= direction * secondaryAxis.fdil();
                    break;
            }
            DrawTickMark(tickStart, current, tickEnd, axisGroup);
            previous = current;
            current = step.elfp(current);
            DrawSeriesLabelIfDue(i, previous, current);
        }
        DrawLine(origin, previous, GetAxis().fdin(), axisGroup, new AttributeValue());
    }

    /// <summary>
    /// An auto major unit means one series per gridline, and an auto minor unit means half the
    /// major unit. Minor lines are drawn first, so major lines are drawn over them.
    /// </summary>
    protected override void RenderSeries()
    {
        if (GetAxis() == null || GetAxis().Hidden)
        {
            return;
        }
        double majorUnit = !GetAxis().MajorUnitIsAuto ? GetAxis().MajorUnit : 1d;
        double minorUnit = !GetAxis().MinorUnitIsAuto ? GetAxis().MinorUnit : majorUnit / 2d;
        if (GetAxis().fdgi() != null)
        {
            DrawDepthGridlines(GetAxis().fdgi().evde(), minorUnit, false);
        }
        if (GetAxis().fdgh() != null)
        {
            DrawDepthGridlines(GetAxis().fdgh().evde(), majorUnit, true);
        }
        base.RenderSeries();
    }

    /// <summary>
    /// seriesDepth is the depth length divided by the series count; for example, depth length 300
    /// with bbsr() 3 gives 100. AxisLayoutHelper.cehm then turns that into the step length using
    /// ddlt().
    /// </summary>
    protected virtual void ComputeScale()
    {
        float depthLength = GetDepthLength();
        float seriesCount = IsSingleSeries() ? GetSeriesCount() : seriesGroup.bbsr();
        seriesDepth = depthLength / seriesCount;
        float scale = AxisLayoutHelper.cehm(seriesGroup, seriesDepth, GetTransform().ddlt());
        SetScale(scale);
    }

    /// <summary>
    /// Splits the step into X and Y by the sine of MathUtil.efph applied to the rotation and start
    /// angles. If |scaleY| exceeds GetMaxVerticalOffset, both parts are scaled by the same factor,
    /// keeping their direction. Example: height 400 and two series give a limit of 150, so scaleY
    /// 200 gets factor 0.75 and becomes 150.
    /// </summary>
    protected void SetScale(float scale)
    {
        scaleX = scale * (float)Math.Sin(MathUtil.efph((double)GetRotation2()));
        scaleY = scale * (float)Math.Sin(MathUtil.efph((double)GetStartAngle()));
        if (Math.Abs(GetMaxVerticalOffset()) < Math.Abs(scaleY))
        {
            SetDepthFactor(GetMaxVerticalOffset() / Math.Abs(scaleY));
            scaleY *= GetDepthFactor();
            scaleX *= GetDepthFactor();
        }
    }

    /// <summary>
    /// Draws a horizontal segment at the tick's Y from start to end; nothing is drawn when the
    /// major tick mark is None.
    /// </summary>
    private void DrawTickMark(float start, PointF position, float end, ShapeGroup group)
    {
        if (GetAxis().MajorTickMark == AxisTickMark.None)
        {
            return;
        }
        PointF from = new PointF(start, position.Y);
        PointF to = new PointF(end, position.Y);
        DrawLine(from, to, GetAxis().fdin(), group, GetAxis().fdgk());
    }

    /// <summary>
    /// Every step is labelled for a single series; otherwise only indexes divisible by the label
    /// spacing are, so spacing 2 labels steps 0, 2 and 4. The step index is mapped through bbru
    /// before use.
    /// </summary>
    private void DrawSeriesLabelIfDue(int index, PointF start, PointF end)
    {
        if (IsSingleSeries() || index % GetLabelSpacing() == 0)
        {
            int seriesIndex = seriesGroup.bbru(index);
            DrawSeriesLabel(seriesIndex, start, end);
        }
    }

    /// <summary>
    /// The label space is checked against the bottom margin when fdid() is true, otherwise against
    /// the top margin, and the shortfall is moved between the two. Example: fdid true, bottom 10
    /// and required 25 give shift -15, so top loses 15 and bottom gains 15.
    /// </summary>
    private void EnsureBottomSpace(float required)
    {
        float available;
        float shift;
        if (primaryAxis.fdid())
        {
            available = marginBottom;
            shift = marginBottom - required;
        }
        else
        {
            available = marginTop;
            shift = required - marginTop;
        }
        if (available < required)
        {
            marginTop += shift;
            marginBottom -= shift;
        }
    }

    /// <summary>
    /// Each pass draws the floor line along the primary axis and the wall line along the secondary
    /// axis, then moves all four points back by unit series. Example: three series with unit 0.5
    /// give count 6 and seven passes; fractional counts are truncated.
    /// </summary>
    private void DrawDepthGridlines(AttributeValue line, double unit, bool major)
    {
        if (line == null)
        {
            return;
        }
        TransformMatrix step = new TransformMatrix();
        step.elfp(scaleX * (float)unit, -scaleY * (float)unit, MatrixOrder.Prepend);
        PointF horizontalStart = ValueToPoint(primaryAxis.fdhy().eueo(), secondaryAxis.fdhy().eues());
        PointF horizontalEnd = ValueToPoint(primaryAxis.fdhy().euen(), secondaryAxis.fdhy().eues());
        PointF verticalStart = ValueToPoint(primaryAxis.fdhy().eues(), secondaryAxis.fdhy().eueo());
        PointF verticalEnd = ValueToPoint(primaryAxis.fdhy().eues(), secondaryAxis.fdhy().euen());
        int count = (int)(GetSeriesCount() / unit);
        for (int i = 0; i <= count; i++)
        {
            DrawLineSegment(horizontalStart, horizontalEnd, line, major);
            DrawLineSegment(verticalStart, verticalEnd, line, major);
            horizontalStart = step.elfp(horizontalStart);
            horizontalEnd = step.elfp(horizontalEnd);
            verticalStart = step.elfp(verticalStart);
            verticalEnd = step.elfp(verticalEnd);
        }
    }

    /// <summary>
    /// Vertical layout uses the height. Horizontal, visible, single-series layout uses the larger
    /// of width and 1.3 × height, so width 200 and height 300 give 390. Other horizontal layouts
    /// use the width.
    /// </summary>
    private float GetDepthLength()
    {
        float length;
        if (!isHorizontal)
        {
            length = GetHeight();
        }
        else if (IsVisible() && IsSingleSeries())
        {
            length = Math.Max(GetWidth(), GetHeight() * 1.3f);
        }
        else
        {
            length = GetWidth();
        }
        return length;
    }

    private void AddHorizontalDepthMargins()
    {
        AdjustHorizontalMargins(1f);
    }

    private void RemoveHorizontalDepthMargins()
    {
        AdjustHorizontalMargins(-1f);
    }

    /// <summary>
    /// Sign 1 adds and -1 removes; a removal cancels an addition only if scaleX, the series count
    /// and the label width are unchanged between the two calls.
    /// </summary>
    private void AdjustHorizontalMargins(float sign)
    {
        AdjustHorizontalDepthMargin(sign);
        AdjustSeriesLabelMargin(sign);
    }

    /// <summary>
    /// Series labels take margin space only when shown and when IsVisible() is false: on the right
    /// below 180° rotation, on the left otherwise.
    /// </summary>
    private void AdjustSeriesLabelMargin(float sign)
    {
        if (!HasVisibleSeriesLabels() || IsVisible())
        {
            return;
        }
        if (IsRotationBelowHalf())
        {
            marginRight += sign * GetLabelWidth();
            return;
        }
        marginLeft += sign * GetLabelWidth();
    }

    /// <summary>
    /// Pads both sides so the remaining width equals one series' depth; for example, width 500 and
    /// seriesDepth 300 give 100 per side.
    /// </summary>
    private void CenterSingleSeries()
    {
        if (!IsSingleSeries())
        {
            return;
        }
        float padding = (GetWidth() - seriesDepth) / 2f;
        marginRight += padding;
        marginLeft += padding;
    }

    /// <summary>
    /// A positive scaleX grows the right margin; otherwise the left margin grows by |scaleX| ×
    /// count. For example, scaleX -4, three series and sign 1 give marginLeft += 12.
    /// </summary>
    private void AdjustHorizontalDepthMargin(float sign)
    {
        if (scaleX > 0f)
        {
            marginRight += sign * scaleX * GetSeriesCount();
            return;
        }
        marginLeft -= sign * scaleX * GetSeriesCount();
    }

    private void AddVerticalDepthMargins()
    {
        AdjustVerticalDepthMargin(1f);
    }

    private void RemoveVerticalDepthMargins()
    {
        AdjustVerticalDepthMargin(-1f);
    }

    /// <summary>
    /// A positive scaleY grows the top margin, otherwise the bottom margin, by |scaleY| × count
    /// times sign.
    /// </summary>
    private void AdjustVerticalDepthMargin(float sign)
    {
        if (scaleY > 0f)
        {
            marginTop += sign * scaleY * GetSeriesCount();
            return;
        }
        marginBottom -= sign * scaleY * GetSeriesCount();
    }

    private void EnsureMinimumMargins()
    {
        marginLeft = Math.Max(marginLeft, GetMinLeftMargin());
        marginRight = Math.Max(marginRight, GetMinRightMargin());
        marginTop = Math.Max(marginTop, GetMinTopMargin());
        marginBottom = Math.Max(marginBottom, GetMinBottomMargin());
    }

    /// <summary>
    /// Styles the quad with efrq when useSideStyle is true, otherwise with efsc, then adds it to
    /// the Gridlines part before the caller applies opacity.
    /// </summary>
    private DrawingShape CreateWallShape(PointF p1, PointF p2, PointF p3, PointF p4, AttributeValue line, RenderState4 fill, bool useSideStyle)
    {
        DrawingShape shape = DrawingShape.dbyc(new PointF[] { p1, p2, p3, p4 }, false, true);
        if (useSideStyle)
        {
            AxisLayoutHelper.cehm(shape, line, fill, (BaseSerializer)context.dooa().efrq(), 0);
        }
        else
        {
            AxisLayoutHelper.cehm(shape, line, fill, (BaseSerializer)context.dooa().efsc(), 0);
        }
        context.donx(AxisPart.Gridlines).ahsr(shape);
        return shape;
    }

    /// <summary>
    /// Skipped when labels are hidden or the mapped index falls outside the series list. From 180°
    /// rotation on, the label sits left of the point by its width plus the fdim gap; below that, it
    /// sits right by the gap. It is placed at the start point or the segment midpoint and centred
    /// vertically by half its height.
    /// </summary>
    private void DrawSeriesLabel(int seriesIndex, PointF start, PointF end)
    {
        if (!HasVisibleSeriesLabels())
        {
            return;
        }
        if (seriesIndex >= seriesGroup.bbse().fade() || seriesIndex < 0)
        {
            return;
        }
        TextLabel label = CreateSeriesLabel(seriesGroup.bbse()[seriesIndex]);
        float offset;
        if (!IsRotationBelowHalf())
        {
            offset = -(label.cgbs().Width + GetAxis().fdim());
        }
        else
        {
            offset = GetAxis().fdim();
        }
        PointF position = UsesCustomLabelPosition()
            ? new PointF(start.X + offset, start.Y)
            : new PointF((start.X + end.X) / 2f + offset, (start.Y + end.Y) / 2f);
        TransformMatrix transform = label.cgbr().bcgj();
        transform.elfp(position.X, position.Y - label.cgbs().Height / 2f, MatrixOrder.Prepend);
        context.donx(AxisPart.SeriesDataLabels).ahsr(label.cgbr());
    }

    /// <summary>
    /// Builds a label for every series only to measure it; returns 0 when there are no series.
    /// </summary>
    private float GetMaxLabelWidth()
    {
        float maxWidth = 0f;
        foreach (ChartSeries series in seriesGroup.bbse())
        {
            TextLabel label = CreateSeriesLabel(series);
            maxWidth = Math.Max(maxWidth, label.cgbs().Width);
        }
        return maxWidth;
    }

    private TextLabel CreateSeriesLabel(ChartSeries series)
    {
        FieldValue text = AxisLayoutHelper.cehm(series.Name);
        DocumentPart part = new DocumentPart(GetAxis().fdgq(), GetAxis().fdgk(), context.dooa().efrg().dedi(), context.dooa().efrg().dedm(), context.dooa().efrk(), GetLabelMaxWidth());
        return TextLabel.cgbp(text, part, context, false);
    }

    /// <summary>
    /// For a visible single series the limit is the page space beside the plot: to its left from
    /// 180° rotation on, to its right below that. Other cases use context.doog().
    /// </summary>
    private float GetLabelMaxWidth()
    {
        if (IsVisible() && IsSingleSeries())
        {
            if (!IsRotationBelowHalf())
            {
                return plotArea.Left + marginLeft;
            }
            return context.dood().Width - plotArea.Right + marginRight;
        }
        return context.doog();
    }

    /// <summary>
    /// With a crossing axis, returns half the axis width. Otherwise it returns half the axis width
    /// only when fdid and fdie are both true and the room below the bounds is under fdik + fdim;
    /// else 0.
    /// </summary>
    private float GetBottomAxisSpace()
    {
        if (GetAxis() != null)
        {
            return GetAxisHalfWidth();
        }
        SizeF pageSize = context.dood();
        RectangleF bounds = GetBounds();
        float spaceBelow = pageSize.Height - bounds.Bottom;
        float required = primaryAxis.fdik() + primaryAxis.fdim();
        if (primaryAxis.fdid() && primaryAxis.fdie() && spaceBelow < required)
        {
            return GetAxisHalfWidth();
        }
        return 0f;
    }

    public override float GetMinimum()
    {
        return scaleX;
    }

    public override float GetMaximum()
    {
        return scaleY;
    }

    /// <summary>
    /// Assumes seriesGroup is an AxisHost; any other type makes the cast throw
    /// InvalidCastException.
    /// </summary>
    internal ChartAxis GetAxis()
    {
        return ((AxisHost)seriesGroup).GetCrossingAxis();
    }

    /// <summary>
    /// Example: scaleX 10, scaleY 5 and four series give a translation of (40, -20).
    /// </summary>
    private TransformMatrix GetDepthTransform()
    {
        if (depthTransform == null)
        {
            depthTransform = new TransformMatrix();
            depthTransform.elfp(scaleX * GetSeriesCount(), -scaleY * GetSeriesCount(), MatrixOrder.Prepend);
        }
        return depthTransform;
    }

    /// <summary>
    /// Falls back to 1 when there is no crossing axis, so depth offsets still use one step.
    /// </summary>
    protected virtual int GetSeriesCount()
    {
        if (GetAxis() != null)
        {
            return seriesGroup.bbse().fade();
        }
        return 1;
    }

    /// <summary>
    /// Subclasses can return true to place series labels at the step start instead of the segment
    /// midpoint.
    /// </summary>
    protected virtual bool UsesCustomLabelPosition()
    {
        return false;
    }

    protected virtual int GetStartAngle()
    {
        return GetTransform().ddlx();
    }

    protected virtual int GetRotation2()
    {
        return GetTransform().ddly();
    }

    /// <summary>
    /// Limits one step's vertical offset so the whole depth uses at most three quarters of the
    /// height.
    /// </summary>
    private float GetMaxVerticalOffset()
    {
        return GetHeight() * 3f / 4f / GetSeriesCount();
    }

    /// <summary>
    /// Each minimum is |scale × count| on the side the depth points to and a default elsewhere.
    /// With a scale of exactly 0, both sides of that axis return 0 instead of the default.
    /// </summary>
    private float GetMinLeftMargin()
    {
        if (!(scaleX > 0f))
        {
            return Math.Abs(scaleX * GetSeriesCount());
        }
        return GetDefaultSpacing();
    }

    private float GetMinRightMargin()
    {
        if (!(scaleX < 0f))
        {
            return Math.Abs(scaleX * GetSeriesCount());
        }
        return GetDefaultSpacing();
    }

    private float GetMinTopMargin()
    {
        if (!(scaleY < 0f))
        {
            return Math.Abs(scaleY * GetSeriesCount());
        }
        return GetAxisHalfWidth();
    }

    private float GetMinBottomMargin()
    {
        if (!(scaleY > 0f))
        {
            return Math.Abs(scaleY * GetSeriesCount());
        }
        return GetBottomAxisSpace();
    }

    /// <summary>
    /// Falls back to a new ChartErrorBars when cera() is null, so the floor is always drawn; the
    /// back and side walls may be null, and Invalidate skips them.
    /// </summary>
    private ChartErrorBars GetFloor()
    {
        if (ChartDocument.cera() != null)
        {
            return ChartDocument.cera();
        }
        return new ChartErrorBars();
    }

    private ChartErrorBars GetBackWall()
    {
        return ChartDocument.ceqz();
    }

    private ChartErrorBars GetSideWall()
    {
        return ChartDocument.cerb();
    }

    private bool IsRotationBelowHalf()
    {
        return GetRotation2() < 180;
    }

    /// <summary>
    /// Labels need a non-negative start angle and a crossing axis that reports fdgr() true and is
    /// not hidden.
    /// </summary>
    private bool HasVisibleSeriesLabels()
    {
        return GetStartAngle() >= 0 && GetAxis() != null && GetAxis().fdgr() && !GetAxis().Hidden;
    }

    /// <summary>
    /// Uses the explicit spacing unless spacing is auto, in which case AxisLayoutHelper.cehm
    /// derives it from |scaleY|.
    /// </summary>
    private int GetLabelSpacing()
    {
        if (!GetAxis().TickLabels.IsAutoSpacing)
        {
            return GetAxis().TickLabels.Spacing;
        }
        return AxisLayoutHelper.cehm(Math.Abs(scaleY), GetAxis().fdgq(), context);
    }

    /// <summary>
    /// Measured on first use only; later scale or margin changes do not refresh it.
    /// </summary>
    private float GetLabelWidth()
    {
        if (!labelWidthComputed)
        {
            labelWidth = GetMaxLabelWidth();
            labelWidthComputed = true;
        }
        return labelWidth;
    }

    private float GetDepthFactor()
    {
        if (!depthFactorSet)
        {
            depthFactor = 1f;
            depthFactorSet = true;
        }
        return depthFactor;
    }

    private void SetDepthFactor(float factor)
    {
        depthFactor = factor;
        depthFactorSet = true;
    }

    /// <summary>
    /// Uses bbsr(), which can differ from GetSeriesCount().
    /// </summary>
    private bool IsSingleSeries()
    {
        return seriesGroup.bbsr() == 1;
    }
}

/// <summary>
/// Reads one import element, loads the part it references as a separate Document, and leaves a
/// placeholder node plus a PendingImport for later merging.
/// </summary>
internal static class DocumentImporter2
{
    internal static void ImportDocument(DocumentWriter3 writer)
    {
        string relationshipId = string.Empty;
        ImportFormatMode importMode = ImportFormatMode.UseDestinationStyles;
        ReaderBase2 reader = writer.akhr();
        // Only one attribute name is recognised; every other attribute raises an UnexpectedContent
        // warning and is otherwise ignored.
        while (reader.HasAttributes())
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076903949))
            {
                relationshipId = reader.GetValue();
            }
            else
            {
                reader.EmitWarning(WarningType.UnexpectedContent, WarningSource.Docx, reader.GetLocalName());
            }
        }
        // Each child read by bcub is either a nested element of the same name, an options element,
        // or skipped to its end.
        while (reader.bcub(StringTable2.Lookup(-2076358045)))
        {
            string elementName = reader.GetLocalName();
            if (elementName == StringTable2.Lookup(-2076358045))
            {
                // A nested element of the same name takes over entirely: the id and mode gathered
                // so far are dropped, and this call returns without importing.
                ImportDocument(writer);
                return;
            }
            if (elementName == StringTable2.Lookup(-2076357988))
            {
                importMode = ReadImportOptions(reader, importMode);
                continue;
            }
            reader.SkipToEnd();
        }
        ImportChunk((ReaderContext)writer, relationshipId, importMode);
    }

    /// <summary>
    /// The toggle child gives KeepSourceFormatting when true and UseDestinationStyles when false.
    /// If it repeats, the last one wins; other children only raise a warning.
    /// </summary>
    private static ImportFormatMode ReadImportOptions(ReaderBase2 reader, ImportFormatMode importMode)
    {
        while (reader.bcub(StringTable2.Lookup(-2076357988)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076358013))
            {
                importMode = reader.ReadToggle() ? ImportFormatMode.KeepSourceFormatting : ImportFormatMode.UseDestinationStyles;
            }
            else
            {
                reader.EmitWarning(WarningType.UnexpectedContent, WarningSource.Docx, reader.GetLocalName());
            }
        }
        return importMode;
    }

    /// <summary>
    /// Returns silently when the id resolves to no archive entry or when the bytes are not a known
    /// format.
    /// </summary>
    private static void ImportChunk(ReaderContext context, string relationshipId, ImportFormatMode importMode)
    {
        string partName = context.akht(relationshipId);
        ArchiveEntry entry = context.akhn(partName);
        if (entry == null)
        {
            return;
        }
        byte[] data = entry.enhn().ToArray();
        FileFormatDetector detector = new FileFormatDetector();
        FileFormatInfo formatInfo = detector.Detect(new MemoryStream(data));
        if (formatInfo.LoadFormat == LoadFormat.Unknown)
        {
            return;
        }
        LoadOptions loadOptions = context.dzbi().fghm();
        loadOptions.ProgressCallback = null;
        Document chunk = LoadChunkDocument(data, formatInfo.LoadFormat, context, loadOptions, importMode);
        // An RTF chunk with no compatibility version, imported into a target at Word2013 or later,
        // gets the legacy table settings.
        if (chunk.OriginalLoadFormat == LoadFormat.Rtf)
        {
            CompatVersion chunkVersion = chunk.CompatibilityOptions.figw();
            CompatVersion targetVersion = context.akhs().fgza().CompatibilityOptions.figw();
            if (chunkVersion == CompatVersion.Unspecified && targetVersion >= CompatVersion.Word2013)
            {
                ApplyLegacyTableStyles(chunk);
            }
        }
        NodeType containerType = NodeType.Paragraph;
        Node lastChild = context.dzba().LastChild;
        // Text already buffered by the reader is flushed into the chunk before the node structure
        // changes.
        FlushPendingText(chunk, (DocumentWriter3)context);
        // A paragraph, or a structured document tag inside a paragraph, is split. dzap then
        // receives the container type, the placeholder, the type again, and a shallow Clone(false)
        // copy of the original container.
        bool splitContainer = context.dzba().NodeType == NodeType.Paragraph;
        if (context.dzba().NodeType == NodeType.StructuredDocumentTag)
        {
            containerType = NodeType.StructuredDocumentTag;
            splitContainer = ((StructuredDocumentTag)context.dzba()).ParentNode.NodeType == NodeType.Paragraph;
        }
        CompositeNode container = context.dzba();
        if (splitContainer)
        {
            context.dzap(containerType);
        }
        CompositeNode placeholder;
        if (containerType == NodeType.StructuredDocumentTag)
        {
            placeholder = new StructuredDocumentTag(context.akhs(), MarkupLevel.Inline);
        }
        else
        {
            placeholder = new Paragraph(context.akhs());
        }
        // A paragraph placeholder is also passed to dzas and set as the reader's current node.
        context.dzap(placeholder);
        if (placeholder.NodeType == NodeType.Paragraph)
        {
            context.dzas((Node)placeholder);
            context.akhr().SetCurrentNode(placeholder);
        }
        context.dzap(containerType);
        if (splitContainer)
        {
            context.dzap((CompositeNode)container.Clone(false));
        }
        // Hands the placeholder, the container's last child before the import, the chunk, the mode
        // and the split flag to the context through akhk.
        PendingImport pendingImport = new PendingImport(placeholder, lastChild, chunk, importMode, splitContainer);
        context.akhk(pendingImport);
    }

    /// <summary>
    /// HTML and MHTML use a separate path. Other formats load from a copy of the options seeded
    /// through fgjt with the highest list id in use. The stream is disposed when the method
    /// returns.
    /// </summary>
    private static Document LoadChunkDocument(byte[] data, LoadFormat loadFormat, ReaderContext context, LoadOptions loadOptions, ImportFormatMode importMode)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            if (loadFormat == LoadFormat.Html || loadFormat == LoadFormat.Mhtml)
            {
                return LoadHtmlChunk(context, loadOptions, importMode, stream);
            }
            LoadOptions chunkOptions = new LoadOptions(loadOptions);
            chunkOptions.fgjt(GetMaxListId(context));
            return new Document(stream, chunkOptions, false);
        }
    }

    /// <summary>
    /// Builds the chunk by hand so it can be seeded before parsing. List ids start from the highest
    /// in use, and shared data is copied from the target and each pending chunk. With
    /// UseDestinationStyles, both style property maps from the target are copied in.
    /// </summary>
    private static Document LoadHtmlChunk(ReaderContext context, LoadOptions loadOptions, ImportFormatMode importMode, MemoryStream stream)
    {
        DocumentBase target = context.akhs();
        Document chunk = new Document(DocumentOptions.None);
        int maxListId = GetMaxListId(context);
        chunk.Lists.fgdv(maxListId);
        CopySharedData(target, chunk);
        foreach (PendingImport pending in context.akii())
        {
            CopySharedData((DocumentBase)pending.byof(), chunk);
        }
        if (importMode == ImportFormatMode.UseDestinationStyles)
        {
            target.Styles.fipy().CopyAllTo((PropertyMap)chunk.Styles.fipy());
            target.Styles.fipx().CopyAllTo((PropertyMap)chunk.Styles.fipx());
        }
        HtmlLoadOptions htmlOptions = new HtmlLoadOptions(loadOptions);
        htmlOptions.fghz(true);
        // A glossary target is resolved to its Document through fclj(). Its compatibility version
        // is copied if set; otherwise the chunk is optimised for loadOptions.MswVersion.
        Document targetDocument = target.NodeType == NodeType.Document ? (Document)target : ((GlossaryDocument)target).fclj();
        if (targetDocument.CompatibilityOptions.figw() != CompatVersion.Unspecified)
        {
            chunk.CompatibilityOptions.fign(targetDocument.CompatibilityOptions.figw());
        }
        else
        {
            chunk.CompatibilityOptions.OptimizeFor(loadOptions.MswVersion);
        }
        chunk.fcuv(stream, htmlOptions);
        return chunk;
    }

    /// <summary>
    /// Sorts the list returned by fgdr() and takes crzl() of the element that sorts last under
    /// ListDefinition3's own comparison; returns 0 for a document with no lists.
    /// </summary>
    private static int GetMaxListId(DocumentBase document)
    {
        List<ListDefinition3> lists = document.Lists.fgdr();
        if (lists.Count == 0)
        {
            return 0;
        }
        lists.Sort();
        return lists[lists.Count - 1].crzl();
    }

    /// <summary>
    /// The highest of the target's value, every pending chunk's value and context.dzbi().fgkb().
    /// </summary>
    private static int GetMaxListId(ReaderContext context)
    {
        int maxListId = GetMaxListId(context.akhs());
        foreach (PendingImport pending in context.akii())
        {
            maxListId = Math.Max(maxListId, GetMaxListId((DocumentBase)pending.byof()));
        }
        return Math.Max(maxListId, context.dzbi().fgkb());
    }

    private static void CopySharedData(DocumentBase source, DocumentBase target)
    {
        target.fcxy().azzz(source.fcxy());
    }

    /// <summary>
    /// Sets attributes 4140 and 4340 on every table in every story of every section.
    /// </summary>
    private static void ApplyLegacyTableStyles(Document document)
    {
        foreach (Node section in document.Sections)
        {
            foreach (Node story in (Section)section)
            {
                foreach (Table table in ((IStoryView)story).Tables)
                {
                    table.fivn(4140, TableStyleOptions.Default2003);
                    table.fivn(4340, -5);
                }
            }
        }
    }

    /// <summary>
    /// Does nothing when the reader has no buffered text. If the chunk's first body node is a
    /// paragraph, the text is prepended there as a Run with fresh FontProperties and the buffer is
    /// emptied. Otherwise akhn is called with writer.akhs(), and the buffer is left as it is.
    /// </summary>
    private static void FlushPendingText(Document document, DocumentWriter3 writer)
    {
        if (writer.akhr().GetTextBuilder().Length == 0)
        {
            return;
        }
        Node firstNode = document.FirstSection.Body.fcog();
        Paragraph paragraph = firstNode.NodeType == NodeType.Paragraph ? (Paragraph)firstNode : null;
        if (paragraph != null)
        {
            string text = writer.akhr().GetTextBuilder().ToString();
            Run run = new Run(document, text, new FontProperties());
            paragraph.PrependChild(run);
            writer.akhr().GetTextBuilder().Length = 0;
            return;
        }
        ((ReaderContext)writer).akhn(writer.akhs());
    }
}

/// <summary>
/// Exposes a shape's picture fill, which is found either as a ShapeContainer's cnut() or as a
/// DrawingStyleBase brush that is a PictureShape.
/// </summary>
internal sealed class ShapeImageAdapter : IReadyState
{
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly ShapeBase shape;

    public ShapeImageAdapter(ShapeBase shape)
    {
        this.shape = shape;
    }

    /// <summary>
    /// The getter returns null, and the setter does nothing, when the shape has no picture.
    /// </summary>
    public string ImageTitle
    {
        get
        {
            PictureShape picture = FindPicture();
            if (picture == null)
            {
                return null;
            }
            return picture.GetImageContent().euwa();
        }
        set
        {
            PictureShape picture = FindPicture();
            if (picture == null)
            {
                return;
            }
            picture.GetImageContent().euvv(value);
        }
    }

    public byte[] ImageData
    {
        get
        {
            PictureShape picture = FindPicture();
            if (picture == null)
            {
                return null;
            }
            return picture.GetImageContent().euvz();
        }
        // Unlike the title, setting data creates a picture when none exists. The data is also
        // stored, normalized, under key 4102 on fepy() when that object exists and CanHaveImage is
        // true.
        set
        {
            PictureShape picture = GetOrCreatePicture();
            if (picture != null)
            {
                picture.GetImageContent().euvv(value);
            }
            if (shape.fepy() != null && shape.fepy().CanHaveImage)
            {
                shape.fepy().fekm(4102, ImageHolder.NormalizeImage(value));
            }
        }
    }

    /// <summary>
    /// Not ready without a picture or its content; otherwise euvy() decides.
    /// </summary>
    bool IReadyState.IsReady
    {
        get
        {
            PictureShape picture = FindPicture();
            if (picture == null || picture.GetImageContent() == null)
            {
                return false;
            }
            return picture.GetImageContent().euvy();
        }
    }

    private PictureShape FindPicture()
    {
        ShapeContainer container = shape.feqe() as ShapeContainer;
        if (container != null)
        {
            return container.cnut();
        }
        DrawingStyleBase style = shape.feqe() as DrawingStyleBase;
        if (style != null)
        {
            return style.Brush() as PictureShape;
        }
        return null;
    }

    /// <summary>
    /// Attaches a new PictureShape through whichever of the two forms feqe() has, then looks it up
    /// again; the result is still null when feqe() is neither form.
    /// </summary>
    private PictureShape GetOrCreatePicture()
    {
        PictureShape picture = FindPicture();
        if (picture != null)
        {
            return picture;
        }
        ShapeContainer container = shape.feqe() as ShapeContainer;
        if (container != null)
        {
            container.cnus(new PictureShape());
        }
        DrawingStyleBase style = shape.feqe() as DrawingStyleBase;
        if (style != null)
        {
            style.Assign((FillStyle3)new PictureShape());
        }
        return FindPicture();
    }
}

/// <summary>
/// Write-only pass-through: writes go straight to the IByteBuffer with no buffering.
/// </summary>
internal sealed class ForwardingStream : ByteStream
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IByteBuffer target;

    public ForwardingStream(IByteBuffer target)
    {
        this.target = target;
    }

    public IByteBuffer GetInnerStream()
    {
        return target;
    }

    /// <summary>
    /// Guard.CheckBuffer validates the arguments first; zero-length writes are not forwarded.
    /// </summary>
    public override void Write(byte[] buffer, int offset, int count)
    {
        Guard.CheckBuffer(buffer, offset, count);
        if (count > 0)
        {
            target.Write(buffer, offset, count);
        }
    }

    /// <summary>
    /// Wraps the byte in a new one-byte array for the array-based Write.
    /// </summary>
    public override void WriteByte(byte value)
    {
        target.Write(new byte[] { value }, 0, 1);
    }
}
