/*
 * A mutable two-float value type with componentwise equality, a hash that XORs the component
 * hashes, and addition or subtraction of a NonNegativePair offset. Zero and Empty are never
 * assigned, so both hold the default (0, 0).
 */
using System;
using System.Diagnostics;
internal struct FloatVector2 : IEquatable<FloatVector2>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float x;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float y;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FloatVector2 Zero;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FloatVector2 Empty;

    public FloatVector2(float x, float y)
    {
        // Assigning default first lets the struct constructor call instance setters before every
        // field is definitely assigned.
        this = default(FloatVector2);
        SetX(x);
        SetY(y);
    }

    static FloatVector2()
    {
    }

    public bool IsZero()
    {
        // Exact float comparison: -0f also counts as zero, while a NaN component never does.
        return GetX() == 0f && GetY() == 0f;
    }

    public float GetX()
    {
        return x;
    }

    public void SetX(float value)
    {
        x = value;
    }

    public float GetY()
    {
        return y;
    }

    public void SetY(float value)
    {
        y = value;
    }

    public static FloatVector2 operator+(FloatVector2 vector, NonNegativePair offset)
    {
        return new FloatVector2(vector.GetX() + offset.GetX(), vector.GetY() + offset.GetY());
    }

    public static FloatVector2 operator-(FloatVector2 vector, NonNegativePair offset)
    {
        return new FloatVector2(vector.GetX() - offset.GetX(), vector.GetY() - offset.GetY());
    }

    public static bool operator==(FloatVector2 left, FloatVector2 right)
    {
        return left.Equals(right);
    }

    public static bool operator!=(FloatVector2 left, FloatVector2 right)
    {
        return !left.Equals(right);
    }

    public override bool Equals(object obj)
    {
        return obj is FloatVector2 && Equals((FloatVector2)obj);
    }

    public override int GetHashCode()
    {
        // XOR makes (a, b) and (b, a) hash alike, and any (a, a) hashes to 0.
        return GetX().GetHashCode() ^ GetY().GetHashCode();
    }

    public override string ToString()
    {
        return string.Format(StringTable2.Lookup(-2077901650), GetX(), GetY());
    }

    public bool Equals(FloatVector2 other)
    {
        // Uses ==, so a vector with a NaN component is not equal to itself.
        return GetX() == other.GetX() && GetY() == other.GetY();
    }
}
