/// <summary>
/// Holds three settable ints and gives them value equality. Two instances are equal when their
/// runtime types match and all three fields match, and the hash mixes all three fields.
/// </summary>
internal sealed class ValueTriple : ArrayBase
{
    private int first;

    private int second;

    private int third;

    internal int First()
    {
        return first;
    }

    internal void SetFirst(int value)
    {
        first = value;
    }

    internal int Second()
    {
        return second;
    }

    internal void SetSecond(int value)
    {
        second = value;
    }

    internal int Third()
    {
        return third;
    }

    internal void SetThird(int value)
    {
        third = value;
    }

    /// <summary>
    /// Compares First, then Second, then Third, and stops at the first mismatch.
    /// </summary>
    protected bool ValueEquals(ValueTriple other)
    {
        if (First().Equals(other.First()) && Second().Equals(other.Second()))
        {
            return Third().Equals(other.Third());
        }
        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (this == obj)
        {
            return true;
        }
        // Requires the exact same runtime type, so any other ArrayBase instance compares unequal
        // before its fields are read.
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return ValueEquals((ValueTriple)obj);
    }

    public override int GetHashCode()
    {
        // For the values 1, 2 and 3: 397 ^ 2 = 399, 399 * 397 = 158403, and 158403 ^ 3 = 158400.
        // Overflow wraps in the default unchecked context. The fields are settable, so changing
        // one changes the hash.
        return (First() * 397 ^ Second()) * 397 ^ Third();
    }

    internal override int __n7771472c3ea483f21e43887c()
    {
        return 12;
    }
}
