/*
 * Reads an angled ellipse's start angle, end angle and kind from XML node attributes into an
 * OdAngleEllipse, converting both angles as it stores them.
 */
using System.Xml;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal class AngleEllipseXmlReader : OdStyledObjectReader
{
    protected override void ReadStyledChildren(OdDocumentLoader loader, OdObject obj, XmlNode node)
    {
        // Objects of any other type, and a null node, leave the object unchanged.
        OdAngleEllipse ellipse = obj as OdAngleEllipse;
        if (ellipse == null)
        {
            return;
        }
        if (node == null)
        {
            return;
        }
        float startAngle = OdXmlParser.ReadFloatAttribute(node.Attributes, StringTable.GetString(1522718660), string.Empty);
        float endAngle = OdXmlParser.ReadFloatAttribute(node.Attributes, StringTable.GetString(1522718653), string.Empty);
        ellipse.Kind = OdXmlParser.ParseObjectKind(OdXmlParser.ReadStringAttribute(node.Attributes, StringTable.GetString(1522718632)));
        // A nonzero start angle is mirrored against a full turn, so 90 becomes 270; zero stays 0.
        ellipse.StartAngle = ((startAngle != 0f) ? (360f - startAngle) : 0f);
        // A zero end angle becomes 360, giving a full sweep.
        ellipse.EndAngle = ((endAngle != 0f) ? endAngle : 360f);
    }
}
