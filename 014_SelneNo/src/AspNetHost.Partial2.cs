/*
 * Lazily yields each entry converted to a node, and each child group whose key equals the given
 * key.
 */
using System;
using System.Collections.Generic;
using Aspose.Rendering;

internal sealed partial class GarmenixGroup : IDisposable
{
    private IEnumerable<GarmenixNode> GetGarmenixNodes()
    {
        foreach (var entry in this.entries)
        {
            yield return entry.ToGarmenixNode();
        }
    }

    private IEnumerable<GarmenixGroup> FindChildren(object key)
    {
        foreach (GarmenixGroup child in this.children)
        {
            // Static Equals treats two nulls as equal, so a null key matches children whose key is
            // null.
            if (object.Equals(child.GetKey(), key))
            {
                yield return child;
            }
        }
    }
}
