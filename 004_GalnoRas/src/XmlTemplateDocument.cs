/*
 * Exposes a text resource as XML. The text is parsed into an XmlDocument on first request and
 * cached, and the reported format is always the shared XML source type.
 */
using System.Xml;

/// <summary> <p>XML resource document representation class.</p>
/// <hr />   </summary>
internal sealed class XmlTemplateDocument : TextResourceBase2
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private XmlDocument xmlDocument;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly SourceFileType format = SourceFileType.GetXml();

    public XmlDocument GetXmlDocument() {
      if (this.xmlDocument == null) {
        this.xmlDocument = new XmlDocument();
        // With no resolver, external DTDs and entities are not fetched during parsing.
        this.xmlDocument.XmlResolver = null;
        this.xmlDocument.LoadXml(this.GetTextualContent());
      }
      return this.xmlDocument;
    }

    public override SourceFileType GetFormat() {
      return XmlTemplateDocument.format;
    }
}
