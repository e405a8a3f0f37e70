/// <summary>
/// Mutable triple of ints with value equality. Equals requires the exact same runtime type and
/// matching first, second and third values, and GetHashCode mixes all three so equal triples hash
/// alike.
/// </summary>
internal sealed class IntTriple3 : ArrayBase
{
    private int first;

    private int second;

    private int third;

    internal int GetFirst()
    {
        return first;
    }

    internal void SetFirst(int value)
    {
        first = value;
    }

    internal int GetSecond()
    {
        return second;
    }

    internal void SetSecond(int value)
    {
        second = value;
    }

    internal int GetThird()
    {
        return third;
    }

    internal void SetThird(int value)
    {
        third = value;
    }

    protected bool EqualsCore(IntTriple3 anchor)
    {
        if (first == anchor.first && second == anchor.second)
        {
            return third == anchor.third;
        }

        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if ((object)this == obj)
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return EqualsCore((IntTriple3)obj);
    }

    public override int GetHashCode()
    {
        // For 1, 2, 3: 1*397 ^ 2 = 399, 399*397 = 158403, and 158403 ^ 3 = 158400.
        return (first * 397 ^ second) * 397 ^ third;
    }

    /// <summary>
    /// Fixed at 12 whatever the field values.
    /// </summary>
    internal override int GetSize()
    {
        return 12;
    }
}
