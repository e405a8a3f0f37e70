/// <summary>
/// Writes a footnote or endnote separator element through the exporter, picking the element name
/// and attribute value by whether the builder handles endnotes.
/// </summary>
internal sealed class NoteSeparatorBuilder : NoteOptionsBase
{
    private readonly WordMlExporter exporter;

    /// <summary>
    /// The base receives the endnote options for Endnote and the footnote options for any other
    /// type.
    /// </summary>
    internal NoteSeparatorBuilder(ZenbeMex.Notes.FootnoteType type, WordMlExporter exporter)
        : base(type,
            type == ZenbeMex.Notes.FootnoteType.Endnote
                ? exporter.GetNoteSettings().EndnoteOptions
                : exporter.GetNoteSettings().FootnoteOptions,
            exporter)
    {
        this.exporter = exporter;
    }

    protected override void WriteSeparator(ZenbeMex.Notes.FootnoteSeparator separator)
    {
        // A null separator writes nothing, not even an empty element.
        if (separator == null)
        {
            return;
        }

        ElementWriter4 writer = exporter.GetSettings();
        writer.WriteStartElement(IsEndnote() ? StringTable.GetString(1247636890) : StringTable.GetString(1247636907));
        writer.WriteAttribute(StringTable.GetString(1247638805),
            LineStyleParser.ToXmlValue(separator.SeparatorType, IsEndnote()), StringTable.GetString(1247208837));
        separator.Accept(exporter);
        writer.WriteEndElement();
    }

    protected override string FormatNumberStyle(ZenbeMex.NumberStyle style)
    {
        return LineStyleParser.ToXmlValue(style);
    }
}
