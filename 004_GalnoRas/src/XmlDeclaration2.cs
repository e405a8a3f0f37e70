/*
 * Holds the version, encoding and standalone values of an XML declaration node labeled ?xml, and
 * renders them back as declaration text.
 */
using System.Runtime.CompilerServices;
using System.Text;
/// <summary>XmlDeclaration contains information on XML declaration in XML document.</summary>
internal sealed class XmlDeclaration2 : LabeledBase {
    private readonly string xmlVersion;
    private readonly Encoding xmlEncoding;
    private readonly bool? xmlStandalone;
    internal XmlDeclaration2(SubstringView source, SelectorNode selector, bool flag, string version, Encoding encoding, bool? standalone)
        : base(source, selector, "?xml", flag) {
        this.xmlVersion = version;
        this.xmlEncoding = encoding;
        this.xmlStandalone = standalone;
    }
    /// <summary>Gets XML version.</summary>
    internal string GetVersion() => this.xmlVersion;
    /// <summary>Gets document encoding.</summary>
    internal Encoding GetEncoding() => this.xmlEncoding;
    /// <summary>Gets standalone or not.</summary>
    internal bool? GetStandalone() => this.xmlStandalone;
    /// <summary>
    /// Attributes are written in the order version, encoding, standalone, and encoding and
    /// standalone are omitted when null. For example, version 1.0 with UTF-8 and standalone true
    /// renders as &lt;?xml version="1.0" encoding="utf-8" standalone="yes"?&gt;.
    /// </summary>
    public override string ToString() {
        string standalone = string.Empty;
        string encoding = string.Empty;
        if (this.xmlStandalone != null) {
            standalone = string.Format(" standalone=\"{0}\"", this.xmlStandalone.Value ? "yes" : "no");
        }

        if (this.xmlEncoding != null) {
            // Encoding.BodyName gives a lowercase name such as utf-8.
            encoding = string.Format(" encoding=\"{0}\"", this.xmlEncoding.BodyName);
        }

        return string.Format("<?xml version=\"{0}\"{1}{2}?>", this.xmlVersion, encoding, standalone);
    }
}
