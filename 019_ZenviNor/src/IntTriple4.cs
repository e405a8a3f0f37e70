/*
 * Holds an immutable integer triple whose value is cos(π·(2y+1)·z / (2x)), returned boxed as a
 * double.
 */
using System;

internal sealed class IntTriple4 : ValueHolder12, IEquatable<IntTriple4>
{
    private readonly int x;
    private readonly int y;
    private readonly int z;
    private readonly int hashCode;

    public IntTriple4(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        // Packs the triple by shifting x left 20 bits and y left 10 bits, so (1,2,3) gives 1048576
        // + 2048 + 3 = 1050627.
        hashCode = (this.x << 20) + (this.y << 10) + this.z;
    }

    public override ValueType GetValue()
    {
        double angle = Math.PI * ((y << 1) + 1);
        double scaled = angle * z;
        // For example, x=2, y=0, z=1 gives cos(π/4) ≈ 0.7071, while x=0 divides by zero and yields
        // NaN.
        return Math.Cos(scaled / (x << 1));
    }

    public int GetX()
    {
        return x;
    }

    public int GetY()
    {
        return y;
    }

    public int GetZ()
    {
        return z;
    }

    public override int GetHashCode()
    {
        return hashCode;
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as IntTriple4);
    }

    public bool Equals(IntTriple4 other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (GetType() != other.GetType())
        {
            return false;
        }

        // After the null, reference and exact-type checks, equality rests on the packed hash
        // alone.
        return GetHashCode() == other.GetHashCode();
    }
}
