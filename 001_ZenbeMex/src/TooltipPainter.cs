/*
 * Draws a chart element that shows the selected entry from a list of strings and writes a
 * description of its content. The constructor reads the selected index, the items and the font
 * from the options. It picks one of two background colors from a canvas flag and passes
 * ComputeBounds' rectangle to eipo. It then builds the layout, which is sized from eipt(), and
 * registers the glyphs of every item. Render draws the base element and then the layout built once
 * in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class TooltipPainter : ChartElementBase
{
    private readonly int selectedIndex;
    private readonly IList<string> items;
    private LayoutBuilder4 layoutBuilder;
    private readonly FontRun font;
    private readonly ColorValue backgroundColor;

    internal TooltipPainter(ChartCanvas d, ChartOptions e) : base(d, e)
    {
        selectedIndex = e.cryr();
        items = e.cryq();
        font = e.cryp();
        backgroundColor = d.dibz().errj().clpc() ? ColorValue.azbo : ColorValue.azgt;
        eipo(ComputeBounds(d, e.djsy()));
        BuildLayout();
        RegisterGlyphs();
    }

    /// <summary>
    /// The box starts 1.75 left of the mapped point and is clipped to eipm's size; for example,
    /// point (100,50) with text 40x12 gives right 98.25+40+10+3.5=151.75 and bottom 50+12+2=64.
    /// </summary>
    private RectangleF ComputeBounds(ChartCanvas d, PointF e)
    {
        SizeF sizeF = MeasureItems();
        PointF pointF = d.GetRenderer().burz(e);
        float num = pointF.X - 1.75f;
        float num2 = pointF.Y;
        float x = num + sizeF.Width + 10f + 3.5f;
        float y = num2 + sizeF.Height + 2f;
        x = Math.Min(x, (float)eipm.GetWidth());
        y = Math.Min(y, (float)eipm.GetHeight());
        return RectangleF.FromLTRB(num, num2, x, y);
    }

    private SizeF MeasureItems()
    {
        // Both sizes start at the font size, so an empty list or small text still measures at
        // least that much.
        float width = font.GetSize();
        float height = font.GetSize();
        for (int index = 0; index < items.Count; index++)
        {
            string s = items[index];
            SizeF sizeF = font.MeasureText(s);
            if (sizeF.Width > width)
                width = sizeF.Width;
            if (sizeF.Height > height)
                height = sizeF.Height;
        }
        return new SizeF(width, height);
    }

    protected override LayoutKind2 GetKind()
    {
        return LayoutKind2.Custom;
    }

    protected override int GetStyleFlags()
    {
        // ORs one fixed flag bit into the base style flags.
        return 131072 | base.GetStyleFlags();
    }

    protected override void WriteContent(ElementWriter2 d)
    {
        d.ayfz("pptsObjectsHeader");
        d.ayfu();
        for (int index = 0; index < items.Count; index++)
        {
            d.ayfx(items[index]);
            // The separator ayfz() is written between items only, not after the last one.
            if (index < items.Count - 1)
                d.ayfz();
        }
        d.ayfv();
        d.ayfx("iPptsListSelection", items[selectedIndex]);
        d.ayfw("rcArea", eipo(font, eipv()));
        d.ayfz("objrcArea");
        d.ayfw();
        d.ayfz("txflTextBoxFormatLinks", layoutBuilder);
        d.ayfx();
    }

    protected override void Render(RenderContext3 d)
    {
        base.Render(d);
        layoutBuilder.dibz(d);
    }

    private void BuildLayout()
    {
        layoutBuilder = new LayoutBuilder4(dibz());
        layoutBuilder.bdnv(new RectangleF(0f, 0f, eipt().Width, eipt().Height));
        DrawContent(layoutBuilder.csal());
    }

    private void DrawContent(DrawingSurface d)
    {
        eipo(d, layoutBuilder.bdnv(), backgroundColor, eipw());
        eipo(d);
        eipo(d, eipv(), false);
        GlyphMapper2 mapper = eipo(d, font);
        eipo(d, eipt().Height - font.GetSize() - 1f);
        eipo(d, 0.0f, 0.0f);
        // Only the selected item is drawn; the other items are only written out and have their
        // glyphs registered.
        eipo(d, items[selectedIndex], mapper, font.GetSize());
        eipp(d);
    }

    private void RegisterGlyphs()
    {
        GlyphMapper2 mapper = dibz().errp().bkun(font);
        foreach (string text in this.items)
            mapper.eivk(text);
    }
}
