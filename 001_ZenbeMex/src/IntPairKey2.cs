/*
 * An immutable pair of ints compared by value, with a hash and conversion to and from eight bytes.
 */
using System;

internal sealed class IntPairKey2
{
    private readonly int x;

    private readonly int y;

    internal IntPairKey2(int d, int e)
    {
        x = d;
        y = e;
    }

    public override bool Equals(object d)
    {
        if (d == null)
        {
            return false;
        }
        if ((object)this == d)
        {
            return true;
        }
        if (d.GetType() != GetType())
        {
            return false;
        }
        return EqualsCore((IntPairKey2)d);
    }

    public override int GetHashCode()
    {
        // For x = 1 and y = 2 this gives 397 ^ 2 = 399.
        return GetX() * 397 ^ GetY();
    }

    internal static IntPairKey2 FromBytes(byte[] d)
    {
        return new IntPairKey2(BitConverter.ToInt32(d, 0), BitConverter.ToInt32(d, 4));
    }

    internal byte[] ToBytes()
    {
        // The mask stops a negative x from sign-extending into the upper half; with x = -1 and no
        // mask, every bit of y would be overwritten. FromBytes reads back at offsets 0 and 4,
        // which matches on little-endian platforms.
        return BitConverter.GetBytes(((long)GetX() & 0xFFFFFFFFL) | ((long)GetY() << 32));
    }

    internal static IntPairKey2 FromDoubles(double d, double e)
    {
        return new IntPairKey2(UnitConverter.dprb(d), UnitConverter.dprb(e));
    }

    private bool EqualsCore(IntPairKey2 d)
    {
        if (GetX() == d.GetX())
        {
            return GetY() == d.GetY();
        }
        return false;
    }

    internal int GetX()
    {
        return x;
    }

    internal int GetY()
    {
        return y;
    }
}
