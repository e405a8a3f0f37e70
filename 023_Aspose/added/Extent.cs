using System;

/// <summary>
/// Integer point: GetX() is the first (column) value and v() the second (row) value, as its callers
/// index pixels with them; Empty() is the zero point.
/// </summary>
[Serializable]
internal struct Extent
{
    private int first;
    private int second;

    public Extent(int first, int second)
    {
        this.first = first;
        this.second = second;
    }

    public static Extent Empty()
    {
        return default(Extent);
    }

    public int GetX()
    {
        return this.first;
    }

    public int v()
    {
        return this.second;
    }

    public static bool operator ==(Extent left, Extent right)
    {
        return left.first == right.first && left.second == right.second;
    }

    public static bool operator !=(Extent left, Extent right)
    {
        return !(left == right);
    }

    public override bool Equals(object obj)
    {
        return obj is Extent && this == (Extent)obj;
    }

    public override int GetHashCode()
    {
        return this.first ^ (this.second << 16 | (int)((uint)this.second >> 16));
    }
}
