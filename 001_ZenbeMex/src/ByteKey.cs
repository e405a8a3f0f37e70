/*
 * Holds its own copy of a byte array together with a counter and a limit. Two keys are equal when
 * their counters match and ArrayComparer.bxfu finds their bytes equal; the limit plays no part in
 * equality or hashing.
 */
using System;

internal sealed class ByteKey
{
    private readonly byte[] bytes;

    private readonly int counter;

    private readonly int limit;

    /// <summary>
    /// The two-argument form stores the limit as -1.
    /// </summary>
    public ByteKey(byte[] bytes, int counter)
        : this(bytes, counter, -1)
    {
    }

    public ByteKey(byte[] bytes, int counter, int limit)
    {
        if (bytes == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246149194));
        }

        // Cloning here and in GetBytes keeps callers from changing the stored bytes.
        this.bytes = (byte[])bytes.Clone();
        this.counter = counter;
        this.limit = limit;
    }

    public byte[] GetBytes()
    {
        return (byte[])bytes.Clone();
    }

    public int GetCounter()
    {
        return counter;
    }

    public int GetLimit()
    {
        return limit;
    }

    public override bool Equals(object obj)
    {
        if (obj == this)
        {
            return true;
        }

        if (!(obj is ByteKey))
        {
            return false;
        }

        return IsSameAs((ByteKey)obj);
    }

    protected bool IsSameAs(ByteKey other)
    {
        if (counter == other.counter)
        {
            return ArrayComparer.bxfu(bytes, other.bytes);
        }

        return false;
    }

    public override int GetHashCode()
    {
        return counter.GetHashCode() ^ ArrayComparer.bxfu(bytes);
    }
}
