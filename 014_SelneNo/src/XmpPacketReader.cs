using SelneNo.Xmp;
using System;
using System.Xml;

/// <summary>
/// Finds one element by a fixed tag name and namespace in an XmlDocument and turns its attributes
/// into an XmpMeta; HasXmp and ReadXmp both go through FindXmpElement.
/// </summary>
internal sealed class XmpPacketReader : ReservedMarker8, IXmpMetaParser
{
    public XmpPacketReader()
    {
    }

    public static XmlElement FindXmpElement(XmlDocument a)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522532825));
        }

        XmlNodeList b = a.GetElementsByTagName(StringTable.GetString(1522532802));
        // Zero or several elements with the tag both give null; exactly one must exist, and it
        // must also carry the expected namespace.
        if (b.Count != 1)
        {
            return null;
        }

        XmlElement c = (XmlElement)b[0];
        if (c.NamespaceURI != StringTable.GetString(1522532786))
        {
            return null;
        }

        return c;
    }

    public bool HasXmp(XmlDocument a)
    {
        return XmpPacketReader.FindXmpElement(a) != null;
    }

    public XmpMeta ReadXmp(XmlDocument a)
    {
        XmlElement b = XmpPacketReader.FindXmpElement(a);
        if (b == null)
        {
            return null;
        }

        XmpMeta c = new XmpMeta();
        if (b.HasAttributes)
        {
            // Each attribute is copied by its qualified Name; child elements are not read.
            foreach (XmlAttribute l in b.Attributes)
            {
                c.AddAttribute(l.Name, l.Value);
            }
        }

        return c;
    }
}
