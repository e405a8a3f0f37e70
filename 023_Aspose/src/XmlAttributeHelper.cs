/*
 * Loads, saves and parses XmlDocument instances with fixed settings, and edits name/value pairs
 * stored as text inside processing instructions. The load paths build their documents from the
 * same settings as CreateEmptyDocument. TryParseDocument first passes text through WrapFragment so
 * that a fragment can be given a root. Pseudo-attribute reads and writes both go through
 * TryFindPseudoAttribute, whose start and length let SetPseudoAttribute cut out the old pair
 * before it appends the new one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;

/// <summary>
/// Helpers to support work with <see cref="XmlDocument" />.
/// </summary>
[MarkerAttribute2]
internal static class XmlAttributeHelper
{
    /// <summary>
    /// Shared by every LoadDocument call, so whitespace-only nodes and comments are skipped while
    /// reading and never reach the loaded document.
    /// </summary>
    private static readonly XmlReaderSettings readerSettings = new XmlReaderSettings()
    {
        IgnoreWhitespace = true,
        IgnoreComments = true
    };

    /// <summary>
    /// Returns a stream over the bytes from the first '&lt;' to the last '&gt;', or null if there are none.
    /// </summary>
    [MarkerAttribute2]
    public static MemoryStream ExtractXmlStream(Byte[] data)
    {
        // The first opening byte and the last closing byte bound the range. For example, a first
        // match at index 2 and a last match at 4 give a length of 4 + 1 - 2 = 3.
        Int32 start = Array.IndexOf<Byte>(data, (Byte)60);
        Int32 end = Array.LastIndexOf<Byte>(data, (Byte)62);
        Int32 length = end + 1 - start;
        // Null is returned when either byte is missing, or when the last closing byte comes before
        // the first opening one, which makes the length zero or less.
        if (start < 0 || end < 0 || length < 2)
        {
            return null;
        }
        // The stream reads directly from the caller's array without copying it and cannot grow.
        return new MemoryStream(data, start, length);
    }

    /// <summary>
    /// Serializes XmlDocument to the stream, leaves the stream open.
    /// </summary>
    /// <param name="document">XML Document.</param>
    /// <param name="stream">The stream.</param>
    [MarkerAttribute2]
    public static void SaveDocument(XmlDocument document, Stream stream)
    {
        // Output has no indentation, no XML declaration and UTF-8 without a byte order mark.
        // CloseOutput false leaves the caller's stream open for further use.
        XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings()
        {
            Indent = false,
            NewLineChars = String.Empty,
            CloseOutput = false,
            OmitXmlDeclaration = true,
            Encoding = new UTF8Encoding(false)
        });
        try
        {
            document.Save(writer);
        }
        finally
        {
            // Disposing the writer flushes its buffered output, so the stream only holds the
            // complete bytes after this block.
            if (writer != null)
            {
                ((IDisposable)writer).Dispose();
            }
        }
    }

    /// <summary>
    /// Creates a instance of XmlDocument with the specified data.
    /// </summary>
    /// <param name="bytes">XML Text data.</param>
    [MarkerAttribute2]
    public static XmlDocument LoadDocumentFromBytes(Byte[] bytes)
    {
        return XmlAttributeHelper.LoadDocument(new MemoryStream(bytes));
    }

    /// <summary>
    /// Creates a instance of <see cref="XmlDocument" /> with the specified data.
    /// </summary>
    /// <param name="stream">The stream.</param>
    [MarkerAttribute2]
    public static XmlDocument LoadDocument(Stream stream)
    {
        XmlDocument document = XmlAttributeHelper.CreateEmptyDocument();
        document.Load(XmlReader.Create(stream, XmlAttributeHelper.readerSettings));
        return document;
    }

    /// <summary>
    /// Creates a instance of <see cref="XmlDocument" /> with the specified data.
    /// </summary>
    /// <param name="text">XML Text data.</param>
    [MarkerAttribute2]
    public static XmlDocument ParseDocument(String text)
    {
        XmlDocument document = XmlAttributeHelper.CreateEmptyDocument();
        // LoadXml does not use readerSettings, so unlike LoadDocument this keeps any comments in
        // the text.
        document.LoadXml(text);
        return document;
    }

    /// <summary>
    /// Returns an instance of XmlDocument.
    /// </summary>
    public static XmlDocument CreateEmptyDocument()
    {
        // With XmlResolver set to null, the document fetches no external resources while loading,
        // and PreserveWhitespace false drops insignificant whitespace.
        return new XmlDocument()
        {
            XmlResolver = null,
            PreserveWhitespace = false
        };
    }

    /// <summary>
    /// Try to parse xml from any text value. Specify 'rootNodeName' and 'ns' to support not well-formed XML.
    /// </summary>
    /// <param name="obj">Source possibly not-well formed xml content/value.</param>
    /// <param name="rootNodeName">Name of root element.</param>
    /// <param name="ns">XML namespace.</param>
    /// <param name="owner">Owner of result element.</param>
    /// <param name="value">XML element with any-text inner content.</param>
    [MarkerAttribute2]
    public static Boolean TryImportElement(Object obj, String rootNodeName, String ns, XmlDocument owner, out XmlElement value)
    {
        value = null;
        XmlDocument document;
        if (XmlAttributeHelper.TryParseDocument(obj, rootNodeName, ns, out document))
        {
            // ImportNode with deep set to true copies the whole root subtree into owner. The copy
            // belongs to owner but is not attached to any parent. If parsing failed, value stays
            // null and the method returns false.
            value = (XmlElement)owner.ImportNode(document.DocumentElement, true);
        }
        return value != null;
    }

    /// <summary>
    /// Try to parse xml from any text value. Specify 'rootNodeName' and 'ns' to support not well-formed XML.
    /// </summary>
    /// <param name="obj">Source possibly not-well formed xml content/value.</param>
    /// <param name="rootNodeName">Name of root element.</param>
    /// <param name="ns">XML namespace.</param>
    /// <param name="value">Parsed XML document.</param>
    [MarkerAttribute2]
    public static Boolean TryParseDocument(Object obj, String rootNodeName, String ns, out XmlDocument value)
    {
        value = null;
        // Any object is converted with ToString, so a null obj or a null ToString result returns
        // false without parsing.
        String text = (obj != null ? obj.ToString() : null);
        if (text != null)
        {
            // The text is wrapped only when its trimmed form passes WrapFragment's start or end
            // test; otherwise it is parsed as given.
            text = XmlAttributeHelper.WrapFragment(text, rootNodeName, ns);
            try
            {
                XmlDocument document = new XmlDocument()
                {
                    XmlResolver = null,
                    PreserveWhitespace = false
                };
                // Only XmlException is swallowed; other exceptions still propagate. On failure
                // value stays null, which the final check turns into false.
                document.LoadXml(text);
                value = document;
            }
            catch (XmlException)
            {
            }
        }
        return value != null;
    }

    /// <summary>
    /// Get any-text content of the <see cref="XmlNode" />.
    /// </summary>
    /// <param name="node">XmlNode instance.</param>
    [MarkerAttribute2]
    public static StringValue ToNodeValue(XmlNode node)
    {
        // Attribute and text nodes give their plain Value through the StringValue conversion.
        // Every other node gives its InnerXml tagged ValueFormat.Xml, so markup inside an element
        // stays markup.
        switch (node.NodeType)
        {
            case XmlNodeType.Attribute:
            case XmlNodeType.Text:
                return (StringValue)node.Value;
            default:
                return new StringValue(node.InnerXml, ValueFormat.Xml);
        }
    }

    /// <summary>
    /// Gets or creates a <see cref="XmlAttribute" /> with the specified name.
    /// </summary>
    /// <param name="node">XML element node.</param>
    /// <param name="attributeName">Name of the attribute.</param>
    /// <param name="attributeNamespace">Namespace of the attribute.</param>
    [MarkerAttribute2]
    public static XmlAttribute GetOrCreateAttribute(XmlElement node, String attributeName, String attributeNamespace)
    {
        // The lookup is by name only, so an existing attribute is returned even if its namespace
        // differs. attributeNamespace is used only when a new attribute is created.
        XmlAttribute attribute = node.Attributes[attributeName];
        if (attribute == null)
        {
            attribute = (attributeNamespace == null) ? node.OwnerDocument.CreateAttribute(attributeName) : node.OwnerDocument.CreateAttribute(attributeName, attributeNamespace);
            node.Attributes.Append(attribute);
        }
        return attribute;
    }

    /// <summary>
    /// Sets attribute value associated with a node by its name.
    /// </summary>
    /// <param name="node">XML element node.</param>
    /// <param name="name">Name of the attribute.</param>
    /// <param name="value">Attribute value.</param>
    /// <param name="attributeNamespace">Namespace of the attribute.</param>
    [MarkerAttribute2]
    public static void SetPseudoAttribute(XmlNode node, String name, String value, String attributeNamespace)
    {
        String attributeValue = value;
        // A processing instruction keeps its pairs as text in Data, so it is edited as a string;
        // any other node is treated as an XmlElement.
        XmlProcessingInstruction instruction = node as XmlProcessingInstruction;
        if (instruction != null)
        {
            String oldValue;
            Int32 start;
            Int32 length;
            if (XmlAttributeHelper.TryFindPseudoAttribute(instruction, name, out oldValue, out start, out length))
            {
                // The old pair, up to its closing quote character, is removed first so the name
                // never appears twice. Only the pair at start is removed.
                instruction.Data = instruction.Data.Remove(start, length);
            }
            if (value != null)
            {
                // A null value skips this step and so only deletes the pair. Otherwise the new
                // pair is appended at the end, with the value passed through
                // SecurityElement.Escape so that characters such as & and < become entities.
                instruction.Data = instruction.Data
                    + ResourceCache.Lookup(596723243)
                    + name
                    + ResourceCache.Lookup(596799206)
                    + SecurityElement.Escape(attributeValue)
                    + ResourceCache.Lookup(596787326);
            }
            return;
        }
        // attributeNamespace applies only on this path. A node that is neither a processing
        // instruction nor an XmlElement makes the cast throw InvalidCastException.
        XmlAttributeHelper.GetOrCreateAttribute((XmlElement)node, name, attributeNamespace).Value = attributeValue;
    }

    /// <summary>
    /// Gets a value associated with the specified name and data received from processing instruction.
    /// </summary>
    /// <param name="processingInstruction">Xml processing instruction.</param>
    /// <param name="name">Processing instruction data name.</param>
    [MarkerAttribute2]
    public static String GetPseudoAttribute(XmlProcessingInstruction processingInstruction, String name)
    {
        String value;
        Int32 start;
        Int32 length;
        // A missing pair returns null, while a pair with an empty value returns an empty string.
        if (!XmlAttributeHelper.TryFindPseudoAttribute(processingInstruction, name, out value, out start, out length))
        {
            return null;
        }
        return value;
    }

    /// <summary>
    /// Gets the list of nodes going downside from specified start node.
    /// </summary>
    /// <param name="node">Start node.</param>
    /// <param name="includeStartNode">If the start node is added first to the list of nodes as opposed to deeper 
    /// tree children only.</param>
    [MarkerAttribute2]
    public static IEnumerable<XmlNode> EnumerateNodes(XmlNode node, Boolean includeStartNode)
    {
        // Nodes are yielded lazily in depth-first pre-order. For a root with children A (holding
        // B) and C, the order is root, A, B, C, and root appears only when includeStartNode is
        // true.
        if (includeStartNode)
        {
            yield return node;
        }
        foreach (XmlNode descendant in XmlAttributeHelper.EnumerateDescendants(node))
        {
            yield return descendant;
        }
    }

    private static IEnumerable<XmlNode> EnumerateDescendants(XmlNode node)
    {
        // Each child is yielded before its own subtree, and each tree level adds one nested
        // iterator.
        foreach (XmlNode child in node.ChildNodes)
        {
            yield return child;
            foreach (XmlNode descendant in XmlAttributeHelper.EnumerateDescendants(child))
            {
                yield return descendant;
            }
        }
    }

    private static String WrapFragment(String text, String rootNodeName, String ns)
    {
        String trimmed = text.Trim();
        // The text is returned unchanged only when its trimmed form neither starts with the first
        // looked-up marker nor ends with the second. Matching either one causes wrapping, which
        // embeds the original untrimmed text.
        if (!trimmed.StartsWith(ResourceCache.Lookup(596799215)) && !trimmed.EndsWith(ResourceCache.Lookup(596799191)))
        {
            return text;
        }
        // The wrapper is built line by line from looked-up resource text: a header, a line joining
        // the prefix of rootNodeName with ns, rootNodeName before and after the original text, and
        // a closing line.
        StringBuilder builder = new StringBuilder(ResourceCache.Lookup(596799199)).AppendLine().AppendLine(ResourceCache.Lookup(596799030));
        builder.AppendLine(ResourceCache.Lookup(596798985) + GetPrefix(rootNodeName) + ResourceCache.Lookup(596799206) + ns + ResourceCache.Lookup(596787326))
            .AppendLine(ResourceCache.Lookup(596799191));
        builder.AppendLine(ResourceCache.Lookup(596799215) + rootNodeName + ResourceCache.Lookup(596799191))
            .AppendLine(text);
        builder.AppendLine(ResourceCache.Lookup(596799099) + rootNodeName + ResourceCache.Lookup(596799191))
            .AppendLine(ResourceCache.Lookup(596799072));
        return builder.ToString();
    }

    [MarkerAttribute2]
    private static String GetPrefix(String qualifiedName)
    {
        // For example, "a:b" gives "a". "root" has no colon and is returned whole. ":x" has its
        // colon at index 0, which is not greater than 0, so it is also returned whole.
        Int32 index = qualifiedName.IndexOf(':');
        if (index > 0)
        {
            return qualifiedName.Substring(0, index);
        }
        return qualifiedName;
    }

    [MarkerAttribute2]
    private static Boolean TryFindPseudoAttribute(XmlProcessingInstruction processingInstruction, String name, out String value, out Int32 start, out Int32 length)
    {
        // A null instruction, or a name that is null, empty or whitespace, throws
        // ArgumentNullException before any output is set.
        if (processingInstruction == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596799065));
        }
        if (String.IsNullOrEmpty(name?.Trim()))
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596799052));
        }
        value = null;
        start = (length = 0);
        Int32 position;
        // Single quotes become double quotes, so one search finds both quoting styles. The
        // replacement keeps the length the same, so start and length also index the unmodified
        // Data that SetPseudoAttribute edits.
        String data = processingInstruction.Data.Replace('\'', '"');
        if (String.IsNullOrEmpty(data))
        {
            return false;
        }
        Int32 end;
        // The key is the name followed by a looked-up suffix. It is found by an ordinal,
        // case-sensitive search, and only the first occurrence is used.
        String key = name + ResourceCache.Lookup(596775347);
        position = data.IndexOf(key, StringComparison.Ordinal);
        if (position < 0)
        {
            return false;
        }
        start = position;
        // The value begins after the key and one more character, and ends before the next double
        // quote. For example, a key of length 5 at index 10 starts the value at 16; a quote at 20
        // gives length 20 - 10 + 1 = 11 and the value data.Substring(16, 4).
        position += key.Length + 1;
        end = data.IndexOf('"', position);
        if (end < 0)
        {
            return false;
        }
        length = end - start + 1;
        Int32 valueLength = end - position;
        value = ((valueLength != 0) ? data.Substring(position, valueLength) : String.Empty);
        return true;
    }
}
