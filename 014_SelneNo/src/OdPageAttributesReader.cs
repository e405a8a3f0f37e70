/*
 * Copies the name, style name and master page name attributes of an XML node onto an OpenDocument
 * page object.
 */
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;
using SelneNo.FileFormats.OpenDocument;
using System.Xml;

internal sealed class OdPageAttributesReader : OdObjectImporter
{
    protected override void ImportElement(OdContentLoader loader, SelneNo.FileFormats.OpenDocument.OdObject odObject, System.Xml.XmlNode node)
    {
        SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdPage graphicObject = odObject as SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdPage;
        // Objects that are not an OdPage, and null nodes, are left unchanged and raise no error.
        if (graphicObject == null)
        {
            return;
        }

        if (node == null)
        {
            return;
        }

        // Each property gets whatever ReadAttributeText returns, so an earlier value is
        // overwritten even when the attribute is absent.
        graphicObject.Name = SvgTransformParser.ReadAttributeText(node.Attributes, StringDecoder.DecodeString(312999757));
        graphicObject.StyleName = SvgTransformParser.ReadAttributeText(node.Attributes, StringDecoder.DecodeString(312968550));
        graphicObject.MasterPageName = SvgTransformParser.ReadAttributeText(node.Attributes, StringDecoder.DecodeString(312968560));
    }
}
