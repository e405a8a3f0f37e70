/*
 * Equality comparer for FontDescriptor2 keys. Two descriptors are equal when N, Y and the value
 * from FontStyleResolver2.ine all match, and two nulls count as equal; the shared Instance serves
 * every caller.
 */
using System.Collections.Generic;

internal sealed class KeyComparer : IEqualityComparer<FontDescriptor2>
{
    public static readonly KeyComparer Instance = new KeyComparer();

    public bool Equals(FontDescriptor2 x, FontDescriptor2 y)
    {
        if (x == null && y == null) return true;
        if (x == null || y == null) return false;

        return this.AreEqual(x, y);
    }

    public int GetHashCode(FontDescriptor2 lineSegment)
    {
        if (lineSegment == null) return 0;

        // Hashes the same three values that equality compares, mixed with 397, so equal
        // descriptors get equal hashes; a null descriptor hashes to 0.
        return ((lineSegment.N.GetHashCode() * 397) ^ lineSegment.Y.GetHashCode()) * 397 ^ FontStyleResolver2.ine(lineSegment).GetHashCode();
    }

    private bool AreEqual(FontDescriptor2 x, FontDescriptor2 y)
    {
        return x.N == y.N && x.Y == y.Y && FontStyleResolver2.ine(x) == FontStyleResolver2.ine(y);
    }
}
