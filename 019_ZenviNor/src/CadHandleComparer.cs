/*
 * An equality comparer for Node4 that delegates equality to Node4.AreEqual and hashes by handle
 * code, with null hashing to 0.
 */
using System.Collections.Generic;

#nullable enable
internal sealed class CadHandleComparer : IEqualityComparer<Node4>
{
  public bool Equals(Node4 x, Node4 y)
  {
    return Node4.AreEqual(x, y);
  }

  public int GetHashCode(Node4 obj)
  {
    switch (obj)
    {
      case null:
        return 0;
      default:
        return obj.GetHandleCode();
    }
  }
}
