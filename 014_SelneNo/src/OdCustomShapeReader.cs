/*
 * Reads custom-shape attributes from an OpenDocument XML node. Layer and TextStyleName are set
 * from two node attributes. Nothing happens when the object is not an OdCustomShape or the node is
 * null.
 */
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;
using System.Xml;

internal sealed class OdCustomShapeReader : OdStyledObjectReader
{
    protected override void ReadStyledChildren(OdDocumentLoader loader, OdObject odObject, XmlNode node)
    {
        var shape = odObject as OdCustomShape;
        if (shape == null)
        {
            return;
        }

        if (node == null)
        {
            return;
        }

        shape.Layer = OdXmlParser.ReadStringAttribute(node.Attributes, StringTable.GetString(1522718604));
        shape.TextStyleName = OdXmlParser.ReadStringAttribute(node.Attributes, StringTable.GetString(1522718335));
    }
}
