/// <summary>
/// Serializes the document's metadata as one block. It first installs the encryptor from ayyk() on
/// the writer and writes an entry for this block. It then writes six named text fields (subject,
/// keywords, author, manager, comments, title) and two named dates (modified and printed), and
/// finishes with the block end and a footer.
/// </summary>
internal sealed class SettingsWriter : ContentBlock {
    public SettingsWriter(RenderContext3 context) : base(context) {
    }
    public override void Serialize(IndexTableWriter writer) {
        writer.SetEncryptor(ayyk());
        writer.WriteEntry(this);
        writer.WriteBeginBlock();
        DocumentMetadata2 metadata = ayyc.GetEdgeResource();
        writer.WriteNameValue(StringTable.GetString(1522554018), metadata.GetSubject());
        writer.WriteNameValue(StringTable.GetString(1522554001), metadata.GetKeywords());
        writer.WriteNameValue(StringTable.GetString(1522553991), metadata.GetAuthor());
        writer.WriteNameValue(StringTable.GetString(1522554740), metadata.GetManager());
        writer.WriteNameValue(StringTable.GetString(1522554724), metadata.GetComments());
        writer.WriteNameValue(StringTable.GetString(1522554709), metadata.GetTitle());
        writer.WriteEntry(StringTable.GetString(1522554693), metadata.GetModifiedDate());
        writer.WriteEntry(StringTable.GetString(1522554673), metadata.GetPrintedDate());
        writer.WriteEndBlock();
        writer.WriteFooter();
    }
}
