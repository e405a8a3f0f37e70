/*
 * Creates System.Xml readers, writers and documents with fixed settings. Every reader and
 * XmlDocument made here has its XmlResolver set to null, so external references are not resolved
 * through a resolver, and the writer uses a newline string from the string table. SelectNodeList
 * copies an XPath result into a List so callers receive a plain IList.
 */
using System.Collections;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Xml;

internal static class XmlHelper
{
    public static XmlTextWriter CreateWriter(Stream stream, Encoding encoding)
    {
        // The StreamWriter created here belongs to the returned XmlTextWriter; closing that writer
        // also closes the writer and the stream.
        return new XmlTextWriter(new StreamWriter(stream, encoding) {NewLine = StringTable.GetString(1522884086)});
    }


    public static XmlTextReader CreateReader(Stream stream)
    {
        return new XmlTextReader(stream) {XmlResolver = null};
    }


    /// <summary>
    /// The table maps prefixes to namespace URIs, and both keys and values must be strings or the
    /// casts throw InvalidCastException; a null table adds no prefixes.
    /// </summary>
    public static XmlTextReader CreateReader(string xml, Hashtable namespaces)
    {
        NameTable nameTable = new NameTable();
        XmlNamespaceManager namespaceManager = new XmlNamespaceManager(nameTable);
        if (namespaces != null)
        {
            foreach (DictionaryEntry entry in namespaces)
            {
                namespaceManager.AddNamespace((string) entry.Key, (string) entry.Value);
            }
        }

        XmlParserContext context = new XmlParserContext(nameTable, namespaceManager, null, XmlSpace.Default);
        // The string is parsed as a whole document with those prefixes already in scope.
        return new XmlTextReader(xml, XmlNodeType.Document, context) {XmlResolver = null};
    }

    [PortingFlag(true)]
    public static XmlDocument LoadDocument(string xml, bool preserveWhitespace)
    {
        XmlDocument document = new XmlDocument() {PreserveWhitespace = preserveWhitespace, XmlResolver = null};
        document.LoadXml(xml);
        return document;
    }

    [PortingFlag(true)]
    public static XmlDocument LoadDocument(Stream stream)
    {
        // Whitespace is always preserved when loading from a stream.
        XmlDocument document = new XmlDocument() {PreserveWhitespace = true, XmlResolver = null};
        document.Load(stream);
        return document;
    }

    [PortingFlag(true)]
    public static void CheckWellFormed(string path)
    {
        // Only checks that the file parses; the document is discarded and any XmlException reaches
        // the caller.
        new XmlDocument() {XmlResolver = null}.Load(path);
    }

    [PortingFlag(true)]
    public static void SaveDocument(XmlDocument document, Stream stream)
    {
        document.Save(stream);
    }

    [PortingFlag(true)]
    public static string GetDocumentXml(XmlDocument document)
    {
        return document.OuterXml;
    }

    /// <summary>
    /// Prefixes are registered in a fresh manager, as in CreateReader. Without a table, a prefixed
    /// XPath throws XPathException; no match gives an empty list.
    /// </summary>
    public static IList SelectNodeList(XmlElement xe, string xpath, Hashtable nsmgr)
    {
        XmlNodeList nodes;
        if (nsmgr != null)
        {
            XmlNamespaceManager mgr = new XmlNamespaceManager(new NameTable());
            foreach (DictionaryEntry de in nsmgr)
            {
                mgr.AddNamespace((string) de.Key, (string) de.Value);
            }

            nodes = xe.SelectNodes(xpath, mgr);
        }
        else
        {
            nodes = xe.SelectNodes(xpath);
        }

        List<XmlNode> list = new List<XmlNode>();
        foreach (XmlNode node in nodes)
        {
            list.Add(node);
        }

        return list;
    }
}
