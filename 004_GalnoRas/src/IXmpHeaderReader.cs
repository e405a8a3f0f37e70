/*
 * Reads an XmpHeaderPI from an XmlDocument, given two flags.
 */
using GalnoRas.Metadata.Standards.Xmp;
using System.Xml;

internal interface IXmpHeaderReader
{
    XmpHeaderPI ReadHeader(XmlDocument p0, bool p1, bool p2);
}
