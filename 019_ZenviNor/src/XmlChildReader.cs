/*
 * Gathers child nodes by passing each child element to the handler looked up by its local name,
 * and concatenates what those handlers return.
 */
using System.Collections.Generic;
using System.Xml;

internal sealed class XmlChildReader : XmlElementHandler2
{
    internal override string GetName()
    {
        return ResourceStrings2.GetString(-923390375);
    }

    internal override IEnumerable<ChildElementNode> __n3384237b0fa745cefa02158f(XmlElement a)
    {
        List<ChildElementNode> list = new List<ChildElementNode>();
        // Non-element nodes and elements with no handler are skipped; results keep document order.
        foreach (XmlNode node in a.ChildNodes)
        {
            XmlElement element = node as XmlElement;
            if (element == null)
            {
                continue;
            }
            if (!XmlElementHandler2.TryGetHandler(element.LocalName, out var handler))
            {
                continue;
            }
            foreach (ChildElementNode item in handler.__n3384237b0fa745cefa02158f(element))
            {
                list.Add(item);
            }
        }

        return list;
    }
}
