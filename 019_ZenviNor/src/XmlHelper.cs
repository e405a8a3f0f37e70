/*
 * Thin wrappers that create XML writers, readers and documents, plus an XPath helper. Every reader
 * and document it builds has XmlResolver set to null, so external references such as DTDs and
 * entities aren't resolved. SelectNodes copies its matches into a plain list.
 */
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;

internal static class XmlHelper
{
	/// <summary>
	/// The StreamWriter uses the given encoding and a newline taken from the resource strings.
	/// </summary>
	public static XmlTextWriter CreateXmlWriter(Stream a, Encoding b)
	{
		Stream stream = a;
		Encoding encoding = b;
		return new XmlTextWriter(new StreamWriter(stream, encoding)
		{
			NewLine = ResourceStrings2.GetString(-923318997)
		});
	}

	public static XmlTextReader CreateXmlReader(Stream a)
	{
		Stream input = a;
		return new XmlTextReader(input)
		{
			XmlResolver = null
		};
	}

	/// <summary>
	/// The table's keys are prefixes and its values are namespace URIs; a non-string entry throws
	/// InvalidCastException at the cast. A null table adds no prefixes.
	/// </summary>
	public static XmlTextReader CreateXmlReaderWithNamespaces(string a, Hashtable b)
	{
		NameTable nameTable = new NameTable();
		XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(nameTable);
		if (b != null)
		{
			foreach (DictionaryEntry item in b)
			{
				xmlNamespaceManager.AddNamespace((string)item.Key, (string)item.Value);
			}
		}
		XmlParserContext context = new XmlParserContext(nameTable, xmlNamespaceManager, null, XmlSpace.Default);
		// This constructor parses the string a as XML text, not as a path, and treats it as a
		// whole document.
		return new XmlTextReader(a, XmlNodeType.Document, context)
		{
			XmlResolver = null
		};
	}

	[Portable(true)]
	public static XmlDocument ParseXml(string a, bool b)
	{
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.XmlResolver = null;
		// Whitespace handling depends on b here, while ReadXml always keeps whitespace.
		xmlDocument.PreserveWhitespace = b;
		xmlDocument.LoadXml(a);
		return xmlDocument;
	}

	[Portable(true)]
	public static XmlDocument ReadXml(Stream a)
	{
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.XmlResolver = null;
		xmlDocument.PreserveWhitespace = true;
		Stream inStream = a;
		xmlDocument.Load(inStream);
		return xmlDocument;
	}

	[Portable(true)]
	public static void LoadXmlFile(string a)
	{
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.XmlResolver = null;
		string filename = a;
		// The loaded document is discarded, so the call's only visible effect is any exception
		// from a missing file or malformed XML.
		xmlDocument.Load(filename);
	}

	[Portable(true)]
	public static void SaveXml(XmlDocument a, Stream b)
	{
		XmlDocument xmlDocument = a;
		Stream w = b;
		xmlDocument.Save(w);
	}

	[Portable(true)]
	public static string ToXmlString(XmlDocument a)
	{
		XmlDocument xmlDocument = a;
		return xmlDocument.OuterXml;
	}

	public static IList SelectNodes(XmlElement a, string b, Hashtable c)
	{
		XmlNodeList xmlNodeList;
		if (c != null)
		{
			// Each call builds a new namespace manager from the table.
			XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(new NameTable());
			foreach (DictionaryEntry item in c)
			{
				xmlNamespaceManager.AddNamespace((string)item.Key, (string)item.Value);
			}
			xmlNodeList = a.SelectNodes(b, xmlNamespaceManager);
		}
		else
		{
			xmlNodeList = a.SelectNodes(b);
		}
		// The matches are copied into a List, so the returned list doesn't depend on the
		// XmlNodeList after this call.
		System.Collections.Generic.List<XmlNode> list = new System.Collections.Generic.List<XmlNode>();
		foreach (XmlNode item2 in xmlNodeList)
		{
			list.Add(item2);
		}
		return list;
	}
}
