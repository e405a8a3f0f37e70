/*
 * Flattens an element's children. Each child element whose local name has a registered handler is
 * parsed by that handler, and all resulting nodes are gathered in document order into one list.
 */
using System.Collections.Generic;
using System.Xml;

internal sealed class NestedXmlParser : XmlElementHandler2
{
    internal override string GetName()
    {
        return ResourceStrings2.GetString(-923390005);
    }

    internal override IEnumerable<ChildElementNode> ParseChildren(XmlElement element)
    {
        List<ChildElementNode> nodes = new List<ChildElementNode>();
        foreach (XmlNode childNode in element.ChildNodes)
        {
            XmlElement child = childNode as XmlElement;
            // Text, comment and other non-element nodes are skipped.
            if (child == null)
            {
                continue;
            }

            XmlElementHandler2 handler;
            // Names without a handler are skipped silently; the lookup uses LocalName, so
            // namespace prefixes are ignored.
            if (!XmlElementHandler2.TryGetHandler(child.LocalName, out handler))
            {
                continue;
            }

            foreach (ChildElementNode node in handler.ParseChildren(child))
            {
                nodes.Add(node);
            }
        }

        return nodes;
    }
}
