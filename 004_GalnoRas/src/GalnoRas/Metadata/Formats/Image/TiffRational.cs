/*
 * An immutable unsigned rational whose equality, hash and operators all depend on the exact
 * numerator/denominator pair, not on the reduced value. So 1/2 and 2/4 are unequal even though
 * both have Value 0.5. ToString prints the pair in invariant culture, or just the numerator when
 * the denominator is 1.
 */
using System;
using System.Globalization;

namespace GalnoRas.Metadata.Formats.Image;

using System.Runtime.InteropServices;

[ComVisible(false)]
public sealed class TiffRational : IEquatable<TiffRational>
{
    private readonly uint _numerator;
    private readonly uint _denominator;

    public TiffRational(uint numerator, uint denominator)
    {
        _numerator = numerator;
        _denominator = denominator;
    }

    public uint Numerator
    {
        get { return _numerator; }
    }

    public uint Denominator
    {
        get { return _denominator; }
    }

    public double Value
    {
        // The cast makes this floating-point division. A zero denominator gives infinity, or NaN
        // for 0/0, rather than throwing.
        get { return ((double)_numerator / _denominator); }
    }

    /// <summary>
    /// Two nulls compare equal; a null left side paired with a non-null right side compares
    /// unequal.
    /// </summary>
    public static bool Equals(TiffRational rational, TiffRational other)
    {
        if (object.ReferenceEquals(rational, other))
        {
            return true;
        }
        if (!object.ReferenceEquals(rational, null))
        {
            return rational.Equals(other);
        }
        return false;
    }

    public bool Equals(TiffRational other)
    {
        if (object.ReferenceEquals(other, null))
        {
            return false;
        }
        if (object.ReferenceEquals(this, other))
        {
            return true;
        }
        return _numerator == other._numerator && _denominator == other._denominator;
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as TiffRational);
    }

    public override int GetHashCode()
    {
        // The uint multiplication wraps silently, and unchecked lets the result reinterpret as
        // int. For example, 1/2 hashes to 397 ^ 2 = 399.
        return unchecked((int)((_numerator * 397) ^ _denominator));
    }

    public static bool operator ==(TiffRational left, TiffRational right)
    {
        return Equals(left, right);
    }

    public static bool operator !=(TiffRational left, TiffRational right)
    {
        // Defined through ==, so both operators share the null handling of the static Equals.
        return !(left == right);
    }

    public override string ToString()
    {
        // For example, 5/1 prints "5" and 3/4 prints "3/4".
        if (_denominator == 1)
        {
            return _numerator.ToString();
        }
        return string.Format(CultureInfo.InvariantCulture, "{0}/{1}", _numerator, _denominator);
    }
}
