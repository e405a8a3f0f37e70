using System;
using System.Collections.Generic;

internal sealed partial class NodeFilter : IDisposable
{
    /// <summary>
    /// Gets the hyperlinks from node.
    /// </summary>
    /// <returns>Hyperlinks of the child elements of the node.</returns>
    public IEnumerable<Aspose.Rendering.GarmenixNode> GetHyperlinks()
    {
        // Iterator is deferred: nothing is read from akoc until the caller enumerates, and each
        // enumeration walks akoc again.
        foreach (var child in this.akoc)
        {
            var hyperlink = child.azpu();
            yield return hyperlink;
        }
    }

    /// <summary>
    /// Gets all elements of the node of specified type.
    /// </summary>
    /// <param name="type">The node type to match.</param>
    /// <returns>All nodes of specified type.</returns>
    public IEnumerable<NodeFilter> GetNodesOfType(Aspose.Rendering.MultiDeviceModelType type)
    {
        foreach (NodeFilter node in this.akod)
        {
            // Only exact matches of akof() are yielded; other children are skipped without ending
            // the walk.
            if (node.akof() == type)
            {
                yield return node;
            }
        }
    }
}
