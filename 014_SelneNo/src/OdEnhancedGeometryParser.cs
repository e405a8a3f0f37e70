/*
 * Fills an enhanced geometry object from its XML node. ReadNode reads the view box, and ReadExtras
 * turns the path attribute into drawing data scaled into the parent custom shape's rectangle.
 * Equation values are substituted into the path text before it is parsed. When no path results, a
 * path is built from the type attribute and the shape rectangle. Other object types and null nodes
 * are ignored.
 */
using System.Xml;
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class OdEnhancedGeometryParser : OdNodeReader
{
    public OdEnhancedGeometryParser()
    {
    }

    protected override void ReadNode(OdDocumentLoader loader, OdObject odObject, XmlNode node)
    {
        OdEnhancedGeometry geometryObject = odObject as OdEnhancedGeometry;
        if (geometryObject == null || node == null)
        {
            return;
        }

        geometryObject.ViewBox = OdXmlParser.ReadClipBounds(node.Attributes);
    }

    protected override void ReadExtras(OdDocumentLoader loader, OdObject odObject, XmlNode node)
    {
        OdEnhancedGeometry geometryObject = odObject as OdEnhancedGeometry;
        if (geometryObject == null || node == null)
        {
            return;
        }

        OdCustomShape customShape = geometryObject.Parent as OdCustomShape;
        float shapeRatioWidth = 1f;
        float shapeRatioHeight = 1f;
        PointF rectangleLocation = PointF.Empty;

        // The scale factors map view box units to shape units and stay 1 for a non-positive side;
        // a 100-wide rectangle over a 50-wide view box gives 2.
        if (customShape != null)
        {
            if (customShape.Rectangle.Width > 0)
            {
                shapeRatioWidth = customShape.Rectangle.Width / geometryObject.ViewBox.Width;
            }

            if (customShape.Rectangle.Height > 0)
            {
                shapeRatioHeight = customShape.Rectangle.Height / geometryObject.ViewBox.Height;
            }

            rectangleLocation = customShape.Rectangle.Location;
        }

        string dEnhPath = OdXmlParser.ReadStringAttribute(node.Attributes, StringTable.GetString(1522718288));
        string type = OdXmlParser.ReadStringAttribute(node.Attributes, StringTable.GetString(1522718283));

        geometryObject.Type = type;
        if (!string.IsNullOrEmpty(dEnhPath.Trim()))
        {
            string adjString = OdXmlParser.ReadStringAttribute(node.Attributes, StringTable.GetString(1522718267));
            foreach (OdEquation e in nde.djfx(geometryObject.Items, adjString, (RectangleF)geometryObject.ViewBox))
            {
                // The suffix is part of the match and is written back after the value, so a name
                // is replaced only where that suffix follows it, not inside a longer name.
                dEnhPath = dEnhPath.Replace(StringTable.GetString(1522704708) + e.Name + StringTable.GetString(1522931482), e.Value.ToString(ExpressionEvaluator.InvariantCulture) + StringTable.GetString(1522931482));
            }

            geometryObject.EnhancedPath = OdPathConverter.ParsePathData(dEnhPath, geometryObject, shapeRatioWidth, shapeRatioHeight, rectangleLocation, false);
        }

        // This also runs when the path attribute was blank, in which case the branch above left
        // EnhancedPath as it was.
        if (geometryObject.EnhancedPath == null || geometryObject.EnhancedPath.Length == 0)
        {
            if (!string.IsNullOrEmpty(type) && customShape != null)
            {
                geometryObject.EnhancedPath = OdPathConverter.BuildEllipsePath(type, geometryObject, customShape.Rectangle);
            }
        }
    }
}
