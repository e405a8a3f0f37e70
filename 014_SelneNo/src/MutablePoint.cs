/// <summary>
/// Mutable 2D point with double coordinates and an optional parent list. MoveBy shifts it in place,
/// and Append replaces both coordinates with the output of the matrix's Transform. Clone and Clone2
/// each return a new point with the same coordinates and no parent.
/// </summary>
internal sealed class MutablePoint : ICloneablePath, System.ICloneable
{
    //fields
    private double x;
    private double y;
    private TypedItemList parent;
    //methods
    internal MutablePoint(double x, double y)
    {
        this.x = x;
        this.y = y;
    }

    public double GetX()
    {
        return x;
    }

    internal void SetX(double value)
    {
        x = value;
    }

    public double GetY()
    {
        return y;
    }

    internal void SetY(double value)
    {
        y = value;
    }

    internal TypedItemList GetParent()
    {
        return parent;
    }

    internal void SetParent(TypedItemList value)
    {
        parent = value;
    }
    //methods
    public ICloneablePath Clone2()
    {
        return new MutablePoint(x, y);
    }

    public void MoveBy(double dx, double dy)
    {
        x += dx;
        y += dy;
    }

    public void Append(AffineMatrix3 matrix)
    {
        matrix.Transform(x, y, out x, out y);
    }

    public object Clone()
    {
        return new MutablePoint(x, y);
    }
}
