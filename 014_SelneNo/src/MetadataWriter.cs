/// <summary>
/// Writes the document-properties object. It opens an object under this node's handle and writes
/// its entry. Then, between BeginProperties and EndProperties, it writes six text values (author,
/// keywords, subject, company, comments, title) and two dates (modified and printed) taken from
/// InfoProvider. Each value is keyed by a decoded name, and the footer closes the object.
/// </summary>
internal sealed class MetadataWriter : ContentNodeBase
{
    public override void Write(IndexWriter writer)
    {
        writer.BeginObject(GetHandle());
        writer.WriteEntry(this);
        writer.BeginProperties();
        DocumentProperties properties = InfoProvider.GetDocumentProperties();
        writer.WriteProperty(StringDecoder.DecodeString(312804166), properties.GetAuthor());
        writer.WriteProperty(StringDecoder.DecodeString(312804187), properties.GetKeywords());
        writer.WriteProperty(StringDecoder.DecodeString(312804205), properties.GetSubject());
        writer.WriteProperty(StringDecoder.DecodeString(312804220), properties.GetCompany());
        writer.WriteProperty(StringDecoder.DecodeString(312804108), properties.GetComments());
        writer.WriteProperty(StringDecoder.DecodeString(312804127), properties.GetTitle());
        writer.WriteDate(StringDecoder.DecodeString(312804143), properties.GetModifiedAt());
        writer.WriteDate(StringDecoder.DecodeString(312804155), properties.GetPrintedAt());
        writer.EndProperties();
        writer.WriteFooter();
    }
}
