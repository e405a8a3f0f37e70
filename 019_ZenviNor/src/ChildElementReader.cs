/*
 * Walks an element's direct children, hands each one to the parser registered for its local name,
 * and gathers every node returned into one list in document order.
 */
using System.Collections.Generic;
using System.Xml;

internal sealed class ChildElementReader : ElementParser
{
    internal override string Name()
    {
        return ResourceStrings2.GetString(-923393976);
    }

    internal override IEnumerable<XmlElementNode> Parse(XmlElement element)
    {
        var nodes = new List<XmlElementNode>();
        // Non-element children and element names with no registered parser are skipped silently,
        // so an empty result is not an error.
        foreach (XmlNode childNode in element.ChildNodes)
        {
            var child = childNode as XmlElement;
            if (child == null)
            {
                continue;
            }

            ElementParser parser;
            if (!ElementParser.TryGetParser(child.LocalName, out parser))
            {
                continue;
            }

            foreach (var node in parser.Parse(child))
            {
                nodes.Add(node);
            }
        }

        return nodes;
    }
}
