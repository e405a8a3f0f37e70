/// <summary>
/// Reads a text span from an XML node. The text is built from a repeated fixed string and, when the
/// node has no children, the node's own value.
/// </summary>
internal sealed class OdTextSpanLoader : OdStyledObjectReader
{
    protected override void ReadStyledChildren(OdDocumentLoader loader, SelneNo.FileFormats.OpenDocument.OdObject target, System.Xml.XmlNode node)
    {
        if (!(target is SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdTextSpan result))
        {
            return;
        }
        if (node == null)
        {
            return;
        }
        System.Xml.XmlAttributeCollection attributes = node.Attributes;
        // The attribute is read as a float and truncated to int. A count of 3 appends the fixed
        // string three times, and 0 or less appends nothing.
        int count = (int)OdXmlParser.ReadFloatAttribute(attributes, StringTable.GetString(1522716947), string.Empty);
        string text = string.Empty;
        for (int i = 0; i < count; i++)
        {
            text += StringTable.GetString(1522931482);
        }
        if (node.ChildNodes.Count == 0)
        {
            text += node.Value;
        }
        result.Text = text;
    }
}
