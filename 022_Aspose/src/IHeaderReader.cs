/*
 * Reads an XMP header processing instruction from an XML document, with a strictness flag.
 */
using System;
using System.Xml;
using Aspose.PSD.Xmp;

internal interface IHeaderReader {
    XmpHeaderPi ReadHeader(XmlDocument document, Boolean strict);
}
