/*
 * Reads the XMP trailer processing instruction from an XML document.
 */
using System.Xml;
using Aspose.PSD.Xmp;

internal interface IXmpTrailerReader {
    XmpTrailerPi ReadTrailer(XmlDocument document);
}
