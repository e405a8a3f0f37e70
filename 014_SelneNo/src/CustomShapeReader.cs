/*
 * Loader step that copies the text:layer and text:style-name attributes of an XML node onto a
 * custom shape object.
 */
using System.Xml;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class CustomShapeReader : OdStyledObjectLoader
{
    protected override void ApplyNodeAttributes( OdContentLoader loader, OdObject result, XmlNode node )
    {
        // A result of another type, or a null node, leaves the object unchanged.
        OdCustomShape customShape = result as OdCustomShape;
        if (customShape == null)
            return;

        if (node == null)
            return;

        customShape.Layer = SvgTransformParser.ReadAttributeText(node.Attributes, "text:layer");
        customShape.TextStyleName = SvgTransformParser.ReadAttributeText(node.Attributes, "text:style-name");
    }
}
