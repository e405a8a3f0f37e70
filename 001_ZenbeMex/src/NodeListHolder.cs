/*
 * Holds a list of composite nodes that starts empty. SetNodes stores the given list reference
 * instead of copying its entries.
 */
using System.Collections.Generic;

using ZenbeMex;
using ZenbeMex.Lists;

internal sealed class NodeListHolder : NodeContainerBase
{
    private List<CompositeNode> nodes = new List<CompositeNode>();

    public NodeListHolder()
    {
    }

    internal List<CompositeNode> GetNodes()
    {
        return nodes;
    }

    internal void SetNodes(List<CompositeNode> value)
    {
        nodes = value;
    }
}
