/// <summary>
/// Maps chart data values to points and lays out margins around a fixed plot rectangle. The
/// constructor orders the two axes, subclasses supply the axis, series and label steps, and
/// Normalize and Commit each run their sequence once per instance. Four margin fields, raised by
/// SetBounds and trimmed by ApplyMargins, set GetRectangle and the plot width and height. Series
/// helpers return mapped points or start and count pairs of unbroken runs, and polylines are drawn
/// clipped to the plot area. PointOffset pairs an index with a sign flag.
/// </summary>
internal abstract class ChartPlotLayout : IGeometryCalculator
{
    protected float marginLeft;
    protected float marginRight;
    protected float marginTop;
    protected float marginBottom;
    protected readonly ZenbeMex.Drawing.Charts.ChartAxis primaryAxis;
    protected readonly ZenbeMex.Drawing.Charts.ChartAxis secondaryAxis;
    protected readonly bool isHorizontal;
    protected readonly ChartContext4 context;
    protected readonly System.Drawing.RectangleF plotArea;
    protected readonly bool autoLayout;
    private bool isNormalized;
    private bool isCommitted;

    public abstract void Reset();

    public abstract System.Drawing.PointF GetPointChecked(double xValue, double yValue, bool check);

    public abstract System.Drawing.PointF GetOrigin();

    protected abstract ShapeGroup DrawPrimaryAxis();

    protected abstract ShapeGroup DrawSecondaryAxis();

    protected abstract void DrawGridlineAt(DataPoint point, bool secondary);

    protected abstract void ComputeAxes();

    protected abstract void ComputeSeries();

    protected abstract void ComputeLabels();

    public abstract float GetDistance(int first, int second, int third);

    [System.Runtime.CompilerServices.SpecialName]
    public abstract AxisKind2 GetSize();

    [System.Runtime.CompilerServices.SpecialName]
    public abstract DaeKind GetPadding();

    public abstract DaeKind ScaleY();

    public abstract DataPoint[] Ticks
    {
        get;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public abstract float GetMinimum();

    [System.Runtime.CompilerServices.SpecialName]
    public abstract float GetMaximum();

    protected ChartPlotLayout(ZenbeMex.Drawing.Charts.ChartAxis first, ZenbeMex.Drawing.Charts.ChartAxis second, ChartContext4 context, System.Drawing.RectangleF plotArea, bool autoLayout)
    {
        // When fdge and fdgc disagree, the first axis is handed the second through fdga before
        // either axis is stored.
        if (first.fdge() != second.fdgc())
        {
            first.fdga(second);
        }

        this.context = context;
        // A horizontal second axis keeps the argument order; otherwise the axes swap. Either way,
        // the first argument ends up as the x axis in GetSeriesIndexes.
        isHorizontal = second.fdhz();
        primaryAxis = isHorizontal ? first : second;
        secondaryAxis = isHorizontal ? second : first;
        this.plotArea = plotArea;
        this.autoLayout = autoLayout;
    }

    public System.Drawing.PointF GetPoint(double xValue, double yValue)
    {
        return GetPointChecked(xValue, yValue, true);
    }

    /// <summary>
    /// A slot whose x or y point is missing keeps the default (0,0). A point flagged by bcnd after
    /// index 0 repeats the previous slot, even if that slot was left at (0,0). The y point is found
    /// by looking up the x point's bcnc() key.
    /// </summary>
    public virtual System.Drawing.PointF[] GetSeriesPointsChecked(ZenbeMex.Drawing.Charts.ChartSeries series, bool check)
    {
        System.Drawing.PointF[] points = new System.Drawing.PointF[series.fdwr()];

        for (int i = 0; i < series.fdwr(); i++)
        {
            DataPoint xPoint = series.fdwp(i);
            DataPoint yPoint = xPoint == null ? null : series.fdxb().elpr(xPoint.bcnc());

            if (yPoint != null && xPoint != null)
            {
                points[i] = (xPoint.bcnd() || yPoint.bcnd()) && i > 0 ? points[i - 1] : GetPointChecked(xPoint.arbw(), yPoint.arbw(), check);
            }
        }
        return points;
    }

    public virtual System.Drawing.PointF[] GetSeriesPoints(ZenbeMex.Drawing.Charts.ChartSeries series)
    {
        return GetSeriesPointsChecked(series, true);
    }

    /// <summary>
    /// Returns flattened start and count pairs, one per unbroken run. Example with five points,
    /// none rejected by cehm, index 0 flagged by bcnd and index 3 missing: 0 cannot start a run, 1
    /// and 2 form one, 3 closes it, and 4 forms another, giving [1,2,4,1].
    /// </summary>
    public int[] GetSeriesIndexes(ZenbeMex.Drawing.Charts.ChartSeries series)
    {
        int start;
        int count;
        IntList result;
        int i;
        DataPoint xPoint;

        ZenbeMex.Drawing.Charts.ChartAxis xAxis = isHorizontal ? primaryAxis : secondaryAxis;
        ZenbeMex.Drawing.Charts.ChartAxis yAxis = isHorizontal ? secondaryAxis : primaryAxis;
        int total = series.fdwr();
        start = -1;
        count = 0;
        result = new IntList();

        for (i = 0; i < total; i++)
        {
            xPoint = series.fdwp(i);
            DataPoint yPoint = xPoint == null ? null : series.fdxb().elpr(xPoint.bcnc());

            if (IsGap(xPoint, yPoint, start, xAxis, yAxis))
            {
                if (start >= 0 && count > 0)
                {
                    result.dkxd(start);
                    result.dkxd(count);
                    start = -1;
                    count = 0;
                }
                continue;
            }

            if (start < 0)
            {
                start = i;
            }
            count++;
        }

        if (start >= 0 && count > 0)
        {
            result.dkxd(start);
            result.dkxd(count);
        }
        return result.dkxm();
    }

    /// <summary>
    /// A point breaks a run when either side is missing or either value is rejected by
    /// AxisLayoutHelper.cehm on its axis. Before a run has started, a point flagged by bcnd on
    /// either side also breaks it; flagged points inside a run extend the run.
    /// </summary>
    private static bool IsGap(DataPoint xPoint, DataPoint yPoint, int start, ZenbeMex.Drawing.Charts.ChartAxis xAxis, ZenbeMex.Drawing.Charts.ChartAxis yAxis)
    {
        return !(xPoint != null && yPoint != null && (start >= 0 || !xPoint.bcnd() && !yPoint.bcnd()) && !AxisLayoutHelper.cehm(xAxis, xPoint.arbw()) && !AxisLayoutHelper.cehm(yAxis, yPoint.arbw()));
    }

    /// <summary>
    /// isNormalized is private and set only here, so once this has run, later calls return at once.
    /// </summary>
    public void Normalize()
    {
        if (isNormalized)
        {
            return;
        }

        if (!primaryAxis.Hidden)
        {
            DrawPrimaryAxis();
        }

        if (!secondaryAxis.Hidden)
        {
            DrawSecondaryAxis();
        }
        LayoutLabels();
        DrawGridlines();
        isNormalized = true;
    }

    public virtual void Invalidate()
    {
    }

    protected virtual void LayoutLabels()
    {
    }

    protected virtual void DrawGridlines()
    {
    }

    /// <summary>
    /// Outside the fdip branch this is value times scale, so 3 with scale 10 gives 30. Inside it,
    /// the value is shifted by fdhy().eueo(), possibly doubled minus 1 above 1, and then becomes
    /// its base-LogBase logarithm minus that of the shift, or 0 when efpi matches it to 0. Example:
    /// shift 1, base 10 and value 99 give 2.
    /// </summary>
    protected static float ScaleToAxis(double value, double scale, ZenbeMex.Drawing.Charts.ChartAxis axis)
    {
        if (axis.fdip())
        {
            value += axis.fdhy().eueo();
            double logBase = axis.Scaling.LogBase;

            if (axis.fdia() && axis.fdic() && value > 1.0)
            {
                value = value * 2.0 - 1.0;
            }
            value = MathUtil.efpi(value, 0.0, 9.999999682655225E-21) ? 0.0 : System.Math.Log(value, logBase) - System.Math.Log(axis.fdhy().eueo(), logBase);
        }
        return (float)(value * scale);
    }

    /// <summary>
    /// Draws nothing unless the chosen axis's fdgr() holds and the point's arbu() text passes
    /// StringHelper.IsValid.
    /// </summary>
    protected void DrawGridlineIfVisible(DataPoint point, bool secondary)
    {
        if (!(secondary ? secondaryAxis : primaryAxis).fdgr())
        {
            return;
        }

        if (!StringHelper.IsValid(point.arbu()))
        {
            return;
        }
        DrawGridlineAt(point, secondary);
    }

    /// <summary>
    /// Runs ComputeAxes, ComputeSeries and RenderSeries once; the private flag stops repeat calls
    /// from recomputing.
    /// </summary>
    public void Commit()
    {
        if (isCommitted)
        {
            return;
        }
        ComputeAxes();
        ComputeSeries();
        RenderSeries();
        isCommitted = true;
    }

    protected virtual void RenderSeries()
    {
    }

    /// <summary>
    /// ApplyMargins works on the margin values as ComputeLabels leaves them.
    /// </summary>
    protected void ApplyLayout()
    {
        ComputeLabels();
        ApplyMargins();
    }

    /// <summary>
    /// Left and top edges are plotArea's coordinates, while right and bottom are its distances to
    /// the far sides of context.dood(). A margin that efpg matches with its spacing, or that is
    /// below its edge, becomes 0; otherwise the edge is subtracted from it. With plotArea.Left 10,
    /// marginLeft 30 becomes 20 and marginLeft 5 becomes 0.
    /// </summary>
    protected virtual void ApplyMargins()
    {
        if (!autoLayout)
        {
            return;
        }
        System.Drawing.RectangleF area = plotArea;
        float left = area.Left;

        area = plotArea;
        float top = area.Top;
        float pageWidth = context.dood().Width;

        area = plotArea;
        float right = pageWidth - area.Right;
        float pageHeight = context.dood().Height;

        area = plotArea;
        float bottom = pageHeight - area.Bottom;

        marginLeft = this.IsMarginNegligible(marginLeft, left, false) ? 0f : marginLeft - left;
        marginTop = this.IsMarginNegligible(marginTop, top, true) ? 0f : marginTop - top;
        marginRight = this.IsMarginNegligible(marginRight, right, false) ? 0f : marginRight - right;
        marginBottom = this.IsMarginNegligible(marginBottom, bottom, true) ? 0f : marginBottom - bottom;
    }

    private bool IsMarginNegligible(float margin, float edge, bool vertical)
    {
        // Top and bottom compare against half the primary axis fdik(), and left and right against
        // GetDefaultSpacing.
        float spacing = vertical ? GetAxisHalfWidth() : GetDefaultSpacing();
        return MathUtil.efpg(margin, spacing) || margin < edge;
    }

    protected virtual void ResetSpacing()
    {
    }

    /// <summary>
    /// Margins only grow here. Under auto layout, when MathUtil.efpi(marginRight) holds and
    /// marginLeft exceeds plotArea.Left, marginRight drops by marginLeft, so 0 and 12 give -12. The
    /// bottom margin follows the same rule with the top.
    /// </summary>
    public virtual void SetBounds(float left, float right, float top, float bottom)
    {
        marginLeft = System.Math.Max(marginLeft, left);
        marginRight = System.Math.Max(marginRight, right);
        marginTop = System.Math.Max(marginTop, top);
        marginBottom = System.Math.Max(marginBottom, bottom);
        if (autoLayout)
        {
            if (MathUtil.efpi(marginRight) && plotArea.Left < marginLeft)
            {
                marginRight -= marginLeft;
            }

            if (MathUtil.efpi(marginBottom) && plotArea.Top < marginTop)
            {
                marginBottom -= marginTop;
            }
        }
    }

    /// <summary>
    /// The origin is the margins alone and is not offset by plotArea's position. Example: a 200 by
    /// 100 plot area with margins left 10, right 20, top 5 and bottom 15 gives (10, 5, 170, 80).
    /// </summary>
    public virtual System.Drawing.RectangleF GetRectangle()
    {
        return new System.Drawing.RectangleF(marginLeft, marginTop, GetWidth(), GetHeight());
    }

    public virtual TransformMatrix GetCell(int row, int column)
    {
        return new TransformMatrix();
    }

    public virtual TransformMatrix GetColumn(int column)
    {
        return new TransformMatrix();
    }

    public bool Contains(System.Drawing.RectangleF rectangle)
    {
        return false;
    }

    internal void DrawLine(System.Drawing.PointF start, System.Drawing.PointF end, NodeWriter2 writer, ShapeGroup group, AttributeValue format)
    {
        AxisLayoutHelper.cehm(DrawingShape.dbyc(start, end, writer), group, format, (BaseSerializer)context.dooa().efrh());
    }

    protected void DrawLineSegment(System.Drawing.PointF start, System.Drawing.PointF end, AttributeValue format, bool secondary)
    {
        this.DrawPolyline(new System.Drawing.PointF[] { start, end }, format, secondary);
    }

    protected void DrawPolyline(System.Drawing.PointF[] points, AttributeValue format, bool secondary)
    {
        DrawPolylineCore(points, format, secondary);
    }

    /// <summary>
    /// Secondary lines take the efrt serializer and primary ones efrv. When cgkh() holds, a line
    /// format from the axis's format set replaces the passed one if dhrd() is set and format.daoz()
    /// holds.
    /// </summary>
    private void DrawPolylineCore(System.Drawing.PointF[] points, AttributeValue format, bool secondary)
    {
        BaseSerializer selected;

        if (!secondary)
        {
            selected = context.dooa().efrv();
        }
        else
        {
            selected = context.dooa().efrt();
        }
        BaseSerializer serializer = selected;
        AttributeValue lineFormat = format;
        ChartFormatSet formats;

        if (context.dooe().cgkh())
        {
            formats = secondary ? context.dooe().cgke()[(OpaqueCode)15] : context.dooe().cgke()[(OpaqueCode)16];

            if (formats.dhrd() != null && format.daoz())
            {
                lineFormat = formats.dhrd().eygj();
            }
        }
        // The clip is narrowed to the plot area for this shape and the saved clip is restored
        // afterwards, so later drawing is not clipped. Every line drawn here goes into the
        // Gridlines group.
        System.Drawing.RectangleF savedClip = serializer.enms().cxze();

        serializer.enms().cxzb(GetBounds());
        DrawingShape shape = DrawingShape.dbyc(points, false, false);

        shape.dbyc(AxisLayoutHelper.cehm(lineFormat, serializer, 0));
        ShapeGroup group = context.donx(AxisPart.Gridlines);

        AxisLayoutHelper.cehm(shape, group, lineFormat, serializer);
        serializer.enms().cxzb(savedClip);
    }

    /// <summary>
    /// GetTop and GetLeft return the left and right margins, so the width loses both. Negative
    /// results clamp to 0, as they do for the height.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public float GetWidth()
    {
        return System.Math.Max(plotArea.Width - (GetTop() + GetLeft()), 0f);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public float GetHeight()
    {
        return System.Math.Max(plotArea.Height - (GetRight() + GetBottom()), 0f);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public System.Drawing.RectangleF GetBounds()
    {
        return plotArea;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public float GetTop()
    {
        return marginLeft;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public float GetLeft()
    {
        return marginRight;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public float GetRight()
    {
        return marginTop;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public float GetBottom()
    {
        return marginBottom;
    }

    protected float GetDefaultSpacing()
    {
        return context.dooa().efqh * 1.25f;
    }

    protected float GetAxisHalfWidth()
    {
        return primaryAxis.fdik() / 2f;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsVisible()
    {
        return autoLayout;
    }

    /// <summary>
    /// Always throws NotSupportedException, as does GetRotation.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public float GetScale()
    {
        throw new System.NotSupportedException(StringTable2.Lookup(-2076762497));
    }

    [System.Runtime.CompilerServices.SpecialName]
    public float GetRotation()
    {
        throw new System.NotSupportedException(StringTable2.Lookup(-2076762442));
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ChartAxisLayout GetTransform()
    {
        return context.dooe().cgjj().cerg();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public float GetOpacity()
    {
        return 0f;
    }
}

internal sealed class PointOffset
{
    internal int Index;
    internal bool isPositive;

    internal PointOffset(int index, bool isPositive)
    {
        Index = index;
        this.isPositive = isPositive;
    }
}
