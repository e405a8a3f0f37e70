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
        // Children that are not elements, such as text or comments, are skipped.
        foreach (XmlNode node in objectNode.ChildNodes)
        {
            XmlElement nextNode = node as XmlElement;
            if (nextNode == null)
            {
                continue;
            }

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
