/*
 * Compares Node values through Node.AreEqual and hashes them with GetNodeHashCode, giving null a
 * hash of 0.
 */
using System.Collections.Generic;

[ByteValue(1)]
[DataTag(0)]
internal sealed class ElementEqualityComparer : IEqualityComparer<Node>
{
    public bool Equals(Node first, Node second)
    {
        return Node.AreEqual(first, second);
    }
    public int GetHashCode(Node obj)
    {
        if (obj == null)
            return 0;
        return obj.GetNodeHashCode();
    }
}
