// ReSharper disable once CheckNamespace

internal abstract class EquatableKey
{
    public abstract override string ToString();

    public abstract override int GetHashCode();

    /// <summary>
    /// The operator is null-safe: a null left side equals only a null right side, and every other
    /// case is decided by Equals.
    /// </summary>
    public static bool operator ==(EquatableKey left, object right)
    {
        return left is null ? right is null : left.Equals(right);
    }

    public static bool operator !=(EquatableKey left, object right)
    {
        return left is null ? !(right is null) : !left.Equals(right);
    }

    /// <summary>
    /// Two keys are equal only when both are IntegerKey or both are StringToken and their values
    /// match; mixed kinds, null and other types give false. GetHashCode stays abstract, so
    /// subclasses must keep their hashes consistent with this rule.
    /// </summary>
    public override bool Equals(object other)
    {
        IntegerKey thisInteger = this as IntegerKey;
        IntegerKey otherInteger = other as IntegerKey;
        if (!(otherInteger is null) && !(thisInteger is null))
        {
            return thisInteger.GetValue() == otherInteger.GetValue();
        }

        StringToken thisString = this as StringToken;
        StringToken otherString = other as StringToken;
        if (!(thisString is null) && !(otherString is null))
        {
            return thisString.GetValue() == otherString.GetValue();
        }

        return false;
    }
}
