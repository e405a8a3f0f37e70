/// <summary>
/// Parts of markup content.
/// </summary>
internal enum MarkupPart
{
    /// <summary>
    /// Has the same members as HtmlPart but is int-based; the two types need a cast to convert.
    /// </summary>
    InnerText,
    HtmlComments,
    CData,
    XmlTags,
    AttributeNames,
    AttributeValues
}
