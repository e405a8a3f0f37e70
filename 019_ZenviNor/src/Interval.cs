/*
 * An immutable pair of start and end vectors. Length is end minus start, and equality compares
 * both vectors, with a hash code that matches it.
 */
using System;

internal readonly struct Interval
{
    private readonly Vector3D2 start;
    private readonly Vector3D2 end;

    internal Interval(Vector3D2 i1, Vector3D2 i2)
    {
        start = i1;
        end = i2;
    }

    internal Vector3D2 Start()
    {
        return start;
    }

    internal Vector3D2 End()
    {
        return end;
    }

    internal Vector3D2 Length()
    {
        return End() - Start();
    }

    /// <summary>
    /// Gives start and end as stored, without ordering them, so min can be greater than max.
    /// </summary>
    internal void Deconstruct(out Vector3D2 min, out Vector3D2 max)
    {
        min = Start();
        max = End();
    }

    public override bool Equals(object obj)
    {
        if (obj is Interval y)
        {
            return Start().Equals(y.Start()) && End().Equals(y.End());
        }
        return false;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(Start(), End());
    }

    public static bool operator ==(Interval x, Interval y)
    {
        return x.Equals(y);
    }

    public static bool operator !=(Interval x, Interval y)
    {
        return !x.Equals(y);
    }
}
