/// <summary>
/// Byte-sized selector among inner text, comments, CDATA, tags and attribute parts.
/// </summary>
internal enum HtmlPart : byte
{
    InnerText,
    HtmlComments,
    CData,
    XmlTags,
    AttributeNames,
    AttributeValues
}
