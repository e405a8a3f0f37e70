/*
 * Reads an OpenDocument marker element into an OdMarker: its name attribute, and its d path data
 * parsed into path commands scaled from the viewBox to a fixed size. Objects that are not OdMarker
 * instances are ignored.
 */
using System.Xml;

using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class OdMarkerReader : OdObjectImporter
{
    protected override void ImportElement(OdContentLoader loader, OdObject odObject, XmlNode node)
    {
        OdMarker marker = odObject as OdMarker;

        if (marker == null)
            return;

        var path = SvgTransformParser.ReadAttributeText(node.Attributes, "d");
        marker.Name = SvgTransformParser.ReadAttributeText(node.Attributes, "name");

        float scaleX, scaleY;
        PointF translate;
        RectangleF viewbox = (RectangleF)SvgTransformParser.ReadViewBox(node.Attributes);
        // For a viewBox 20 wide, scaleX is 11.820001 / 20, about 0.591, and no translation is
        // applied.
        scaleX = 11.820001f / viewbox.Width;
        scaleY = 11.820001f / viewbox.Height;
        translate = PointF.Empty;
        marker.PathCommands = PathDataParser.ParsePath(path, marker, scaleX, scaleY, translate, true);
    }
}
