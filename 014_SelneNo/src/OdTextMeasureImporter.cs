/*
 * Loads an OpenDocument text-measure element, setting its kind from the Kind attribute and its
 * text from the element's inner text.
 */
using System.Xml;
using SelneNo.FileFormats.OpenDocument.Enums;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;
using SelneNo.FileFormats.OpenDocument;

internal sealed class OdTextMeasureImporter : OdStyledObjectLoader
{
    protected override void ApplyNodeAttributes(OdContentLoader dstNode, OdObject src, XmlNode element)
    {
        var elem = src as OdTextMeasure;
        // Nothing is set unless the object is an OdTextMeasure and an XML node is given.
        if (elem == null)
            return;

        if (element == null) return;

        elem.Kind = ParseKind(SvgTransformParser.ReadAttributeText(element.Attributes, "Kind"));
        elem.Text = element.InnerText;
    }

    private OdMeasureTextKind ParseKind(string kind)
    {
        // Matching is case-sensitive; any other value, including null or "gap", gives None.
        switch (kind)
        {
            case "Gap":
                return OdMeasureTextKind.Gap;
            case "Value":
                return OdMeasureTextKind.Value;
            case "Unit":
                return OdMeasureTextKind.Unit;
        }
        return OdMeasureTextKind.None;
    }
}
