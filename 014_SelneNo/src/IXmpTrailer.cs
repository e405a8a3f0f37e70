/*
 * Extracts the XMP packet trailer processing instruction from an XmlDocument.
 */
using System.Xml;

internal interface IXmpTrailer
{
    SelneNo.Xmp.XmpTrailerPi ParseTrailer(XmlDocument document);
}
