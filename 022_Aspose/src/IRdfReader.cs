/*
 * Reads the XMP RDF root from an XML document.
 */
using System.Xml;
using Aspose.PSD.Xmp;

internal interface IRdfReader {
    XmpRdfRoot ReadRoot(XmlDocument document);
}
