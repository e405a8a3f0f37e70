/*
 * Lazy iterators over two of the class's collections: GetNodes maps each aadz item through bfjv,
 * and FindByParent yields the aaea entries whose aaec() result equals parent under ==.
 */
using System;
using System.Collections.Generic;
using Aspose.Rendering;

internal sealed partial class NodeSearch : IDisposable
{
    public IEnumerable<GarmenixNode> GetNodes()
    {
        foreach (var item in this.aadz)
        {
            yield return item.bfjv();
        }
    }

    public IEnumerable<NodeSearch> FindByParent(NodeSearch parent)
    {
        foreach (NodeSearch node in this.aaea)
        {
            if (node.aaec() == parent)
            {
                yield return node;
            }
        }
    }
}
