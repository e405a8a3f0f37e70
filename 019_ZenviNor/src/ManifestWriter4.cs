/*
 * Collects resource records, each keyed by its description, and font styles, each keyed by its
 * label, and writes them as one record. Write emits this record's open marker, an optional header
 * entry, an entry listing every resource index, the font section and the closing marker and
 * footer. It then writes each collected record after itself. The Add overloads wrap a block and
 * page in a record writer and register it with that record's context before storing it. SetHeader
 * must be called before Write for the header entry and its index to appear.
 */
using System;
using System.Collections;
using System.Text;

internal sealed class ManifestWriter4 : ContextualItem
{
    private bool hasHeader;
    private string headerIndex;
    private readonly SortedList resources = new SortedList();
    private readonly SortedList fonts = new AttributeMap();

    internal ManifestWriter4(ConversionContext context) : base(context)
    {
    }

    public override void Write(OffsetTableWriter writer)
    {
        writer.WriteRecord(this);
        writer.WriteOpenMarker();
        if (hasHeader)
        {
            writer.WriteEntry(ResourceStrings2.GetString(-922784953), 2);
        }

        writer.WriteEntry(ResourceStrings2.GetString(-922784937), BuildReferenceList());
        WriteSection(writer, ResourceStrings2.GetString(-922784935));
        writer.WriteCloseMarker();
        writer.WriteFooter();
        // SortedList enumerates by key, so records follow in description order, matching the order
        // of the reference list.
        foreach (RecordBase record in resources.GetValueList())
        {
            record.Write(writer);
        }
    }

    internal void WriteSection(PdfWriter writer, string sectionName)
    {
        // With no fonts, not even the section name is written.
        if (fonts.Count == 0)
        {
            return;
        }

        writer.WriteRaw(sectionName);
        writer.WriteOpenMarker();
        writer.WriteRaw(ResourceStrings2.GetString(-922784977));
        writer.WriteOpenMarker();
        foreach (ContextualItem item in fonts.GetValueList())
        {
            // Each font's key is formatted from its label, and its value is the font's index.
            writer.WriteEntry(string.Format(ResourceStrings2.GetString(-922784973), item.GetLabel()), item.FormatIndex());
        }

        writer.WriteCloseMarker();
        writer.WriteCloseMarker();
    }

    public void Add(TextBlock block, ContentPageWriter page)
    {
        AddRecord(new TextObjectWriter(page, block));
    }

    public void Add(ScaledItem2 item, ContentPageWriter page)
    {
        AddRecord(new ButtonDrawable(page, item));
    }

    public void Add(AxisLabelBlock block, ContentPageWriter page)
    {
        AddRecord(new ChartLabelElement(page, block));
    }

    public void SetHeader(ExportableSection section)
    {
        hasHeader = true;
        headerIndex = section.FormatIndex();
    }

    private void AddRecord(RecordBase record)
    {
        // Registration with the context happens before the duplicate check, so a duplicate
        // description throws after it has already been registered there.
        record.GetContext2().AddResource(record);
        if (resources.ContainsKey(record.GetDescription()))
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922784968));
        }

        resources.Add(record.GetDescription(), record);
    }

    private string BuildReferenceList()
    {
        // The list holds each resource index followed by a space in key order, with the header
        // index last, wrapped in the two resource strings.
        StringBuilder builder = new StringBuilder(ResourceStrings2.GetString(-922790147));
        foreach (RecordBase record in resources.GetValueList())
        {
            builder.Append(record.FormatIndex());
            builder.Append(' ');
        }

        if (hasHeader)
        {
            builder.Append(headerIndex);
            builder.Append(' ');
        }

        builder.Append(ResourceStrings2.GetString(-922784996));
        return builder.ToString();
    }

    internal TextStyleBase CreateEntry(TextFont2 font)
    {
        TextStyleBase style = context.GetWriter().RegisterFont(font, true, GetContext().GetOptions().GetEmbedFonts());
        // A later font with the same label replaces the earlier one in the section.
        fonts[style.GetLabel()] = style;
        return style;
    }
}
