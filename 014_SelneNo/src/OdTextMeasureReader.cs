using System.Xml;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Enums;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

/// <summary>
/// ODF content object reader.
/// </summary>
internal sealed class OdTextMeasureReader : OdStyledObjectReader
{
    /// <summary>
    /// Initializes a new instance of the <see cref="OdTextMeasureReader" /> class.
    /// </summary>
    public OdTextMeasureReader()
    {
    }

    /// <summary>
    /// Processes XmlNode that contains information about current object.
    /// </summary>
    /// <param name="loader">The document loader.</param>
    /// <param name="odObject"><see cref="OdObject"/> oject that should be procedded.</param>
    /// <param name="node">XmlNode object that contains procedded object description.</param>
    protected override void ReadStyledChildren(OdDocumentLoader loader, OdObject odObject, XmlNode node)
    {
        // Other object types and a missing node leave the object unchanged.
        var odg = odObject as OdTextMeasure;
        if (odg == null)
        {
            return;
        }

        if (node == null)
        {
            return;
        }

        // The kind attribute sets the text kind, and the node's text becomes the measure text.
        odg.Kind = Parse(OdXmlParser.ReadStringAttribute(node.Attributes, StringTable.GetString(1522716980)));
        odg.Text = node.InnerText;
    }

    /// <summary>
    /// Maps a kind name to the enum, and any name not listed gives None.
    /// </summary>
    private OdMeasureTextKind Parse(string name)
    {
        if (name == StringTable.GetString(1522716964))
        {
            return OdMeasureTextKind.Gap;
        }

        if (name == StringTable.GetString(1522930929))
        {
            return OdMeasureTextKind.Value;
        }

        if (name == StringTable.GetString(1522716974))
        {
            return OdMeasureTextKind.Unit;
        }

        return OdMeasureTextKind.None;
    }
}
