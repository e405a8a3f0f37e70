/*
 * Pairs a path gradient brush with its own copy of the outline path, and forwards its accessors,
 * except GetAttributes, to the brush. The constructors build both from a path builder or from a
 * point array, optionally with a wrap mode. Three public flags record whether the blend, the
 * interpolation colors or the focus scales were set, and no other setter touches them. Equality
 * and hashing compare the brush, the path and all three flags.
 */
using System;

using System.Security.Policy;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Security;
using System.Security.Cryptography;
using System.Data;


internal sealed partial class DrawingState3 : ManagedResource
{
    private PathGradientBrush brush;
    /// <summary>
    /// The outline is read back through GetAttributes, and each constructor either clones the given
    /// builder or builds a new one from the points.
    /// </summary>
    private PathBuilder5 pathBuilder;
    /// <summary>
    /// These are set by SetFont, SetTransform and SetEndPoint, and this class never clears them, so
    /// each one marks that its value was set at least once.
    /// </summary>
    public bool lineChanged;
    public bool transformChanged;
    public bool pointChanged;

    public DrawingState3(PathBuilder5 builder)
    {
        brush = new PathGradientBrush(builder);
        // The outline is kept as a clone, so the builder passed in and the stored outline are
        // separate objects, and Dispose disposes only the clone.
        pathBuilder = (PathBuilder5)builder.Clone();
    }

    public DrawingState3(IntPoint[] points)
    {
        brush = new PathGradientBrush(points);
        pathBuilder = new PathBuilder5();
        // The point constructors keep the outline as one polygon made of the same points the brush
        // was built from.
        pathBuilder.AddPolygon(points);
    }

    public DrawingState3(IntPoint[] points, WrapMode2 wrapMode)
    {
        brush = new PathGradientBrush(points, wrapMode);
        pathBuilder = new PathBuilder5();
        pathBuilder.AddPolygon(points);
    }

    public DrawingState3(Offset2D[] points)
    {
        brush = new PathGradientBrush(points);
        pathBuilder = new PathBuilder5();
        pathBuilder.AddPolygon(points);
    }

    public DrawingState3(Offset2D[] points, WrapMode2 wrapMode)
    {
        brush = new PathGradientBrush(points, wrapMode);
        pathBuilder = new PathBuilder5();
        pathBuilder.AddPolygon(points);
    }

    public PathBuilder5 GetAttributes()
    {
        DrawingState3 self = this;
        return self.pathBuilder;
    }

    /// <summary>
    /// The transform accessors read and write the brush's blend, and only setting it raises
    /// transformChanged.
    /// </summary>
    public FloatPairBuffer GetTransform()
    {
        DrawingState3 self = this;
        return self.brush.GetBlend();
    }

    public void SetTransform(FloatPairBuffer blend)
    {
        brush.SetBlend(blend);
        transformChanged = true;
    }

    /// <summary>
    /// The brush accessors map to the brush's center color, and the plural form maps to its
    /// surround colors.
    /// </summary>
    public Color2 GetBrush()
    {
        DrawingState3 self = this;
        return self.brush.GetCenterColor();
    }

    public void SetBrush(Color2 color)
    {
        DrawingState3 self = this;
        self.brush.SetCenterColor(color);
    }

    /// <summary>
    /// The start point maps to the brush's center point and the end point to its focus scales, and
    /// only SetEndPoint raises pointChanged.
    /// </summary>
    public Offset2D GetStartPoint()
    {
        DrawingState3 self = this;
        return self.brush.GetCenterPoint();
    }

    public void SetStartPoint(Offset2D point)
    {
        DrawingState3 self = this;
        self.brush.SetCenterPoint(point);
    }

    public Offset2D GetEndPoint()
    {
        DrawingState3 self = this;
        return self.brush.GetFocusScales();
    }

    public void SetEndPoint(Offset2D point)
    {
        brush.SetFocusScales(point);
        pointChanged = true;
    }

    /// <summary>
    /// The font accessors map to the interpolation colors, and SetFont raises lineChanged.
    /// </summary>
    public SampleBuffers GetFont()
    {
        DrawingState3 self = this;
        return self.brush.GetInterpolationColors();
    }

    public void SetFont(SampleBuffers colors)
    {
        brush.SetInterpolationColors(colors);
        lineChanged = true;
    }

    /// <summary>
    /// This returns the brush's bounds, not the bounds of the stored path.
    /// </summary>
    public FloatRect GetFormat()
    {
        DrawingState3 self = this;
        return self.brush.GetBounds();
    }

    public Color2[] GetBrushes()
    {
        DrawingState3 self = this;
        return self.brush.GetSurroundColors();
    }

    public void SetBrushes(Color2[] colors)
    {
        DrawingState3 self = this;
        self.brush.SetSurroundColors(colors);
    }

    public AffineMatrix8 GetPath()
    {
        DrawingState3 self = this;
        return self.brush.GetPath();
    }

    public void SetPath(AffineMatrix8 matrix)
    {
        DrawingState3 self = this;
        self.brush.SetPath(matrix);
    }

    /// <summary>
    /// The layer accessors read and write the brush's wrap mode.
    /// </summary>
    public WrapMode2 GetLayer()
    {
        DrawingState3 self = this;
        return self.brush.GetWrapMode();
    }

    public void SetLayer(WrapMode2 wrapMode)
    {
        DrawingState3 self = this;
        self.brush.SetWrapMode(wrapMode);
    }

    public void AddPath(AffineMatrix8 matrix)
    {
        DrawingState3 self = this;
        self.brush.AddPath(matrix);
    }

    public void AddPath(AffineMatrix8 matrix, MatrixOrder order)
    {
        DrawingState3 self = this;
        self.brush.AddPath(matrix, order);
    }

    public void Reset()
    {
        DrawingState3 self = this;
        self.brush.ResetPath();
    }

    /// <summary>
    /// Rotate, Scale, Skew and Shear forward to the brush's AddPolygon, AddArc, Scale and AddLine
    /// respectively, with the same arguments and the optional matrix order.
    /// </summary>
    public void Rotate(float angle)
    {
        DrawingState3 self = this;
        self.brush.AddPolygon(angle);
    }

    public void Rotate(float angle, MatrixOrder order)
    {
        DrawingState3 self = this;
        self.brush.AddPolygon(angle, order);
    }

    public void Scale(float first, float second)
    {
        DrawingState3 self = this;
        self.brush.AddArc(first, second);
    }

    public void Scale(float first, float second, MatrixOrder order)
    {
        DrawingState3 self = this;
        self.brush.AddArc(first, second, order);
    }

    public void Translate(float value)
    {
        DrawingState3 self = this;
        self.brush.Translate(value);
    }

    public void Translate(float dx, float dy)
    {
        DrawingState3 self = this;
        self.brush.Translate(dx, dy);
    }

    public void Skew(float value)
    {
        DrawingState3 self = this;
        self.brush.Scale(value);
    }

    public void Skew(float first, float second)
    {
        DrawingState3 self = this;
        self.brush.Scale(first, second);
    }

    public void Shear(float first, float second)
    {
        DrawingState3 self = this;
        self.brush.AddLine(first, second);
    }

    public void Shear(float first, float second, MatrixOrder order)
    {
        DrawingState3 self = this;
        self.brush.AddLine(first, second, order);
    }

    /// <summary>
    /// The brush is what is exposed as the underlying handle, and the stored path is not.
    /// </summary>
    public override DisposableResource GetHandle()
    {
        DrawingState3 self = this;
        return self.brush;
    }

    /// <summary>
    /// Clone the specified instance.
    /// </summary>
    public override object Clone()
    {
        // The copy gets the brush's GetValue result and a clone of the path, but the three change
        // flags are not copied here.
        var copy = new DrawingState3();
        copy.brush = (PathGradientBrush)this.brush.GetValue();
        copy.pathBuilder = (PathBuilder5)this.pathBuilder.Clone();
        return copy;
    }

    /// <summary>
    /// Clean up all resources being used
    /// </summary>
    public override void Dispose()
    {
        // Both owned objects are disposed, the brush first and then the stored path.
        DrawingState3 self = this;
        self.brush.Dispose();
        DrawingState3 current = this;
        current.pathBuilder.Dispose();
    }


    /// <summary>
    /// Determines whether the specified <see cref="DrawingState3"/> is equal to the current
    /// instance.
    /// </summary>
    /// <returns><c>true</c> if the specified object is equal to the current instance; otherwise, <c>false</c>.</returns>
    /// <param name="other">The instance for comparison</param>
    private bool IsEqualTo(DrawingState3 other)
    {
        DrawingState3 self = this;
        // Brush and path are compared with object.Equals, so the result depends on how those types
        // define equality, and the three flags must also match.
        if (!object.Equals(self.brush, other.brush))
        {
            return false;
        }

        DrawingState3 current = this;
        if (!object.Equals(current.pathBuilder, other.pathBuilder))
        {
            return false;
        }

        return lineChanged.Equals(other.lineChanged) && transformChanged.Equals(other.transformChanged) && pointChanged.Equals(other.pointChanged);
    }

    /// <summary>
    /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current instance.
    /// </summary>
    /// <returns><c>true</c> if the specified object is equal to the current instance; otherwise, <c>false</c>.</returns>
    /// <param name="obj">The instance for comparison</param>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        DrawingState3 self = this;
        if (ReferenceEquals(self, obj))
        {
            return true;
        }

        // Any object that is not a DrawingState3 is never equal, even if it wraps the same brush.
        return obj is DrawingState3 && IsEqualTo((DrawingState3)(obj));
    }

    /// <summary>
    /// Serves as a hash function for a <see cref="DrawingState3"/> object.
    /// </summary>
    /// <returns>A hash code for this instance that is suitable for use in hashing algorithms and data structures such
    /// as a hash table.</returns>
    public override int GetHashCode()
    {
        DrawingState3 self = this;
        int brushHash = self.brush != null ? self.brush.GetHashCode() : 0;
        int seed = brushHash * 397;
        DrawingState3 current = this;
        int pathHash = current.pathBuilder != null ? current.pathBuilder.GetHashCode() : 0;
        // Hashes the same five members that IsEqualTo compares, folding them with multiply-by-397
        // and XOR, and a null brush or path counts as 0.
        return (((seed ^ pathHash) * 397 ^ lineChanged.GetHashCode()) * 397 ^ transformChanged.GetHashCode()) * 397 ^ pointChanged.GetHashCode();
    }
}
