/*
 * Checks whether an XmlDocument can be parsed, and parses it into XmpMeta.
 */
using SelneNo;
using SelneNo.Xmp;
using SelneNo.Xmp.Schemas.Xmpbj;
using SelneNo.Xmp.Types;
using System.Xml;

internal interface IXmpParser
{
    bool CanParse(System.Xml.XmlDocument p0);

    SelneNo.Xmp.XmpMeta Parse(System.Xml.XmlDocument p0);
}
