/*
 * Fills a line shape from its XML node. The two endpoints come from the node's attributes, and the
 * shape's rectangle spans from the first point to the second. Objects that are not lines, and a
 * null node, are left unchanged.
 */
using System.Xml;
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

// Line shape loader
internal sealed class OdLineXmlLoader : OdStyledObjectReader
{
    protected override void ReadStyledChildren(OdDocumentLoader loader, OdObject objectToPopulate, XmlNode polygonSerialization)
    {
        var shape = objectToPopulate as OdLine;

        if (shape == null)
        {
            return;
        }
        if (polygonSerialization == null)
        {
            return;
        }

        OdXmlParser.ReadPointPair(
                            polygonSerialization.Attributes,
                            out PointF point1,
                            out PointF point2);

        shape.Point1 = point1;
        shape.Point2 = point2;
        // Width and height are plain differences, so they can be negative. For example, points
        // (5,10) and (2,4) give a rectangle at (5,10) with size (-3,-6).
        shape.Rectangle = new RectangleF(
                                                 shape.Point1.X, shape.Point1.Y, shape.Point2.X - shape.Point1.X,
                                                 shape.Point2.Y - shape.Point1.Y);
    }
}
