/// <summary>
/// Holds a key made of a base kind, a sub kind and a rank, with a fixed record size of 12. Equals
/// demands the exact same runtime type and then compares all three fields. GetHashCode mixes the
/// fields with 397, so base 1, sub 2 and rank 3 give ((1*397)^2)*397^3 = 158400.
/// </summary>
internal sealed class CompositeKey9 : ArrayBase
{
    private BaseKind baseKind;

    private SubKind subKind;

    private int rank;

    internal BaseKind GetBaseKind()
    {
        return baseKind;
    }

    internal void SetBaseKind(BaseKind value)
    {
        baseKind = value;
    }

    internal SubKind GetSubKind()
    {
        return subKind;
    }

    internal void SetSubKind(SubKind value)
    {
        subKind = value;
    }

    internal int GetRank()
    {
        return rank;
    }

    internal void SetRank(int value)
    {
        rank = value;
    }

    /// <summary>
    /// Called from Equals only after the null and type checks, so other is non-null and of the same
    /// type there.
    /// </summary>
    protected bool IsSameAs(CompositeKey9 other)
    {
        if (GetBaseKind() != other.GetBaseKind())
        {
            return false;
        }

        if (GetSubKind() != other.GetSubKind())
        {
            return false;
        }

        return GetRank() == other.GetRank();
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

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsSameAs((CompositeKey9)obj);
    }

    public override int GetHashCode()
    {
        return ((((int)GetBaseKind() * 397) ^ (int)GetSubKind()) * 397) ^ GetRank();
    }

    internal override int GetRecordSize()
    {
        return 12;
    }
}
