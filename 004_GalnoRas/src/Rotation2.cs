/*
 * An immutable wrapper around a CssAngle that renders as a CSS rotate() call. It is equal only to
 * another Rotation2 whose angle is equal, and its hash code comes from the angle.
 */
using System;

/// <summary>
/// Rotation by an angle, written as a css rotate function
/// </summary>
internal struct Rotation2 : IRotatableItem, IEquatableText, IEquatable<IEquatableText>
{
    private readonly CssAngle angle;

    public Rotation2(CssAngle angle)
    {
        this.angle = angle;
    }

    public CssAngle GetValue()
    {
        return angle;
    }

    public bool HashKey()
    {
        return angle.HashKey();
    }

    public override string ToString()
    {
        // For an angle whose text is 45deg, the result is rotate(45deg).
        return "rotate(" + angle.ToString() + ")";
    }

    public bool IsEqualTo(Rotation2 other)
    {
        return angle.Equals(other.angle);
    }

    /// <summary>
    /// Any other IEquatableText implementation compares unequal, even one whose text matches.
    /// </summary>
    public bool Equals(IEquatableText other)
    {
        if (other == null)
            return false;
        if (other is Rotation2 rotation)
            return IsEqualTo(rotation);
        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        if (obj is Rotation2 rotation)
            return IsEqualTo(rotation);
        return false;
    }

    public override int GetHashCode()
    {
        return angle.GetHashCode();
    }
}
