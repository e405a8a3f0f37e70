using SelneNo.FileFormats.OpenDocument.Objects.Graphic;
using System.Xml;

/// <summary>
/// Imports the text content of a text object.
/// </summary>
internal sealed class OdTextContentHandler : OdObjectImporter
{
    /// <summary>
    /// Sets the text of the object from a text node.
    /// </summary>
    /// <param name="context">The loader to work with.</param>
    /// <param name="record">The Document Object.</param>
    /// <param name="node">The Xml Node to get data from.</param>
    protected override void ImportElement(
        OdContentLoader context,
        SelneNo.FileFormats.OpenDocument.OdObject record,
        XmlNode node)
    {
        // Objects that are not text, and null nodes, are ignored silently.
        var text = record as OdText;
        if (text == null)
        {
            return;
        }

        if (node == null)
        {
            return;
        }

        // Other node types, including CDATA and whitespace nodes, leave the existing text
        // unchanged.
        if (node.NodeType != XmlNodeType.Text)
        {
            return;
        }

        text.Text = node.Value;
    }
}
