/// <summary>
/// Writes a combo box form field. The constructor captures the control's items, selected index and
/// font, widens the bounds, then builds an appearance stream that draws the selected item's text.
/// WriteBody emits the item list, the selected value and the font and color description, and refers
/// to the appearance. WriteTrailer then writes that appearance's content.
/// </summary>
internal sealed class ComboBoxElement : FormFieldWriter
{
    private readonly int selectedIndex;
    private readonly global::System.Collections.Generic.List<string> items;
    private ResourceBlock3 appearance;
    private readonly TextFontMetrics font;
    private readonly RgbColor textColor = RgbColor.Default;

    internal ComboBoxElement(CanvasRenderer renderer, global::Aspose.Rendering.GarmenixComboBox comboBox) : base(renderer, comboBox)
    {
        selectedIndex = comboBox.GetSelectedIndex();
        items = comboBox.GetItems();
        font = comboBox.GetFont();
        // Bounds must be adjusted before CreateAppearance, because the appearance takes its size
        // from them.
        AdjustBounds();
        CreateAppearance();
    }

    protected override ControlKind GetControlKind()
    {
        return ControlKind.Ch;
    }

    protected override int GetFlags()
    {
        return 131072 | base.GetFlags();
    }

    protected override void WriteBody(ImageResourceWriter writer)
    {
        writer.WriteText(StringTable.DecodeString(2109723542));
        for (int index = 0; index < items.Count; index++)
        {
            writer.WriteUnicodeString(items[index]);
            writer.WriteNewLine();
        }
        writer.WriteText(StringTable.DecodeString(2109493074));
        // selectedIndex must be a valid index into items; a negative or too-large value makes the
        // list indexer throw.
        writer.WriteNamedUnicode(StringTable.DecodeString(2109723523), items[selectedIndex]);
        writer.WriteNamedString(StringTable.DecodeString(2109723528), DescribeTarget(font, textColor), false);
        writer.WriteText(StringTable.DecodeString(2109725789));
        writer.WriteOpen();
        writer.WriteTextLine(StringTable.DecodeString(2109726278));
        writer.WriteText(appearance.DescribeIndex());
        writer.WriteClose();
    }

    protected override void WriteTrailer(ImageResourceWriter writer)
    {
        appearance.WriteContent(writer);
    }

    private void AdjustBounds()
    {
        // Grows the box by 10 to the right and by 2 downward, capped at the page size, so a right
        // edge of 595 on a 600-wide page ends at 600.
        float right = Bounds().Right + 10;
        float bottom = Bounds().Bottom + 2;
        if (bottom > page.Height())
        {
            bottom = page.Height();
        }
        if (right > page.Width())
        {
            right = page.Width();
        }
        SetBounds(global::System.Drawing.RectangleF.FromLTRB(Bounds().Left, Bounds().Top, right, bottom));
    }

    private void CreateAppearance()
    {
        appearance = new ResourceBlock3(layer);
        // Bounds are set before the stream is built, because CreateAppearanceStream reads them
        // back through appearance.GetBounds().
        appearance.SetBounds(new global::System.Drawing.RectangleF(0, 0, Bounds().Width, Bounds().Height));
        appearance.SetBuffer(CreateAppearanceStream());
    }

    private global::System.IO.MemoryStream CreateAppearanceStream()
    {
        global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
        PdfWriter writer = new PdfWriter(stream);
        WriteRectangle(writer, appearance.GetBounds());
        WriteOpen(writer);
        WriteReference(writer, textColor);
        FontDescriptorBase descriptor = WriteTarget(writer, font);
        // Text baseline offset; for a height of 20 and a font size of 12 this is 7.
        WriteNumber(writer, Bounds().Height - font.GetSize() - 1);
        WritePair(writer, 0, 0);
        WriteNamed(writer, items[selectedIndex], descriptor);
        WriteEnd(writer);
        return stream;
    }
}
