/*
 * Holds pen settings behind getters and setters: source resource, width, caps, joins, dash style
 * and pattern, and an affine transform. Cap and dash setters require the initialized flag, which
 * the constructor sets last, and reject undefined enum values. Picking a dash style installs a
 * matching preset pattern, while supplying a pattern switches the style to Custom. The Add methods
 * compose a scale, a translation, a rotation or a given matrix into the stored transform,
 * prepending by default, and CloseFigure resets it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using ZenviNor.Extensions;

internal sealed class Pen4 : IDisposable
{
    private LineDashStyle dashStyle;
    private float dashOffset;
    private ArcStyle dashCap;
    private LineCap3 startCap;
    private LineCap3 endCap;
    private float[] dashPattern;
    /// <summary>
    /// Composed in place by the Add methods; GetGeometry and SetGeometry pass clones rather than
    /// this instance.
    /// </summary>
    private AffineMatrix8 transform = new AffineMatrix8();
    /// <summary>
    /// Starts as an empty array rather than null, so GetCompoundArray returns an empty array until
    /// it is set.
    /// </summary>
    private float[] compoundArray = new float[0];
    private DisposableResource source;
    private float width;
    private LineJoinStyle lineJoin;
    private float miterLimit;
    private LineJoin3 brush;
    private GraphicsContext startArrow;
    private GraphicsContext endArrow;
    /// <summary>
    /// Stays false until the end of the constructor; every guarded setter throws while it is false.
    /// </summary>
    private bool initialized;

    /// <summary>
    /// Defaults are flat start and end caps, miter joins with limit 10, and a solid dash style with
    /// a flat dash cap and zero offset. The caps are assigned to the fields directly because
    /// SetStartCap would throw before initialized is set.
    /// </summary>
    public Pen4(DisposableResource source, float width)
    {
        SetSource(source);
        SetWidth(width);
        startCap = LineCap3.Flat;
        endCap = LineCap3.Flat;
        SetLineJoin(LineJoinStyle.Miter);
        SetMiterLimit(10f);
        SetBrush(default(LineJoin3));
        dashStyle = LineDashStyle.Solid;
        dashCap = ArcStyle.Flat;
        dashOffset = 0f;
        SetInitialized(true);
    }

    /// <summary>
    /// Only a PathAdapter source yields a Color2. Any other source, including null, throws when
    /// FeatureFlags4.IsEnabled returns true; otherwise the problem is reported and
    /// Color2.GetDefault() is returned.
    /// </summary>
    public Color2 ResolvePath()
    {
        PathAdapter adapter = GetSource() as PathAdapter;
        if (adapter != null)
        {
            return adapter.GetPath();
        }
        if (FeatureFlags4.IsEnabled())
        {
            throw new NotImplementedException(ErrorReporter.FormatMessage("UnsupportedBrushType"));
        }
        ErrorReporter.Report("UnsupportedBrushType");
        return Color2.GetDefault();
    }

    /// <summary>
    /// Replaces the current source with a fresh PathAdapter, so ResolvePath then returns this
    /// Color2.
    /// </summary>
    public void SetSourcePath(Color2 path)
    {
        SetSource(new PathAdapter(path));
    }

    public DisposableResource GetSource()
    {
        return source;
    }

    public void SetSource(DisposableResource value)
    {
        source = value;
    }

    public float[] GetCompoundArray()
    {
        return compoundArray;
    }

    public void SetCompoundArray(float[] value)
    {
        compoundArray = value;
    }

    public float GetWidth()
    {
        return width;
    }

    public void SetWidth(float value)
    {
        width = value;
    }

    public LineCap3 GetStartCap()
    {
        return startCap;
    }

    public void SetStartCap(LineCap3 value)
    {
        ValidateCap(value);
        startCap = value;
    }

    public LineCap3 GetEndCap()
    {
        return endCap;
    }

    public void SetEndCap(LineCap3 value)
    {
        ValidateCap(value);
        endCap = value;
    }

    public LineJoinStyle GetLineJoin()
    {
        return lineJoin;
    }

    public void SetLineJoin(LineJoinStyle value)
    {
        lineJoin = value;
    }

    public float GetMiterLimit()
    {
        return miterLimit;
    }

    public void SetMiterLimit(float value)
    {
        miterLimit = value;
    }

    public LineJoin3 GetBrush()
    {
        return brush;
    }

    public void SetBrush(LineJoin3 value)
    {
        brush = value;
    }

    public AffineMatrix8 GetGeometry()
    {
        return transform.Clone();
    }

    public void SetGeometry(AffineMatrix8 value)
    {
        if (!IsInitialized())
        {
            throw new ArgumentException("WMF not initialized.", "StartCap");
        }
        transform = value.Clone();
    }

    public GraphicsContext GetStartArrow()
    {
        return startArrow;
    }

    public void SetStartArrow(GraphicsContext value)
    {
        startArrow = value;
    }

    public GraphicsContext GetEndArrow()
    {
        return endArrow;
    }

    public void SetEndArrow(GraphicsContext value)
    {
        endArrow = value;
    }

    public ArcStyle GetDashCap()
    {
        return dashCap;
    }

    public void SetDashCap(ArcStyle value)
    {
        if (!IsInitialized())
        {
            throw new ArgumentException("WMF not initialized.", "StartCap");
        }
        // Rejects values that are not named members of ArcStyle, such as an arbitrary integer cast
        // to the enum.
        if (!Enum.IsDefined(typeof(ArcStyle), value))
        {
            throw new InvalidEnumArgumentException("DashStyle", (int)value, typeof(ArcStyle));
        }
        dashCap = value;
    }

    public float GetDashOffset()
    {
        return dashOffset;
    }

    /// <summary>
    /// Only the initialization check applies; any float, including negative values, is accepted.
    /// </summary>
    public void SetDashOffset(float value)
    {
        if (!IsInitialized())
        {
            throw new ArgumentException("WMF not initialized.", "StartCap");
        }
        dashOffset = value;
    }

    /// <summary>
    /// Returns a copy of the array, or null when the style is Solid or no pattern has been set.
    /// </summary>
    public float[] GetDashPattern()
    {
        float[] pattern = dashPattern;
        if (pattern != null)
        {
            return (float[])pattern.Clone();
        }
        return null;
    }

    public void SetDashPattern(float[] value)
    {
        if (!IsInitialized())
        {
            throw new ArgumentException("WMF not initialized.", "StartCap");
        }
        // Both a null and a zero-length pattern are rejected before any state changes.
        if (value == null || value.Length == 0)
        {
            throw new ArgumentException("Dash pattern cannot be null or empty.");
        }
        dashPattern = new float[value.Length];
        for (int i = 0; i < value.Length; i++)
        {
            // A zero or negative element at any position clears the pattern to null before
            // throwing, so a partly copied array is never kept. For example, {2, 0} ends with a
            // null pattern and the previous style unchanged.
            if (value[i] <= 0f)
            {
                dashPattern = null;
                throw new ArgumentException("Dash element must be a positive number.");
            }
            dashPattern[i] = value[i];
        }
        // Success always forces the style to Custom; {2, 1} yields Custom with exactly that
        // pattern.
        dashStyle = LineDashStyle.Custom;
    }

    public LineDashStyle GetDashStyle()
    {
        return dashStyle;
    }

    public void SetDashStyle(LineDashStyle value)
    {
        if (!IsInitialized())
        {
            throw new ArgumentException("WMF not initialized.", "StartCap");
        }
        if (!Enum.IsDefined(typeof(LineDashStyle), value))
        {
            throw new InvalidEnumArgumentException("DashStyle", (int)value, typeof(LineDashStyle));
        }
        dashStyle = value;
        // Installs the preset pattern for the new style; Custom and any other style without a case
        // keep the existing pattern.
        ApplyDashStyle(dashStyle);
    }

    /// <summary>
    /// Maps the source's runtime type to a kind by testing ShapePath, RasterLayer,
    /// PathGradientBrush and ArcGeometry2 in that order. A null source or any other type gives
    /// Unspecified.
    /// </summary>
    public SizeData GetBrushKind()
    {
        if (GetSource() is ShapePath)
        {
            return SizeData.Gradient;
        }
        if (GetSource() is RasterLayer)
        {
            return SizeData.HatchFill;
        }
        if (GetSource() is PathGradientBrush)
        {
            return SizeData.Picture;
        }
        if (GetSource() is ArcGeometry2)
        {
            return SizeData.SolidColor;
        }
        return SizeData.Unspecified;
    }

    internal bool IsInitialized()
    {
        return initialized;
    }

    internal void SetInitialized(bool value)
    {
        initialized = value;
    }

    public void Dispose()
    {
    }

    /// <summary>
    /// The constructor first re-applies the defaults, then caps, join, brush and dash settings are
    /// copied over. The transform, compound array and arrows are not copied, and the dash pattern
    /// array is shared with this pen.
    /// </summary>
    public object Clone()
    {
        Pen4 clone = new Pen4(GetSource(), GetWidth());
        clone.startCap = startCap;
        clone.endCap = endCap;
        clone.SetLineJoin(GetLineJoin());
        clone.SetMiterLimit(GetMiterLimit());
        clone.SetBrush(GetBrush());
        clone.dashStyle = dashStyle;
        clone.dashCap = dashCap;
        clone.dashOffset = dashOffset;
        clone.dashPattern = dashPattern;
        return clone;
    }

    /// <summary>
    /// Start and end caps go through their validating setters, while the dash cap is stored without
    /// SetDashCap's checks.
    /// </summary>
    public void SetCaps(LineCap3 start, LineCap3 end, ArcStyle dash)
    {
        SetStartCap(start);
        SetEndCap(end);
        dashCap = dash;
    }

    /// <summary>
    /// Uses MatrixOrder.Prepend, as do the other single-argument overloads below.
    /// </summary>
    public void AddLine(float x, float y)
    {
        AddLine(x, y, MatrixOrder.Prepend);
    }

    /// <summary>
    /// Composes a scale by (x, y) into the stored transform, for example AddLine(2, 3) scales x by
    /// 2 and y by 3. Prepend and Append choose the side, and any other order throws
    /// ArgumentException.
    /// </summary>
    public void AddLine(float x, float y, MatrixOrder order)
    {
        AffineMatrix8 matrix = new AffineMatrix8();
        matrix.Scale(x, y);
        if (order == MatrixOrder.Prepend)
        {
            transform.GetMatrix().Prepend(matrix.GetMatrix());
            return;
        }
        if (order == MatrixOrder.Append)
        {
            transform.GetMatrix().Append(matrix.GetMatrix());
            return;
        }
        throw new ArgumentException("coordOrigin");
    }

    public void AddCurve(float x, float y)
    {
        AddCurve(x, y, MatrixOrder.Prepend);
    }

    /// <summary>
    /// Composes a translation by (x, y) into the stored transform using the same order rules as the
    /// scaling overload.
    /// </summary>
    public void AddCurve(float x, float y, MatrixOrder order)
    {
        AffineMatrix8 matrix = new AffineMatrix8();
        matrix.Translate(x, y);
        if (order == MatrixOrder.Prepend)
        {
            transform.GetMatrix().Prepend(matrix.GetMatrix());
            return;
        }
        if (order == MatrixOrder.Append)
        {
            transform.GetMatrix().Append(matrix.GetMatrix());
            return;
        }
        throw new ArgumentException("coordOrigin");
    }

    public void AddSegment(float angle)
    {
        AddSegment(angle, MatrixOrder.Prepend);
    }

    /// <summary>
    /// Composes a rotation by angle into the stored transform; orders other than Prepend and Append
    /// throw.
    /// </summary>
    public void AddSegment(float angle, MatrixOrder order)
    {
        AffineMatrix8 matrix = new AffineMatrix8();
        matrix.Rotate(angle);
        if (order == MatrixOrder.Prepend)
        {
            transform.GetMatrix().Prepend(matrix.GetMatrix());
            return;
        }
        if (order == MatrixOrder.Append)
        {
            transform.GetMatrix().Append(matrix.GetMatrix());
            return;
        }
        throw new ArgumentException("coordOrigin");
    }

    /// <summary>
    /// Discards every scale, translation, rotation and matrix composed so far.
    /// </summary>
    public void CloseFigure()
    {
        transform.Reset();
    }

    public void AddPath(AffineMatrix8 matrix)
    {
        AddPath(matrix, MatrixOrder.Prepend);
    }

    /// <summary>
    /// Composes the caller's matrix directly with the same order rules; the matrix argument itself
    /// is not cloned first.
    /// </summary>
    public void AddPath(AffineMatrix8 matrix, MatrixOrder order)
    {
        if (order == MatrixOrder.Prepend)
        {
            transform.GetMatrix().Prepend(matrix.GetMatrix());
            return;
        }
        if (order == MatrixOrder.Append)
        {
            transform.GetMatrix().Append(matrix.GetMatrix());
            return;
        }
        throw new ArgumentException("coordOrigin");
    }

    /// <summary>
    /// Shared by SetStartCap and SetEndCap: throws before initialization and for any value outside
    /// LineCap3's defined members.
    /// </summary>
    private void ValidateCap(LineCap3 cap)
    {
        if (!IsInitialized())
        {
            throw new ArgumentException("WMF not initialized.", "StartCap");
        }
        if (!Enum.IsDefined(typeof(LineCap3), cap))
        {
            throw new InvalidEnumArgumentException("DashStyle", (int)cap, typeof(LineCap3));
        }
    }

    /// <summary>
    /// Solid clears the pattern, and Dash, Dot, DashDot and DashDotDot each get a fresh fixed
    /// array. Any other style returns without touching the pattern.
    /// </summary>
    private void ApplyDashStyle(LineDashStyle style)
    {
        switch (style)
        {
            default:
                return;
            case LineDashStyle.Solid:
                dashPattern = null;
                return;
            case LineDashStyle.Dash:
                dashPattern = new float[] { 3f, 1f };
                return;
            case LineDashStyle.Dot:
                dashPattern = new float[] { 1f, 1f };
                return;
            case LineDashStyle.DashDot:
                dashPattern = new float[] { 3f, 1f, 1f, 1f };
                return;
            case LineDashStyle.DashDotDot:
                dashPattern = new float[] { 3f, 1f, 1f, 1f, 1f, 1f };
                return;
        }
    }
}
