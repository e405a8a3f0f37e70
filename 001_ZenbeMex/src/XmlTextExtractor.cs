/*
 * Selects nodes by XPath, with optional namespace prefixes, and joins the trimmed text of each
 * selected node with no separator between nodes. The text comes from a recursive walk. Text nodes
 * give their data, attributes give their value, elements give the joined text of their children,
 * and whitespace or any other node type gives nothing. A failed XPath evaluation returns an empty
 * string, while a namespace string that cannot be parsed only leaves the prefix map null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

internal static class XmlTextExtractor
{
    /// <summary>
    /// Extracts inner text values from the nodes selected by the specified XPath
    /// and returns them as a concatenated string of trimmed values.
    /// </summary>
    internal static string SelectText(XmlDocument document, string xpath, string namespaces)
    {
        var builder = new System.Text.StringBuilder();

        IDictionary<string, string> prefixes = ParseNamespaces(namespaces);

        IList<XmlNode> nodes;
        try
        {
            nodes = NodeCopier2.ehzf(document.DocumentElement, xpath, prefixes);
        }
        catch
        {
            return string.Empty;
        }

        // Each node is trimmed on its own, so text nodes " a " and " b " give "ab".
        foreach (XmlNode node in nodes)
            builder.Append(GetNodeText(node).Trim());

        return builder.ToString();
    }

    private static string GetNodeText(XmlNode node)
    {
        if (NodeCopier2.ehzf(node, XmlNodeType.Whitespace))
            return string.Empty;
        if (NodeCopier2.ehzf(node, XmlNodeType.Text))
            return GetTextData((XmlText)node);
        if (NodeCopier2.ehzf(node, XmlNodeType.Element))
            return GetElementText((XmlElement)node);
        if (NodeCopier2.ehzf(node, XmlNodeType.Attribute))
            return GetAttributeText((XmlAttribute)node);
        return string.Empty;
    }

    private static string GetAttributeText(XmlAttribute attribute)
    {
        return attribute.Value;
    }

    private static string GetTextData(XmlText text)
    {
        return text.Data;
    }

    private static string GetElementText(XmlElement element)
    {
        var result = new System.Text.StringBuilder();
        XmlElement lastElement = null;

        // A space goes in only after a child element that gave text. It always goes before a
        // following element, and before following text only when that element ends in a whitespace
        // node. So <a><b>x</b><c>y</c></a> gives "x y", while <a>x<b>y</b></a> gives "xy".
        for (var i = 0; i < element.ChildNodes.Count; ++i)
        {
            XmlNode node = element.ChildNodes.Item(i);
            var text = GetNodeText(node);
            if (!string.IsNullOrEmpty(text))
            {
                if (lastElement != null)
                {
                    if (NodeCopier2.ehzf(node, XmlNodeType.Element))
                        result.Append(' ');
                    else if (NodeCopier2.ehzf(node, XmlNodeType.Text))
                    {
                        if (EndsWithWhitespace(lastElement))
                            result.Append(' ');
                    }
                }

                result.Append(text);
                // A text child clears lastElement, so nothing that follows text gets a space.
                lastElement = node as XmlElement;
            }
        }

        return result.ToString();
    }

    private static bool EndsWithWhitespace(XmlNode node)
    {
        // Follows the last child down through nested elements, and returns true only when the
        // final node is a whitespace node.
        XmlNode lastNode = node.LastChild;
        if (lastNode == null)
            return false;

        if (NodeCopier2.ehzf(lastNode, XmlNodeType.Whitespace))
            return true;
        if (NodeCopier2.ehzf(lastNode, XmlNodeType.Element))
            return EndsWithWhitespace(lastNode);

        return false;
    }

    private static IDictionary<string, string> ParseNamespaces(string namespaces)
    {
        if (string.IsNullOrEmpty(namespaces))
            return null;

        XmlAttributeCollection attributes;
        IDictionary<string, string> result;

        try
        {
            // The namespaces string is placed into a StringTable template and parsed, and each
            // root attribute becomes a prefix keyed by its local name. A duplicate local name
            // makes Add throw, which sets the whole result to null.
            attributes = NodeCopier2.ehzf(string.Format(StringTable.cgza(1246834199), namespaces), false).DocumentElement.Attributes;
            if (attributes.Count == 0)
                result = null;
            else
            {
                var dictionary = new Dictionary<string, string>(attributes.Count);
                for (var i = 0; i < attributes.Count; ++i)
                    dictionary.Add(attributes[i].LocalName, attributes[i].Value);
                result = dictionary;
            }
        }
        catch
        {
            result = null;
        }
        return result;
    }
}
