/*
 * Drawing element for a drop-down list. The constructor reads the selected index, the items and
 * the font from the placed text line, sizes the element from the widest and tallest item, draws a
 * label showing the selected item and registers every item's text with the font registry.
 * WriteContent writes the items, the selected value, a style reference and the label, and
 * WriteExtra adds the label's own output. The bounds must be set before BuildLabel, because the
 * label area is taken from GetBounds.
 */
using ZenbeMex;
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// Draws a drop-down list showing its selected item.
/// </summary>
internal sealed class ItemListDrawing : DrawingElement
{
    private readonly int selectedIndex;

    private readonly IList<string> items;

    private LabelLayout label;

    private readonly FontBase font;

    private readonly ColorValue2 borderColor;

    /// <summary>
    /// selectedIndex is used directly as an index into items, so it must lie within the list.
    /// </summary>
    internal ItemListDrawing(ShapeRenderer4 d, PlacedTextLine cr)
        : base(d, cr)
    {
        selectedIndex = cr.Index();
        items = cr.Lines();
        font = cr.Format();

        // The border colour is fixed at construction from the source's option for alternate
        // colours.
        borderColor = d.GetSource().GetOptions().UsesAlternateColors()
            ? ColorValue2.Alternate
            : ColorValue2.Default;

        this.SetBounds(ComputeBounds(d, cr.GetPosition()));

        BuildLabel();
        RegisterItems();
    }

    /// <summary>
    /// Worked case: transformed point (100, 50) and items measuring 40 by 12 give left 98.25, top
    /// 50, right 98.25 + 40 + 13.5 = 151.75 and bottom 64, and right and bottom are then clipped to
    /// the context's width and height.
    /// </summary>
    private RectangleF ComputeBounds(ShapeRenderer4 gs, PointF current)
    {
        float left, top, right, bottom;

        SizeF sizeOfItems = MeasureItems();

        PointF bottomRight = gs.GetPainter().Transform(current);

        left = bottomRight.X - 1.75f;
        top = bottomRight.Y;

        right = left + sizeOfItems.Width + 10f + 3.5f;
        bottom = top + sizeOfItems.Height + 2f;

        right = System.Math.Min(right, this.context.GetWidth());
        bottom = System.Math.Min(bottom, this.context.GetHeight());

        return RectangleF.FromLTRB(left, top, right, bottom);
    }

    /// <summary>
    /// Both dimensions start at the font size, so an empty list measures size by size and short
    /// items never shrink below it.
    /// </summary>
    private SizeF MeasureItems()
    {
        float width = font.GetSize(),
            height = font.GetSize();

        for (int i = 0; i < items.Count; i++)
        {
            string s = items[i];
            SizeF itemSize = font.MeasureString(s);

            if (itemSize.Width > width)
                width = itemSize.Width;
            if (itemSize.Height > height)
                height = itemSize.Height;

        }
        return new SizeF(width, height);
    }


    protected override PartType GetKind()
    {
        return PartType.List;
    }

    protected override int GetDefaultFlags()
    {
        // Adds the 131072 bit to whatever flags the base class sets.
        return 131072 | base.GetDefaultFlags();
    }


    /// <summary>
    /// Items are written with a space between them but none after the last; the selected item's
    /// text is written again as its own entry.
    /// </summary>
    protected override void WriteContent(IBinaryWriter msg)
    {
        msg.WriteKey(StringTable2.Lookup(-2076952838));
        msg.BeginArray();
        for (int i = 0; i < items.Count; i++)
        {
            msg.WriteUnicodeString(items[i]);
            if (i < items.Count - 1)
                msg.WriteSpace();
        }
        msg.EndArray();
        msg.WriteUnicodeEntry(StringTable2.Lookup(-2076965391), items[selectedIndex]);
        msg.WriteEncryptedEntry(StringTable2.Lookup(-2076952841), this.FormatStyleRef(font, this.GetPrimaryPaint()));
        msg.WriteKey(StringTable2.Lookup(-2076952925));
        msg.BeginDictionary();
        msg.WriteObjectEntry(StringTable2.Lookup(-2076952871), (BlockWriter)label);
        msg.EndDictionary();
    }

    protected override void WriteExtra(IClipboardLoader vis)
    {
        base.WriteExtra(vis);
        label.WriteTo(vis);
    }

    private void BuildLabel()
    {
        label = new LabelLayout(this.GetSource());
        // The label area starts at the origin and takes the element's current width and height.
        label.SetArea(new RectangleF(0f, 0f, this.GetBounds().Width, this.GetBounds().Height));
        DrawLabel(label.GetOutput());
    }

    private void DrawLabel(Output gr)
    {
        DrawingElement.WriteRectangleBorders(gr, label.GetArea(), borderColor, this.GetSecondaryPaint());
        DrawingElement.WriteBeginGroup(gr);
        DrawingElement.WriteColorTag(gr, this.GetPrimaryPaint(), false);
        DrawEntry it = this.WriteFontRef(gr, font);
        // For bounds 14 high and a 12-point font, the size tag is 14 - 12 - 1 = 1.
        DrawingElement.WriteSizeTag(gr, this.GetBounds().Height - font.GetSize() - 1f);
        DrawingElement.WriteCoordinates(gr, 0f, 0f);
        DrawingElement.WriteText(gr, items[selectedIndex], it, font.GetSize());
        DrawingElement.WriteEndGroup(gr);
    }

    /// <summary>
    /// Every item's text, not only the selected one drawn in the label, is added to the font's
    /// registry entry.
    /// </summary>
    private void RegisterItems()
    {
        DrawEntry wtl = this.GetSource().GetFontRegistry().GetEntry(font);
        foreach (string listItem in items)
        {
            wtl.AddText(listItem);
        }
    }
}
