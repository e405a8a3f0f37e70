/// <summary>
/// A keyed item that also carries a number, normalized once at construction. Equality needs an
/// equal normalized number and equal base state, and the hash XORs the two hashes.
/// </summary>
internal sealed class ValueKey : KeyedItemBase
{
    private readonly BigNumber number;

    public ValueKey(BigNumber text, FieldCurve font) : this("iff", text, font)
    {
    }

    public ValueKey(string value, BigNumber text, FieldCurve font) : base(value, true, font)
    {
        // Normalizing here means that numbers which normalize alike produce equal keys and equal
        // hashes.
        number = GetNormalizer().Normalize(text);
    }

    public ValueKey(string value, BigNumber text, ResourceKey2 diff) : base(value, true, diff)
    {
        number = GetNormalizer().Normalize(text);
    }

    public BigNumber Value()
    {
        return number;
    }

    public override bool Equals(object obj)
    {
        ValueKey other = obj as ValueKey;

        if (other == null)
            return false;

        return ValueEquals(other);
    }

    protected bool ValueEquals(ValueKey other)
    {
        return number.Equals(other.number) && BaseEquals(other);
    }

    public override int GetHashCode()
    {
        return number.GetHashCode() ^ base.GetHashCode();
    }
}
