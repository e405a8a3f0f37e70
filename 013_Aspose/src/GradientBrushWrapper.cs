/*
 * Wraps a PathGradientBrush together with its own copy of the outline path, and forwards every
 * property and transform call to the brush. Setting Blend, FocusScales or InterpolationColors also
 * raises a matching public flag, so callers can tell which of these were set directly; nothing
 * here clears the flags. Equality and the hash code cover the brush, the path and all three flags.
 */
using Aspose.Drawing;
using Aspose.Drawing.Drawing2D;

internal sealed class GradientBrushWrapper : FR
{
    /// <summary>
    /// Every getter, setter and transform method reads or changes this brush.
    /// </summary>
    PathGradientBrush brush;

    /// <summary>
    /// Kept beside the brush so GetPath can return the outline; it is built from the same points or
    /// path as the brush.
    /// </summary>
    GraphicsPath path;

    /// <summary>
    /// Only SetInterpolationColors sets this to true.
    /// </summary>
    public bool InterpolationColorsChanged;

    /// <summary>
    /// Only SetBlend sets this; the blend-shape helpers below leave it false.
    /// </summary>
    public bool BlendChanged;

    /// <summary>
    /// Only SetFocusScales sets this.
    /// </summary>
    public bool FocusChanged;

    public GradientBrushWrapper(GraphicsPath path)
    {
        this.brush = new PathGradientBrush(path);
        // The caller's path is cloned, so later changes to it do not reach this wrapper, and
        // Dispose frees only the copy.
        this.path = (GraphicsPath)path.Clone();
    }

    public GradientBrushWrapper(Point[] points)
    {
        this.brush = new PathGradientBrush(points);
        this.path = new GraphicsPath();
        // The path is rebuilt as a single polygon from the same points the brush uses; the other
        // point-array constructors do the same.
        this.path.AddPolygon(points);
    }

    public GradientBrushWrapper(Point[] points, WrapMode wrapMode)
    {
        this.brush = new PathGradientBrush(points, wrapMode);
        this.path = new GraphicsPath();
        this.path.AddPolygon(points);
    }

    public GradientBrushWrapper(PointF[] points)
    {
        this.brush = new PathGradientBrush(points);
        this.path = new GraphicsPath();
        this.path.AddPolygon(points);
    }

    public GradientBrushWrapper(PointF[] points, WrapMode wrapMode)
    {
        this.brush = new PathGradientBrush(points, wrapMode);
        this.path = new GraphicsPath();
        this.path.AddPolygon(points);
    }

    /// <summary>
    /// Leaves brush and path null; only Clone calls it, and it fills both fields at once.
    /// </summary>
    private GradientBrushWrapper()
    {
    }

    public GraphicsPath GetPath()
    {
        return this.path;
    }

    public Blend GetBlend()
    {
        return this.brush.Blend;
    }

    public void SetBlend(Blend value)
    {
        this.brush.Blend = value;
        this.BlendChanged = true;
    }

    public Color GetCenterColor()
    {
        return this.brush.CenterColor;
    }

    /// <summary>
    /// Unlike SetBlend, this setter and the other plain setters raise no flag.
    /// </summary>
    public void SetCenterColor(Color value)
    {
        this.brush.CenterColor = value;
    }

    public PointF GetCenterPoint()
    {
        return this.brush.CenterPoint;
    }

    public void SetCenterPoint(PointF value)
    {
        this.brush.CenterPoint = value;
    }

    public PointF GetFocusScales()
    {
        return this.brush.FocusScales;
    }

    public void SetFocusScales(PointF value)
    {
        this.brush.FocusScales = value;
        this.FocusChanged = true;
    }

    public ColorBlend GetInterpolationColors()
    {
        return this.brush.InterpolationColors;
    }

    public void SetInterpolationColors(ColorBlend value)
    {
        this.brush.InterpolationColors = value;
        this.InterpolationColorsChanged = true;
    }

    public RectangleF GetRectangle()
    {
        return this.brush.Rectangle;
    }

    public Color[] GetSurroundColors()
    {
        return this.brush.SurroundColors;
    }

    public void SetSurroundColors(Color[] value)
    {
        this.brush.SurroundColors = value;
    }

    public Matrix GetTransform()
    {
        return this.brush.Transform;
    }

    public void SetTransform(Matrix value)
    {
        this.brush.Transform = value;
    }

    public WrapMode GetWrapMode()
    {
        return this.brush.WrapMode;
    }

    public void SetWrapMode(WrapMode value)
    {
        this.brush.WrapMode = value;
    }

    /// <summary>
    /// This and the other transform helpers change only the brush transform; the stored path stays
    /// untransformed.
    /// </summary>
    public void MultiplyTransform(Matrix matrix)
    {
        this.brush.MultiplyTransform(matrix);
    }

    public void MultiplyTransformOrdered(Matrix matrix, MatrixOrder order)
    {
        this.brush.MultiplyTransform(matrix, order);
    }

    public void ResetTransform()
    {
        this.brush.ResetTransform();
    }

    public void RotateTransform(float angle)
    {
        this.brush.RotateTransform(angle);
    }

    public void RotateTransformOrdered(float angle, MatrixOrder order)
    {
        this.brush.RotateTransform(angle, order);
    }

    public void ScaleTransform(float sx, float sy)
    {
        this.brush.ScaleTransform(sx, sy);
    }

    public void ScaleTransformOrdered(float sx, float sy, MatrixOrder order)
    {
        this.brush.ScaleTransform(sx, sy, order);
    }

    /// <summary>
    /// This and the sigma-bell helpers replace the brush's Blend but leave BlendChanged false.
    /// </summary>
    public void SetBlendTriangularShape(float focus)
    {
        this.brush.SetBlendTriangularShape(focus);
    }

    public void SetBlendTriangularShapeFactor(float focus, float scale)
    {
        this.brush.SetBlendTriangularShape(focus, scale);
    }

    public void SetSigmaBellShape(float focus)
    {
        this.brush.SetSigmaBellShape(focus);
    }

    public void SetSigmaBellShapeFactor(float focus, float scale)
    {
        this.brush.SetSigmaBellShape(focus, scale);
    }

    public void TranslateTransform(float dx, float dy)
    {
        this.brush.TranslateTransform(dx, dy);
    }

    public void TranslateTransformOrdered(float dx, float dy, MatrixOrder order)
    {
        this.brush.TranslateTransform(dx, dy, order);
    }

    /// <summary>
    /// Returns the live brush rather than a copy, so changes made through it affect this wrapper.
    /// </summary>
    public override Brush GetBrush()
    {
        return brush;
    }

    /// <summary>
    /// The brush and the path are cloned through the object initializer; the three flags on the
    /// copy start false.
    /// </summary>
    public override object Clone()
    {
        return new GradientBrushWrapper()
        {
            brush = (PathGradientBrush)this.brush.Clone(),
            path = (GraphicsPath)this.path.Clone()
        };
    }

    /// <summary>
    /// Frees both the brush and the path copy that this wrapper owns.
    /// </summary>
    public override void Dispose()
    {
        this.brush.Dispose();
        this.path.Dispose();
    }

    /// <summary>
    /// Compares brush and path with object.Equals, then compares the three flags.
    /// </summary>
    private bool IsEqual(GradientBrushWrapper other)
    {
        return Equals(this.brush, other.brush)
            && Equals(this.path, other.path)
            && this.InterpolationColorsChanged.Equals(other.InterpolationColorsChanged)
            && this.BlendChanged.Equals(other.BlendChanged)
            && this.FocusChanged.Equals(other.FocusChanged);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        // The same instance is equal without any field comparison; any other type gives false.
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        return obj is GradientBrushWrapper && this.IsEqual((GradientBrushWrapper)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Combines the same five values that Equals compares, multiplying by 397 between them;
            // unchecked lets the product wrap instead of throwing.
            int hashCode = ((this.brush != null ? this.brush.GetHashCode() : 0) * 397)
                ^ (this.path != null ? this.path.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ InterpolationColorsChanged.GetHashCode();
            hashCode = (hashCode * 397) ^ BlendChanged.GetHashCode();
            hashCode = (hashCode * 397) ^ FocusChanged.GetHashCode();
            return hashCode;
        }
    }
}
