/*
 * Key of kind Dtim that carries a DateTime. Equality requires both a matching base key and an
 * equal timestamp, and the hash combines bofu() with the timestamp through HashHelper2.zti.
 */
using System;
using System.Diagnostics;

internal sealed class TimestampToken : KeyBase, IEquatable<TimestampToken>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly DateTime timestamp;

    /// <summary>
    /// Uses resource kind 0.
    /// </summary>
    public TimestampToken(DateTime d)
        : this(d, 0)
    {
    }

    public TimestampToken(DateTime d, ResourceKind e)
        : base(KeyKind.Dtim, e)
    {
        timestamp = d;
    }

    public DateTime GetTimestamp()
    {
        return timestamp;
    }

    public override bool Equals(KeyBase d)
    {
        return Equals(d as TimestampToken);
    }

    public bool Equals(TimestampToken d)
    {
        if (d == null)
        {
            return false;
        }

        if ((object)this == d)
        {
            return true;
        }

        // DateTime.Equals compares ticks only, so times that differ only in Kind count as equal.
        return base.Equals(d) && GetTimestamp().Equals(d.GetTimestamp());
    }

    public override bool Equals(object d)
    {
        return Equals(d as TimestampToken);
    }

    public override int GetHashCode()
    {
        return HashHelper2.zti(bofu(), GetTimestamp());
    }
}
