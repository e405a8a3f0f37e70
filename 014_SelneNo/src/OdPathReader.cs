/*
 * Fills an OdPath from an XML element by copying four string attributes, then parsing the path
 * data into EnhancedPath. It does nothing when the target is not an OdPath or the node is null.
 * The clip bounds read from the attributes give a scale per axis against the path's rectangle, and
 * each scale stays 1 when that bounds dimension is zero or negative.
 */
using System.Xml;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

    internal sealed class OdPathReader : OdStyledObjectReader
    {
        public OdPathReader()
        {
        }

        protected override void ReadStyledChildren(OdDocumentLoader loader, OdObject target, XmlNode node)
        {
            OdPath path = target as OdPath;
            if (path == null)
            {
                return;
            }

            if (node == null)
            {
                return;
            }

            path.Data = OdXmlParser.ReadStringAttribute(node.Attributes, StringTable.GetString(1522718616));
            path.StyleName = OdXmlParser.ReadStringAttribute(node.Attributes, StringTable.GetString(1522718440));
            path.Layer = OdXmlParser.ReadStringAttribute(node.Attributes, StringTable.GetString(1522718604));
            path.TextStyleName = OdXmlParser.ReadStringAttribute(node.Attributes, StringTable.GetString(1522718335));
            double scaleX, scaleY;
            SelneNo.RectangleF rectangle;
            SelneNo.PointF location;
            SelneNo.Rectangle bounds = OdXmlParser.ReadClipBounds(node.Attributes);
            scaleX = 1d;
            scaleY = 1d;
            // For example, a rectangle width of 200 over a bounds width of 100 gives scaleX 2.
            if (bounds.Width > 0)
            {
                rectangle = path.Rectangle;
                scaleX = rectangle.Width / bounds.Width;
            }

            if (bounds.Height > 0)
            {
                rectangle = path.Rectangle;
                scaleY = rectangle.Height / bounds.Height;
            }

            rectangle = path.Rectangle;
            location = rectangle.Location;
            // Data must be assigned first, because the parse reads path.Data along with both
            // scales and the rectangle's location.
            path.EnhancedPath = OdPathConverter.ParsePathData(path.Data, path, scaleX, scaleY, location, true);
        }
    }
