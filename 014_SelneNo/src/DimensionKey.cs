/// <summary>
/// A key over two ints whose hash is (first &lt;&lt; 16) + second, so (1, 2) gives 65538. Equality
/// compares only that precomputed hash and the exact runtime type, not the stored fields.
/// GetValueType returns a boxed double: 0.25 times a factor per value, about 0.7071 for zero and 1
/// otherwise, so (0, 0) gives about 0.125.
/// </summary>
internal sealed class DimensionKey : ValueTypeProvider, System.IEquatable<DimensionKey>
{
    private readonly int first;
    private readonly int second;
    private readonly int hash;
    public DimensionKey(int firstValue, int secondValue) : base()
    {
        first = firstValue;
        second = secondValue;
        hash = (firstValue << 16) + secondValue;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override System.ValueType GetValueType()
    {
        return 0.25 * GetScale(first) * GetScale(second);
    }
    public override int GetHashCode()
    {
        return hash;
    }
    public override bool Equals(object obj)
    {
        return Equals(obj as DimensionKey);
    }
    public bool Equals(DimensionKey other)
    {
        if (other == null)
        {
            return false;
        }
        if (object.ReferenceEquals(this, other))
        {
            return true;
        }
        if (GetType() != other.GetType())
        {
            return false;
        }
        return GetHashCode() == other.GetHashCode();
    }
    private static double GetScale(int value)
    {
        if (value == 0)
        {
            return 0.7071067811865475;
        }
        return 1.0;
    }
}
