/*
 * Writes a text form field record. The constructor copies the block's values and then builds a
 * property block whose data buffer holds the drawn text lines. WriteContent emits the named
 * entries and a reference to that block, and WriteTrailer writes the block itself. When the
 * secondary text flag is set, the display text becomes the field value and the font label is not
 * written.
 */
using System.IO;

internal sealed class TextObjectWriter : RecordBase
{
    private readonly bool useSecondaryText;
    private readonly string primaryText;
    private readonly TextFont2 font;
    private readonly ArgbColor3 alignment;
    private readonly int index;
    private readonly string displayText;
    private PropertyBagBlock propertyBlock;

    private static readonly char[] LineSeparators = new char[] { '\n', '\r' };

    internal TextObjectWriter(ContentPageWriter page, TextBlock block) : base(page, block)
    {
        useSecondaryText = block.GetUseSecondaryText();
        primaryText = block.GetPrimaryText();
        font = block.GetFont();
        alignment = block.GetAlignment();
        index = block.GetIndex();
        displayText = block.GetDisplayText();
        // This must run after the fields above are set, because drawing the content reads the
        // font, alignment and display text.
        InitializeBlock();
    }

    protected override FormFieldKind GetDataKind()
    {
        return FormFieldKind.Tx;
    }

    protected override int GetDisabledFlag()
    {
        // The secondary text flag is bit 25: with base flags 4 the result is 0x2000004.
        int flags = (useSecondaryText ? 1 : 0) << 25;
        return flags | base.GetDisabledFlag();
    }

    protected override void WriteContent(OffsetTableWriter writer)
    {
        // An index of zero writes no entry at all.
        if (index != 0)
        {
            writer.WriteEntry(ResourceStrings2.GetString(-922784322), index);
        }

        if (useSecondaryText)
        {
            // With secondary text, empty primary text writes neither of the two entries.
            if (primaryText.Length != 0)
            {
                writer.WriteNamedHexString(ResourceStrings2.GetString(-922784384), primaryText);
                writer.WriteNamedHexString(ResourceStrings2.GetString(-922784362), ResourceStrings2.GetString(-922784356));
            }
        }
        else
        {
            writer.WriteNamedText(ResourceStrings2.GetString(-922784344), FormatLabel(font, alignment), false);
            if (primaryText.Length != 0)
            {
                writer.WriteNamedHexString(ResourceStrings2.GetString(-922784927), primaryText);
            }
        }

        // The field value comes from GetTextValue, so it follows the same secondary text choice.
        writer.WriteNamedHexString(ResourceStrings2.GetString(-922784351), GetTextValue());
        writer.WriteRaw(ResourceStrings2.GetString(-922784285));
        writer.WriteOpenMarker();
        writer.WriteLine(ResourceStrings2.GetString(-922785535));
        writer.WriteRaw(propertyBlock.FormatIndex());
        writer.WriteCloseMarker();
    }

    protected override void WriteTrailer(OffsetTableWriter writer)
    {
        propertyBlock.WriteTo(writer);
    }

    private void InitializeBlock()
    {
        propertyBlock = new PropertyBagBlock(Context);
        propertyBlock.SetDisplayMode(new FloatRect(0f, 0f, GetFrameStyle().GetWidth(), GetFrameStyle().GetHeight()));
        propertyBlock.SetDataBuffer(CreateContentStream());
    }

    private MemoryStream CreateContentStream()
    {
        MemoryStream stream = new MemoryStream();
        PdfWriter pdf = new PdfWriter(stream);
        RecordBase.WriteBeginBlock(pdf);
        RecordBase.WriteUnit(pdf, alignment);
        TextStyleBase style = WriteDescriptor(pdf, font);
        // The text starts below the top of the frame: a frame height of 20 with font size 12 gives
        // 7.
        RecordBase.WriteScale(pdf, GetFrameStyle().GetHeight() - font.GetSize() - 1f);
        float offset = 0f;
        // Splitting on each character separately means "\r\n" yields an empty entry between two
        // lines; it is not drawn but still moves the offset down one line.
        string[] lines = displayText.Split(LineSeparators);
        for (int i = 0; i < lines.Length; i++)
        {
            // Drawing stops once the offset passes the frame height: with height 30 and size 12,
            // lines are drawn at 0, -12 and -24, and the loop breaks at -36.
            if (-offset > GetFrameStyle().GetHeight())
            {
                break;
            }
            if (BinaryUtil.IsNonEmpty(lines[i]))
            {
                RecordBase.WriteOffset(pdf, 0f, offset);
                RecordBase.WriteLink(pdf, lines[i], style);
            }
            offset -= font.GetSize();
        }
        RecordBase.WriteEndBlock(pdf);
        return stream;
    }

    internal string GetTextValue()
    {
        if (useSecondaryText)
        {
            // Secondary text mode uses the display text as the value; otherwise the primary text
            // is used.
            return displayText;
        }
        return primaryText;
    }
}
