/// <summary>
/// Gives access to a run collector, layout spacing, a font factory and a glyph shaper.
/// </summary>
internal interface ITextRenderContext
{
    IRunCollector GetFontFamily();

    ILayoutSpacing GetLayoutSpacing();

    IFontFactory GetFontFactory();

    IGlyphShaper GetGlyphShaper();
}
