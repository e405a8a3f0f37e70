/*
 * Reads a polygon's points from its XML node, scaling them by the ratio of the polygon's rectangle
 * to the clip bounds in the node's attributes and offsetting them by the rectangle's location.
 */
using System;
using System.Xml;
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal class OdPolygonImporter : OdStyledObjectReader
{
    protected override void ReadStyledChildren(OdDocumentLoader loader, OdObject odObject, XmlNode node)
    {
        OdPolygon polygon = odObject as OdPolygon;
        if (polygon == null)
        {
            // Objects that are not polygons are ignored without error, and so is a missing node.
            return;
        }
        if (node == null)
        {
            return;
        }
        Rectangle rectangle  = OdXmlParser.ReadClipBounds(node.Attributes);
        double scaleX = 1.0;
        double scaleY = 1.0;
        // An axis keeps scale 1 when its clip extent is zero or negative, which also avoids a
        // division by zero. A 200-wide polygon with a 100-wide clip box gives scaleX 2.
        if (rectangle.Width > 0)
        {
			scaleX = Math.Abs(polygon.Rectangle.Width / rectangle.Width);
        }
        if (rectangle.Height > 0)
        {
			scaleY = Math.Abs(polygon.Rectangle.Height / rectangle.Height);
        }
        polygon.Points = OdXmlParser.ParsePolygonPoints(node.Attributes, (float)scaleX, (float)scaleY, polygon.Rectangle.Location);
    }
}
