/*
 * Copies the name, style name and master page name attributes of an OpenDocument page node onto an
 * OdPage. An object that is not an OdPage, or a null node, is skipped without error and leaves the
 * object unchanged.
 */
using System.Xml;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class OdPageReader : OdNodeReader
{
    public OdPageReader()
    {
    }

    protected override void ReadNode(OdDocumentLoader loader, OdObject odObject, XmlNode node)
    {
        OdPage page = odObject as OdPage;
        if (page == null)
        {
            return;
        }

        if (node == null)
        {
            return;
        }

        page.Name = OdXmlParser.ReadStringAttribute(node.Attributes, StringTable.GetString(1522718733));
        page.StyleName = OdXmlParser.ReadStringAttribute(node.Attributes, StringTable.GetString(1522718440));
        page.MasterPageName = OdXmlParser.ReadStringAttribute(node.Attributes, StringTable.GetString(1522718406));
    }
}
