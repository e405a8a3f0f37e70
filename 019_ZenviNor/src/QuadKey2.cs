/// <summary>
/// Extends a base value with four integer indices. ToString formats the base text followed by the
/// four indices. Equals requires the exact same runtime type, a match from IsSameAs, and all four
/// indices equal in position. The hash starts from the base hash and folds in the indices in order,
/// each step multiplying by 397 and XORing, so swapping two indices usually gives a different hash.
/// Equal keys still give equal hashes, because the same fields drive both. Every setter changes the
/// hash, so a key should not be mutated while it is stored in a hashed collection.
/// </summary>
internal sealed class QuadKey2 : ValueBase3
{
    private int firstIndex;
    private int secondIndex;
    private int thirdIndex;
    private int fourthIndex;

    internal int GetFirstIndex()
    {
        return firstIndex;
    }

    internal void SetFirstIndex(int value)
    {
        firstIndex = value;
    }

    internal int GetSecondIndex()
    {
        return secondIndex;
    }

    internal void SetSecondIndex(int value)
    {
        secondIndex = value;
    }

    internal int GetThirdIndex()
    {
        return thirdIndex;
    }

    internal void SetThirdIndex(int value)
    {
        thirdIndex = value;
    }

    internal int GetFourthIndex()
    {
        return fourthIndex;
    }

    internal void SetFourthIndex(int value)
    {
        fourthIndex = value;
    }

    public override string ToString()
    {
        return string.Format(
            ResourceStrings2.GetString(-923736923),
            base.ToString(),
            GetFirstIndex(),
            GetSecondIndex(),
            GetThirdIndex(),
            GetFourthIndex());
    }

    protected bool IsSameKey(QuadKey2 other)
    {
        if (!IsSameAs(other))
        {
            return false;
        }

        return firstIndex == other.firstIndex
            && secondIndex == other.secondIndex
            && thirdIndex == other.thirdIndex
            && fourthIndex == other.fourthIndex;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsSameKey((QuadKey2)obj);
    }

    public override int GetHashCode()
    {
        int hashCode = base.GetHashCode();
        hashCode = (hashCode * 397) ^ firstIndex;
        hashCode = (hashCode * 397) ^ secondIndex;
        hashCode = (hashCode * 397) ^ thirdIndex;
        hashCode = (hashCode * 397) ^ fourthIndex;
        return hashCode;
    }
}
