/*
 * Holds a point as two floats plus a uint flags word, with value equality and hashing over all
 * three fields and a resource-based text format.
 */
using System;

internal sealed class Coordinate2 : ChangeNotifier3
{
    private float x;
    private float y;
    private uint flags;

    public float GetX()
    {
        return this.x;
    }

    public void SetX(float a)
    {
        this.x = a;
    }

    public float GetY()
    {
        return this.y;
    }

    public void SetY(float a)
    {
        this.y = a;
    }

    internal uint GetFlags()
    {
        return this.flags;
    }

    internal void SetFlags(uint a)
    {
        this.flags = a;
    }

    private bool EqualsCoordinate(Coordinate2 a)
    {
        // float.Equals treats two NaN values as equal, so a coordinate containing NaN still equals
        // itself.
        return this.x.Equals(a.x) && this.y.Equals(a.y) && this.flags == a.flags;
    }

    public override bool Equals(object a)
    {
        if ((object)a == null)
        {
            return false;
        }
        if ((object)this == a)
        {
            return true;
        }
        return a is Coordinate2 && this.EqualsCoordinate((Coordinate2)a);
    }

    public override int GetHashCode()
    {
        // Combines the fields in X, Y, flags order with multiplier 397. Equal coordinates
        // therefore hash alike, while swapping X and Y usually changes the hash.
        return (((this.x.GetHashCode() * 397) ^ this.y.GetHashCode()) * 397) ^ (int)this.flags;
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-923730825), this.x, this.y, this.flags);
    }

    internal override int GetKind()
    {
        return 12;
    }

}
