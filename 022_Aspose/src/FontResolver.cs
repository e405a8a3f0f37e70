/*
 * Resolves a font through a fixed chain of lookups that subclasses supply, and wraps the result as
 * TextFontMetrics with a size, a style and an optional capitals setting. Every CreateFont overload
 * ends in ResolveFont, so all of them share the same fallback order and the same failure.
 */
using System;
using System.Drawing;

internal abstract class FontResolver
{
    public abstract FontInfo FindFont(string fontName, FontStyle style);

    internal abstract FontInfo FindFontByStyle(FontStyle style);

    internal abstract FontInfo FindDefaultFont();

    protected FontResolver()
    {
    }

    public FontInfo ResolveFont(string fontName, FontStyle style, string fallbackFontName)
    {
        // The order is: the requested name, then the fallback name (only when it has text), then
        // any font matching the style, then the default font. The first non-null result wins. If
        // all four are null, an InvalidOperationException that names the requested font and style
        // is thrown.
        FontInfo font = FindFont(fontName, style);
        if (font == null && StringUtil.HasText(fallbackFontName))
        {
            font = FindFont(fallbackFontName, style);
        }

        if (font == null)
        {
            font = FindFontByStyle(style);
        }

        if (font == null)
        {
            font = FindDefaultFont();
        }

        if (font == null)
        {
            string message = string.Format(StringTable.DecodeString(2109716362), fontName, style);
            throw new InvalidOperationException(message);
        }

        return font;
    }

    public TextFontMetrics CreateFont(string fontName, float size, FontStyle style)
    {
        return CreateFont(fontName, size, style, (string)null);
    }

    public TextFontMetrics CreateFont(string fontName, float size, FontStyle style, Aspose.Drawing.FontCapitals capitals)
    {
        return CreateFont(fontName, size, style, null, capitals);
    }

    public TextFontMetrics CreateFont(string fontName, float size, FontStyle style, string fallbackFontName)
    {
        return new TextFontMetrics(size, style, ResolveFont(fontName, style, fallbackFontName));
    }

    public TextFontMetrics CreateFont(string fontName, float size, FontStyle style, string fallbackFontName, Aspose.Drawing.FontCapitals capitals)
    {
        return new TextFontMetrics(size, style, ResolveFont(fontName, style, fallbackFontName), capitals);
    }
}
