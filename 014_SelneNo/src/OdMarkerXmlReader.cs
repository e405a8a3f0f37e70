/*
 * Fills an OpenDocument marker from its XML node: its name, and path commands parsed from a
 * path-data attribute. Nodes for other object types are ignored.
 */
using System.Xml;
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class OdMarkerXmlReader : OdNodeReader
{
    public OdMarkerXmlReader() : base()
    {
    }

    protected override void ReadNode(OdDocumentLoader a, OdObject b, XmlNode c)
    {
        OdMarker odMarker = b as OdMarker;
        if (odMarker == null)
        {
            return;
        }
        string text = OdXmlParser.ReadStringAttribute(c.Attributes, StringTable.GetString(1522718616));
        odMarker.Name = OdXmlParser.ReadStringAttribute(c.Attributes, StringTable.GetString(1522718733));
        SelneNo.RectangleF bounds = (SelneNo.RectangleF)OdXmlParser.ReadClipBounds(c.Attributes);
        // The scale factors divide a fixed 11.820001 by the clip size. A width of 23.640002 gives
        // 0.5, and a zero width gives infinity, not an exception.
        float num = 11.820001f / bounds.Width;
        float num2 = 11.820001f / bounds.Height;
        SelneNo.PointF empty = SelneNo.PointF.Empty;
        odMarker.PathCommands = OdPathConverter.ParsePathData(text, odMarker, num, num2, empty, true);
    }
}
