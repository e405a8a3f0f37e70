/// <summary>
/// Wraps another font factory. File and name lookups pass straight through. Per-character fallback
/// first tries one named font for code points 3584 to 3711 and otherwise defers to the inner
/// factory.
/// </summary>
internal sealed class FontFallbackWrapper : IFontFactory
{
    private readonly IFontFactory inner;
    public FontFallbackWrapper(IFontFactory inner)
    {
        this.inner = inner;
    }
    public FontMatch CreateFontFromFile(string name, System.Drawing.FontStyle style)
    {
        return inner.CreateFontFromFile(name, style);
    }
    public FontMatch FindFont(string name, System.Drawing.FontStyle style)
    {
        return inner.FindFont(name, style);
    }
    public FontMatch FindFont(FontMatch font, int codePoint, bool strict)
    {
        // When the current font's name should be kept, null is returned and no fallback is
        // searched at all.
        if (FontUtilities.ShouldKeepFontName(font.GetName()))
        {
            return null;
        }
        if (3584 <= codePoint && codePoint <= 3711)
        {
            FontMatch fallback = inner.FindFont(StringTable2.Lookup(-2076961204), System.Drawing.FontStyle.Regular);
            // The named font is used only if it exists and covers the code point under the same
            // strictness; otherwise the ordinary inner search runs.
            if (fallback != null && fallback.GetGlyphCoverage().HasGlyph(codePoint, strict))
            {
                return fallback;
            }
        }
        return inner.FindFont(font, codePoint, strict);
    }
}
