/*
 * Holds a lower and an upper CssLength2 as an immutable range. Ranges are built through the Single
 * and Between factories, which check each bound before calling the private constructor. ToText
 * renders the range, and equality compares both bounds.
 */
using System;
using System.Linq;

internal struct ValueRange : IEquatable<ValueRange>
{
    private readonly CssLength2 lower;
    private readonly CssLength2 upper;
    /// <summary>
    /// default(ValueRange) skips this constructor and the factories' checks.
    /// </summary>
    private ValueRange(CssLength2 lowerValue, CssLength2 upperValue)
    {
        lower = lowerValue;
        upper = upperValue;
    }
    /// <summary>
    /// Empty goes through Single's checks, so CssLength2.Zero must pass them or the type fails to
    /// initialize. Empty is a single value, not an unbounded range.
    /// </summary>
    public static readonly ValueRange Empty = Single(CssLength2.Zero);
    public bool IsUnbounded()
    {
        // True only when both bounds satisfy dta(); one such bound alone is not enough.
        if (lower.dta())
        {
            return upper.dta();
        }
        return false;
    }
    public bool IsSingle()
    {
        return lower == upper;
    }
    public CssLength2 GetLower()
    {
        return lower;
    }
    public CssLength2 GetUpper()
    {
        return upper;
    }
    public string ToText()
    {
        // There are three forms: the fixed unbounded text, a single value when the bounds are
        // equal, or the lower bound, a separator and the upper bound.
        if (this.IsUnbounded())
        {
            return StringTable.Lookup(678440062);
        }
        if (IsSingle())
        {
            return lower.ToString();
        }
        return lower.ToString() + StringTable.Lookup(678437205) + upper.ToString();
    }
    public bool Equals(ValueRange other)
    {
        return lower == other.lower && upper == other.upper;
    }
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        return obj is ValueRange && Equals((ValueRange)obj);
    }
    public override int GetHashCode() {
        // Multiplication binds tighter than XOR, so this is (lower * 397) ^ upper, and swapping
        // the bounds generally changes the hash.
        return lower.GetHashCode() * 397 ^ upper.GetHashCode();
    }
    public static ValueRange Single(CssLength2 value)
    {
        // Single and Between apply different checks: only Single has this ltj() test, only Between
        // tests dti(), and both reject dtg().
        if (!value.dta() && (byte)value.ltj() == 0x00)
        {
            throw new ArgumentException(StringTable.Lookup(678580276), StringTable.Lookup(678580347));
        }
        if (value.dtg())
        {
            throw new ArgumentException(StringTable.Lookup(678492470), StringTable.Lookup(678580336));
        }
        return new ValueRange(value, value);
    }
    public static ValueRange Between(CssLength2 lowerValue, CssLength2 upperValue)
    {
        // Each bound is checked on its own and the two are never compared, so their order is left
        // to the caller.
        if (lowerValue.dti())
        {
            throw new ArgumentException(StringTable.Lookup(678580301), StringTable.Lookup(678582198));
        }
        if (lowerValue.dtg())
        {
            throw new ArgumentException(StringTable.Lookup(678582147), StringTable.Lookup(678582269));
        }
        if (upperValue.dti())
        {
            throw new ArgumentException(StringTable.Lookup(678582218), StringTable.Lookup(678582077));
        }
        if (upperValue.dtg())
        {
            throw new ArgumentException(StringTable.Lookup(678582026), StringTable.Lookup(678582118));
        }
        return new ValueRange(lowerValue, upperValue);
    }
}
