/*
 * Holds one path segment as a kind tag of type ujd plus seven floats, and never changes after
 * construction. Each public constructor sets the kind from how many values it takes (1, 3, 4, 5 or
 * 7 values give kinds 0 to 4) and fills the unused slots with 0. Equality and hashing both cover
 * the kind and all seven slots, so two segments of the same kind match only if their padded zeros
 * match too.
 */
using System;
using System.Diagnostics;

/// <summary>
/// PathData segments.
/// </summary>
internal sealed class Coordinates : IEquatable<Coordinates>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly ujd kind;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly float first;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly float second;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly float third;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly float fourth;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly float fifth;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly float sixth;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly float seventh;

    /// <summary>
    /// Kind 0 keeps only the first value. For example, new Coordinates(2.5f) stores 2.5 followed by
    /// six zeros.
    /// </summary>
    public Coordinates(float a) : this((ujd) 0, a, 0, 0, 0, 0, 0, 0)  {}

    public Coordinates(float a, float x, float y) : this((ujd) 1, a, x, y, 0, 0, 0, 0) {}

    public Coordinates(float a, float x0, float y0, float x1) : this((ujd) 2, a, x0, y0, x1, 0, 0, 0) { }

    public Coordinates(float a, float x0, float y0, float x1, float y1) : this((ujd) 3, a, x0, y0, x1, y1, 0, 0) { }

    public Coordinates(float a, float x0, float y0, float x1, float y1, float x2, float y2) : this((ujd) 4, a, x0, y0, x1, y1, x2, y2) { }

    /// <summary>
    /// This private constructor is the only place the fields are assigned, so every public overload
    /// sends its kind and values through it.
    /// </summary>
    Coordinates(ujd c, float a, float x0, float y0, float x1, float y1, float x2, float y2)
    {
        this.kind = c;
        this.first = a;
        this.second = x0;
        this.third = y0;
        this.fourth = x1;
        this.fifth = y1;
        this.sixth = x2;
        this.seventh = y2;
    }

    public ujd Kind()
    {
        return kind;
    }
    public float First()
    {
        return first;
    }
    public float Second()
    {
        return second;
    }
    public float Third()
    {
        return third;
    }
    public float Fourth()
    {
        return fourth;
    }
    public float Fifth()
    {
        return fifth;
    }
    public float Sixth()
    {
        return sixth;
    }
    public float Seventh()
    {
        return seventh;
    }


    /// <summary>
    /// Compares this object with another. Floating point members are compared for exact equality.
    /// </summary>
    public bool Equals(Coordinates other)
    {
        if (other == null)
        {
            return false;
        }
        if (ReferenceEquals(this, other))
        {
            return true;
        }
        // float.Equals is exact, so 1.0f and 1.0000001f differ, while NaN does equal NaN. A kind-1
        // segment (5, 1, 2) is not equal to a kind-2 segment (5, 1, 2, 0), even though their slots
        // hold the same values.
        return this.Kind() == other.Kind()
               && this.First().Equals(other.First())
               && this.Second().Equals(other.Second())
               && this.Third().Equals(other.Third())
               && this.Fourth().Equals(other.Fourth())
               && this.Fifth().Equals(other.Fifth())
               && this.Sixth().Equals(other.Sixth())
               && this.Seventh().Equals(other.Seventh());
    }
    public override bool Equals(object obj)
    {
        Coordinates that = obj as Coordinates;
        // The as cast gives null for an object of any other type, so such comparisons return false
        // instead of throwing.
        return (that != null) && Equals(that);
    }
    public override int GetHashCode()
    {
        // This passes the same kind and per-slot hashes that Equals compares, so equal segments
        // give identical inputs to HashCombiner3.dwmc.
        return HashCombiner3.dwmc(this.Kind(), this.First().GetHashCode(), this.Second().GetHashCode(), this.Third().GetHashCode(), this.Fourth().GetHashCode(), this.Fifth().GetHashCode(), this.Sixth().GetHashCode(), this.Seventh().GetHashCode());
    }
}
