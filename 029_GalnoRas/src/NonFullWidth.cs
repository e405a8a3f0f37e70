/*
 * Wraps one length, treating exactly 100 percent as a special full-width value. IsFullPercentage
 * detects that value with a tolerant float comparison. GetLength refuses to return it, and
 * ToCssString replaces it with a StringTable keyword. FromLength rejects only negative lengths, so
 * 100% passed through FromLength also becomes the special value.
 */
using System;

internal struct NonFullWidth : IEquatable<NonFullWidth>
{
    public static readonly NonFullWidth Empty = new NonFullWidth(CssLength2.Zero);
    public static readonly NonFullWidth FullWidth = new NonFullWidth(CssLength2.Create(100f, CssLength2.Unit.Percent));

    private readonly CssLength2 length;

    private NonFullWidth(CssLength2 value)
    {
        length = value;
    }

    public bool IsDefined()
    {
        return length.IsSpecified();
    }

    public bool IsFullPercentage()
    {
        // Both the unit and the value must match, so 100px is not full width. A percent value that
        // IsNearlyEqual treats as 100 counts as full width.
        return length.GetUnit() == CssLength2.Unit.Percent && MathUtils.IsNearlyEqual(100f, length.GetValue());
    }

    public CssLength2 GetLength()
    {
        if (IsFullPercentage())
            throw new InvalidOperationException(StringTable.Lookup(678581422));
        return length;
    }

    public string ToCssString()
    {
        if (IsFullPercentage())
            return StringTable.Lookup(678474246);
        return length.ToString();
    }

    public bool Equals(NonFullWidth other)
    {
        // Compares the raw lengths, not IsFullPercentage, so two values that are both nearly 100%
        // but hold slightly different floats are unequal.
        return length.Equals(other.length);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        return obj is NonFullWidth && Equals((NonFullWidth)obj);
    }

    public override int GetHashCode()
    {
        // Multiplies the length hash by 1191, so equal lengths give equal hashes, in line with
        // Equals.
        return 1191 * length.GetHashCode();
    }

    public static bool operator ==(NonFullWidth left, NonFullWidth right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(NonFullWidth left, NonFullWidth right)
    {
        return !left.Equals(right);
    }

    public static NonFullWidth FromLength(CssLength2 value)
    {
        if (value.IsNegative())
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678581398), value, string.Format(StringTable.Lookup(678581475), value.ToString()));
        return new NonFullWidth(value);
    }
}
