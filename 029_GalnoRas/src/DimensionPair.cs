/*
 * Pairs two CssLength2 values as an immutable identifier. Create is the checked path and rejects
 * negative or relative lengths, while the private constructor is used directly only for Zero.
 * Equality compares the lengths in their positions, so swapping them gives a different pair.
 * ToString joins them with a separator from the string table.
 */
#nullable disable
using System;

internal struct DimensionPair : IIdentifier, IEquatable<IIdentifier>, IEquatable<DimensionPair>
{
    private readonly CssLength2 first;
    private readonly CssLength2 second;

    private DimensionPair(CssLength2 first, CssLength2 second)
    {
        this.first = first;
        this.second = second;
    }

    public static readonly DimensionPair Zero = new DimensionPair(CssLength2.Zero, CssLength2.Zero);

    public CssLength2 GetFirst()
    {
        return first;
    }

    public CssLength2 GetSecond()
    {
        return second;
    }

    public bool IsValid
    {
        // Requires both lengths to report IsValid. Create checks only sign and relativity, not
        // IsValid.
        get { return first.IsValid() && second.IsValid(); }
    }

    public override string ToString()
    {
        return first.ToString() + StringTable.Lookup(678437205) + second.ToString();
    }

    public bool Equals(DimensionPair other)
    {
        return first.Equals(other.first) && second.Equals(other.second);
    }

    public bool Equals(IIdentifier identifier)
    {
        if (identifier == null)
        {
            return false;
        }
        // A boxed DimensionPair passed as an IIdentifier is unboxed and compared field by field;
        // any other implementation gives false.
        return identifier is DimensionPair && Equals((DimensionPair)identifier);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        return obj is DimensionPair && Equals((DimensionPair)obj);
    }

    public override int GetHashCode()
    {
        // Multiplying the first hash by 397 before the XOR makes (a, b) and (b, a) usually hash
        // differently; * binds tighter than ^.
        return first.GetHashCode() * 397 ^ second.GetHashCode();
    }

    public static bool operator ==(DimensionPair left, DimensionPair right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(DimensionPair left, DimensionPair right)
    {
        return !left.Equals(right);
    }

    public static DimensionPair Create(CssLength2 first, CssLength2 second)
    {
        // Checks run in a fixed order, both signs first and then both relativity tests, so when
        // several fail the exception comes from the first one. For example, a first length that is
        // both negative and relative reports the negative check.
        if (first.IsNegative())
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678489627), first, StringTable.Lookup(678489616));
        }
        if (second.IsNegative())
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678489669), second, StringTable.Lookup(678489682));
        }
        if (first.IsRelative())
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678489479), first, StringTable.Lookup(678489500));
        }
        if (second.IsRelative())
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678489546), second, StringTable.Lookup(678489543));
        }
        return new DimensionPair(first, second);
    }
}
