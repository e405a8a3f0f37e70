/*
 * Parses the RDF part of an XMP packet from an XmlDocument into an XmpRdfRoot.
 */
using System.Xml;

internal interface IXmpRdfParser
{
    SelneNo.Xmp.XmpRdfRoot ParseRdf(XmlDocument document);
}
