using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

/// <summary>
/// Reads the corner radius of an OpenDocument rectangle.
/// </summary>
internal sealed class OdRectangleXmlReader : OdStyledObjectReader
{
    /// <summary>
    /// Initializes a new instance of the <see cref="OdRectangleXmlReader"/> class.
    /// </summary>
    public OdRectangleXmlReader()
    {
    }

    /// <summary>
    /// Handles the specified node.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="odObject">The od object.</param>
    /// <param name="node">The node.</param>
    protected override void ReadStyledChildren(OdDocumentLoader context, OdObject odObject, System.Xml.XmlNode node)
    {
        if (!(odObject is OdRectangle picture))
        {
            return;
        }

        if (node == null)
        {
            return;
        }

        picture.CornerRadius = OdXmlParser.ReadFloatAttribute(node.Attributes, StringTable.GetString(1522718394), StringTable.GetString(1522925908)) * 39.4f;
    }
}
