/*
 * Immutable pair of measure units with value equality. The factories build either a uniform pair
 * or a pair of two given units.
 */
using System;

/// @x A pair of measure units.
internal struct ValuePair : ICssValue, IEquatable<ValuePair>
{
    private readonly MeasureUnit left;
    private readonly MeasureUnit right;

    private ValuePair(MeasureUnit first, MeasureUnit second)
    {
        left = first;
        right = second;
    }

    public CssProperty Property
    {
        get { return CssProperty.Visibility; }
    }

    public bool Initial
    {
        // True only when both units are Variant1, for example Uniform(Variant1).
        get { return left == MeasureUnit.Variant1 && right == MeasureUnit.Variant1; }
    }

    public string CssText
    {
        get
        {
            // Equal units print once, so Pair(a, a) gives the same text as Uniform(a). Otherwise
            // the two names are joined with a comma and a space.
            if (left == right)
            {
                return left.ToName();
            }

            return left.ToName() + ", " + right.ToName();
        }
    }

    /// @x Gets the first unit.
    public MeasureUnit GetLeft() => left;
    /// @x Gets the second unit.
    public MeasureUnit GetRight() => right;

    public bool Equals(ValuePair other)
    {
        return left == other.left && right == other.right;
    }

    public override bool Equals(object obj)
    {
        if (Validation.IsNull(obj))
            return false;
        return obj is ValuePair && Equals((ValuePair)obj);
    }

    public static bool operator ==(ValuePair left, ValuePair right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(ValuePair left, ValuePair right)
    {
        return !left.Equals(right);
    }

    public override int GetHashCode()
    {
        // XOR ignores order, so Pair(a, b) and Pair(b, a) share a hash even though they are
        // unequal.
        return left.GetHashCode() ^ right.GetHashCode();
    }

    public static ValuePair Uniform(MeasureUnit source)
    {
        return new ValuePair(source, source);
    }

    public static ValuePair Pair(MeasureUnit source1, MeasureUnit source2)
    {
        return new ValuePair(source1, source2);
    }
}
