/*
 * Writes a drop-down field into a page: its entry list, the selected entry, a label built from
 * font and color, and an appearance stream that draws the selected text. The constructor widens
 * and clamps the bounding box first and builds the appearance second, so the appearance is sized
 * from the adjusted box. WriteHeaderExtras refers to the appearance through
 * contentWriter.DescribeIndex, and WriteAppearance writes that same contentWriter, so both rely on
 * the constructor having run CreateAppearance.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;

/// <summary>
/// Writes a drop-down field showing its selected entry.
/// </summary>
internal sealed class ListItemTextPainter : ElementBase2
{
    private readonly int selectedIndex;

    private readonly List<string> items;

    private TransformedContentWriter contentWriter;

    private readonly FontSpec font;

    private readonly ArgbColor textColor = ArgbColor.Black;

    internal ListItemTextPainter(PageRenderer4 page, DropDownField field)
        : base(page, field)
    {
        this.selectedIndex = field.Value;
        this.items = field.Items;
        this.font = field.DefaultFont;
        this.AdjustBounds();
        this.CreateAppearance();
    }

    protected override FieldKind GetFieldKind()
    {
        return FieldKind.Ch;
    }

    protected override int GetHiddenFlag()
    {
        return 131072 | base.GetHiddenFlag();
    }

    protected override void WriteHeaderExtras(IndexWriter writer)
    {
        writer.Write(StringDecoder.DecodeString(312833780));
        // Each entry is written as a literal string followed by a separator, in list order.
        for (int i = 0; i < this.items.Count; i++)
        {
            writer.WriteLiteralString(this.items[i]);
            writer.WriteSeparator();
        }

        writer.Write(StringDecoder.DecodeString(312692115));
        // selectedIndex comes straight from field.Value and indexes items unchecked, so it must
        // lie in 0 to Count-1 or the list throws ArgumentOutOfRangeException.
        writer.WriteStringEntry(StringDecoder.DecodeString(312833673), this.items[this.selectedIndex]);
        writer.WriteTextEntry(StringDecoder.DecodeString(312833694), this.FormatLabel(this.font, this.textColor), false);
        writer.Write(StringDecoder.DecodeString(312833739));
        writer.BeginDictionary();
        writer.WriteName(StringDecoder.DecodeString(312833331));
        writer.Write(this.contentWriter.DescribeIndex());
        writer.EndDictionary();
    }

    protected override void WriteAppearance(IndexWriter writer)
    {
        this.contentWriter.Write(writer);
    }

    private void AdjustBounds()
    {
        // Adds 10 to the right edge and 2 to the bottom, then clamps both to the page; for
        // example, right 595 on a page 600 wide becomes 605 and is cut back to 600.
        float right = this.GetBoundingBox().Right + 10f;
        float bottom = this.GetBoundingBox().Bottom + 2f;
        if (bottom > this.Page.GetHeight())
        {
            bottom = this.Page.GetHeight();
        }

        if (right > this.Page.GetWidth())
        {
            right = this.Page.GetWidth();
        }

        this.SetBoundingBox(RectangleF.FromLTRB(this.GetBoundingBox().Left, this.GetBoundingBox().Top, right, bottom));
    }

    private void CreateAppearance()
    {
        this.contentWriter = new TransformedContentWriter(this.InfoProvider);
        RectangleF box = this.GetBoundingBox();
        // The appearance box sits at 0,0 with the adjusted box's width and height.
        this.contentWriter.SetBounds(new RectangleF(0f, 0f, box.Width, box.Height));
        this.contentWriter.SetContentStream(this.CreateAppearanceStream());
    }

    private MemoryStream CreateAppearanceStream()
    {
        MemoryStream stream = new MemoryStream();
        ActionTarget target = new ActionTarget(stream);
        ElementBase2.WriteRectangle(target, this.contentWriter.GetBounds());
        ElementBase2.WriteSaveState(target);
        ElementBase2.WriteFontSelection(target, this.textColor);
        FontResource fontResource = this.WriteFontResource(target, this.font);
        // The value is box height minus font size minus 1; a 20-point box with a 12-point font
        // gives 7.
        ElementBase2.WriteLineWidth(target, this.GetBoundingBox().Height - this.font.SizePoints - 1f);
        ElementBase2.WriteMoveTo(target, 0f, 0f);
        ElementBase2.WriteResource(target, this.items[this.selectedIndex], fontResource);
        ElementBase2.WriteRestoreState(target);
        return stream;
    }
}
