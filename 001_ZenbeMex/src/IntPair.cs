/*
 * Immutable pair of integers with value equality, a combined hash, and an 8-byte conversion in
 * both directions.
 */
using System;

internal sealed class IntPair
	{
	    private readonly int first;
	    private readonly int second;

	    internal IntPair(int first, int second)
	    {
	        this.first = first;
	        this.second = second;
	    }

	    public override bool Equals(object other)
	    {
	        if (other == null) return false;
	        if(this == other) return true;
	        if (other.GetType() != this.GetType()) return false;
	        return this.EqualsCore((IntPair)other);
	    }

	    public override int GetHashCode()
	    {
	        // For (1, 2) this gives 397 ^ 2 = 399.
	        return this.GetFirst()*397 ^ this.GetSecond();
	    }

	    internal static IntPair FromBytes(byte[] bytes)
	    {
	        // Needs at least 8 bytes from index 0; bytes 0 to 3 become first and 4 to 7 second, in
	        // the machine's byte order, matching ToBytes.
	        return new IntPair(
	            BitConverter.ToInt32(bytes, 0),
	            BitConverter.ToInt32(bytes, 4));
	    }

	    internal byte[] ToBytes()
	    {
	        // The uint cast zero-extends first, so a negative first such as -1 fills only the low
	        // 32 bits instead of setting every high bit and overwriting second.
	        return BitConverter.GetBytes((uint)this.GetFirst() | ((long)this.GetSecond() << 32));
	    }

	    /// <summary>Creates new <see cref="T:IntPair" /> using <see cref="double" /> x-coordinate and y-coordinate of the point.</summary>
	    internal static IntPair FromDoubles(double x, double y)
	    {
	        return new IntPair(
	            PointConverter.dory(x),
	            PointConverter.dory(y));
	    }

	    /// <summary>Compares two instances of <see cref="T:IntPair" />.</summary>
	    private bool EqualsCore(IntPair other)
	    {
	        return this.GetFirst() == other.GetFirst() && this.GetSecond() == other.GetSecond();
	    }

	    internal int GetFirst()
	    {
	        return this.first;
	    }

	    internal int GetSecond()
	    {
	        return this.second;
	    }
	}
