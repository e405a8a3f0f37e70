/*
 * An immutable signed rational whose equality, hash and operators all depend on the exact
 * numerator/denominator pair. Equal values with different pairs, such as 1/-2 and -1/2, or 1/2 and
 * 2/4, compare unequal. ToString prints the pair in invariant culture, or just the numerator when
 * the denominator is 1.
 */
using System;
using System.Globalization;

namespace GalnoRas.Metadata.Formats.Image;

using System.Runtime.InteropServices;

[ComVisible(false)]
public sealed class TiffSRational : IEquatable<TiffSRational>
{
    private readonly int _numerator;
    private readonly int _denominator;

    public TiffSRational(int numerator, int denominator)
    {
        _numerator = numerator;
        _denominator = denominator;
    }

    public int Numerator
    {
        get { return _numerator; }
    }

    public int Denominator
    {
        get { return _denominator; }
    }

    public double Value
    {
        // The cast makes this floating-point division. A zero denominator yields infinity, or NaN
        // for 0/0, instead of an exception.
        get { return ((double)_numerator / _denominator); }
    }

    /// <summary>
    /// Two nulls compare equal; a null left side with a non-null right side compares unequal.
    /// </summary>
    public static bool Equals(TiffSRational rational, TiffSRational other)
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

    public bool Equals(TiffSRational other)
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
        return Equals(obj as TiffSRational);
    }

    public override int GetHashCode()
    {
        // For example, 1/2 hashes to 397 ^ 2 = 399.
        return (_numerator * 397) ^ _denominator;
    }

    public static bool operator ==(TiffSRational left, TiffSRational right)
    {
        return Equals(left, right);
    }

    public static bool operator !=(TiffSRational left, TiffSRational right)
    {
        // Defined through ==, so both operators share the static Equals null handling.
        return !(left == right);
    }

    public override string ToString()
    {
        // For example, -3/1 prints "-3" and 3/-4 prints "3/-4".
        if (_denominator == 1)
        {
            return _numerator.ToString();
        }
        return string.Format(CultureInfo.InvariantCulture, "{0}/{1}", _numerator, _denominator);
    }
}
