/*
 * Creates System.Xml writers, readers and documents with shared settings. Writers wrap a
 * StreamWriter that uses "\n" line endings. Every reader and document created here has XmlResolver
 * set to null, so external resources such as DTDs are not resolved. The remaining methods save a
 * document, return its markup or copy XPath matches into a list.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

internal static class XmlWriterFactory
{
    public static XmlTextWriter CreateXmlWriter(Stream stream, Encoding encoding)
    {
        // The StreamWriter is owned by the returned XmlTextWriter, so closing that writer also
        // closes stream.
        StreamWriter writer = new StreamWriter(stream, encoding);
        writer.NewLine = "\n";
        return new XmlTextWriter(writer);
    }

    public static XmlTextReader CreateXmlReader(Stream inStream)
    {
        XmlTextReader reader = new XmlTextReader(inStream);
        reader.XmlResolver = null;
        return reader;
    }

    /// <summary>
    /// Parses fragment as a whole document with the given prefixes already registered, so the
    /// fragment can use them without declaring them; a null table registers none. Keys and values
    /// must be strings, or the casts throw.
    /// </summary>
    public static XmlTextReader CreateNamespacedXmlReader(string fragment, Hashtable namespaces)
    {
        NameTable table = new NameTable();
        XmlNamespaceManager manager = new XmlNamespaceManager(table);

        if (namespaces != null)
        {
            foreach (DictionaryEntry kvp in namespaces)
            {
                manager.AddNamespace((string)kvp.Key, (string)kvp.Value);
            }
        }

        XmlParserContext context = new XmlParserContext(table, manager, null, XmlSpace.Default);
        XmlTextReader reader = new XmlTextReader(fragment, XmlNodeType.Document, context);
        reader.XmlResolver = null;
        return reader;
    }

    /// <summary>
    /// With preserveWhitespace false, whitespace-only text between elements is dropped when
    /// loading.
    /// </summary>
    [AutoporterFlag(true)]
    public static XmlDocument ParseXml(string xml, bool preserveWhitespace)
    {
        XmlDocument document = new XmlDocument();
        document.XmlResolver = null;
        document.PreserveWhitespace = preserveWhitespace;
        document.LoadXml(xml);
        return document;
    }

    [AutoporterFlag(true)]
    public static XmlDocument LoadXmlDocument(Stream input)
    {
        XmlDocument document = new XmlDocument();
        document.XmlResolver = null;
        document.PreserveWhitespace = true;
        document.Load(input);
        return document;
    }

    /// <summary>
    /// Malformed content makes Load throw; the loaded document is not returned.
    /// </summary>
    [AutoporterFlag(true)]
    public static void LoadXmlFile(string fileName)
    {
        XmlDocument document = new XmlDocument();
        document.XmlResolver = null;
        document.Load(fileName);
    }

    [AutoporterFlag(true)]
    public static void SaveXml(XmlDocument document, Stream output)
    {
        document.Save(output);
    }

    [AutoporterFlag(true)]
    public static string ToXmlString(XmlDocument document)
    {
        return document.OuterXml;
    }

    /// <summary>
    /// Copies the matches, in document order, into a new List&lt;XmlNode&gt;. With namespaces null
    /// no manager is passed, so xpath cannot use namespace prefixes. Keys and values in the table
    /// must be strings.
    /// </summary>
    public static IList SelectXmlNodes(XmlElement node, string xpath, Hashtable namespaces)
    {
        XmlNamespaceManager manager;
        XmlNodeList list;

        if (namespaces != null)
        {
            manager = new XmlNamespaceManager(new NameTable());

            foreach (DictionaryEntry kvp in namespaces)
            {
                manager.AddNamespace((string)kvp.Key, (string)kvp.Value);
            }

            list = node.SelectNodes(xpath, manager);
        }
        else
        {
            list = node.SelectNodes(xpath);
        }

        List<XmlNode> result = new List<XmlNode>();

        foreach (XmlNode n in list)
        {
            result.Add(n);
        }

        return result;
    }
}
