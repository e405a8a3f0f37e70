/// <summary>
/// Mutable two-dimensional point of doubles. Equality compares the exact coordinates, and the hash
/// comes from a formatted string of both.
/// </summary>
internal sealed class PointD2
{
    private double x;
    private double y;

    public PointD2(double x, double y)
    {
        SetX(x);
        SetY(y);
    }

    /// <summary>
    /// Sentinel value with both coordinates at -double.MaxValue.
    /// </summary>
    public static PointD2 Empty = new PointD2(-double.MaxValue, -double.MaxValue);

    public double GetX()
    {
        return x;
    }

    public void SetX(double value)
    {
        x = value;
    }

    public double GetY()
    {
        return y;
    }

    public void SetY(double value)
    {
        y = value;
    }

    public override bool Equals(object obj)
    {
        if (obj is PointD2 that)
            return that.GetX() == GetX() && that.GetY() == GetY();
        // Any object other than a PointD2 falls back to reference equality.
        return base.Equals(obj);
    }

    public override int GetHashCode()
    {
        return string.Format(ResourceStrings2.GetString(-923324538), GetX(), GetY()).GetHashCode();
    }
}
