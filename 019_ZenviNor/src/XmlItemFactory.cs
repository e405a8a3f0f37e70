using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Xml item factory class.
/// </summary>
internal sealed class XmlItemFactory : XmlElementHandler2
{
    /// <summary>
    /// Gets the name of the handled node.
    /// </summary>
    /// <returns></returns>
    internal override string GetName()
    {
        return ResourceStrings2.GetString(-923390010);
    }

    /// <summary>
    /// Builds the items for the specified node.
    /// </summary>
    /// <param name="node">The node.</param>
    internal override IEnumerable<ChildElementNode> BuildPage(XmlElement node)
    {
        List<ChildElementNode> nodeList = new List<ChildElementNode>();
        // Every node gives exactly one item, wrapped in a new list on each call.
        nodeList.Add(new ReferenceElement2(node));
        return nodeList;
    }
}
