/*
 * Reads, writes and edits XML through System.Xml to move XMP values between strings, byte buffers
 * and XmlDocument trees. Byte input can be trimmed to its markup by ExtractXmlBytes and loaded
 * with LoadDocument. Fragment strings are wrapped in a synthetic root by WrapXml before
 * TryParseDocument loads them, and TryImportElement copies the parsed root into another document.
 * Values go either into element attributes or, for processing instructions, into name="value"
 * pairs inside the instruction's data text, which TryGetPseudoAttribute finds by string search.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;
using SelneNo.Xmp.Types;

internal static class XmlHelper2
{
    /// <summary>
    /// Shared by every Stream load; whitespace-only text and comments are dropped while reading, so
    /// they never reach the document.
    /// </summary>
    private static readonly XmlReaderSettings ReaderSettings = new XmlReaderSettings { IgnoreWhitespace = true, IgnoreComments = true };

    /// <summary>
    /// Gets the xml data block (from the first '&lt;' to the last '&gt;') from the specified buffer.
    /// </summary>
    /// <param name="bytes">The buffer to search.</param>
    /// <returns>The stream over the xml block if successfully found; otherwise, <c>null</c>.</returns>
    public static MemoryStream ExtractXmlBytes(byte[] bytes)
    {
        // For the bytes "ab<x/>cd", start is 2, end is 5 and length is 4. If the only '>' comes
        // before the first '<', length falls below 2 and null is returned.
        int startIndex = Array.IndexOf(bytes, (byte)0x3c); // '<'
        int endIndex = Array.LastIndexOf(bytes, (byte)0x3e); // '>'
        int length = endIndex + 1 - startIndex;

        // The stream reads straight over the caller's array, so later changes to that array show
        // through the stream.
        return startIndex < 0 || endIndex < 0 || length < 2 ?
            null : new MemoryStream(bytes, startIndex, length);
    }

    public static void SaveCompact(XmlDocument document, Stream stream)
    {
        // Writes with no indentation, newlines, XML declaration or byte-order mark, and leaves the
        // target stream open. Disposing the writer at the end of the using flushes it.
        using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = false, NewLineChars = string.Empty, CloseOutput = false, OmitXmlDeclaration = true, Encoding = new UTF8Encoding(false) }))
        {
            document.Save(writer);
        }
    }

    public static XmlDocument LoadDocument(byte[] bytes)
    {
        return LoadDocument(new MemoryStream(bytes));
    }

    public static XmlDocument LoadDocument(Stream stream)
    {
        XmlDocument document = CreateDocument();
        // Comments and whitespace are dropped only on this path; the string overload below loads
        // through LoadXml without ReaderSettings.
        document.Load(XmlReader.Create(stream, ReaderSettings));
        return document;
    }

    public static XmlDocument LoadDocument(string xml)
    {
        XmlDocument document = CreateDocument();
        document.LoadXml(xml);
        return document;
    }

    public static XmlDocument CreateDocument()
    {
        // A null XmlResolver keeps LoadXml from resolving external resources named in the markup.
        return new XmlDocument
        {
            XmlResolver = null,
            PreserveWhitespace = false,
        };
    }

    public static bool TryImportElement(object xmlValue, string elementName, string elementNamespace, XmlDocument document, out XmlElement element)
    {
        element = null;
        XmlDocument tmpDocument;
        if (TryParseDocument(xmlValue, elementName, elementNamespace, out tmpDocument))
        {
            // The imported root is the parsed document element, which is the WrapXml wrapper
            // whenever the text was wrapped. The deep import copies all its descendants into the
            // target document.
            element = (XmlElement)document.ImportNode(tmpDocument.DocumentElement, deep: true);
        }

        return element != null;
    }

    public static bool TryParseDocument(object xmlValue, string elementName, string elementNamespace, out XmlDocument document)
    {
        document = null;
        // A null value returns false. Any other value goes through ToString, so non-string objects
        // are parsed as their text.
        string xml = xmlValue?.ToString();

        if (xml != null)
        {
            xml = WrapXml(xml, elementName, elementNamespace);
            try
            {
                var tmpDocument = new XmlDocument
                {
                    XmlResolver = null,
                    PreserveWhitespace = false
                };
                // Malformed markup throws XmlException, which is caught so the method returns
                // false; other exception types still propagate.
                tmpDocument.LoadXml(xml);
                document = tmpDocument;
            }
            catch (XmlException)
            {
            }
        }

        return document != null;
    }

    public static XmpValue ToXmpValue(XmlNode node)
    {
        switch (node.NodeType)
        {
            case XmlNodeType.Attribute:
            case XmlNodeType.Text:
                // Attribute and text nodes yield their plain value. Every other node keeps its
                // inner markup as an element-typed value, so child tags are kept.
                return (XmpValue)node.Value;
            default:
                return new XmpValue(node.InnerXml, XmpValueType.Element);
        }
    }

    public static XmlAttribute GetOrCreateAttribute(XmlElement element, string name, string namespaceUri)
    {
        // Lookup is by name alone. namespaceUri is used only when a new attribute is created, so
        // an existing attribute keeps its own namespace.
        XmlAttribute attribute = element.Attributes[name];

        if (attribute == null)
        {
            attribute = namespaceUri == null ? element.OwnerDocument.CreateAttribute(name) : element.OwnerDocument.CreateAttribute(name, namespaceUri);
            element.Attributes.Append(attribute);
        }

        return attribute;
    }

    public static void SetNodeValue(XmlNode node, string attributeName, string value, string namespaceUri)
    {
        var valueToSet = value;
        var processingInstruction = node as XmlProcessingInstruction;
        if (processingInstruction != null)
        {
            string ignore;
            int startIndex, length;

            // Removing any existing pair first makes the new one replace it, and a null value just
            // deletes the pair.
            if (TryGetPseudoAttribute(processingInstruction, attributeName, out ignore, out startIndex, out length))
            {
                // Only the pair at startIndex is removed, even if the same text occurs elsewhere.
                processingInstruction.Data = processingInstruction.Data.Remove(startIndex, length);
            }

            if (value != null)
            {
                // The escaped pair is appended with a leading space, so a replaced pair moves to
                // the end of the data.
                processingInstruction.Data += $" {attributeName}=\"{SecurityElement.Escape(valueToSet)}\"";
            }
        }
        else
        {
            // Any node that is not a processing instruction must be an element, or this cast
            // throws.
            GetOrCreateAttribute((XmlElement)node, attributeName, namespaceUri).Value = valueToSet;
        }
    }

    /// <summary>
    /// Returns null when the name is missing or its closing quote is absent, and an empty string
    /// for name="". Throws for a null node or a blank name.
    /// </summary>
    public static string GetPseudoAttribute(XmlProcessingInstruction node, string name)
    {
        string value;
        int startIndex, length;

        if (!TryGetPseudoAttribute(node, name, out value, out startIndex, out length))
        {
            return null;
        }

        return value;
    }

    /// <summary>
    /// Gets the descendant element nodes of the specified node.
    /// </summary>
    /// <param name="root">The root node</param>
    /// <param name="includeRoot">if set to <c>true</c> also returns the root node itself.</param>
    /// <returns>The element nodes.</returns>
    public static IEnumerable<XmlNode> EnumerateNodes(XmlNode root, bool includeRoot)
    {
        // A non-element root yields nothing, even when includeRoot is true. Descendants come in
        // document order, each parent before its children.
        if (root.NodeType == XmlNodeType.Element)
        {
            if (includeRoot)
            {
                yield return root;
            }

            foreach (XmlNode child in EnumerateDescendants(root))
            {
                yield return child;
            }
        }
    }

    /// <summary>
    /// Gets the descendant element nodes of the specified node.
    /// </summary>
    /// <param name="root">The root node</param>
    /// <returns>The element nodes.</returns>
    private static IEnumerable<XmlNode> EnumerateDescendants(XmlNode root)
    {
        if (root.ChildNodes == null)
        {
            yield break;
        }

        // Recurses into every child, not only elements, so elements nested under other node kinds
        // are still reached.
        foreach (XmlNode rootChild in root.ChildNodes)
        {
            if (rootChild.NodeType == XmlNodeType.Element)
            {
                yield return rootChild;
            }

            foreach (XmlNode subChild in EnumerateDescendants(rootChild))
            {
                yield return subChild;
            }
        }
    }

    private static string WrapXml(string xml, string elementName, string elementNamespace)
    {
        var trimmedXmp = xml.Trim();
        // Only text that neither starts with '<' nor ends with '>' is returned unchanged; text
        // that matches either end is wrapped.
        if (!trimmedXmp.StartsWith("<") && !trimmedXmp.EndsWith(">"))
        {
            return xml;
        }

        // Produces a declaration, then a wrapper start tag carrying an attribute built from
        // GetPrefix(elementName) and elementNamespace, then elementName tags around the original
        // text, each on its own line.
        return new StringBuilder(@"<?xml version='1.0' standalone='yes'?>")
                .AppendLine()
                .AppendLine(@"<bog:xmpwrapper")
                .AppendLine(StringTable.GetString(1522534350) + GetPrefix(elementName) + "=\"" + elementNamespace + "\"")
                .AppendLine(">")
                .AppendLine($"<{elementName}>")
                .AppendLine(xml)
                .AppendLine($"</{elementName}>")
                .AppendLine(@"</bog:xmpwrapper>")
                .ToString();
    }

    private static string GetPrefix(string elementName)
    {
        // "dc:title" gives "dc"; a name with no colon, or one that starts with a colon, is
        // returned whole.
        int colonIndex = elementName.IndexOf(':');
        if (colonIndex > 0)
        {
            return elementName.Substring(0, colonIndex);
        }
        return elementName;
    }

    private static bool TryGetPseudoAttribute(XmlProcessingInstruction node, string name, out string value, out int startIndex, out int length)
    {
        if (node == null)
        {
            throw new ArgumentNullException($"{nameof(node)} cannot be null");
        }

        if (string.IsNullOrEmpty(name?.Trim()))
        {
            throw new ArgumentNullException($"{nameof(name)} cannot be null or whitespace");
        }

        value = null;
        startIndex = length = 0;

        // Turning single quotes into double quotes lets both quoting styles match one token.
        // Replace swaps one character for one, so indices found here stay valid in the original
        // Data.
        string data = node.Data.Replace('\'', '"'), nameToken;
        if (string.IsNullOrEmpty(data))
        {
            return false;
        }

        nameToken = name + "=\"";
        // Ordinal substring search, so the first occurrence of name=" anywhere in the data is
        // taken.
        var valueIndex = data.IndexOf(nameToken, StringComparison.Ordinal);
        if (valueIndex < 0)
        {
            return false;
        }

        startIndex = valueIndex;
        // The value starts at the first character after the opening quote.
        valueIndex += nameToken.Length;
        var endIndex = data.IndexOf('\"', valueIndex);
        if (endIndex < 0)
        {
            return false;
        }

        // For the data a="1" b='2' and the name b, startIndex is 6, the value starts at 9 and the
        // closing quote is at 10. The length is 5, covering b="2", and the value is 2.
        length = endIndex - startIndex + 1;

        //  The values of XML processing instructions are not encoded, 
        //  therefore we should not decode it to work with it on our own.
        var substringLength = endIndex - valueIndex;
        value = substringLength == 0 ? string.Empty : data.Substring(valueIndex, substringLength);

        return true;
    }
}
