/*
 * Reads the XMP package collection from an XML document.
 */
using System.Xml;
using Aspose.PSD.Xmp;

internal interface IXmpPackageReader {
    XmpPackageBaseCollection ReadPackages(XmlDocument document);
}
