/*
 * Reads an ItemList3 from an XmlDocument that is already loaded.
 */
using System.Xml;

internal interface IXmlDocumentReader
{
	ItemList3 Read(XmlDocument p0);
}
