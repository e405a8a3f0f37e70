/*
 * Wraps System.Xml readers, writers, documents and XPath queries. Most document and reader
 * factories here set XmlResolver to null, while CreateXmlReaderWithResolver expands entities
 * through a resolver the caller supplies. ReadElementTextWithScope rebuilds the reader's current
 * element as text by recursing through WriteElement and WriteStartTag. Those methods pass a
 * NamespaceScope down, wrap it in a new scope for each nested element, and escape attribute values
 * through EscapeAttributeValue. When SelectNodeList gets no namespace map, it generates prefixes
 * from the default-namespace attributes found along the XPath, using the two filter regexes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

internal static class XmlHelper
{
    /// <summary>
    /// PathFilterRegex strips text from the whole path and StepFilterRegex from each step inside
    /// RegisterPathNamespaces. Both patterns come from the string table and are compiled once for
    /// all calls.
    /// </summary>
    private static readonly Regex PathFilterRegex = new Regex(StringTable.GetString(1247474789), RegexOptions.Compiled | RegexOptions.CultureInvariant);
    private static readonly Regex StepFilterRegex = new Regex(StringTable.GetString(1247474773), RegexOptions.Compiled | RegexOptions.CultureInvariant);

    public static XmlTextWriter CreateXmlWriter(Stream stream, Encoding encoding)
    {
        // The newline sequence the writer emits comes from a string-table entry, not from the
        // platform default.
        return new XmlTextWriter(new StreamWriter(stream, encoding)
        {
            NewLine = StringTable.GetString(1247103840)
        });
    }

    public static XmlTextReader CreateSafeXmlReader(Stream stream)
    {
        // With no resolver, external references in the input are not fetched.
        return new XmlTextReader(stream)
        {
            XmlResolver = null
        };
    }

    public static XmlTextReader CreateXmlReaderWithResolver(Stream stream, XmlResolver resolver)
    {
        // Entity references are replaced by their text, and any external ones are resolved through
        // the caller's resolver.
        return new XmlTextReader(stream)
        {
            EntityHandling = EntityHandling.ExpandEntities,
            XmlResolver = resolver
        };
    }

    public static XmlTextReader CreateFragmentReader(string xml, IDictionary<string, string> namespaces)
    {
        var nameTable = new NameTable();
        var namespaceManager = new XmlNamespaceManager(nameTable);
        if (namespaces != null)
        {
            foreach (var pair in namespaces)
            {
                namespaceManager.AddNamespace(pair.Key, pair.Value);
            }
        }

        // The context carries the caller's prefix map, so the fragment can use those prefixes
        // without declaring them; a null map leaves the manager empty.
        var context = new XmlParserContext(nameTable, namespaceManager, null, XmlSpace.Default);
        return new XmlTextReader(xml, XmlNodeType.Document, context)
        {
            XmlResolver = null
        };
    }

    public static XmlDocument ParseXmlDocument(string xml, bool preserveWhitespace)
    {
        var document = new XmlDocument()
        {
            XmlResolver = null,
            PreserveWhitespace = preserveWhitespace
        };
        // Malformed input makes LoadXml throw XmlException.
        document.LoadXml(xml);
        return document;
    }

    public static XmlDocument LoadXmlDocument(Stream stream, bool preserveWhitespace)
    {
        var document = new XmlDocument()
        {
            XmlResolver = null,
            PreserveWhitespace = preserveWhitespace
        };
        document.Load(stream);
        return document;
    }

    public static void WriteNodeTo(XmlNode node, Stream stream)
    {
        // UTF8Encoding(false) writes no byte order mark; the writer is only flushed, not closed,
        // so the stream stays open for the caller.
        var writer = new XmlTextWriter(stream, new UTF8Encoding(false));
        node.WriteTo(writer);
        writer.Flush();
    }

    public static void WriteElementTo(XmlElement element, Stream stream)
    {
        var writer = new XmlTextWriter(stream, new UTF8Encoding(false));
        // When the owning document begins with an XML declaration, that declaration is written
        // ahead of the element.
        if (element.OwnerDocument != null && element.OwnerDocument.FirstChild is XmlDeclaration)
        {
            ((XmlDeclaration)element.OwnerDocument.FirstChild).WriteTo(writer);
        }

        element.WriteTo(writer);
        writer.Flush();
    }

    public static void ValidateXmlLocation(string location)
    {
        var document = new XmlDocument()
        {
            XmlResolver = null
        };
        // The loaded document is discarded, so the only result is whether the location loads and
        // parses without an exception.
        document.Load(location);
    }

    public static void SaveDocument(XmlDocument document, Stream stream)
    {
        document.Save(stream);
    }

    public static string DocumentToString(XmlDocument document)
    {
        return document.OuterXml;
    }

    public static string NodeToString(XmlNode node)
    {
        return node.OuterXml;
    }

    public static string ReadElementText(XmlTextReader reader)
    {
        // Starts with no mapper and a fresh root scope.
        return ReadElementTextWithScope(reader, null, null);
    }

    /// <summary>
    /// Updates the namespace attributes of the current element and returns the serialized outer xml of the current element.
    /// </summary>
    public static string ReadElementTextWithScope(XmlTextReader reader, ITextMapper mapper, NamespaceScope scope)
    {
        // Off an element, the method returns an empty string and does not move the reader.
        if (reader.NodeType != XmlNodeType.Element)
        {
            return string.Empty;
        }

        if (scope == null)
        {
            scope = new NamespaceScope(null);
        }

        var builder = new StringBuilder();
        WriteElement(reader, builder, mapper, scope);
        // After serialization the reader sits on the end tag or on the empty element; this Read
        // moves past it, so the next call sees the following node.
        reader.Read();
        return builder.ToString();
    }

    private static void WriteElement(XmlTextReader reader, StringBuilder builder, ITextMapper mapper, NamespaceScope scope)
    {
        WriteStartTag(reader, builder, scope, mapper);
        // WriteStartTag has already closed an empty element, so there are no children to read.
        if (reader.IsEmptyElement)
        {
            return;
        }

        // Reads children until the matching end tag, giving each nested element its own
        // NamespaceScope that wraps the current one.
        while (true)
        {
            reader.Read();
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    WriteElement(reader, builder, mapper, new NamespaceScope(scope));
                    continue;

                case XmlNodeType.EndElement:
                    // The end tag uses reader.Name, so the closing prefix matches the opening one.
                    builder.Append(StringTable.GetString(1247086510)).Append(reader.Name).Append('>');
                    return;

                // Comments are dropped from the output.
                case XmlNodeType.Comment:
                    continue;

                // CDATA content is written unescaped between two string-table delimiters.
                case XmlNodeType.CDATA:
                    builder.Append(StringTable.GetString(1247474758));
                    builder.Append(reader.Value);
                    builder.Append(StringTable.GetString(1247474742));
                    continue;

                case XmlNodeType.Whitespace:
                case XmlNodeType.SignificantWhitespace:
                    builder.Append(reader.Value);
                    continue;

                case XmlNodeType.Text:
                    // SecurityElement.Escape replaces <, >, &, " and ' in text with entities.
                    builder.Append(SecurityElement.Escape(reader.Value));
                    continue;
            }

            // Any other node type, such as a processing instruction, or None once Read passes the
            // end of input, leaves the loop and throws with the type's name.
            break;
        }

        throw new ArgumentOutOfRangeException(null, StringTable.GetString(1247474732) + reader.NodeType.ToString());
    }

    private static void WriteStartTag(XmlTextReader reader, StringBuilder builder, NamespaceScope scope, ITextMapper mapper)
    {
        builder.Append('<');
        builder.Append(reader.Name);
        var attributes = new AttributeList<string>();
        // The element's own prefix is added to the scope with its namespace URI when the scope
        // does not report it as declared, so the output declares it.
        if (!string.IsNullOrEmpty(reader.Prefix) && !scope.IsDeclared(reader.Prefix))
        {
            scope.GetDeclarations().Add(reader.Prefix, reader.NamespaceURI);
        }

        if (reader.MoveToFirstAttribute())
        {
            do
            {
                // An attribute whose prefix equals this table string is stored as a declaration
                // keyed by its local name. It is not copied as an attribute; it is emitted later
                // from the scope.
                if (reader.Prefix == StringTable.GetString(1247149411))
                {
                    if (!scope.IsDeclared(reader.LocalName))
                    {
                        scope.GetDeclarations().Add(reader.LocalName, reader.Value);
                    }
                }
                else if (reader.Name == StringTable.GetString(1247149411))
                {
                    // An attribute whose full name equals that same table string declares the
                    // default namespace, which is stored under the empty key unless the scope
                    // already reports one.
                    if (!scope.IsDeclared(string.Empty))
                    {
                        scope.GetDeclarations().Add(string.Empty, reader.Value);
                    }
                    else
                    {
                        // A default namespace redeclared under an ancestor's stays on this
                        // element, and its URI is mapped like a declaration's.
                        attributes.Add(reader.Name, mapper != null ? mapper.MapText(reader.Value) : reader.Value);
                    }
                }
                else
                {
                    // Other attributes are copied with their raw value and no mapper applied;
                    // their prefix is added to the scope if it is not yet declared.
                    attributes.Add(reader.Name, reader.Value);
                    if (!string.IsNullOrEmpty(reader.Prefix) && !scope.IsDeclared(reader.Prefix))
                    {
                        scope.GetDeclarations().Add(reader.Prefix, reader.NamespaceURI);
                    }
                }
            } while (reader.MoveToNextAttribute());
        }

        string namespaceUri;
        // Attributes are written before the namespace declarations, each with its value escaped.
        // For example, a:x with attribute b and an undeclared prefix a outputs b first, then the
        // declaration for a.
        if (attributes.Count > 0)
        {
            foreach (var attribute in attributes)
            {
                builder.AppendFormat(StringTable.GetString(1247474691), attribute.Key, EscapeAttributeValue(attribute.Value));
            }
        }

        if (scope.GetDeclarations().Count > 0)
        {
            foreach (var declaration in scope.GetDeclarations())
            {
                // The mapper, when present, rewrites each declared URI before it is escaped.
                namespaceUri = mapper != null ? mapper.MapText(declaration.Value) : declaration.Value;
                // The empty key is the default namespace and uses a format without a prefix; every
                // other key is written with its prefix.
                if (string.IsNullOrEmpty(declaration.Key))
                {
                    builder.AppendFormat(StringTable.GetString(1247472626), EscapeAttributeValue(namespaceUri));
                }
                else
                {
                    builder.AppendFormat(StringTable.GetString(1247472615), declaration.Key, EscapeAttributeValue(namespaceUri));
                }
            }
        }

        // MoveToElement leaves the attribute walk so that IsEmptyElement reports on the element
        // itself, which chooses between the string-table self-closing ending and '>'.
        reader.MoveToElement();
        if (reader.IsEmptyElement)
        {
            builder.Append(StringTable.GetString(1247685787));
        }
        else
        {
            builder.Append('>');
        }
    }

    public static void AppendChildNode(XmlNode parent, XmlNode child)
    {
        // A null parent or child is ignored without error.
        if (parent != null && child != null)
        {
            parent.AppendChild(child);
        }
    }

    /// <summary>
    /// Replaces escape characters with their character entities.
    /// </summary>
    private static string EscapeAttributeValue(string text)
    {
        // Replaces seven characters with string-table entries: &, <, >, both quote marks, carriage
        // return and line feed. Null text throws at text.Length, and empty text returns an empty
        // string.
        var builder = new StringBuilder();
        for (int index = 0; index < text.Length; index++)
        {
            char character = text[index];
            switch (character)
            {
                case '&':
                    builder.Append(StringTable.GetString(1247086492));
                    continue;

                case '<':
                    builder.Append(StringTable.GetString(1247086472));
                    continue;

                case '>':
                    builder.Append(StringTable.GetString(1247086469));
                    continue;

                case '\'':
                    builder.Append(StringTable.GetString(1247392212));
                    continue;

                case '"':
                    builder.Append(StringTable.GetString(1247731172));
                    continue;

                case '\r':
                    builder.Append(StringTable.GetString(1247472584));
                    continue;

                case '\n':
                    builder.Append(StringTable.GetString(1247472580));
                    continue;
            }

            builder.Append(character);
        }

        return builder.ToString();
    }

    public static IList<XmlNode> SelectNodeList(XmlElement element, string xpath, IDictionary<string, string> namespaces)
    {
        // Each call builds its own name table and manager.
        var namespaceManager = new XmlNamespaceManager(new NameTable());
        List<XmlNode> result;
        if (namespaces != null)
        {
            foreach (var pair in namespaces)
            {
                namespaceManager.AddNamespace(pair.Key, pair.Value);
            }
        }
        else
        {
            // With no map, prefixes are generated from the default namespaces found along the
            // path; with a map, only the given prefixes are known.
            RegisterPathNamespaces(namespaceManager, element, xpath);
        }

        // The matches are copied into a new List<XmlNode> that is returned to the caller.
        var nodes = element.SelectNodes(xpath, namespaceManager);
        {
            result = new List<XmlNode>();
            foreach (XmlNode node in nodes)
            {
                result.Add(node);
            }

            return result;
        }
    }

    public static IList<XmlNode> SelectNodeListSimple(XmlNode node, string xpath)
    {
        // No namespace manager is passed, so an xpath with prefixed steps makes SelectNodes throw
        // XPathException.
        var nodes = node.SelectNodes(xpath);
        var result = new List<XmlNode>();
        foreach (XmlNode item in nodes)
        {
            result.Add(item);
        }

        return result;
    }

    public static XmlNode SelectSingleNodeWithNamespaces(XmlElement element, string xpath, IDictionary<string, string> namespaces)
    {
        XmlNamespaceManager namespaceManager;
        XmlNode result;
        if (namespaces != null)
        {
            namespaceManager = new XmlNamespaceManager(new NameTable());
            foreach (var pair in namespaces)
            {
                namespaceManager.AddNamespace(pair.Key, pair.Value);
            }

            // With no map, the query runs without a manager; in both branches the result is null
            // when nothing matches.
            result = element.SelectSingleNode(xpath, namespaceManager);
        }
        else
        {
            result = element.SelectSingleNode(xpath);
        }

        return result;
    }

    public static string EscapeXmlText(string text)
    {
        // Replaces &, <, > and the non-breaking space U+00A0 but leaves quotes and line breaks as
        // they are, unlike EscapeAttributeValue; for example "a<b" becomes "a", the table entry
        // for '<', and "b".
        var builder = new StringBuilder();
        for (int index = 0; index < text.Length; index++)
        {
            char character = text[index];
            switch (character)
            {
                case '&':
                    builder.Append(StringTable.GetString(1247086492));
                    continue;

                case '\u00A0':
                    builder.Append(StringTable.GetString(1247731177));
                    continue;

                case '<':
                    builder.Append(StringTable.GetString(1247086472));
                    continue;

                case '>':
                    builder.Append(StringTable.GetString(1247086469));
                    continue;
            }

            builder.Append(character);
        }

        return builder.ToString();
    }

    public static bool HasNodeType(XmlNode node, XmlNodeType nodeType)
    {
        return node.NodeType == nodeType;
    }

    public static XmlElement FindChildElement(XmlNode parent, string name)
    {
        // Searches direct children only, compares the qualified Name, and returns the first match
        // or null.
        for (XmlNode child = parent.FirstChild; child != null; child = child.NextSibling)
        {
            if (child.NodeType == XmlNodeType.Element && child.Name == name)
            {
                return (XmlElement)child;
            }
        }

        return null;
    }

    private static void RegisterPathNamespaces(XmlNamespaceManager namespaceManager, XmlElement element, string xpath)
    {
        // Index 0 belongs to the element's own default namespace. Every later step that finds a
        // match uses up the next index even when that match has no default namespace, so the
        // registered prefixes can skip numbers.
        int index = 0;
        RegisterDefaultNamespace(namespaceManager, element, index++);
        foreach (var step in PathFilterRegex.Replace(xpath, string.Empty).Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
        {
            var name = StepFilterRegex.Replace(step, string.Empty);
            // Only steps that StepFilterRegex changed are looked up; for those, the first
            // descendant of element with the filtered name supplies the namespace.
            if (step != name)
            {
                var matches = element.GetElementsByTagName(name);
                if (matches.Count != 0)
                {
                    RegisterDefaultNamespace(namespaceManager, matches[0], index++);
                }
            }
        }
    }

    public static XmlDocument CreateEmptyDocument()
    {
        return new XmlDocument()
        {
            XmlResolver = null
        };
    }

    private static void RegisterDefaultNamespace(XmlNamespaceManager namespaceManager, XmlNode node, int index)
    {
        string namespaceUri = GetDefaultNamespace(node);
        if (TextUtilities.HasContent(namespaceUri))
        {
            // For example, index 1 gives prefix "__nsi1"; nothing is added when
            // TextUtilities.HasContent rejects the URI.
            string prefix = string.Format("__nsi{0}", index);
            namespaceManager.AddNamespace(prefix, namespaceUri);
        }
    }

    private static string GetDefaultNamespace(XmlNode node)
    {
        if (node.Attributes != null)
        {
            // Null comes back when the node has no attribute collection or no attribute with this
            // string-table name.
            XmlAttribute attribute = node.Attributes[StringTable.GetString(1247149411)];
            if (attribute != null)
            {
                return attribute.Value;
            }
        }

        return null;
    }

    public static string ReadInnerXml(XmlTextReader reader)
    {
        // ReadSubtree limits reading to the current node. The first Read positions it on that
        // node, and ReadInnerXml then returns the node's content without its outer tags.
        var subtree = reader.ReadSubtree();
        subtree.Read();
        return subtree.ReadInnerXml();
    }
}
