/// <summary>
/// Holds an arc's bounding rectangle, start angle and sweep angle. It draws the arc with the pen
/// that the PenRenderer base supplies, using GDI+ DrawArc. Arcs compare by value, combining the
/// base settings with the three arc fields.
/// </summary>
internal sealed class ArcShape : PenRenderer
{
    private Aspose.PSD.RectangleF bounds;
    private float startAngle;
    private float sweepAngle;
    public ArcShape()
    {
    }

    public Aspose.PSD.RectangleF Bounds()
    {
        return bounds;
    }

    public void Bounds(Aspose.PSD.RectangleF value)
    {
        bounds = value;
    }

    public float StartAngle()
    {
        return startAngle;
    }

    public void StartAngle(float value)
    {
        startAngle = value;
    }

    public float SweepAngle()
    {
        return sweepAngle;
    }

    public void SweepAngle(float value)
    {
        sweepAngle = value;
    }

    protected override void DrawWithPen(Aspose.PSD.RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Pen pen)
    {
        // GDI+ measures both angles in degrees, clockwise from the x-axis, and the sweep is
        // relative to the start, so a start of 90 and a sweep of 180 draws the left half of the
        // ellipse.
        graphics.DrawArc(pen, Aspose.PSD.Extensions.RectangleExtensions.ToGdiRectangle(bounds), startAngle, sweepAngle);
    }

    protected bool IsEqualTo(ArcShape other)
    {
        // Equal only when the base settings and all three arc fields match; float Equals treats
        // NaN as equal to NaN, unlike ==.
        return SettingsEquals(other) && bounds.Equals(other.bounds) && startAngle.Equals(other.startAngle) && sweepAngle.Equals(other.sweepAngle);
    }

    public override bool Equals(object obj)
    {
        if (object.ReferenceEquals(null, obj))
        {
            return false;
        }

        if (object.ReferenceEquals(this, obj))
        {
            return true;
        }

        // Requires an exact type match, so an object of any other type is unequal even if its
        // fields look the same.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsEqualTo((ArcShape)obj);
    }

    public override int GetHashCode()
    {
        // Mixes the base hash with each field, multiplying by 397 before each XOR so that field
        // order matters; overflow wraps in the default unchecked context.
        int hash = base.GetHashCode();
        hash = hash * 397 ^ bounds.GetHashCode();
        hash = hash * 397 ^ startAngle.GetHashCode();
        hash = hash * 397 ^ sweepAngle.GetHashCode();
        return hash;
    }
}
