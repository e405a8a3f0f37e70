/// <summary>
/// Copies an OpenDocument element's type, start angle and end angle attributes onto an
/// OdAngleEllipse, and does nothing for other object types or a null node. A nonzero start angle is
/// stored as 360 minus its value, and zero stays 0. A zero end angle becomes 360, so a start of 90
/// with an end of 0 gives 270 and 360.
/// </summary>
class OdAngleEllipseReader : OdStyledObjectLoader
{
    protected override void ApplyNodeAttributes(OdContentLoader reader, SelneNo.FileFormats.OpenDocument.OdObject drawObject, System.Xml.XmlNode xmlNode)
    {
        var angleEllipse = drawObject as SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdAngleEllipse;
        if (angleEllipse == null)
        {
            return;
        }

        if (xmlNode == null)
        {
            return;
        }

        var sCanvasStartAngle = SvgTransformParser.ReadFloatAttribute(xmlNode.Attributes, "svg:dr3d-start-angle", string.Empty);
        var sCanvasEndAngle = SvgTransformParser.ReadFloatAttribute(xmlNode.Attributes, "svg:dr3d-end-angle", string.Empty);

        angleEllipse.Kind = SvgTransformParser.ParseObjectKind(SvgTransformParser.ReadAttributeText(xmlNode.Attributes, "drawooo:type"));
        angleEllipse.StartAngle = sCanvasStartAngle != 0 ? 360 - sCanvasStartAngle : 0;
        angleEllipse.EndAngle = sCanvasEndAngle != 0 ? sCanvasEndAngle : 360;
    }
}
