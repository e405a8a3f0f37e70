/*
 * Finds the document's first element with a given tag name and accepts it only when its namespace
 * matches. Otherwise it returns null, even if a later element would match, and a null document
 * throws. ParseRdf registers each attribute of that element as a namespace on a new root, and
 * returns null when no element is found.
 */
using System;
using System.Xml;
using SelneNo.Xmp;

internal sealed class XmpMetadataReader : ReservedMarker8, IXmpRdfParser
{
    public static XmlElement FindXmpElement(XmlDocument document)
    {
        if (document == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522534140));
        }
        XmlNodeList elements = document.GetElementsByTagName(StringTable.GetString(1522765455));
        XmlElement result = null;
        if (elements.Count >= 1)
        {
            XmlElement first = (XmlElement)elements[0];
            if (first.NamespaceURI == StringTable.GetString(1522764157))
            {
                result = first;
            }
        }
        return result;
    }
    public XmpRdfRoot ParseRdf(XmlDocument document)
    {
        XmlElement element = FindXmpElement(document);
        if (element == null)
        {
            return null;
        }
        XmpRdfRoot root = new XmpRdfRoot();
        if (element.HasAttributes)
        {
            foreach (XmlAttribute attribute in element.Attributes)
            {
                root.RegisterNamespaceUri(attribute.Name, attribute.Value);
            }
        }
        return root;
    }
}
