/*
 * Returns the text of the XML nodes that an XPath selects. GetText parses the namespace
 * declarations and selects nodes through HCB.p. It then appends each node's trimmed text with no
 * separator. GetNodeText dispatches on the node type, and GetElementText recurses through
 * children, adding single spaces between them. A failure while selecting or parsing namespaces
 * gives an empty string or a null map rather than an exception.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;

internal static class XmlTextExtractor
{
    internal static string GetText(XmlDocument document, string xpath, string namespaces)
    {
        StringBuilder result;
        IDictionary<string, string> namespaceMap = XmlTextExtractor.ParseNamespaces(namespaces);
        IList<XmlNode> nodes;
        try
        {
            // Any exception thrown by HCB.p makes GetText return an empty string.
            nodes = HCB.p(document.DocumentElement, xpath, namespaceMap);
        }
        catch
        {
            return string.Empty;
        }

        result = new StringBuilder();

        foreach (XmlNode node in nodes)
        {
            // Texts are joined directly, so two selected nodes with texts "a" and "b" give "ab".
            result.Append(GetNodeText(node).Trim());
        }

        return result.ToString();
    }

    private static string GetNodeText(XmlNode node)
    {
        if (HCB.A(node, XmlNodeType.Whitespace))
        {
            return string.Empty;
        }

        if (HCB.A(node, XmlNodeType.Text))
        {
            return GetTextNodeText((XmlText)node);
        }

        if (HCB.A(node, XmlNodeType.Element))
        {
            return GetElementText((XmlElement)node);
        }

        if (HCB.A(node, XmlNodeType.Attribute))
        {
            return GetAttributeText((XmlAttribute)node);
        }

        // A node that matches none of the four type checks contributes an empty string.
        return string.Empty;
    }

    private static string GetAttributeText(XmlAttribute attribute)
    {
        return attribute.Value;
    }

    private static string GetTextNodeText(XmlText text)
    {
        return text.Data;
    }

    private static string GetElementText(XmlElement element)
    {
        StringBuilder result = new StringBuilder();
        // lastElement holds the previous child with non-empty text if that child was an element;
        // it is null at the start and after a text child.
        XmlElement lastElement = null;

        for (int index = 0; index < element.ChildNodes.Count; index++)
        {
            XmlNode child = element.ChildNodes.Item(index);
            string childText = GetNodeText(child);
            if (!string.IsNullOrEmpty(childText))
            {
                // An element after an element gets a space. A text node after an element gets a
                // space only if that element ends in whitespace. For <a><b>x</b><c>y</c></a> the
                // result is "x y".
                if (lastElement != null)
                {
                    if (HCB.A(child, XmlNodeType.Element))
                    {
                        result.Append(' ');
                    }

                    if (HCB.A(child, XmlNodeType.Text) && EndsWithWhitespace(lastElement))
                    {
                        result.Append(' ');
                    }
                }

                result.Append(childText);
                lastElement = child as XmlElement;
            }
        }

        return result.ToString();
    }

    private static bool EndsWithWhitespace(XmlNode node)
    {
        XmlNode lastChild = node.LastChild;

        if (lastChild == null)
        {
            return false;
        }

        if (HCB.A(lastChild, XmlNodeType.Whitespace))
        {
            return true;
        }

        // Follows trailing element children down recursively until it reaches a whitespace node or
        // something else.
        return HCB.A(lastChild, XmlNodeType.Element) && EndsWithWhitespace(lastChild);
    }

    private static IDictionary<string, string> ParseNamespaces(string namespaces)
    {
        // A null or empty declaration string gives a null map, which is passed to HCB.p unchanged.
        if (string.IsNullOrEmpty(namespaces))
        {
            return null;
        }

        try
        {
            // The declarations are formatted into a template and parsed, and each attribute of the
            // resulting root becomes a LocalName-to-Value entry. Any exception, including a
            // duplicate key from Add, returns null.
            XmlAttributeCollection attributes = HCB.b(string.Format(YFP.O(-745644155), (object)namespaces), false)
                .DocumentElement.Attributes;
            if (attributes.Count == 0)
            {
                return null;
            }

            Dictionary<string, string> result = new Dictionary<string, string>(attributes.Count);
            for (int index = 0; index < attributes.Count; index++)
            {
                result.Add(attributes[index].LocalName, attributes[index].Value);
            }

            return result;
        }
        catch
        {
            return null;
        }
    }
}
