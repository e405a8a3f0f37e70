using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Represents page element handler.
/// </summary>
internal sealed class ChildElementReader2 : XmlElementHandler2
{
    /// <summary>
    /// Gets application specific type name.
    /// </summary>
    internal override string GetName()
    {
        return "Page";
    }

    /// <summary>
    /// Gets collection of the subordinate objects.
    /// </summary>
    /// <param name="objectNode">XML object node.</param>
    /// <returns>Collection of the subordinate objects.</returns>
    internal override IEnumerable<ChildElementNode> GetSubObjects(XmlElement objectNode)
    {
        List<ChildElementNode> subTags = new List<ChildElementNode>();
        // Every child is cast to XmlElement, so a text or comment child node would throw an
        // InvalidCastException in this loop.
        foreach (XmlElement nextNode in objectNode.ChildNodes)
        {
            // Children with no registered handler are skipped, and handlers bring their own nested
            // sub objects, so the list is flat in document order.
            if (!XmlElementHandler2.TryGetHandler(nextNode.LocalName, out var obj))
            {
                continue;
            }

            foreach (var subObj in obj.GetSubObjects(nextNode))
            {
                subTags.Add(subObj);
            }
        }

        return subTags;
    }
}
