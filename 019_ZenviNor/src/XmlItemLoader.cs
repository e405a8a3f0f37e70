using System.Collections.Generic;
using System.IO;
using System.Xml;

internal static class XmlItemLoader
{
	internal static XmlElementNode[] LoadItems(Stream stream)
	{
		List<XmlElementNode> list = new List<XmlElementNode>();
		XmlDocument xmlDocument = new XmlDocument();
		// Clearing the resolver stops the loader from fetching external entities or DTDs while
		// reading.
		xmlDocument.XmlResolver = null;
		xmlDocument.Load(stream);
		// Only children of the document's root element are read.
		XmlNode firstChild = xmlDocument.DocumentElement;
		if (firstChild == null)
		{
			return list.ToArray();
		}
		// Children that are not elements, such as text or comments, are skipped.
		foreach (XmlNode node in firstChild.ChildNodes)
		{
			XmlElement childNode = node as XmlElement;
			if (childNode == null)
			{
				continue;
			}
			ElementParser parser;
			// Elements with no registered parser are skipped silently.
			if (!ElementParser.TryGetParser(childNode.LocalName, out parser))
			{
				continue;
			}
			XmlElementNode[] array = parser.Parse(childNode);
			foreach (XmlElementNode item in array)
			{
				list.Add(item);
			}
		}
		return list.ToArray();
	}
}
