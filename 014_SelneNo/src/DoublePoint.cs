/// <summary>
/// Mutable pair of double coordinates with value equality: two points are equal when both
/// coordinates compare equal with ==, and the hash comes from the formatted coordinates.
/// </summary>
internal sealed class DoublePoint
{
    public static DoublePoint MinValue = new DoublePoint(double.MinValue, double.MinValue);

    private double x = 0;
    private double y = 0;

    public DoublePoint(double x, double y)
    {
        this.SetX(x);
        this.SetY(y);
    }

    public double GetX()
    {
        return x;
    }

    public void SetX(double value)
    {
        this.x = value;
    }

    public double GetY()
    {
        return y;
    }

    public void SetY(double value)
    {
        this.y = value;
    }

    public override bool Equals(object obj)
    {
        var other = obj as DoublePoint;
        if (other == null)
        {
            return false;
        }

        if (this == other)
            return true;

        // Exact == comparison means NaN coordinates never match, even on the same values.
        return other.x == this.x && other.y == this.y;
    }

    public override int GetHashCode()
    {
        // Equal coordinates format to the same text and so hash alike. Changing X or Y after a
        // point is used as a key changes its hash.
        return string.Format("{{X={0},Y={1}}}", this.x, this.y).GetHashCode();
    }
}
