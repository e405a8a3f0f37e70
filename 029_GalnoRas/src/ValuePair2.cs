/*
 * Immutable pair of CssLength2 values with value equality. Create rejects a pair when either
 * length's dti() is true, while Empty is built directly from two zero lengths. IsValid requires
 * dta() on both lengths.
 */
using System;

internal struct ValuePair2
    : IEquatable<ValuePair2>, IIdentifier, IEquatable<IIdentifier>
{
    readonly CssLength2 _first;

    readonly CssLength2 _second;

    private ValuePair2(CssLength2 first, CssLength2 second)
    {
        _first = first;
        _second = second;
    }

    public static readonly ValuePair2 Empty = new ValuePair2(CssLength2.Zero, CssLength2.Zero);

    public CssLength2 First()
    {
        return _first;
    }

    public CssLength2 Second()
    {
        return _second;
    }

    public bool IsValid()
    {
        if (_first.dta())
        {
            return _second.dta();
        }
        else
        {
            return false;
        }
    }

    public override string ToString()
    {
        return _first.ToString() + StringTable.Lookup(678437205) + _second.ToString();
    }

    public bool Equals(ValuePair2 other)
    {
        if (_first.Equals(other._first))
        {
            return _second.Equals(other._second);
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Casts to object, so only a boxed ValuePair2 can compare equal and any other IIdentifier
    /// gives false.
    /// </summary>
    public bool Equals(IIdentifier other) => Equals((object)other);

    public override bool Equals(object obj)
    {
        if (obj is null)
        {
            return false;
        }
        else
        {
            return obj is ValuePair2 && Equals((ValuePair2)obj);
        }
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Multiplying by 397 before the XOR makes (a, b) and (b, a) usually hash differently,
            // and unchecked lets the product wrap instead of throwing.
            return (_first.GetHashCode() * 397) ^ _second.GetHashCode();
        }
    }

    public static bool operator ==(ValuePair2 a, ValuePair2 b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(ValuePair2 a, ValuePair2 b)
    {
        return !a.Equals(b);
    }

    /// <summary>
    /// Each side is checked on its own, so the exception carries the failing value and that side's
    /// own parameter name.
    /// </summary>
    public static ValuePair2 Create(CssLength2 first, CssLength2 second)
    {
        if (first.dti())
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678490069), first, StringTable.Lookup(678489890));
        }
        if (second.dti())
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678489963), second, StringTable.Lookup(678489952));
        }

        return new ValuePair2(first, second);
    }
}
