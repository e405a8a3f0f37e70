/*
 * Feeds the glyphs of a chosen list to a GlyphRun2 visitor. Each public Register overload finds a
 * UshortListRecord, one by index and one by tag. The private overload then sets that record as the
 * visitor's layout, fetches each glyph index through the glyph source and has each glyph accept
 * the visitor in list order.
 */
using System;

internal sealed class ItemVisitor : IRegistry2
{
    private ItemCollection items;
    private IParseHandle parseHandle;
    private IGlyphSource glyphSource;

    internal ItemVisitor(ItemCollection document, IParseHandle glyphRenderer, IGlyphSource svgMetricsHelper)
    {
        // Only the collection is checked for null; the handle and the source are stored as given.
        if (document == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312505878));

        this.items = document;
        this.parseHandle = glyphRenderer;
        this.glyphSource = svgMetricsHelper;
    }

    public void Register(int index, GlyphRun2 fontVisitor) {
        this.Register(this.items[index], fontVisitor);
    }

    public void Register(string tag, GlyphRun2 fontVisitor) {
        this.Register(this.items.FindByTag(tag), fontVisitor);
    }

    private void Register(UshortListRecord tables, GlyphRun2 fontVisitor) {
        // A null record is rejected before the visitor's layout is touched.
        if (tables == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312506827));

        fontVisitor.SetLayout(tables);

        foreach (var glyphIndex in tables.ToUshortArray()) {
            var glyph = this.glyphSource.GetGlyph(this.parseHandle, glyphIndex);
            glyph.Accept(fontVisitor);
        }
    }
}
