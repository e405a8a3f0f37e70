/// <summary>
/// Layout node holding two fractions that take part in equality and hashing on top of the base.
/// Each fraction is limited to the range 0 to 1 by its setter.
/// </summary>
internal sealed class ShapeLayout : ElementNode3
{
    private double first;
    private double second;
    public ShapeLayout()
    { }
    internal override NodeKind3 Kind()
    {
        return NodeKind3.ShapeLayout;
    }
    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
        {
            return false;
        }
        ShapeLayout other = (ShapeLayout)obj;
        return MathUtil.AreEqual(other.GetFirst(), GetFirst()) && MathUtil.AreEqual(other.GetSecond(), GetSecond());
    }
    public override int GetHashCode()
    {
        return base.GetHashCode() ^ GetFirst().GetHashCode() ^ GetSecond().GetHashCode();
    }
    internal double GetFirst()
    {
        return first;
    }
    internal void SetFirst(double value)
    {
        // The range is inclusive: 0 and 1 are accepted, while -0.1 or 1.5 throws and leaves the
        // previous value in place.
        if (value < 0 || value > 1)
        {
            throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076789109));
        }
        first = value;
    }
    internal double GetSecond()
    {
        return second;
    }
    internal void SetSecond(double value)
    {
        // Same inclusive 0 to 1 check as SetFirst.
        if (value < 0 || value > 1)
        {
            throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076789120));
        }
        second = value;
    }
}
