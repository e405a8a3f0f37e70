/*
 * Writes footnote or endnote separator settings as XML through a writer that the ChartContext3
 * output creates. The constructor passes the base a flag built from an aawv setting and whether
 * the separator set's fhct is false. Only when AreSeparatorsEnabled holds does it open a writer
 * and start a document with a tag, title and type chosen by note type. Each separator is written
 * by opening an element with type and id attributes, letting the separator visit the output, then
 * closing the element and passing the consumed id on. CloseNode ends the document, and it is the
 * only member that checks for a missing writer.
 */
using System;
using ZenbeMex;
using ZenbeMex.Notes;
using ZenbeMex.XAttr;

internal sealed class FootnoteSeparatorWriter : NoteSettingsWriter
{
    [LinkAttribute]
    private readonly ChartContext3 output;

    private readonly XmlWriter writer;

    private int separatorId;

    internal FootnoteSeparatorWriter(FootnoteType footnoteType, ChartContext3 output)
        : base(footnoteType, footnoteType == FootnoteType.Endnote ? output.aawv().dgjm || !output.afcb().FootnoteSeparators.fhct() : output.aawv().dgjl || !output.afcb().FootnoteSeparators.fhct(), output)
    {
        this.output = output;

        if (AreSeparatorsEnabled())
        {
            string tag;
            string title;
            string type;
            string showFilePropertyName;
            // Only Footnote and Endnote are handled, and any other type throws.
            switch (footnoteType)
            {
                case FootnoteType.Footnote:
                    tag = StringTable2.Lookup(-2076424178);
                    title = StringTable2.Lookup(-2076424142);
                    type = output.clno().aigp();
                    showFilePropertyName = StringTable2.Lookup(-2076424089);
                    break;
                case FootnoteType.Endnote:
                    tag = StringTable2.Lookup(-2076424043);
                    title = StringTable2.Lookup(-2076424006);
                    type = output.clno().aigq();
                    showFilePropertyName = StringTable2.Lookup(-2076423960);
                    break;
                default:
                    throw new InvalidOperationException(StringTable2.Lookup(-2076993562));
            }

            writer = this.output.clmr(tag, title, type);
            writer.WriteDocument(showFilePropertyName);
        }
    }

    internal void CloseNode()
    {
        if (writer != null)
        {
            writer.EndDocument();
        }
    }

    /// <summary>
    /// Opens a separator element that carries only the current id and no type attribute, then
    /// passes the writer to output.clmr; the id is not advanced here.
    /// </summary>
    internal void WriteSeparatorEnd()
    {
        writer.WriteStartElement(IsEndnote() ? StringTable2.Lookup(-2076423410) : StringTable2.Lookup(-2076423393));
        writer.cmva(StringTable2.Lookup(-2076401022), separatorId);
        output.clmr(writer);
    }

    /// <summary>
    /// Closes the open separator element and returns the id it used before advancing the counter,
    /// so successive calls return 0, 1, 2 and so on.
    /// </summary>
    internal int NextSeparatorId()
    {
        writer.EndElement();
        output.clmu();

        return separatorId++;
    }

    protected override void WriteSeparator(FootnoteSeparator separator)
    {
        // A null separator writes nothing and uses no id.
        if (separator == null)
        {
            return;
        }

        WriteSeparatorStart(separator.SeparatorType);
        separator.Accept(output);

        // The element must be closed and the id taken before output.clmr is called, so that clmr
        // receives the same id that was written into the element.
        int id = NextSeparatorId();

        output.clmr(IsEndnote() ? StringTable2.Lookup(-2076423410) : StringTable2.Lookup(-2076423393), id);
    }

    protected override string WriteNumberStyle(NumberStyle numberStyle)
    {
        return EnumStringConverter.FormatNumberStyle(numberStyle);
    }

    private void WriteSeparatorStart(FootnoteSeparatorType separatorType)
    {
        writer.WriteStartElement(IsEndnote() ? StringTable2.Lookup(-2076423410) : StringTable2.Lookup(-2076423393));

        writer.cmuy(StringTable2.Lookup(-2076421191), EnumStringConverter.FormatFootnoteSeparatorType(separatorType, IsEndnote()), StringTable2.Lookup(-2076939930));

        writer.cmva(StringTable2.Lookup(-2076401022), separatorId);
        output.clmr(writer);
    }
}
