/*
 * Fills an OpenDocument text span from its XML node. A count attribute yields that many copies of
 * a fixed string, and a node with no children appends its own value.
 */
using System.Xml;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class OdTextSpanReader : OdStyledObjectLoader
{
    protected override void ApplyNodeAttributes(OdContentLoader loader, OdObject odObject, XmlNode node)
    {
        var span = odObject as OdTextSpan;
        if (span == null)
        {
            return;
        }

        if (node == null)
        {
            return;
        }

        // Fractional counts truncate toward zero, so 2.7 gives 2, and zero or negative counts add
        // nothing.
        int count = (int)SvgTransformParser.ReadFloatAttribute(node.Attributes, StringDecoder.DecodeString(312968383), string.Empty);
        var builder = new System.Text.StringBuilder();
        if (count > 0)
        {
            builder.Insert(0, StringDecoder.DecodeString(312691584), count);
        }

        string text = builder.ToString();

        if (node.ChildNodes.Count == 0)
        {
            text += node.Value;
        }

        span.Text = text;
    }
}
