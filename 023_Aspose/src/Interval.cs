/*
 * Holds an unsigned start and end, both zero until set, and orders instances by end alone.
 */
using System;

internal sealed class Interval : IComparable<Interval>
{
    private uint start = 0u;

    private uint end = 0u;

    public Interval()
    {
    }

    public uint Start()
    {
        return start;
    }

    public void Start(uint value)
    {
        start = value;
    }

    public uint End()
    {
        return end;
    }

    public void End(uint value)
    {
        end = value;
    }

    /// <summary>
    /// Equal ends compare as 0 whatever the starts are; other must be non-null, or End() throws.
    /// </summary>
    public int CompareTo(Interval other)
    {
        return this.End().CompareTo(other.End());
    }
}
