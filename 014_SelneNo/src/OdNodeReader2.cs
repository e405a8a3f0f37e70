/// <summary>
/// Node reader whose ReadNode override ignores its loader, target and node and returns at once.
/// </summary>
internal sealed class OdNodeReader2 : OdNodeReader
{
    public OdNodeReader2()
    {
    }

    protected override void ReadNode(OdDocumentLoader loader, SelneNo.FileFormats.OpenDocument.OdObject target, System.Xml.XmlNode node)
    {
    }
}
