/// <summary>
/// Holds a text note tied to a conversion context, reports itself as optional content, and writes
/// the note wrapped between open and close markers.
/// </summary>
internal sealed class ContentNote : ContextualItem
{
    private string text;

    internal ContentNote(string text, ConversionContext context)
    : base(context)
    {
        this.SetText(text);
    }

    internal string GetText()
    {
        ContentNote self = this;
        string textResult = self.text;
        return textResult;
    }

    private void SetText(string text)
    {
        this.text = text;
    }

    internal override ComponentKind2 GetKind()
    {
        return ComponentKind2.OptionalContent;
    }

    public override void WriteTo(OffsetTableWriter writer)
    {
        // The writer is called in a fixed order: this item's record, the open marker, the note
        // text placed into a resource format string, the close marker, then the footer.
        writer.WriteRecord(this);
        writer.WriteOpenMarker();
        writer.WriteRaw(string.Format(ResourceStrings2.GetString(-922785103), (object)GetText()));
        writer.WriteCloseMarker();
        writer.WriteFooter();
    }
}
