/*
 * Immutable value key made of a ChunkTag owner and two uint parts. Equality compares all three,
 * and the hash combines the same three, so equal keys hash alike and the struct works as a
 * dictionary or set key. The operators route through Equals, and ToString renders owner, low part
 * and high part in that order.
 */
using System;
using System.Diagnostics;

internal readonly struct TripleKey : IEquatable<TripleKey>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ChunkTag owner;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly uint lowPart;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly uint highPart;

    public TripleKey(ChunkTag owner, uint lowPart, uint highPart)
    {
        this.owner = owner;
        this.lowPart = lowPart;
        this.highPart = highPart;
    }

    public ChunkTag GetOwner()
    {
        return this.owner;
    }

    public uint GetLowPart()
    {
        return this.lowPart;
    }

    public uint GetHighPart()
    {
        return this.highPart;
    }

    public static bool operator ==(TripleKey a, TripleKey b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(TripleKey a, TripleKey b)
    {
        return !a.Equals(b);
    }

    public override bool Equals(object obj)
    {
        // A null or any other boxed type fails the is test and yields false.
        if (obj is TripleKey)
        {
            TripleKey other = (TripleKey)obj;
            return this.Equals(other);
        }
        return false;
    }

    public bool Equals(TripleKey other)
    {
        // The owner is compared through object Equals, so ChunkTag's own override decides it; the
        // parts are checked only when the owners match.
        if (this.GetOwner().Equals((object)other.GetOwner()) && this.GetLowPart().Equals(other.GetLowPart()))
        {
            return this.GetHighPart().Equals(other.GetHighPart());
        }
        return false;
    }

    public override int GetHashCode()
    {
        // Uses exactly the fields Equals compares, so equal keys always hash equally.
        return HashCombiner3.Combine<ChunkTag, uint, uint>(this.GetOwner(), this.GetLowPart(), this.GetHighPart());
    }

    public override string ToString()
    {
        return string.Format(StringTable2.Lookup(-2077863153), this.GetOwner(), this.GetLowPart(), this.GetHighPart());
    }
}
