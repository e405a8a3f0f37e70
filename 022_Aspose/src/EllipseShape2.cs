/*
 * Ellipse shape that fills its stored bounds with the given brush and compares by runtime type,
 * base state and bounds.
 */
using Aspose.PSD;
using Aspose.PSD.Extensions;

internal sealed class EllipseShape2 : BrushItem
{
    private RectangleF bounds;

    public EllipseShape2()
    {
    }

    public RectangleF GetBounds()
    {
        return bounds;
    }

    public void SetBounds(RectangleF value)
    {
        bounds = value;
    }

    protected override void DrawShape(RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Brush brush)
    {
        graphics.FillEllipse(brush, RectangleExtensions.ToGdiRectangle(bounds));
    }

    /// <summary>
    /// zmk(other) covers the state held by the base, and the bounds are compared with
    /// RectangleF.Equals.
    /// </summary>
    protected bool IsSameShape(EllipseShape2 other)
    {
        return zmk(other) && bounds.Equals(other.bounds);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
            return false;
        if (ReferenceEquals(this, obj))
            return true;

        // Requires exactly the same runtime type before any field is compared.
        if (obj.GetType() != GetType())
            return false;

        return IsSameShape((EllipseShape2)obj);
    }

    /// <summary>
    /// Multiplication binds before XOR, so this is (base hash × 397) XOR the bounds hash, which
    /// matches the fields Equals compares.
    /// </summary>
    public override int GetHashCode()
    {
        return base.GetHashCode() * 397 ^ bounds.GetHashCode();
    }
}
