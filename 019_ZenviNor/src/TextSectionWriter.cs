/// <summary>
/// Writes one entry block to a PdfWriter: a raw resource-string prefix, an open marker, three
/// key/value entries taken from resource strings, the third value being a resource prefix joined to
/// the shape name, then a close marker. The five static factories differ only in the resource
/// string used as the shape name, and each returns a new instance.
/// </summary>
internal sealed class TextSectionWriter : HyperlinkAction
{
    private readonly string _shapeName;

    public TextSectionWriter(string shapeName)
    {
        _shapeName = shapeName;
    }

    public override void WriteShape(PdfWriter writer)
    {
        writer.WriteRaw(ResourceStrings2.GetString(-922785467));
        writer.WriteOpenMarker();

        writer.WriteEntry(ResourceStrings2.GetString(-922785460), ResourceStrings2.GetString(-922785456));
        writer.WriteEntry(ResourceStrings2.GetString(-922785502), ResourceStrings2.GetString(-922785474));
        writer.WriteEntry(ResourceStrings2.GetString(-922785535), ResourceStrings2.GetString(-923309299) + _shapeName);

        writer.WriteCloseMarker();
    }

    public static TextSectionWriter CreateHeader()
    {
        return new TextSectionWriter(ResourceStrings2.GetString(-922785528));
    }

    public static TextSectionWriter CreateFooter()
    {
        return new TextSectionWriter(ResourceStrings2.GetString(-922785511));
    }

    public static TextSectionWriter CreateTitleBlock()
    {
        return new TextSectionWriter(ResourceStrings2.GetString(-922785046));
    }

    public static TextSectionWriter CreateSummary()
    {
        return new TextSectionWriter(ResourceStrings2.GetString(-922785030));
    }

    public static TextSectionWriter CreateDetail()
    {
        return new TextSectionWriter(ResourceStrings2.GetString(-922785077));
    }
}
