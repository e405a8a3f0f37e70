using Aspose.PSD;

/// <summary>
/// Stores a 2D point with an optional anchor list and implements the affine-matrix interface over
/// it. Translate adds offsets in place, and Multiply hands the coordinates to the settings object,
/// which writes them back. GetInverse and Clone both return a new point with the same coordinates
/// and no anchor.
/// </summary>
internal sealed class PointShape : IAffineMatrix, System.ICloneable
{
    private double x;
    private double y;
    private TypedItemList anchor;

    internal PointShape(double a, double b)
    {
        this.x = a;
        this.y = b;
    }

    public double GetX()
    {
        return this.x;
    }

    internal void SetX(double a)
    {
        this.x = a;
    }

    public double GetY()
    {
        return this.y;
    }

    internal void SetY(double a)
    {
        this.y = a;
    }

    internal TypedItemList GetAnchor()
    {
        return this.anchor;
    }

    internal void SetAnchor(TypedItemList a)
    {
        this.anchor = a;
    }

    public IAffineMatrix GetInverse()
    {
        return new PointShape(this.x, this.y);
    }

    public void Translate(double a, double b)
    {
        this.x += a;
        this.y += b;
    }

    public void Multiply(ExportSettings a)
    {
        a.adpp(this.x, this.y, out this.x, out this.y);
    }

    public object Clone()
    {
        return new PointShape(this.x, this.y);
    }
}
