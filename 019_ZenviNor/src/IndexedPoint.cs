/*
 * Pairs a point with an integer index and bases equality and hashing on the index alone, so two
 * instances with different coordinates but the same index compare equal. This lets the mesh code
 * use it as a dictionary key that merges vertices sharing an index.
 */
using System;
using ZenviNor.Primitives;

internal sealed class IndexedPoint : IEquatable<IndexedPoint>
{
    private readonly int index;
    private readonly Point3D point;
    internal IndexedPoint(int index, Point3D pt)
    {
        this.index = index;
        point = pt;
    }
    internal int GetIndex()
    {
        return index;
    }
    internal Point3D GetPoint()
    {
        return point;
    }
    /// <summary>
    /// The casts to object keep the null checks from recursing into this operator.
    /// </summary>
    public static bool operator ==(IndexedPoint left, IndexedPoint right)
    {
        if ((object)left == null || (object)right == null)
            return object.Equals(left, right);
        return left.Equals(right);
    }
    public static bool operator !=(IndexedPoint left, IndexedPoint right)
    {
        if ((object)left == null || (object)right == null)
            return !object.Equals(left, right);
        return !left.Equals(right);
    }
    public bool Equals(IndexedPoint other)
    {
        // This goes through operator ==, which handles null without calling Equals again.
        if (other == (IndexedPoint)null)
            return false;
        var this_indx = GetIndex();
        var other_indx = other.GetIndex();
        if (this_indx == other_indx)
            return true;
        return false;
    }
    public override bool Equals(object obj)
    {
        IndexedPoint other;
        if (obj == null)
            return false;
        other = obj as IndexedPoint;
        if (other == (IndexedPoint)null)
            return false;
        return Equals(other);
    }
    public override int GetHashCode()
    {
        // Hashing only the index keeps equal instances in the same bucket.
        return GetIndex().GetHashCode();
    }
}
