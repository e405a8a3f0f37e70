/*
 * Groups several independent helpers. ChartSeriesLayoutBase maps series values to plot
 * coordinates, finds runs of drawable points, tracks four padding offsets around a fixed plot
 * rectangle and draws gridlines, leaving axis building and drawing to subclasses; its axis layout
 * and render passes each run once per instance. ShapeTransform derives a child shape's size,
 * offset and rotation from a parent transform. DocumentCleaner marks the styles and lists reached
 * from content, then removes, merges or converts according to its options. TextExporterBase writes
 * sections into a body buffer and an end buffer, then emits both to a stream, and PowerBase runs
 * square-and-add chains over field elements.
 */
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

/// <summary>
/// Derived layouts supply the coordinate mapping, axis shapes and drawing. The base keeps the plot
/// rectangle fixed and narrows the usable area through the four padding offsets, so InnerWidth and
/// InnerHeight reflect the latest ExpandPadding or ApplyPadding call.
/// </summary>
abstract class ChartSeriesLayoutBase : ChartScale
{
    /// <summary>
    /// Padding on each side of the plot. ExpandPadding only raises these, apart from its margin
    /// adjustment, and ApplyPadding reduces them or sets them to zero. GetInnerBounds uses left and
    /// top as its origin.
    /// </summary>
    protected float leftOffset;
    protected float rightOffset;
    protected float topOffset;
    protected float bottomOffset;
    /// <summary>
    /// Roles are chosen in the constructor from the swap flag. GetVisibleRuns derives its x and y
    /// axes from the same flag.
    /// </summary>
    protected readonly ChartAxis primaryAxis;
    protected readonly ChartAxis secondaryAxis;
    protected readonly bool axesSwapped;
    protected readonly ChartContext chartModel;
    protected readonly RectangleF plotBounds;
    protected readonly bool includesMargins;
    /// <summary>
    /// Each flag is set at the end of LayoutAxes or RenderSeries, so that pass runs once per
    /// instance. If a step throws before the flag is set, it stays false and the next call repeats
    /// the whole pass.
    /// </summary>
    private bool axesLaidOut;
    private bool seriesRendered;
    /// <summary>
    /// These are subclass hooks. ComputeLayout and ToPoint define the coordinate mapping.
    /// LayoutAxes calls the Build members, RenderSeries calls the Render members,
    /// DrawPointIfVisible calls DrawPoint, and Refresh calls UpdateScaling.
    /// </summary>
    public abstract void ComputeLayout();
    public abstract PointF ToPoint(double xValue, double yValue, bool clip);
    public abstract PointF GetOrigin();
    protected abstract GroupShape4 BuildPrimaryAxis();
    protected abstract GroupShape4 BuildSecondaryAxis();
    protected abstract void DrawPoint(DataPoint point, bool secondary);
    protected abstract void RenderBackground();
    protected abstract void RenderFrame();
    protected abstract void UpdateScaling();
    public abstract float GetSpacing(int index, int count, int total);
    public abstract ChartOrientation Formatting { get; }
    public abstract AxisDirection DataLabels { get; }
    public abstract AxisDirection Markers();
    public abstract DataPoint[] Points { get; }
    public abstract float MinimumValue { get; }
    public abstract float MaximumValue { get; }

    /// <summary>
    /// Before roles are chosen, the first axis is re-pointed at the second whenever its recorded
    /// cross-axis id differs from the second axis's id.
    /// </summary>
    protected ChartSeriesLayoutBase(ChartAxis firstAxis, ChartAxis secondAxis, ChartContext context, RectangleF bounds, bool withMargins)
    {
        if (firstAxis.GetCrossAxisId() != secondAxis.GetAxisId())
        {
            firstAxis.SetCrossAxis(secondAxis);
        }
        chartModel = context;
        axesSwapped = secondAxis.HasSwappedRoles();
        // With HasSwappedRoles false, primaryAxis is secondAxis and secondaryAxis is firstAxis;
        // with it true, the argument order is kept.
        primaryAxis = axesSwapped ? firstAxis : secondAxis;
        secondaryAxis = axesSwapped ? secondAxis : firstAxis;
        plotBounds = bounds;
        includesMargins = withMargins;
    }

    public PointF ToPoint(double xValue, double yValue)
    {
        return ToPoint(xValue, yValue, true);
    }

    /// <summary>
    /// Returns one slot per series point. A slot stays at the default (0,0) when the x point is
    /// null or no value point shares its index. When either value is empty, the previous slot is
    /// copied so the line holds flat across the gap; with point 1 empty, points[1] equals
    /// points[0]. An empty point at index 0 still goes through ToPoint, since there is no earlier
    /// slot to copy.
    /// </summary>
    public virtual PointF[] ComputePoints(ChartSeries series, bool clip)
    {
        PointF[] points = new PointF[series.GetPointCount()];
        for (int i = 0; i < series.GetPointCount(); i++)
        {
            DataPoint xPoint = series.GetPoint(i);
            // The y value is matched by the x point's own index, not by the loop position i.
            DataPoint yPoint = xPoint == null ? null : series.GetValuePoints().FindByIndex(xPoint.GetIndex());
            if (yPoint != null && xPoint != null)
            {
                points[i] = (xPoint.IsEmpty() || yPoint.IsEmpty()) && i > 0 ? points[i - 1] : ToPoint(xPoint.GetValue(), yPoint.GetValue(), clip);
            }
        }

        return points;
    }

    public virtual PointF[] ComputePoints(ChartSeries series)
    {
        return ComputePoints(series, true);
    }

    /// <summary>
    /// Returns flat (start, length) pairs of consecutive drawable points. For example, points 0 and
    /// 1 inside, point 2 outside and point 3 inside give {0, 2, 3, 1}. A series with no drawable
    /// points gives an empty array.
    /// </summary>
    public int[] GetVisibleRuns(ChartSeries series)
    {
        int runStart, runLength;
        IndexList runs;
        int index;
        DataPoint xPoint;
        // By default x is the secondary axis and y the primary; swapped roles reverse this.
        ChartAxis xAxis = axesSwapped ? primaryAxis : secondaryAxis;
        ChartAxis yAxis = axesSwapped ? secondaryAxis : primaryAxis;
        int count = series.GetPointCount();
        runStart = -1;
        runLength = 0;
        runs = new IndexList();
        for (index = 0; index < count; index++)
        {
            xPoint = series.GetPoint(index);
            DataPoint yPoint = xPoint == null ? null : series.GetValuePoints().FindByIndex(xPoint.GetIndex());
            if (IsOutsideRun(xPoint, yPoint, runStart, xAxis, yAxis))
            {
                if (runStart >= 0 && runLength > 0)
                {
                    runs.Add(runStart);
                    runs.Add(runLength);
                    runStart = -1;
                    runLength = 0;
                }
            }
            else
            {
                if (runStart < 0)
                {
                    runStart = index;
                }

                runLength++;
            }
        }

        // A run that reaches the last point is added here, since no outside point follows to close
        // it.
        if (runStart >= 0 && runLength > 0)
        {
            runs.Add(runStart);
            runs.Add(runLength);
        }

        return runs.ToArray();
    }

    /// <summary>
    /// A pair is inside a run only when all of these hold: both points exist,
    /// ChartRenderHelper.ShouldShowAxisLabel returns false for the x value on xAxis and for the y
    /// value on yAxis, and either a run is already open or neither point is empty. Empty points can
    /// therefore extend an open run but never start one.
    /// </summary>
    private static bool IsOutsideRun(DataPoint xPoint, DataPoint yPoint, int runStart, ChartAxis xAxis, ChartAxis yAxis)
    {
        if (xPoint != null && yPoint != null)
        {
            if (runStart >= 0 || !xPoint.IsEmpty() && !yPoint.IsEmpty())
            {
                if (!ChartRenderHelper.ShouldShowAxisLabel(xAxis, xPoint.GetValue()))
                {
                    return ChartRenderHelper.ShouldShowAxisLabel(yAxis, yPoint.GetValue());
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Only visible axes are built, and LayoutPlotArea always runs before LayoutLabels.
    /// </summary>
    public void LayoutAxes()
    {
        if (axesLaidOut)
        {
            return;
        }

        if (!primaryAxis.Hidden)
        {
            BuildPrimaryAxis();
        }

        if (!secondaryAxis.Hidden)
        {
            BuildSecondaryAxis();
        }

        LayoutPlotArea();
        LayoutLabels();
        axesLaidOut = true;
    }

    public virtual void OnSeriesChanged()
    {
    }

    protected virtual void LayoutPlotArea()
    {
    }

    protected virtual void LayoutLabels()
    {
    }

    /// <summary>
    /// Linear axes just multiply by scale. Logarithmic axes treat value as an offset from the range
    /// minimum, take the log in the axis base and subtract the log of the minimum, so the minimum
    /// maps to 0. For example, minimum 1, base 10 and value 99 give 100, then log10(100) − log10(1)
    /// = 2, then 2 × scale. Cross-between category axes first turn a shifted value v &gt; 1 into 2v
    /// − 1. A shifted value within a tiny tolerance of zero becomes 0 instead of the negative
    /// infinity Math.Log would return.
    /// </summary>
    protected static float ScaleToAxis(double value, double scale, ChartAxis axis)
    {
        if (axis.IsLogarithmic())
        {
            value += axis.GetRange().GetMinimum();
            double logBase = axis.Scaling.LogBase;
            if (axis.IsCrossBetween() && axis.IsCategoryAxis() && value > 1)
            {
                value = value * 2 - 1;
            }

            value = MathUtil.AreEqual(value, 0, 9.999999682655225E-21) ? 0 : Math.Log(value, logBase) - Math.Log(axis.GetRange().GetMinimum(), logBase);
        }

        return (float)(value * scale);
    }

    /// <summary>
    /// The subclass draws the point only when the axis for that side has data labels and the point
    /// has non-empty label text; otherwise the point is skipped without error.
    /// </summary>
    protected void DrawPointIfVisible(DataPoint point, bool secondary)
    {
        if (!(secondary ? secondaryAxis : primaryAxis).HasDataLabels())
        {
            return;
        }

        if (!StringHelper.IsNotEmpty(point.GetLabelText()))
        {
            return;
        }

        DrawPoint(point, secondary);
    }

    /// <summary>
    /// Background, frame and overlay run in this fixed order, and the flag makes repeat calls
    /// return at once.
    /// </summary>
    public void RenderSeries()
    {
        if (seriesRendered)
        {
            return;
        }

        RenderBackground();
        RenderFrame();
        RenderOverlay();
        seriesRendered = true;
    }

    protected virtual void RenderOverlay()
    {
    }

    /// <summary>
    /// UpdateScaling runs before ApplyPadding; reversing them would trim the padding before the
    /// subclass recomputes its scaling.
    /// </summary>
    protected void Refresh()
    {
        UpdateScaling();
        ApplyPadding();
    }

    /// <summary>
    /// Only applies when margins are included. The room outside the plot is its left and top edges
    /// on those sides, and the page width or height minus its right or bottom edge on the others.
    /// Each offset drops to 0 when negligible; otherwise it shrinks by that room. For example,
    /// leftOffset 30, plot left 10 and default spacing 15: 30 is not close to 15 and not below 10,
    /// so leftOffset becomes 20.
    /// </summary>
    protected virtual void ApplyPadding()
    {
        if (!includesMargins)
        {
            return;
        }

        RectangleF bounds = plotBounds;
        float left = bounds.Left;
        bounds = plotBounds;
        float top = bounds.Top;
        float pageWidth = chartModel.GetPageSize().Width;
        bounds = plotBounds;
        float right = pageWidth - bounds.Right;
        float pageHeight = chartModel.GetPageSize().Height;
        bounds = plotBounds;
        float bottom = pageHeight - bounds.Bottom;
        leftOffset = this.IsPaddingNegligible(leftOffset, left, false) ? 0 : (leftOffset - left);
        topOffset = this.IsPaddingNegligible(topOffset, top, true) ? 0 : (topOffset - top);
        rightOffset = this.IsPaddingNegligible(rightOffset, right, false) ? 0 : (rightOffset - right);
        bottomOffset = this.IsPaddingNegligible(bottomOffset, bottom, true) ? 0 : (bottomOffset - bottom);
    }

    /// <summary>
    /// Padding is negligible when it is close to the side's threshold or already smaller than the
    /// room outside the plot. Top and bottom use half the primary axis thickness as the threshold;
    /// left and right use the font-based spacing.
    /// </summary>
    private bool IsPaddingNegligible(float padding, float available, bool vertical)
    {
        float threshold = vertical ? GetHalfAxisWidth() : GetDefaultSpacing();
        return MathUtil.AreClose(padding, threshold) || padding < available;
    }

    protected virtual void OnRefresh()
    {
    }

    /// <summary>
    /// Each offset only grows, to the larger of its current and requested value. With margins
    /// included, a right or bottom offset still at zero has the left or top offset subtracted when
    /// that offset exceeds the plot's left or top edge. For example, left 20 over a plot left of 5
    /// with right 0 makes right −20, so InnerWidth subtracts 20 − 20 = 0.
    /// </summary>
    public virtual void ExpandPadding(float left, float right, float top, float bottom)
    {
        leftOffset = Math.Max(leftOffset, left);
        rightOffset = Math.Max(rightOffset, right);
        topOffset = Math.Max(topOffset, top);
        bottomOffset = Math.Max(bottomOffset, bottom);
        if (includesMargins)
        {
            if (MathUtil.IsZero(rightOffset))
            {
                if (plotBounds.Left < leftOffset)
                {
                    rightOffset -= leftOffset;
                }
            }

            if (MathUtil.IsZero(bottomOffset))
            {
                if (plotBounds.Top < topOffset)
                {
                    bottomOffset -= topOffset;
                }
            }
        }
    }

    /// <summary>
    /// The rectangle sits at the left and top offsets, not shifted by the plot rectangle's own
    /// position, and uses the clamped inner size.
    /// </summary>
    public virtual RectangleF GetInnerBounds()
    {
        return new RectangleF(leftOffset, topOffset, InnerWidth, InnerHeight);
    }

    /// <summary>
    /// Both overloads return a new identity matrix here.
    /// </summary>
    public virtual AffineMatrix CreateTransform(int index, int count)
    {
        return new AffineMatrix();
    }

    public virtual AffineMatrix CreateTransform(int index)
    {
        return new AffineMatrix();
    }

    public bool CanDrawIn(RectangleF bounds)
    {
        return false;
    }

    /// <summary>
    /// The chart-wide line format, cast to ColorFormat, is passed to
    /// ChartRenderHelper.ApplyFillOrLabel together with the caller's group and frame.
    /// </summary>
    internal void DrawLine(PointF start, PointF end, StrokeStyle stroke, GroupShape4 group, ChartFrame frame)
    {
        DrawingShape line = DrawingShape.CreateLine(start, end, stroke);
        ChartRenderHelper.ApplyFillOrLabel(line, group, frame, (ColorFormat)chartModel.GetFormatting().GetLineFormat());
    }

    /// <summary>
    /// A single gridline segment is drawn as a two-point polyline through the same gridline path.
    /// </summary>
    protected void DrawLine(PointF start, PointF end, ChartFrame frame, bool major)
    {
        this.DrawPolyline(new PointF[] { start, end }, frame, major);
    }

    protected void DrawPolyline(PointF[] points, ChartFrame frame, bool major)
    {
        DrawGridPolyline(points, frame, major);
    }

    /// <summary>
    /// Major and minor gridlines use separate formats. When the chart style is active and its
    /// gridline entry has a line style, that style's frame replaces the caller's frame only if the
    /// caller's frame is automatic; an explicit frame is kept.
    /// </summary>
    private void DrawGridPolyline(PointF[] points, ChartFrame frame, bool major)
    {
        ColorFormat gridFormat;
        if (!major)
        {
            gridFormat = chartModel.GetFormatting().GetMinorGridlineFormat();
        }
        else
        {
            gridFormat = chartModel.GetFormatting().GetMajorGridlineFormat();
        }

        ColorFormat format = gridFormat;
        ChartFrame lineFrame = frame;
        ChartStyleEntry entry;
        if (chartModel.GetChartStyle().IsStyled())
        {
            entry = major ? chartModel.GetChartStyle().GetEntries()[ForceFlag.MajorGridlines] : chartModel.GetChartStyle().GetEntries()[ForceFlag.MinorGridlines];
            if (entry.GetLineStyle() != null && frame.IsAuto())
            {
                lineFrame = entry.GetLineStyle().GetFrame();
            }
        }

        // The format's placement bounds are switched to the plot rectangle only while the stroke
        // and fill are built, then set back to the saved value.
        RectangleF savedBounds = format.GetPlacement().GetBounds();
        format.GetPlacement().SetBounds(PlotArea);
        DrawingShape polyline = DrawingShape.CreatePolyline(points, false, false);
        polyline.SetStroke(ChartRenderHelper.BuildSegment(lineFrame, format, 0));
        GroupShape4 gridGroup = chartModel.GetElementShape(ChartElementKind.Gridlines);
        ChartRenderHelper.ApplyFillOrLabel(polyline, gridGroup, lineFrame, format);
        format.GetPlacement().SetBounds(savedBounds);
    }

    /// <summary>
    /// Plot width minus left and right padding, clamped at 0. A width of 400 with padding 30 and 20
    /// gives 350; padding totalling 450 gives 0 instead of −50.
    /// </summary>
    public float InnerWidth
    {
        get
        {
            return Math.Max(plotBounds.Width - (LeftPadding() + RightPadding()), 0);
        }
    }

    /// <summary>
    /// The same clamp applies vertically, using top and bottom padding.
    /// </summary>
    public float InnerHeight
    {
        get
        {
            return Math.Max(plotBounds.Height - (TopPadding() + BottomPadding()), 0);
        }
    }

    public RectangleF PlotArea
    {
        get
        {
            return plotBounds;
        }
    }

    public float LeftPadding()
    {
        return leftOffset;
    }

    public float RightPadding()
    {
        return rightOffset;
    }

    public float TopPadding()
    {
        return topOffset;
    }

    public float BottomPadding()
    {
        return bottomOffset;
    }

    /// <summary>
    /// Spacing scales with the chart font at 1.25 times the font size; a size of 10 gives 12.5. It
    /// is the left and right threshold in IsPaddingNegligible.
    /// </summary>
    protected float GetDefaultSpacing()
    {
        return chartModel.GetFormatting().FontSize * 1.25F;
    }

    /// <summary>
    /// Half the primary axis thickness, so a thickness of 2 gives 1. It is the top and bottom
    /// threshold in IsPaddingNegligible.
    /// </summary>
    protected float GetHalfAxisWidth()
    {
        return primaryAxis.GetThickness() / 2F;
    }

    public bool IncludesMargins
    {
        get
        {
            return includesMargins;
        }
    }

    /// <summary>
    /// StartOffset and EndOffset throw NotSupportedException on every read.
    /// </summary>
    public float StartOffset
    {
        get
        {
            throw new NotSupportedException(StringTable.GetString(1247162670));
        }
    }

    public float EndOffset
    {
        get
        {
            throw new NotSupportedException(StringTable.GetString(1247162597));
        }
    }

    public ChartGroupModel TextFormat
    {
        get
        {
            return chartModel.GetChartStyle().GetTextStyle().GetGroupModel();
        }
    }

    /// <summary>
    /// BaseOffset is always 0 at this level.
    /// </summary>
    public float BaseOffset
    {
        get
        {
            return 0;
        }
    }
}

/// <summary>
/// Holds a position and a start flag; both are set once in the constructor and read directly
/// through the internal fields.
/// </summary>
internal sealed class RunMarker
{
    internal int index;
    internal bool isStart;

    internal RunMarker(int position, bool start)
    {
        index = position;
        isStart = start;
    }
}

/// <summary>
/// Composes a child shape's geometry from a parent. The source is the shape as given, and the
/// target begins as its clone and is rescaled and recentred. translateX and translateY carry size
/// factors, while scaleX and scaleY carry the flip signs that CopyRotation combines.
/// transformMatrix holds the inherited transform and offsetMatrix a default-shape offset.
/// </summary>
internal sealed class ShapeTransform
{
    private double rotation;
    private double scaleX = 1;
    private double scaleY = 1;
    private AffineMatrix transformMatrix = new AffineMatrix();
    private AffineMatrix offsetMatrix = new AffineMatrix();
    /// <summary>
    /// These are multiplied into width and height in BuildScaleMatrix and into the target's size in
    /// CopyOffset; 1 leaves the size unchanged.
    /// </summary>
    private double translateX = 1;
    private double translateY = 1;
    private ShapeTransform2 source;
    private ShapeTransform2 target;
    internal ShapeTransform() : this(new ShapeTransform2())
    {
    }

    /// <summary>
    /// The target starts as shape.Clone(), and the later ScaleBy, TranslateBy and ResetScale calls
    /// act on that target object.
    /// </summary>
    private ShapeTransform(ShapeTransform2 shape)
    {
        this.SetSource(shape);
        SetTarget(shape.Clone());
    }

    /// <summary>
    /// Translations are prepended, so the second one applies to points first: the pivot moves to
    /// the source centre, then the source centre moves to the target centre mapped through
    /// transformMatrix. With pivot (0,0), source centre (5,5), target centre (10,10) and an
    /// identity transform, the pivot lands at (10,10).
    /// </summary>
    internal AffineMatrix BuildCenterMatrix()
    {
        PointF targetCenter, pivot;
        float pivotX, pivotY;
        PointF sourceCenter = GetSource().GetCenter();
        targetCenter = GetTarget().GetCenter();
        targetCenter = GetTransformMatrix().TransformPoint(targetCenter);
        AffineMatrix matrix = new AffineMatrix();
        matrix.Translate(targetCenter.X - sourceCenter.X, targetCenter.Y - sourceCenter.Y, MatrixOrder.Prepend);
        pivot = GetSource().GetPivot();
        pivotX = pivot.X;
        pivot = GetSource().GetPivot();
        pivotY = pivot.Y;
        matrix.Translate(sourceCenter.X - pivotX, sourceCenter.Y - pivotY, MatrixOrder.Prepend);
        return matrix;
    }

    /// <summary>
    /// Appended steps run in the listed order: shift by the pivot divided by the size, scale by
    /// size times the translate factors, apply the flip signs, optionally rotate by the normalized
    /// angle, then shift back by the pivot. Unit coordinates thus land in shape space; with pivot
    /// (10,20), size 100×50, factors 1 and no rotation, (1,1) maps to (100,50). Width and height
    /// must be non-zero because they divide the pivot.
    /// </summary>
    internal AffineMatrix BuildScaleMatrix(float width, float height, bool rotate)
    {
        AffineMatrix matrix = new AffineMatrix();
        PointF pivot = GetSource().GetPivot();
        float pivotX = pivot.X;
        pivot = GetSource().GetPivot();
        float pivotY = pivot.Y;
        matrix.Translate(-pivotX / width, -pivotY / height, MatrixOrder.Append);
        double scaledX = GetTranslateX() * width;
        double scaledY = GetTranslateY() * height;
        matrix.Scale((float)scaledX, (float)scaledY, MatrixOrder.Append);
        matrix.Scale((float)GetScaleX(), (float)GetScaleY(), MatrixOrder.Append);
        if (rotate)
        {
            matrix.Rotate((float)MathUtil.NormalizeAngle(GetRotation()), MatrixOrder.Append);
        }

        matrix.Translate(pivotX, pivotY, MatrixOrder.Append);
        return matrix;
    }

    /// <summary>
    /// The order matters. CopyOffset sizes and recentres the target using the parent's factors, and
    /// CopyScale then sets this transform's own factors. AlignDefaultShape reads those factors and
    /// resets the target's scale. CopyRotation reads the target's flip matrix only after those
    /// changes.
    /// </summary>
    internal ShapeTransform CreateTransform(ShapeTransform2 shape)
    {
        ShapeTransform result = new ShapeTransform(shape);
        result.CopyOffset(this);
        result.CopyScale(this);
        result.AlignDefaultShape();
        result.CopyRotation(this);
        return result;
    }

    /// <summary>
    /// Near a quarter turn, the parent's X and Y factors swap before each is multiplied by the
    /// source's own scale. For example, parent factors (2,3) with the source at 90° and scale (1,1)
    /// give (3,2); at 0° they give (2,3).
    /// </summary>
    private void CopyScale(ShapeTransform other)
    {
        if (IsRotatedQuarter(GetSource().GetTransform()))
        {
            this.SetTranslateX(other.GetTranslateY() * GetSource().GetScaleX());
            SetTranslateY(other.GetTranslateX() * GetSource().GetScaleY());
        }
        else
        {
            this.SetTranslateX(other.GetTranslateX() * GetSource().GetScaleX());
            SetTranslateY(other.GetTranslateY() * GetSource().GetScaleY());
        }
    }

    /// <summary>
    /// The target's centre is captured before scaling, mapped through the parent's offset matrix
    /// when that matrix is not identity. After scaling, the target is translated back to that
    /// centre, so resizing does not move it. The quarter-turn test swaps which parent factor scales
    /// which axis.
    /// </summary>
    private void CopyOffset(ShapeTransform other)
    {
        PointF center = other.GetOffsetMatrix().IsIdentity() ? GetTarget().GetCenter() : other.GetOffsetMatrix().TransformPoint(GetTarget().GetCenter());
        if (IsRotatedQuarter(GetSource().GetTransform()))
        {
            GetTarget().ScaleBy(other.GetTranslateY(), other.GetTranslateX());
        }
        else
        {
            GetTarget().ScaleBy(other.GetTranslateX(), other.GetTranslateY());
        }

        GetTarget().TranslateBy(center.X - GetTarget().GetCenter().X, center.Y - GetTarget().GetCenter().Y);
    }

    /// <summary>
    /// True for angles in [45,135) or [225,315). For example, 90 is true, while 180 and 315 are
    /// false. Angles below 0 or at 360 and above fall outside both ranges and are false.
    /// </summary>
    private static bool IsRotatedQuarter(AngleValue angle)
    {
        double degrees = angle.GetDegrees();
        return degrees >= 45 && degrees < 135 || degrees >= 225 && degrees < 315;
    }

    /// <summary>
    /// The target's flip matrix is read before transformMatrix is replaced, then prepended to a
    /// clone of the parent's matrix. The source angle is multiplied by both parent flip signs, so
    /// one parent flip reverses it and two cancel. For example, parent signs (−1,1) and a source
    /// angle of 30 add −30 to the parent's rotation. The source's own flip then negates the
    /// matching sign.
    /// </summary>
    private void CopyRotation(ShapeTransform other)
    {
        AffineMatrix flipMatrix = GetTarget().GetFlipMatrix();
        SetTransformMatrix(other.GetTransformMatrix().Clone());
        GetTransformMatrix().Multiply(flipMatrix, MatrixOrder.Prepend);
        FlipOrientation flip = GetSource().GetFlip();
        bool flipX = flip == FlipOrientation.Horizontal || flip == FlipOrientation.Both;
        bool flipY = flip == FlipOrientation.Vertical || flip == FlipOrientation.Both;
        double angle = GetSource().GetTransform().GetValue() * other.GetScaleX() * other.GetScaleY();
        SetRotation(other.GetRotation() + angle);
        SetScaleX(other.GetScaleX() * (flipX ? -1 : 1));
        SetScaleY(other.GetScaleY() * (flipY ? -1 : 1));
    }

    /// <summary>
    /// Only default shapes get an offset matrix. It is the target's scale matrix for the current
    /// translate factors, with a prepended shift by the target's offset minus the source's, after
    /// which the target's scale is reset. The source is cast to DefaultShape too, so any other
    /// source type throws InvalidCastException.
    /// </summary>
    private void AlignDefaultShape()
    {
        ShapeTransform2 shape = GetTarget();
        if (!(shape is DefaultShape))
        {
            return;
        }

        DefaultShape targetShape = (DefaultShape)shape;
        DefaultShape sourceShape = (DefaultShape)GetSource();
        PointF offset = targetShape.GetOffset();
        float targetX = offset.X;
        offset = sourceShape.GetOffset();
        float deltaX = targetX - offset.X;
        offset = targetShape.GetOffset();
        float targetY = offset.Y;
        offset = sourceShape.GetOffset();
        float deltaY = targetY - offset.Y;
        this.SetOffsetMatrix(targetShape.CreateScaleMatrix(GetTranslateX(), GetTranslateY()));
        GetOffsetMatrix().Translate(deltaX, deltaY, MatrixOrder.Prepend);
        targetShape.ResetScale();
    }

    internal double GetTranslateX()
    {
        return translateX;
    }

    internal void SetTranslateX(double value)
    {
        translateX = value;
    }

    internal double GetTranslateY()
    {
        return translateY;
    }

    internal void SetTranslateY(double value)
    {
        translateY = value;
    }

    internal double GetScaleX()
    {
        return scaleX;
    }

    internal void SetScaleX(double value)
    {
        scaleX = value;
    }

    internal double GetScaleY()
    {
        return scaleY;
    }

    internal void SetScaleY(double value)
    {
        scaleY = value;
    }

    internal double GetRotation()
    {
        return rotation;
    }

    internal void SetRotation(double value)
    {
        rotation = value;
    }

    /// <summary>
    /// Source and target are created on demand if null, although both constructors set them.
    /// </summary>
    private ShapeTransform2 GetSource()
    {
        if (source == null)
        {
            source = new ShapeTransform2();
        }

        return source;
    }

    private void SetSource(ShapeTransform2 value)
    {
        source = value;
    }

    private ShapeTransform2 GetTarget()
    {
        if (target == null)
        {
            target = new ShapeTransform2();
        }

        return target;
    }

    private void SetTarget(ShapeTransform2 value)
    {
        target = value;
    }

    private AffineMatrix GetOffsetMatrix()
    {
        return offsetMatrix;
    }

    private void SetOffsetMatrix(AffineMatrix value)
    {
        offsetMatrix = value;
    }

    private AffineMatrix GetTransformMatrix()
    {
        return transformMatrix;
    }

    private void SetTransformMatrix(AffineMatrix value)
    {
        transformMatrix = value;
    }
}

internal sealed partial class OddRunFormatter : IConsumer<MessageBundle>
{
    [Serializable]
    private sealed partial class PredicateCache
    {
        /// <summary>
        /// Consume creates the filter delegates on first use and keeps them in these static fields,
        /// so later calls reuse the same delegates.
        /// </summary>
        public static Func<OrderedItemList, bool> FirstFilter;
        public static Func<OrderedItemList, bool> SecondFilter;
        public static readonly PredicateCache Instance = new PredicateCache();

        public PredicateCache()
        {
        }
    }

    /// <summary>
    /// Where is deferred, so each filter runs while ApplyCulture enumerates. First-group lists get
    /// PrimaryOdd, then second-group lists get SecondaryOdd, so a list matching both filters ends
    /// with SecondaryOdd.
    /// </summary>
    public void Consume(MessageBundle bundle)
    {
        IEnumerable<OrderedItemList> firstLists = bundle.GetEntries().Where(PredicateCache.FirstFilter ?? (PredicateCache.FirstFilter = new Func<OrderedItemList, bool>(PredicateCache.Instance.IsFirstGroup)));
        IEnumerable<OrderedItemList> secondLists = bundle.GetEntries().Where(PredicateCache.SecondFilter ?? (PredicateCache.SecondFilter = new Func<OrderedItemList, bool>(PredicateCache.Instance.IsSecondGroup)));
        ApplyCulture(firstLists, CultureVariant.PrimaryOdd);
        ApplyCulture(secondLists, CultureVariant.SecondaryOdd);
    }

    /// <summary>
    /// Only lists whose first distinct key is odd change; 3 and −3 qualify but 4 does not. First()
    /// throws InvalidOperationException when a list has no keys.
    /// </summary>
    private static void ApplyCulture(IEnumerable<OrderedItemList> lists, CultureVariant culture)
    {
        foreach (OrderedItemList list in lists)
        {
            if (list.GetDistinctKeys().First() % 2 != 0)
            {
                foreach (FormattedValue value in list.GetItems())
                {
                    value.SetCulture(culture);
                }
            }
        }
    }

    public OddRunFormatter()
    {
    }
}

/// <summary>
/// Marks the styles, lists and list definitions reached from the document, following base,
/// next-style and list links to everything they depend on. It then removes unmarked entries and
/// runs the merge, reference-update and font passes that CleanupOptions selects.
/// </summary>
internal sealed class DocumentCleaner : FormattingVisitor
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ZenbeMex.DocumentBase document;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ZenbeMex.CleanupOptions options;
    /// <summary>
    /// These sets of style indexes, list ids and definition ids only grow. Cleanup builds a new
    /// cleaner per call, so each run starts with empty sets.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly UniqueSet<int> usedStyles = new UniqueSet<int>();
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly UniqueSet<int> usedLists = new UniqueSet<int>();
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly UniqueSet<int> usedListDefinitions = new UniqueSet<int>();

    private DocumentCleaner(ZenbeMex.CleanupOptions cleanupOptions) => options = cleanupOptions;

    internal static void Cleanup(ZenbeMex.DocumentBase doc, ZenbeMex.CleanupOptions cleanupOptions)
    {
        DocumentCleaner cleaner = new DocumentCleaner(cleanupOptions);
        cleaner.Execute(doc);
    }

    /// <summary>
    /// The value returned by FirstLineIndent is marked as a style index.
    /// </summary>
    protected override void VisitContainer(PropertyBag4 container)
    {
        MarkStyleUsed(container.FirstLineIndent());
    }

    /// <summary>
    /// A list id of 0 is not followed. Any other id marks the list and, through it, the list's
    /// definition and that definition's style.
    /// </summary>
    protected override void VisitListItem(ParagraphFormat3 format)
    {
        MarkStyleUsed(format.GetStyleIndex());
        if (format.GetListId() != 0)
        {
            MarkListUsed(format.GetListId());
        }
    }

    protected override void VisitBlock(RowFormat format)
    {
        MarkStyleUsed(format.GetStyleIndex());
    }

    /// <summary>
    /// Both indexes are resolved through the style table and marked by the found style's own index.
    /// An index with no matching style marks nothing.
    /// </summary>
    protected override void VisitStyleReference(DocumentSettings settings)
    {
        ZenbeMex.Style style = document.Styles.GetByIndex(settings.ParagraphStyleIndex, false);
        if (style != null)
        {
            MarkStyleUsed(style.GetStyleIndex());
        }

        style = document.Styles.GetByIndex(settings.CharacterStyleIndex, false);
        if (style != null)
        {
            MarkStyleUsed(style.GetStyleIndex());
        }
    }

    /// <summary>
    /// All marking finishes before any removal. Content is marked first, then built-in styles if
    /// they are kept, then every style if unused styles are kept, then lists attached to marked
    /// styles. This way, lists referenced only through a style survive. Removal, merging, reference
    /// updating and symbolic-font conversion follow in that order; references are updated only when
    /// styles may have been removed or merged.
    /// </summary>
    private void Execute(ZenbeMex.DocumentBase doc)
    {
        document = doc;
        VisitDocument(doc);
        if (!options.UnusedBuiltinStyles)
        {
            MarkBuiltinStylesUsed();
        }

        if (!options.UnusedStyles)
        {
            foreach (ZenbeMex.Style style in doc.Styles)
            {
                MarkStyleUsed(style.GetStyleIndex());
            }
        }

        MarkListsOfUsedStyles();
        if (options.UnusedLists)
        {
            RemoveUnusedLists();
            RemoveUnusedListDefinitions();
        }

        if (options.UnusedStyles)
        {
            RemoveUnusedStyles();
        }

        if (options.DuplicateStyle)
        {
            DuplicateStyleMerger.Merge(doc);
        }

        if (options.UnusedStyles || options.DuplicateStyle)
        {
            StyleReferenceUpdater.Update(doc);
        }

        if (options.SymbolicFonts)
        {
            new SymbolicFontConverter().Convert(doc);
        }
    }

    /// <summary>
    /// The index is recorded before any links are followed, which ends recursion on cycles: styles
    /// 3 and 4 naming each other as base are each visited once. An index with no matching style is
    /// still recorded.
    /// </summary>
    private void MarkStyleUsed(int styleIndex)
    {
        if (usedStyles.Contains(styleIndex))
        {
            return;
        }

        ZenbeMex.Style style = document.Styles.GetByIndex(styleIndex, false);
        usedStyles.Add(styleIndex);
        if (style == null)
        {
            return;
        }

        if (style.GetParagraphFormat().GetListId() != 0)
        {
            MarkListUsed(style.GetParagraphFormat().GetListId());
        }

        if (style.GetBaseStyleIndex() != 12287)
        {
            MarkStyleUsed(style.GetBaseStyleIndex());
        }

        if (style.GetNextStyleIndex() != 12287)
        {
            MarkStyleUsed(style.GetNextStyleIndex());
        }
    }

    /// <summary>
    /// Marks the list, its definition's style and its definition id. Recursion back into styles is
    /// bounded by the style guard. A list id with no matching list is still recorded as used.
    /// </summary>
    private void MarkListUsed(int listId)
    {
        usedLists.Add(listId);
        ZenbeMex.Lists.List list = document.Lists.GetListByListId(listId);
        if (list != null)
        {
            ListDefinition definition = list.GetListDefinition();
            MarkStyleUsed(definition.GetStyleIndex());
            usedListDefinitions.Add(definition.GetDefinitionId());
        }
    }

    private void MarkBuiltinStylesUsed()
    {
        foreach (ZenbeMex.Style style in document.Styles)
        {
            if (style.BuiltIn)
            {
                MarkStyleUsed(style.GetStyleIndex());
            }
        }
    }

    /// <summary>
    /// Runs after all style marking, so lists whose style was marked at any earlier stage are kept.
    /// </summary>
    private void MarkListsOfUsedStyles()
    {
        foreach (ZenbeMex.Lists.List list in document.Lists)
        {
            if (list.Style != null && usedStyles.Contains(list.Style.GetStyleIndex()))
            {
                MarkListUsed(list.ListId);
            }
        }
    }

    /// <summary>
    /// The index advances only when a style is kept, because removing one shifts the next into the
    /// current slot. Removing slot 0 of [A,B] leaves B at slot 0 to be checked next.
    /// </summary>
    private void RemoveUnusedStyles()
    {
        int index = 0;
        while (index < document.Styles.Count)
        {
            ZenbeMex.Style style = document.Styles[index];
            if (!usedStyles.Contains(style.GetStyleIndex()))
            {
                document.Styles.RemoveStyle(style);
            }
            else
            {
                index++;
            }
        }
    }

    /// <summary>
    /// Uses the same index handling as RemoveUnusedStyles.
    /// </summary>
    private void RemoveUnusedLists()
    {
        int index = 0;
        while (index < document.Lists.Count)
        {
            ZenbeMex.Lists.List list = document.Lists[index];
            if (IsListUnused(list.ListId))
            {
                document.Lists.RemoveByListId(list.ListId);
            }
            else
            {
                index++;
            }
        }
    }

    /// <summary>
    /// When at least one list is marked and the document holds exactly one list, that list is kept
    /// whatever its id. The count is reread as lists are removed. With lists 1 and 2 and only id 9
    /// marked, list 1 is removed and list 2, now alone, is kept.
    /// </summary>
    private bool IsListUnused(int listId)
    {
        if (usedLists.Count() > 0 && document.Lists.Count == 1)
        {
            return false;
        }

        return !usedLists.Contains(listId);
    }

    /// <summary>
    /// Definitions are matched by id against those collected in MarkListUsed, with the same index
    /// handling as RemoveUnusedStyles.
    /// </summary>
    private void RemoveUnusedListDefinitions()
    {
        int index = 0;
        while (index < document.Lists.GetListDefinitions().Count)
        {
            ListDefinition definition = document.Lists.GetListDefinitions()[index];
            if (!usedListDefinitions.Contains(definition.GetDefinitionId()))
            {
                document.Lists.GetListDefinitions().RemoveAt(index);
            }
            else
            {
                index++;
            }
        }
    }
}

/// <summary>
/// Writes a document as text. Section bodies go to the body buffer. Headers and footers go inline
/// or to the end buffer, depending on the export mode. Save then writes the body buffer followed by
/// the end buffer.
/// </summary>
internal abstract class TextExporterBase : ZenbeMex.DocumentVisitor, IPageSaver
{
    protected TextExporterBase()
    {
    }

    /// <summary>
    /// Every top-level child is cast to Section, so any other node type throws
    /// InvalidCastException. After AcceptEnd, the current buffer (set back to the body buffer by
    /// the header/footer pass) and then the end buffer are written with the configured encoding.
    /// The writer is flushed but not disposed, which leaves the caller's stream open.
    /// </summary>
    ZenbeMex.Saving.SaveOutputParameters IPageSaver.Save(SaveContext2 context)
    {
        SetOutputContext(context);
        Initialize((ZenbeMex.DocumentBase)context.Document, (ZenbeMex.Saving.TxtSaveOptionsBase)context.SaveOptions);
        for (ZenbeMex.Node node = document.FirstChild; node != null; node = node.NextSibling)
        {
            ExportSection((ZenbeMex.Section)node);
        }

        GetDocument().AcceptEnd(this);
        System.IO.StreamWriter writer = new System.IO.StreamWriter(context.OutputStream, saveOptions.Encoding);
        writer.Write(currentBuffer.ToString());
        writer.Write(endBuffer.ToString());
        writer.Flush();
        return new ZenbeMex.Saving.SaveOutputParameters(StringTable.GetString(1247034333));
    }

    /// <summary>
    /// The fixed order in which each section's headers and footers are written when they are
    /// collected at the end.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly ZenbeMex.HeaderFooterType[] headerFooterOrder = new ZenbeMex.HeaderFooterType[] {
        ZenbeMex.HeaderFooterType.HeaderEven,
        ZenbeMex.HeaderFooterType.HeaderPrimary,
        ZenbeMex.HeaderFooterType.FooterEven,
        ZenbeMex.HeaderFooterType.FooterPrimary,
        ZenbeMex.HeaderFooterType.HeaderFirst,
        ZenbeMex.HeaderFooterType.FooterFirst};

    /// <summary>
    /// Conversion goes through EmbeddedResourceLoader2 with this exporter, the node and the options
    /// as its three arguments. The result is cast to string, so a non-string result throws.
    /// </summary>
    internal string ConvertNode(ZenbeMex.Node node, ZenbeMex.Saving.TxtSaveOptionsBase options)
    {
        object[] args = new object[3];
        args[0] = this;
        args[1] = node;
        args[2] = options;
        return (string)EmbeddedResourceLoader2.GetInstance().Invoke(EmbeddedResourceLoader2.GetResourceStream(), "P-V?s\\$i\\B", args);
    }

    /// <summary>
    /// Only range-start nodes take part here; other node types are ignored.
    /// </summary>
    protected virtual void VisitStructuredTagRange(ZenbeMex.Node node)
    {
        if (node.NodeType == ZenbeMex.NodeType.StructuredDocumentTagRangeStart)
        {
            ((ZenbeMex.Markup.StructuredDocumentTagRangeStart)node).AcceptRange(this);
        }
    }

    protected virtual void OnNodeVisited(ZenbeMex.Node node)
    {
    }

    /// <summary>
    /// The run's text is used unless property 885 holds a RunInfo, whose text replaces it. All-caps
    /// on the run or its paragraph mark uppercases the text with the current culture.
    /// Single-character text in a font whose name matches a table entry goes through CharEscaper
    /// instead.
    /// </summary>
    internal static string GetRunText(ZenbeMex.Run run)
    {
        string text = run.Text;
        if (run.GetProperties().Contains(885))
        {
            text = ((RunInfo)run.GetProperties()[885]).GetText();
        }

        text = run.Font.AllCaps || IsParagraphAllCaps(run) ? text.ToUpper() : text;
        if (text.Length == 1 && run.GetProperties().AsciiFont().GetName(run.Document.GetThemeFonts()) == StringTable.GetString(1247146768))
        {
            return CharEscaper.Escape(text[0]).ToString();
        }

        return text;
    }

    private void SetCurrentBuffer(System.Text.StringBuilder buffer)
    {
        currentBuffer = buffer;
    }

    /// <summary>
    /// Output switches to the end buffer, and each present header or footer is written in
    /// headerFooterOrder, followed by a paragraph break. Output then switches back to the body
    /// buffer so later body text does not land in the end section.
    /// </summary>
    protected virtual void ExportSectionHeadersFooters(ZenbeMex.Section section)
    {
        SetCurrentBuffer(GetEndBuffer());
        foreach (ZenbeMex.HeaderFooterType type in headerFooterOrder)
        {
            ExportHeaderFooter(section, type);
            if (section.HeadersFooters[type] != null)
            {
                currentBuffer.Append(GetSaveOptions().ParagraphBreak);
            }
        }

        SetCurrentBuffer(GetBodyBuffer());
    }

    protected void ExportHeaderFooter(ZenbeMex.Section section, ZenbeMex.HeaderFooterType type)
    {
        ZenbeMex.HeaderFooter headerFooter = section.HeadersFooters[type];
        if (headerFooter != null)
        {
            ExportStory(headerFooter);
        }
    }

    /// <summary>
    /// In AllAtEnd mode, the section's headers and footers go to the end buffer before the body. In
    /// PrimaryOnly mode, the primary header is written inline before the body and the primary
    /// footer after it. Any other mode writes the body alone.
    /// </summary>
    private void ExportSection(ZenbeMex.Section section)
    {
        if (GetSaveOptions().ExportHeadersFootersMode == ZenbeMex.Saving.TxtExportHeadersFootersMode.AllAtEnd)
        {
            ExportSectionHeadersFooters(section);
        }

        if (GetSaveOptions().ExportHeadersFootersMode == ZenbeMex.Saving.TxtExportHeadersFootersMode.PrimaryOnly)
        {
            ExportHeaderFooter(section, ZenbeMex.HeaderFooterType.HeaderPrimary);
        }

        if (section.Body != null)
        {
            ExportStory(section.Body);
        }

        if (GetSaveOptions().ExportHeadersFootersMode == ZenbeMex.Saving.TxtExportHeadersFootersMode.PrimaryOnly)
        {
            ExportHeaderFooter(section, ZenbeMex.HeaderFooterType.FooterPrimary);
        }
    }

    private void ExportStory(ZenbeMex.Story story)
    {
        story.Accept(this);
    }

    /// <summary>
    /// Each link in the paragraph, mark and font chain is checked for null, so a run without a
    /// paragraph is not all-caps.
    /// </summary>
    private static bool IsParagraphAllCaps(ZenbeMex.Run run)
    {
        ZenbeMex.Paragraph paragraph = run.ParentParagraph;
        return paragraph != null && paragraph.GetParagraphMark() != null && paragraph.GetParagraphMark().Font != null && paragraph.GetParagraphMark().Font.AllCaps;
    }

    /// <summary>
    /// Each save gets fresh buffers, so output from an earlier Save on the same instance is not
    /// repeated.
    /// </summary>
    private void Initialize(ZenbeMex.DocumentBase doc, ZenbeMex.Saving.TxtSaveOptionsBase options)
    {
        document = doc;
        saveOptions = options;
        bodyBuffer = new System.Text.StringBuilder();
        endBuffer = new System.Text.StringBuilder();
        SetCurrentBuffer(bodyBuffer);
    }

    internal ZenbeMex.DocumentBase GetDocument()
    {
        return document;
    }

    internal System.Text.StringBuilder GetCurrentBuffer()
    {
        return currentBuffer;
    }

    protected System.Text.StringBuilder GetBodyBuffer()
    {
        return bodyBuffer;
    }

    protected System.Text.StringBuilder GetEndBuffer()
    {
        return endBuffer;
    }

    protected ZenbeMex.Saving.TxtSaveOptionsBase GetSaveOptions()
    {
        return saveOptions;
    }

    protected SaveContext2 GetOutputContext()
    {
        return outputContext;
    }

    private void SetOutputContext(SaveContext2 context)
    {
        outputContext = context;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private SaveContext2 outputContext;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ZenbeMex.Saving.TxtSaveOptionsBase saveOptions;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ZenbeMex.DocumentBase document;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Text.StringBuilder currentBuffer;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Text.StringBuilder bodyBuffer;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Text.StringBuilder endBuffer;
}

/// <summary>
/// Wraps three memory streams in BinaryInput instances once, at construction, and returns the same
/// instances on every call.
/// </summary>
internal sealed class StreamWriterSet
{
    private readonly BinaryInput firstWriter;
    private readonly BinaryInput secondWriter;
    private readonly BinaryInput thirdWriter;

    internal StreamWriterSet(System.IO.MemoryStream first, System.IO.MemoryStream second, System.IO.MemoryStream third)
    {
        firstWriter = new BinaryInput(first);
        secondWriter = new BinaryInput(second);
        thirdWriter = new BinaryInput(third);
    }

    internal BinaryInput GetFirstWriter()
    {
        return firstWriter;
    }

    internal BinaryInput GetSecondWriter()
    {
        return secondWriter;
    }

    internal BinaryInput GetThirdWriter()
    {
        return thirdWriter;
    }
}

internal abstract partial class PowerBase : IFieldElement
{
    protected PowerBase()
    {
    }

    /// <summary>
    /// The field size must be odd; an even size, including 0, throws. half is (size + 1) &gt;&gt;
    /// 1, since + binds tighter than &gt;&gt;, and bit starts at half's highest set bit. Each pass
    /// does a SquarePow/Add step, plus an extra SquarePow(2).Add(this) when the next step is odd.
    /// Size 5: half 3, bit 1; the pass gives x.SquarePow(2).Add(x), then step 3 is odd, so
    /// result.SquarePow(2).Add(x). Size 1 skips the loop and returns this.
    /// </summary>
    public virtual IFieldElement Power()
    {
        int size = GetFieldSize();
        if ((size & 1) == 0)
        {
            throw new System.InvalidOperationException(StringTable.GetString(1246137024));
        }

        int half = size + 1 >> 1;
        int bit = 31 - BitOperations.LeadingZeroCount(half);
        int step = 1;
        IFieldElement result = this;
        while (bit > 0)
        {
            result = result.SquarePow(step << 1).Add(result);
            step = half >> (--bit);
            if ((step & 1) != 0)
            {
                result = result.SquarePow(2).Add(this);
            }
        }

        return result;
    }

    /// <summary>
    /// Returns false at this level; overrides may return true.
    /// </summary>
    public virtual bool IsIdentity()
    {
        return false;
    }

    /// <summary>
    /// Walks the bits of the full size, using SquarePow(step) and Square. Size 5: bit 2; pass one
    /// gives x.SquarePow(1).Add(x) with step 2, which is even. Pass two applies
    /// SquarePow(2).Add(result); step 5 is odd, so Square().Add(x) follows. The result must be zero
    /// or one, returned as 0 or 1; anything else throws. Size 0 skips the loop and tests this
    /// directly.
    /// </summary>
    public virtual int DiscreteLogBit()
    {
        int size = GetFieldSize();
        int bit = 31 - BitOperations.LeadingZeroCount(size);
        int step = 1;
        IFieldElement result = this;
        while (bit > 0)
        {
            result = result.SquarePow(step).Add(result);
            step = size >> (--bit);
            if ((step & 1) != 0)
            {
                result = result.Square().Add(this);
            }
        }

        if (result.IsZero())
        {
            return 0;
        }

        if (result.IsOne())
        {
            return 1;
        }

        throw new System.InvalidOperationException(StringTable.GetString(1246136984));
    }
}
