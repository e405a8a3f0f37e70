/*
 * Static System.Xml helpers for reading, writing, escaping and querying XML. ReadElementXml
 * re-serializes the element under an XmlTextReader by recursing through AppendElement and
 * AppendStartTag. That walk records namespace prefixes in Keb scopes, giving each child element a
 * Keb built from its parent's, and can remap namespace URIs through c7. SelectNodes called without
 * a namespace map builds one in AddNamespacesFromPath from default namespaces on the element and
 * on elements named by prefixed path steps, using generated, numbered prefixes. The loaders,
 * CreateDocument and two CreateReader overloads set XmlResolver to null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

internal static class XmlUtil
{
    /// <summary>
    /// Its matches are deleted from an XPath before AddNamespacesFromPath splits it on '/'. It is
    /// compiled once and shared by all calls.
    /// </summary>
    private static readonly Regex PathFilterRegex = new Regex(iEb.i(-612531283), RegexOptions.Compiled | RegexOptions.CultureInvariant);

    /// <summary>
    /// A path step counts as prefixed only when this replacement changes it, and the remainder is
    /// then looked up as a tag name.
    /// </summary>
    private static readonly Regex StepPrefixRegex = new Regex(iEb.i(-612531299), RegexOptions.Compiled | RegexOptions.CultureInvariant);

    public static XmlTextWriter CreateWriter(Stream stream, Encoding encoding)
    {
        // NewLine is set on the StreamWriter itself, so any line written through it ends with that
        // string. The returned writer holds the StreamWriter, so nothing reaches the stream until
        // the caller flushes or closes it.
        var streamWriter = new StreamWriter(stream, encoding);
        streamWriter.NewLine = iEb.i(-612898382);
        return new XmlTextWriter(streamWriter);
    }

    public static XmlTextReader CreateReader(Stream stream)
    {
        // With a null XmlResolver, DTDs and external entities referenced by the input are not
        // fetched.
        return new XmlTextReader(stream){XmlResolver = null};
    }

    public static XmlTextReader CreateReader(Stream stream, XmlResolver resolver)
    {
        // Unlike the overload above, entities are expanded, and any external resources go through
        // the caller's resolver.
        return new XmlTextReader(stream){EntityHandling = EntityHandling.ExpandEntities, XmlResolver = resolver};
    }

    /// <summary>
    /// Parses the string as a whole document with the given prefix-to-URI pairs already in scope,
    /// so the XML can use those prefixes without declaring them. A null map leaves only the
    /// built-in prefixes.
    /// </summary>
    public static XmlTextReader CreateReader(string xml, IDictionary<string, string> namespaces)
    {
        var nameTable = new NameTable();
        var xmlNamespaceManager = new XmlNamespaceManager(nameTable);
        if (namespaces != null)
        {
            foreach (var item in namespaces)
            {
                xmlNamespaceManager.AddNamespace(item.Key, item.Value);
            }
        }
        // XmlParserContext throws when its name table differs from the manager's, so both share
        // one table.
        var context = new XmlParserContext(nameTable, xmlNamespaceManager, null, XmlSpace.Default);
        return new XmlTextReader(xml, XmlNodeType.Document, context){XmlResolver = null};
    }

    public static XmlDocument LoadDocument(string xml, bool preserveWhitespace)
    {
        // PreserveWhitespace is set in the initializer, before LoadXml, because it controls
        // whether whitespace nodes are kept during the load.
        var xmlDocument = new XmlDocument{XmlResolver = null, PreserveWhitespace = preserveWhitespace};
        xmlDocument.LoadXml(xml);
        return xmlDocument;
    }

    public static XmlDocument LoadDocument(Stream stream, bool preserveWhitespace)
    {
        var xmlDocument = new XmlDocument{XmlResolver = null, PreserveWhitespace = preserveWhitespace};
        xmlDocument.Load(stream);
        return xmlDocument;
    }

    /// <summary>
    /// Writes UTF-8 without a byte order mark. The writer is flushed but not closed, so the stream
    /// stays open and sits just after the node.
    /// </summary>
    public static void WriteNode(XmlNode node, Stream stream)
    {
        var xmlTextWriter = new XmlTextWriter(stream, new UTF8Encoding(false));
        node.WriteTo(xmlTextWriter);
        xmlTextWriter.Flush();
    }

    public static void WriteElement(XmlElement element, Stream stream)
    {
        var xmlTextWriter = new XmlTextWriter(stream, new UTF8Encoding(false));
        // The declaration is copied only when it is the document's first child, so the element
        // output starts with the same declaration as its document.
        if (element.OwnerDocument != null && element.OwnerDocument.FirstChild is XmlDeclaration)
        {
            element.OwnerDocument.FirstChild.WriteTo(xmlTextWriter);
        }
        element.WriteTo(xmlTextWriter);
        xmlTextWriter.Flush();
    }

    public static void LoadFile(string path)
    {
        // The loaded document is discarded, so the only outcome is an exception when the file is
        // unreadable or not well formed.
        new XmlDocument{XmlResolver = null}.Load(path);
    }

    public static void SaveDocument(XmlDocument document, Stream stream)
    {
        document.Save(stream);
    }

    public static string GetDocumentXml(XmlDocument document)
    {
        return document.OuterXml;
    }

    public static string GetNodeXml(XmlNode node)
    {
        return node.OuterXml;
    }

    public static string ReadElementXml(XmlTextReader reader)
    {
        // Runs the full overload with no URI remapping and a fresh root scope.
        return ReadElementXml(reader, null, null);
    }

    public static string ReadElementXml(XmlTextReader reader, c7 namespaceMapper, Keb scope)
    {
        // Precondition: the reader must sit on a start tag. Otherwise the result is empty and the
        // reader does not move.
        if (reader.NodeType != XmlNodeType.Element)
        {
            return string.Empty;
        }
        if (scope == null)
        {
            // The root Keb has no parent. Each nested element later gets new Keb(scope) built from
            // it.
            scope = new Keb(null);
        }
        var stringBuilder = new StringBuilder();
        AppendElement(reader, stringBuilder, namespaceMapper, scope);
        // Moves past the end tag, or past the empty element itself, so the caller's reader sits on
        // the following node.
        reader.Read();
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Appends the start tag, then copies child nodes one Read at a time until the matching
    /// EndElement. Each nested element recurses, so the reader ends on this element's end tag.
    /// </summary>
    private static void AppendElement(XmlTextReader reader, StringBuilder builder, c7 namespaceMapper, Keb scope)
    {
        AppendStartTag(reader, builder, scope, namespaceMapper);
        // XmlTextReader reports no EndElement for an empty element like <a/>, so looping here
        // would consume its siblings.
        if (reader.IsEmptyElement)
        {
            return;
        }
        while (true)
        {
            reader.Read();
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    // The child gets its own Keb, so prefixes first seen on it go into that Keb's
                    // e() and are declared on the child's tag.
                    AppendElement(reader, builder, namespaceMapper, new Keb(scope));
                    break;
                case XmlNodeType.Text:
                    // The reader returns text unescaped, so SecurityElement.Escape restores &, <,
                    // >, quotes and apostrophes before the text is written back.
                    builder.Append(SecurityElement.Escape(reader.Value));
                    break;
                case XmlNodeType.CDATA:
                    // CDATA content is written raw between the two wrapper strings, without
                    // escaping.
                    builder.Append(iEb.i(-612531318)).Append(reader.Value).Append(iEb.i(-612531206));
                    break;
                // Comments are dropped from the copy.
                case XmlNodeType.Comment:
                    break;
                case XmlNodeType.Whitespace:
                case XmlNodeType.SignificantWhitespace:
                    builder.Append(reader.Value);
                    break;
                case XmlNodeType.EndElement:
                    // Uses reader.Name, so the end tag keeps the same prefix as the start tag.
                    // Returning here closes this level of recursion.
                    builder.Append(iEb.i(-612920762)).Append(reader.Name).Append('>');
                    return;
                default:
                    // Any other node type, such as a processing instruction or an unexpanded
                    // entity reference, aborts the copy.
                    throw new ArgumentOutOfRangeException(null, iEb.i(-612531212) + reader.NodeType.ToString());
            }
        }
    }

    /// <summary>
    /// Output order is the element name, then ordinary attributes, then every entry in scope.e() as
    /// a namespace declaration. Declarations therefore always follow attributes, whatever their
    /// order in the source.
    /// </summary>
    private static void AppendStartTag(XmlTextReader reader, StringBuilder builder, Keb scope, c7 namespaceMapper)
    {
        builder.Append('<');
        builder.Append(reader.Name);
        var attributes = new @if<string>();
        // Records the element's own prefix and URI unless scope.d accepts the prefix. An
        // unprefixed element with no namespace adds nothing. An unprefixed element in a namespace
        // adds an empty key, which is written later as the default declaration.
        if (!scope.d(reader.Prefix) && (!string.IsNullOrEmpty(reader.Prefix) || !string.IsNullOrEmpty(reader.NamespaceURI)))
        {
            scope.e().Add(reader.Prefix, reader.NamespaceURI);
        }
        if (reader.MoveToFirstAttribute())
        {
            do
            {
                // Namespace declaration attributes go into the scope instead of the attribute
                // list, so they are emitted together with the other namespaces.
                if (reader.Prefix == iEb.i(-612928125))
                {
                    // DeclaresLocally checks only this element's e() list, so a prefix already
                    // recorded from the element's own name is not added again.
                    if (!DeclaresLocally(scope, reader.LocalName))
                    {
                        scope.e().Add(reader.LocalName, reader.Value);
                    }
                }
                else if (reader.Name == iEb.i(-612928125) && !DeclaresLocally(scope, string.Empty))
                {
                    // An attribute named exactly by the compared string is stored under the empty
                    // key, the same key used for an unprefixed element namespace.
                    scope.e().Add(string.Empty, reader.Value);
                }
                else
                {
                    // An ordinary attribute is kept by its qualified name. Its prefix is recorded
                    // too unless scope.d accepts it, so the copy still declares it.
                    attributes.Add(reader.Name, reader.Value);
                    if (!string.IsNullOrEmpty(reader.Prefix) && !scope.d(reader.Prefix))
                    {
                        scope.e().Add(reader.Prefix, reader.NamespaceURI);
                    }
                }
            }
            while (reader.MoveToNextAttribute());
        }
        if (attributes.Count > 0)
        {
            foreach (var item2 in attributes)
            {
                // Names are written as read and only values are escaped.
                builder.AppendFormat(iEb.i(-612531241), item2.Key, EscapeAttribute(item2.Value));
            }
        }
        if (scope.e().Count > 0)
        {
            foreach (var item3 in scope.e())
            {
                // With a mapper, each URI is replaced by c71RIa's result. Prefixes in element and
                // attribute names stay unchanged.
                var text = ((namespaceMapper != null) ? namespaceMapper.c71RIa(item3.Value) : item3.Value);
                // An empty key uses the one-value format for a default declaration, and any other
                // key uses the prefix-and-value format.
                if (string.IsNullOrEmpty(item3.Key))
                {
                    builder.AppendFormat(iEb.i(-612531258), EscapeAttribute(text));
                }
                else
                {
                    builder.AppendFormat(iEb.i(-612531413), item3.Key, EscapeAttribute(text));
                }
            }
        }
        // The attribute loop leaves the reader on an attribute, where IsEmptyElement is false.
        // Moving back to the element gives the right test here and the right position for
        // AppendElement.
        reader.MoveToElement();
        if (reader.IsEmptyElement)
        {
            builder.Append(iEb.i(-612404341));
        }
        else
        {
            builder.Append('>');
        }
    }

    /// <summary>
    /// Linear scan of this scope's own e() list with ordinal ==. An empty list gives false.
    /// </summary>
    private static bool DeclaresLocally(Keb scope, string prefix)
    {
        foreach (var item in scope.e())
        {
            if (item.Key == prefix)
            {
                return true;
            }
        }
        return false;
    }

    public static void AppendChild(XmlNode parent, XmlNode child)
    {
        // A null parent or child is ignored instead of throwing.
        if (parent != null && child != null)
        {
            parent.AppendChild(child);
        }
    }

    /// <summary>
    /// Like EscapeText, it replaces &amp;, &lt; and &gt;. It also replaces both quote characters,
    /// CR and LF, but not U+00A0. A null value throws on Length.
    /// </summary>
    private static string EscapeAttribute(string value)
    {
        var stringBuilder = new StringBuilder();
        for (var i = 0; i < value.Length; i++)
        {
            var c = value[i];
            switch (c)
            {
                case '&':
                    stringBuilder.Append(iEb.i(-612920920));
                    break;
                case '<':
                    stringBuilder.Append(iEb.i(-612920924));
                    break;
                case '>':
                    stringBuilder.Append(iEb.i(-612920943));
                    break;
                case '\'':
                    stringBuilder.Append(iEb.i(-612553687));
                    break;
                case '"':
                    stringBuilder.Append(iEb.i(-612490180));
                    break;
                case '\r':
                    stringBuilder.Append(iEb.i(-612531440));
                    break;
                case '\n':
                    stringBuilder.Append(iEb.i(-612531444));
                    break;
                default:
                    stringBuilder.Append(c);
                    break;
            }
        }
        return stringBuilder.ToString();
    }

    public static IList<XmlNode> SelectNodes(XmlElement element, string xpath, IDictionary<string, string> namespaces)
    {
        var xmlNamespaceManager = new XmlNamespaceManager(new NameTable());
        if (namespaces != null)
        {
            foreach (var item in namespaces)
            {
                xmlNamespaceManager.AddNamespace(item.Key, item.Value);
            }
        }
        else
        {
            AddNamespacesFromPath(xmlNamespaceManager, element, xpath);
        }
        // A given map is used as is. Without one, prefixes exist only for default namespaces found
        // by AddNamespacesFromPath, so the XPath must use those generated names.
        var xmlNodeList = element.SelectNodes(xpath, xmlNamespaceManager);
        var list = new List<XmlNode>();
        // Matches are copied into a new List owned by the caller. No match gives an empty list,
        // not null.
        foreach (XmlNode item2 in xmlNodeList)
        {
            list.Add(item2);
        }
        return list;
    }

    public static XmlNode SelectSingleNode(XmlElement element, string xpath, IDictionary<string, string> namespaces)
    {
        XmlNode result;
        if (namespaces != null)
        {
            var xmlNamespaceManager = new XmlNamespaceManager(new NameTable());
            foreach (var item in namespaces)
            {
                xmlNamespaceManager.AddNamespace(item.Key, item.Value);
            }
            result = element.SelectSingleNode(xpath, xmlNamespaceManager);
        }
        else
        {
            // Unlike SelectNodes, no prefixes are derived here, so a prefixed XPath without a map
            // throws XPathException. No match returns null.
            result = element.SelectSingleNode(xpath);
        }
        return result;
    }

    /// <summary>
    /// Replaces &amp;, &lt; and &gt;, plus U+00A0, which EscapeAttribute leaves alone. Quotes are
    /// kept as is because text content needs no quoting.
    /// </summary>
    public static string EscapeText(string value)
    {
        var stringBuilder = new StringBuilder();
        for (var i = 0; i < value.Length; i++)
        {
            var c = value[i];
            switch (c)
            {
                case '&':
                    stringBuilder.Append(iEb.i(-612920920));
                    break;
                case '<':
                    stringBuilder.Append(iEb.i(-612920924));
                    break;
                case '>':
                    stringBuilder.Append(iEb.i(-612920943));
                    break;
                case '\u00a0':
                    stringBuilder.Append(iEb.i(-612490047));
                    break;
                default:
                    stringBuilder.Append(c);
                    break;
            }
        }
        return stringBuilder.ToString();
    }

    public static bool IsNodeType(XmlNode node, XmlNodeType nodeType)
    {
        return node.NodeType == nodeType;
    }

    /// <summary>
    /// Searches only direct children and returns the first element whose qualified Name matches by
    /// ordinal comparison. For example, "p:x" matches &lt;p:x&gt; but not &lt;x&gt; in the same
    /// namespace. Returns null when there is none.
    /// </summary>
    public static XmlElement FindChildElement(XmlNode parent, string name)
    {
        XmlNode xmlNode = parent.FirstChild;
        while (xmlNode != null)
        {
            if (xmlNode.NodeType == XmlNodeType.Element && xmlNode.Name == name)
            {
                return (XmlElement)xmlNode;
            }
            xmlNode = xmlNode.NextSibling;
        }
        return null;
    }

    private static void AddNamespacesFromPath(XmlNamespaceManager manager, XmlElement element, string xpath)
    {
        // The counter advances on every registration attempt, even when nothing is added. For
        // example, if the element has no default namespace, index 0 is unused and the first
        // matching step gets 1.
        var num = 0;
        AddDefaultNamespace(manager, element, num++);
        // Steps come from the filtered XPath split on '/'. Empty pieces from leading or doubled
        // slashes are dropped.
        var array = PathFilterRegex.Replace(xpath, string.Empty).Split(new char[1] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        for (var i = 0; i < array.Length; i++)
        {
            var text = StepPrefixRegex.Replace(array[i], string.Empty);
            if (!(array[i] == text))
            {
                // GetElementsByTagName searches descendants of the element in document order. Only
                // the first match's default namespace is registered.
                var elementsByTagName = element.GetElementsByTagName(text);
                if (elementsByTagName.Count != 0)
                {
                    AddDefaultNamespace(manager, elementsByTagName[0], num++);
                }
            }
        }
    }

    public static XmlDocument CreateDocument()
    {
        // A null resolver means later Load calls on this document do not fetch external resources.
        return new XmlDocument{XmlResolver = null};
    }

    private static void AddDefaultNamespace(XmlNamespaceManager manager, XmlNode node, int index)
    {
        var text = GetDefaultNamespace(node);
        if (VO.d(text))
        {
            // The prefix name is the format string filled with the index, so each registration
            // gets a distinct name.
            var name = string.Format(iEb.i(-612531336), index);
            manager.AddNamespace(name, text);
        }
    }

    private static string GetDefaultNamespace(XmlNode node)
    {
        // Non-element nodes have null Attributes and give null. So does an element without the
        // attribute named by the same string checked in AppendStartTag.
        if (node.Attributes != null)
        {
            var xmlAttribute = node.Attributes[iEb.i(-612928125)];
            if (xmlAttribute != null)
            {
                return xmlAttribute.Value;
            }
        }
        return null;
    }

    public static string ReadInnerXml(XmlTextReader reader)
    {
        // ReadSubtree throws unless the reader is on an element. Its first Read lands on that
        // element, and ReadInnerXml then returns the content without the element's own tags.
        var xmlReader = reader.ReadSubtree();
        xmlReader.Read();
        return xmlReader.ReadInnerXml();
    }
}
