using System;
using System.Globalization;
using System.Xml;
using GalnoRas.Metadata.Exceptions;

/// <summary>
/// Reads the namespace declarations of the RDF element of a XMP packet.
/// </summary>
internal sealed class XmpParser : ProviderBase, IXmlMetadataReader
{
    /// <summary>
    /// Reads XMP packet from the XmlDocument.
    /// </summary>
    /// <param name="xmlDocument"><see cref="XmlDocument"/> representing the XMP packet.</param>
    /// <returns>Instance of <see cref="RdfNamespaceElement"/></returns>
    public RdfNamespaceElement ParseXmpMeta(XmlDocument xmlDocument)
    {
        if (xmlDocument == null)
        {
            throw new ArgumentNullException("xmlDocument");
        }

        // packet should include a single 'rdf:RDF'
        var rdfXmlNodeList = xmlDocument.GetElementsByTagName("rdf:RDF");
        if (rdfXmlNodeList.Count != 1)
        {
            return null;
        }

        var rdfElement = rdfXmlNodeList[0] as XmlElement;
        if (rdfElement == null)
        {
            return null;
        }

        // A wrong namespace URI throws, and the whole packet goes into the message.
        if (rdfElement.NamespaceURI != "http://www.w3.org/1999/02/22-rdf-syntax-ns#")
        {
            throw new XmpException(string.Format(CultureInfo.InvariantCulture, "XmpMeta does not contain correct uri. XMP: {0}", xmlDocument.InnerXml));
        }

        var xmpMeta = new RdfNamespaceElement();
        if (rdfElement.HasAttributes)
        {
            foreach (XmlAttribute attribute in rdfElement.Attributes)
            {
                // Only the attribute named exactly "xmlns" is skipped. Every other attribute, such
                // as "xmlns:dc", is added under its qualified name.
                if (attribute.Name != "xmlns")
                {
                    xmpMeta.AddNamespace(attribute.Name, attribute.Value);
                }
            }
        }
       
        return xmpMeta;
    }
}
