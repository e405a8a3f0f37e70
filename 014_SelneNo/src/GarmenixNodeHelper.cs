using System;
using Aspose.Rendering;

internal static class GarmenixNodeHelper
{
    /// <summary>
    /// Determines if the next sibling of the node has a style
    /// </summary>
    /// <param name="node"></param>
    /// <returns>true if the next sibling has a style</returns>
    public static bool HasNextSibling(IPathProvider node)
    {
        if (node == null) { throw new ArgumentNullException(StringTable.GetString(1522698758)); }

        // Throws InvalidCastException if the node is not an GarmenixNode.
        var textNode = (GarmenixNode)node;
        var parent = textNode.dpsr() as GarmenixCompositeNode;
        // A node without a composite parent has no siblings.
        if (parent == null)
        {
            return false;
        }

        var pathNode = GetNextSibling(parent, textNode) as IPathProvider;
        // True only if the next sibling is a path provider and has a style.
        return pathNode != null && pathNode.GetStyle() != null;
    }

    /// <summary>
    /// Gets the sibling next after the given node</summary>
    /// <param name="parent">Parent node for nodes which will be compared</param>
    /// <param name="textNode">The node to look for</param>
    /// <returns>The sibling next after the node, or null</returns>
    private static GarmenixNode GetNextSibling(GarmenixCompositeNode parent, GarmenixNode textNode)
    {
        for (int i = 0; i < parent.ChildCount(); i++)
        {
            // Uses Equals, so the first match wins; a node that is last among its parent's
            // children yields null.
            if (parent[i].Equals(textNode) && i < parent.ChildCount() - 1)
            {
                return parent[i + 1];
            }
        }

        return null;
    }
}
