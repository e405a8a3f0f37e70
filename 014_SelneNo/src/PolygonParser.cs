/*
 * Builds an OpenDocument polygon's points from its XML attributes. Points are scaled from the
 * viewBox units into the polygon's rectangle and offset by its location.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;
using System;
using System.Xml;

internal class PolygonParser : OdStyledObjectLoader
{
  protected override void ApplyNodeAttributes(
    OdContentLoader loader,
    OdObject odObject,
    XmlNode node)
  {
    if (!(odObject is OdPolygon odPolygon) || node == null)
      return;
    double num1 = 1.0;
    double num2 = 1.0;
    Rectangle rectangle = SvgTransformParser.ReadViewBox(node.Attributes);
    if (rectangle.Width > 0)
      num1 = Math.Abs((double) odPolygon.Rectangle.Width / (double) rectangle.Width);
    if (rectangle.Height > 0)
      num2 = Math.Abs((double) odPolygon.Rectangle.Height / (double) rectangle.Height);
    odPolygon.Points = SvgTransformParser.ParsePoints(node.Attributes, (float) num1, (float) num2, odPolygon.Rectangle.Location);
  }
}
