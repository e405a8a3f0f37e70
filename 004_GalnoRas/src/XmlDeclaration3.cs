/*
 * Holds the version, encoding and optional standalone flag of an XML declaration node, passed to
 * its base under the name "?xml", and renders them back as declaration text.
 */
using System;
using System.Text;

internal sealed class XmlDeclaration3 : NamedSetting
{
    private readonly string xmlVersion;
    private readonly Encoding xmlEncoding;
    private readonly bool? xmlStandalone;
    internal XmlDeclaration3(SubString innerUri, ElementBase5 options, bool freezeAtConstruction, string version, Encoding encoding, bool? standalone)
     : base(innerUri, options, "?xml", freezeAtConstruction)
    {
        xmlVersion = version;
        xmlEncoding = encoding;
        xmlStandalone = standalone;
    }
    internal string GetVersion()
    {
        return xmlVersion;
    }
    internal Encoding GetEncoding()
    {
        return xmlEncoding;
    }
    internal bool? GetStandalone()
    {
        return xmlStandalone;
    }
    /// <summary>
    /// Version "1.0", UTF-8 and standalone true give &lt;?xml version="1.0" encoding="utf-8"
    /// standalone="yes" ?&gt;. A null standalone drops that attribute and leaves encoding="utf-8"
    /// ?&gt;.
    /// </summary>
    public override string ToString()
    {
        string s = String.Empty;
        if (xmlStandalone != null)
            s = String.Format("standalone=\"{0}\" ", (((bool)xmlStandalone) ? "yes" : "no"));
        return String.Format("<?xml version=\"{0}\" encoding=\"{1}\" {2}?>", xmlVersion, xmlEncoding.BodyName, s);
    }
}
