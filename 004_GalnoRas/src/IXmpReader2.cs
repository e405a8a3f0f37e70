/*
 * Tests whether an XmlDocument can be read and reads it into XmpMeta.
 */
using GalnoRas.Metadata.Standards.Xmp;
using System.Xml;

internal interface IXmpReader2
{
    bool CanRead(XmlDocument p0);

    XmpMeta Read(XmlDocument p0);
}
