/*
 * Copies a paragraph's text from its XML node. Objects that are not OdTextParagraph, and null
 * nodes, are skipped silently.
 */
using System.Xml;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class OdTextParagraphReader : OdStyledObjectReader
{
    public OdTextParagraphReader()
    {
    }

    protected override void ReadStyledChildren(OdDocumentLoader loader, OdObject odObject, System.Xml.XmlNode node)
    {
        var odGraphics = odObject as OdTextParagraph;
        if (odGraphics == null)
            return;
        if (node == null)
            return;

        // Only the first child counts. For <p>Hi<span>x</span></p> the Text becomes "Hi". If the
        // first child is an element, Text stays unchanged.
        if (node.FirstChild != null && node.FirstChild.NodeType == XmlNodeType.Text)
        {
            odGraphics.Text = node.FirstChild.Value;
        }
    }
}
