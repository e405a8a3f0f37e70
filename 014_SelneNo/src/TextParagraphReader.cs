/*
 * Sets an OdTextParagraph's Text from the XML node's first child when that child is a text node.
 * Other object types, a null node, or a first child that is not text leave the object unchanged.
 */
using System.Xml;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class TextParagraphReader : OdStyledObjectLoader
{
    protected override void ApplyNodeAttributes(OdContentLoader loader, OdObject odObject, XmlNode node)
    {
        OdTextParagraph paragraph;
        if ((paragraph = odObject as OdTextParagraph) == null)
        {
            return;
        }
        if (node == null)
        {
            return;
        }
        if (node.FirstChild != null)
        {
            // Only the first child is looked at, so text that follows an element child is not
            // read.
            if (node.FirstChild.NodeType == XmlNodeType.Text)
            {
                paragraph.Text = node.FirstChild.Value;
            }
        }
    }
}
