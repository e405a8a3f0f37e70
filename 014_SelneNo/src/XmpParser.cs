using System;
using System.Xml;
using SelneNo.Xmp;

/// <summary>
/// Finds the XMP root element in an XML document and collects the namespaces declared on it.
/// FindXmpRoot takes only the first element with the expected tag name, and only if its namespace
/// URI matches; otherwise it returns null. The other method turns each attribute of that element
/// into a namespace registration on a new XmpRdfRoot.
/// </summary>
internal sealed class XmpParser : PacketBase, IXmpParser2
{
    public static XmlElement FindXmpRoot(XmlDocument document)
    {
        if (document == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312825157));
        }

        XmlNodeList elements = document.GetElementsByTagName(StringDecoder.DecodeString(312921209));
        XmlElement root = null;
        if (elements.Count >= 1)
        {
            XmlElement first = (XmlElement)elements[0];
            if (first.NamespaceURI == StringDecoder.DecodeString(312921099))
            {
                root = first;
            }
        }

        return root;
    }

    public XmpRdfRoot __nc1631c0bbf2beef213199b80(XmlDocument document)
    {
        XmlElement element = FindXmpRoot(document);
        // A document without a matching root yields null, not an empty XmpRdfRoot.
        if (element == null)
        {
            return null;
        }

        XmpRdfRoot rdfRoot = new XmpRdfRoot();
        if (element.HasAttributes)
        {
            foreach (XmlAttribute attribute in element.Attributes)
            {
                rdfRoot.RegisterNamespaceUri(attribute.Name, attribute.Value);
            }
        }

        return rdfRoot;
    }
}
