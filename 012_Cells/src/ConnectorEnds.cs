/*
 * Immutable holder of a flag and two Endpoint values; the constructor throws ArgumentNullException
 * if either endpoint is null, so GetFirst and GetSecond never return null.
 */
using System;

internal sealed class ConnectorEnds
{
    private readonly bool flag;

    private readonly Endpoint first;

    private readonly Endpoint second;

    public ConnectorEnds(bool flag, Endpoint first, Endpoint second)
    {
        if (first == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-187752290));
        }
        if (second == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-187751572));
        }
        this.flag = flag;
        this.first = first;
        this.second = second;
    }

    public bool GetFlag()
    {
        return flag;
    }

    public Endpoint GetFirst()
    {
        return first;
    }

    public Endpoint GetSecond()
    {
        return second;
    }
}
