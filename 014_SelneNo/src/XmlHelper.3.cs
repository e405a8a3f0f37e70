using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using SelneNo.Xmp.Types;

/// <summary>
/// XML helper methods for XMP packets.
/// </summary>
internal static class XmlHelper
{
    /// <summary>
    /// Whitespace-only text and comments are dropped at load time, so the node trees and InnerXml
    /// values built from them hold neither.
    /// </summary>
    private static readonly XmlReaderSettings ReaderSettings = new XmlReaderSettings
    {
        IgnoreWhitespace = true,
        IgnoreComments = true
    };

    /// <summary>
    /// Extracts a stream representing XMP packet form a buffer representing file.
    /// </summary>
    /// <param name="data">
    /// The array representing a file containing an XMP packet.
    /// </param>
    /// <returns>
    /// An in-memory stream representing an XMP packet or <see langword="null"/>, if the XMP packet
    /// is not found in the array.
    /// </returns>
    public static MemoryStream ExtractXmlSpan(byte[] data)
    {
        // The span runs from the first '<' to the last '>' in the whole buffer, so any bytes
        // between packets or after the real packet are kept too. If data is {x,<,a,>,y}, start is
        // 1, end is 3 and length is 3.
        var start = Array.IndexOf(data, (byte)'<');
        var end = Array.LastIndexOf(data, (byte)'>');
        var length = end + 1 - start;
        // A '>' that comes before every '<' gives a length below 2, so it is treated as not found,
        // the same as when either character is missing.
        MemoryStream stream = start < 0 || end < 0 || length < 2 ? null : new MemoryStream(data, start, length);
        return stream;
    }

    /// <summary>
    /// Writes out a specified <see cref="System.Xml.XmlDocument"/> to
    /// the specified <see cref="Stream"/>.
    /// </summary>
    public static void SaveDocumentUtf8(XmlDocument document, Stream stream)
    {
        // No declaration, no indentation, no BOM and no line breaks are written, so the bytes stay
        // compact when they are spliced into an image file. CloseOutput is false, so the caller
        // still owns the stream after the writer is disposed.
        var xmlWriter = XmlWriter.Create(
            stream,
            new XmlWriterSettings
                {
                    Indent = false,
                    NewLineChars = string.Empty,
                    CloseOutput = false,
                    OmitXmlDeclaration = true,
                    Encoding = new UTF8Encoding(false)
                });
        // Disposing the writer flushes any buffered output into the stream before the method
        // returns.
        using (var writer = xmlWriter)
        {
            document.Save(writer);
        }
    }

    /// <summary>
    /// Loads an <see cref="XmlDocument"/> value from the <see langword="byte"/> array.
    /// </summary>
    /// <param name="data">
    /// The array of <see cref="byte"/> containing an XML document.
    /// </param>
    /// <returns>
    /// An <see cref="XmlDocument"/> representation of the specified array.
    /// </returns>
    public static XmlDocument LoadDocument(byte[] data)
    {
        return LoadDocument(new MemoryStream(data));
    }

    /// <summary>
    /// Loads an <see cref="XmlDocument"/> value from the specified <see cref="Stream"/> value.
    /// </summary>
    /// <param name="stream">
    /// A <see cref="Stream"/> value.
    /// </param>
    /// <returns>
    /// An <see cref="XmlDocument"/> representation of the specified Stream.
    /// </returns>
    public static XmlDocument LoadDocument(Stream stream)
    {
        XmlDocument document = CreateEmptyDocument();

        // The reader and the stream are left open, so the caller remains responsible for disposing
        // the stream.
        document.Load(XmlReader.Create(stream, ReaderSettings));

        XmlDocument result = document;

        return result;
    }

    /// <summary>
    /// Loads an <see cref="XmlDocument"/> value from a specified <see cref="String"/>.
    /// </summary>
    /// <param name="xml">
    /// A <see cref="String"/> containing a whole xml document.
    /// </param>
    /// <returns>
    /// An <see cref="XmlDocument"/> representation of the specified <see cref="String"/>.
    /// </returns>
    public static XmlDocument LoadDocument(string xml)
    {
        var document = CreateEmptyDocument();
        document.LoadXml(xml);
        return document;
    }

    /// <summary>
    /// A null resolver keeps the document from fetching external entities or DTDs. Insignificant
    /// whitespace is not preserved.
    /// </summary>
    public static XmlDocument CreateEmptyDocument()
    {
        return new XmlDocument
        {
            XmlResolver = null,
            PreserveWhitespace = false
        };
    }

    /// <summary>
    /// Tries to convert a <see cref="String"/> containing an XML document
    /// into a newly created <see cref="XmlElement"/> node
    /// for a specified <see cref="XmlDocument"/>.
    /// </summary>
    /// <param name="value">
    /// A value whose string form contains an XML document.
    /// </param>
    /// <param name="rootName">
    /// A <see cref="String"/> value representing the root element name for a created
    /// element containing specified XML document.
    /// </param>
    /// <param name="namespaceUri">
    /// The namespace declared for the prefix of <paramref name="rootName"/>.
    /// </param>
    /// <param name="document">
    /// An <see cref="XmlDocument"/> representing a document in which the created
    /// element node will be contained.
    /// </param>
    /// <param name="element">
    /// If the method succeeds - a newly created <see cref="XmlElement"/> containing
    /// the specified XML document, otherwise <see langword="null"/>.
    /// </param>
    /// <returns>
    /// <see langword="true"/> if the method succeeds, otherwise <see langword="false"/>.
    /// </returns>
    public static bool TryImportElement(object value, string rootName, string namespaceUri, XmlDocument document, out XmlElement element)
    {
        element = null;

        XmlDocument parsed;

        bool success = TryParseDocument(value, rootName, namespaceUri, out parsed);

        if (success)
        {
            // The node is imported deeply, so the result belongs to the target document but is not
            // attached to it yet. The caller has to append it.
            element = (XmlElement)document.ImportNode(parsed.DocumentElement, true);
        }

        bool result = element != null;

        return result;
    }

    /// <summary>
    /// Tries to convert a <see cref="String"/> containing an XML document
    /// into an <see cref="XmlDocument"/>.
    /// </summary>
    /// <param name="value">
    /// A value whose string form contains an XML document.
    /// </param>
    /// <param name="rootName">
    /// A <see cref="String"/> value representing the root element name for a created
    /// element containing specified XML document.
    /// </param>
    /// <param name="namespaceUri">
    /// The namespace declared for the prefix of <paramref name="rootName"/>.
    /// </param>
    /// <param name="document">
    /// If the method succeeds - a newly created <see cref="XmlDocument"/> containing
    /// the specified XML document, otherwise <see langword="null"/>.
    /// </param>
    /// <returns>
    /// <see langword="true"/> if the method succeeds, otherwise <see langword="false"/>.
    /// </returns>
    public static bool TryParseDocument(object value, string rootName, string namespaceUri, out XmlDocument document)
    {
        document = null;

        // A null value gives false without any parsing. Any other object is parsed through its
        // ToString form.
        var text = value?.ToString();

        var hasText = text != null;

        if (hasText)
        {
            text = WrapValue(text, rootName, namespaceUri);
            try
            {
                // The settings match CreateEmptyDocument: no resolver and no whitespace
                // preservation.
                var parsed = new XmlDocument
                {
                    XmlResolver = null,
                    PreserveWhitespace = false
                };
                // Only XmlException is caught. Any other failure reaches the caller, and on a
                // parse failure document stays null.
                parsed.LoadXml(text);

                document = parsed;
            }
            catch (XmlException)
            {
            }
        }

        bool result = document != null;

        return result;
    }

    /// <summary>
    /// Tries to convert an <see cref="XmlNode"/> to a compatible
    /// <see cref="XmpValue"/> representation.
    /// </summary>
    /// <param name="node">
    /// A <see cref="XmlNode"/> to convert to <see cref="XmpValue"/>.
    /// </param>
    /// <returns>
    /// An <see cref="XmpValue"/> representing a specified <see cref="XmlNode"/>.
    /// </returns>
    public static XmpValue ToXmpValue(XmlNode node)
    {
        XmlNodeType nodeType = node.NodeType;

        switch (nodeType)
        {
            case XmlNodeType.Attribute:
            case XmlNodeType.Text:
                {
                    // Attribute and text nodes map to their plain string value through XmpValue's
                    // explicit conversion. Every other node type, including CDATA and whitespace
                    // nodes, becomes an Element value built from its inner markup.
                    return (XmpValue)node.Value;
                }
        }

        return new XmpValue(
            node.InnerXml,
            XmpValueType.Element);
    }

    /// <summary>
    /// Gets an <see cref="XmlAttribute"/> if it exists in the <see cref="XmlElement"/>
    /// or creates a new one if the attribute cannot be accessed.
    /// </summary>
    /// <param name="element">
    /// The <see cref="XmlElement"/> to get or create an <see cref="XmlAttribute"/> in.
    /// </param>
    /// <param name="name">
    /// The name of an <see cref="XmlAttribute"/>.
    /// </param>
    /// <param name="namespaceUri">
    /// The namespace of a newly created <see cref="XmlAttribute"/>, or <see langword="null"/>.
    /// </param>
    /// <returns>
    /// An <see cref="XmlAttribute"/> extracted from a specified <see cref="XmlElement"/>.
    /// </returns>
    public static XmlAttribute GetOrCreateAttribute(XmlElement element, string name, string namespaceUri)
    {
        // The lookup is by qualified name only. An existing attribute is returned as it is, even
        // if its namespace differs from namespaceUri.
        var attribute = element.Attributes[name];
        if (attribute == null)
        {
            attribute = namespaceUri == null ? element.OwnerDocument.CreateAttribute(name) : element.OwnerDocument.CreateAttribute(name, namespaceUri);

            element.Attributes.Append(attribute);
        }

        XmlAttribute result = attribute;

        return result;
    }

    /// <summary>
    /// Sets a value for a specified <see cref="XmlNode"/>.
    /// </summary>
    /// <param name="node">
    /// The <see cref="XmlNode"/> to set a value for.
    /// </param>
    /// <param name="key">
    /// The key to search for the value for in the <see cref="XmlNode"/>.
    /// </param>
    /// <param name="value">
    /// The value to set.
    /// </param>
    /// <param name="nameSpace">
    /// The namespace in which a node is to be searched.
    /// </param>
    public static void SetProcessingInstruction(XmlNode node, string key, string value, string nameSpace)
    {
        XmlProcessingInstruction instruction = default;

        string text = value;

        if ((instruction = node as XmlProcessingInstruction) != null)
        {
            bool found = TryGetPseudoAttribute(instruction, key, out _, out int index, out int length);
            if (found)
            {
                // Only the pair found at index is removed, even if the same text occurs elsewhere.
                instruction.Data = instruction.Data.Remove(index, length);
            }

            // With a null value, any existing entry is only removed, which gives a way to clear a
            // pseudo-attribute.
            bool hasValue = value != null;
            if (hasValue)
            {
                // A new pseudo-attribute is always appended at the end with a leading space and
                // double quotes. Escaping keeps quotes, ampersands and angle brackets in the value
                // from ending or breaking the instruction data.
                instruction.Data += $" {key}=\"{System.Security.SecurityElement.Escape(text)}\"";
            }
        }
        else
        {
            // Any node that is not a processing instruction must be an element, or the cast
            // throws. A null value is passed straight on to the attribute.
            var attribute = GetOrCreateAttribute((XmlElement)node, key, nameSpace);
            attribute.Value = text;
        }
    }

    /// <summary>
    /// Gets a value for an attribute for a given <see cref="XmlProcessingInstruction"/>.
    /// </summary>
    /// <param name="instruction">
    /// The <see cref="XmlProcessingInstruction"/> to search for an attribute in.
    /// </param>
    /// <param name="attribute">
    /// The name of the attribute to search for.
    /// </param>
    /// <returns>
    /// The found value of the attribute in the <see cref="XmlProcessingInstruction"/>
    /// node.
    /// </returns>
    public static string GetPseudoAttributeValue(XmlProcessingInstruction instruction, string attribute)
    {
        string found = (TryGetPseudoAttribute(instruction, attribute, out string value, out int index, out int length)) ? value : null;
        var result = found;
        return result;
    }

    /// <summary>
    /// Enumerates the element nodes found at any depth under <paramref name="node"/>,
    /// without <paramref name="node"/> itself.
    /// </summary>
    private static IEnumerable<XmlNode> GetDescendantNodes(XmlNode node)
    {
        var list = node.ChildNodes;
        if (list == null)
        {
            yield break;
        }

        // The walk is depth-first in document order: each element is yielded before its own
        // descendants. Non-element children are not yielded, but their children are still
        // searched.
        foreach (XmlNode child in list)
        {
            if (child.NodeType == XmlNodeType.Element)
            {
                yield return child;
            }

            foreach (XmlNode item in GetDescendantNodes(child))
            {
                yield return item;
            }
        }
    }

    /// <summary>
    /// Enumerates the element nodes of the branch under <paramref name="node"/>,
    /// starting with <paramref name="node"/> itself if <paramref name="includeSelf"/> is set.
    /// Nothing is returned if <paramref name="node"/> is not an element.
    /// </summary>
    public static IEnumerable<XmlNode> GetDescendantNodes(XmlNode node, bool includeSelf)
    {
        // Returns nothing for documents and other non-element nodes, even when includeSelf is set.
        if (node.NodeType != XmlNodeType.Element)
        {
            yield break;
        }

        if (includeSelf)
        {
            yield return node;
        }

        foreach (XmlNode item in GetDescendantNodes(node))
        {
            yield return item;
        }
    }

    /// <summary>
    /// If the value looks like XML, encloses it into an element named as specified by the
    /// <paramref name="rootName" /> parameter, together with a wrapper that declares
    /// <paramref name="namespaceUri" /> for the prefix of <paramref name="rootName" />.
    /// </summary>
    /// <param name="value">
    /// The string to enclose in a wrapper.
    /// </param>
    /// <param name="rootName">
    /// The name of the element enclosing the value.
    /// </param>
    /// <param name="namespaceUri">
    /// The namespace declared for the prefix of <paramref name="rootName" />.
    /// </param>
    /// <returns>
    /// The wrapped string, or the original <paramref name="value"/> string if it
    /// neither starts with '&lt;' nor ends with '&gt;'.
    /// </returns>
    private static string WrapValue(string value, string rootName, string namespaceUri)
    {
        var trimmed = value.Trim();

        // Only the trimmed text is tested, but the untrimmed value is embedded. Text that neither
        // starts with '<' nor ends with '>' is returned as is, and the caller then parses it as a
        // document.
        var result = !trimmed.StartsWith("<") && !trimmed.EndsWith(">") ? value : new StringBuilder()
            .AppendLine()
            .AppendLine()
            .AppendLine($"<wrapper xmlns:{GetPrefix(rootName)}=\"{namespaceUri}\"")
            .AppendLine(">")
            .AppendLine($"<{rootName}>")
            .AppendLine(value)
            .AppendLine($"</{rootName}>")
            .AppendLine("</wrapper>")
            .ToString();
        return result;
    }

    /// <summary>
    /// Returns the part before the first colon, or the whole name when there is no colon or the
    /// colon is the first character. For "dc:title" this is "dc", and for ":x" it is ":x".
    /// </summary>
    private static string GetPrefix(string name)
    {
        var index = name.IndexOf(':');

        var hasPrefix = index > 0;

        string prefix;

        if (hasPrefix)
        {
            prefix = name.Substring(0, index);
        }
        else
        {
            prefix = name;
        }

        return prefix;
    }

    /// <summary>
    /// Gets the value of an attribute of a given <see cref="XmlProcessingInstruction"/>
    /// node.
    /// </summary>
    /// <param name="instruction">
    /// The <see cref="XmlProcessingInstruction"/> node to search for an attribute
    /// in.
    /// </param>
    /// <param name="attribute">
    /// The name of the attribute to search for.
    /// </param>
    /// <param name="value">
    /// The <see langword="out"/> value for the value in the given <see
    /// cref="XmlProcessingInstruction"/> node paired with a given attribute name.
    /// </param>
    /// <param name="index">
    /// The index the attribute starts at in the <see cref="XmlProcessingInstruction"
    /// />.
    /// </param>
    /// <param name="length">
    /// The length of the attribute including its value.
    /// </param>
    /// <returns>
    /// The <see cref="bool"/> that is <see langword="true"/>, if the value was read, otherwise
    /// the result is <see langword="false"/>.
    /// </returns>
    private static bool TryGetPseudoAttribute(XmlProcessingInstruction instruction, string attribute, out string value, out int index, out int length)
    {
        if (instruction == null)
        {
            throw new ArgumentNullException(nameof(instruction));
        }

        // A blank name would match at every "=\"" in the data, so it is rejected here, before any
        // searching.
        if (string.IsNullOrEmpty(attribute?.Trim()))
        {
            throw new ArgumentNullException(nameof(attribute));
        }

        value = null;

        length = 0;

        index = length;

        // Single quotes are turned into double quotes so one search pattern covers both quoting
        // styles; the swap keeps the string length, so index and length still line up with the
        // unchanged Data.
        var data = instruction.Data.Replace('\'', '\"');

        if (string.IsNullOrEmpty(data))
        {
            return false;
        }

        var search = attribute + "=\"";

        // The search is ordinal and matches any "name=\"" run, so a key that ends another name
        // also matches. For example, "a" is found inside "ba=\"x\"".
        var position = data.IndexOf(search, StringComparison.Ordinal);

        if (position < 0)
        {
            return false;
        }

        index = position;

        position += search.Length;

        var end = data.IndexOf('\"', position);

        if (end < 0)
        {
            return false;
        }

        // The length runs from the first character of the name through the closing quote. For
        // name="v" found at 3, end is 8 and length is 6.
        length = end - index + 1;

        var valueLength = end - position;

        value = valueLength == 0 ? string.Empty : data.Substring(position, valueLength);

        return true;
    }
}
