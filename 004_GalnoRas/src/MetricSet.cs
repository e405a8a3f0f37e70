/*
 * Holds seven integers, each read and written through a pair of overloaded methods. The
 * constructor sets start, end, count and limit, while mode, flags and extra start at zero.
 */
using System;

internal sealed class MetricSet
{
    private int mode;
    private int flags;
    private int start;
    private int extra;
    private int end;
    private int count;
    private int limit;

    public MetricSet(int start, int end, int count, int limit)
    {
        Start(start);
        End(end);
        Count(count);
        Limit(limit);
    }

    public int Mode()
    {
        return mode;
    }

    public void Mode(int value)
    {
        mode = value;
    }

    public int Flags()
    {
        return flags;
    }

    public void Flags(int value)
    {
        flags = value;
    }

    public int Start()
    {
        return start;
    }

    public void Start(int value)
    {
        start = value;
    }

    public int Extra()
    {
        return extra;
    }

    public void Extra(int value)
    {
        extra = value;
    }

    public int End()
    {
        return end;
    }

    public void End(int value)
    {
        end = value;
    }

    public int Count()
    {
        return count;
    }

    public void Count(int value)
    {
        count = value;
    }

    public int Limit()
    {
        return limit;
    }

    public void Limit(int value)
    {
        limit = value;
    }
}
