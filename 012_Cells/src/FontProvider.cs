/*
 * Passes font queries to the font manager that a subclass supplies through GetFontFamily, and adds
 * alias resolution and a glyph coverage check. GetFont resolves an alias before the lookup and
 * turns any exception into null. ContainsAllCharacters uses GetFont to decide whether every
 * decoded code point of a text has a glyph.
 */
using System.Drawing;
using System.Drawing.Text;

internal abstract class FontProvider
{
    public virtual PrivateFontCollection GetPrivateFontCollection(FileSourceBase source) { return GetFontFamily().LoadPrivateFont(source); }

    protected abstract FontManager GetFontFamily();

    [Toggle(true)]
    public virtual TextMeasurer4 GetFont(string name, System.Drawing.FontStyle style, bool exact)
    {
        try
        {
            // Any exception from alias resolution or lookup becomes null, which
            // ContainsAllCharacters reads as unsupported.
            return GetFontFamily().GetFont(GetFontFamily().ResolveAlias(name), style, exact);
        }
        catch
        {
            return null;
        }
    }

    [Toggle(true)]
    public virtual TextMeasurer4 GetFontByName(string name, System.Drawing.FontStyle style, bool exact)
    {
        return GetFontFamily().GetFontWithFallback(name, style, exact);
    }

    [Toggle(true)]
    public virtual FontHandle GetFontWithSize(string name, float size, System.Drawing.FontStyle style)
    {
        return GetFontFamily().GetSizedFont(name, size, style);
    }

    [Toggle(true)]
    public bool SupportsText(string name, System.Drawing.FontStyle style, string text)
    {
        // Passes checkBold as false, so a non-bold font returned for a bold request still counts.
        return ContainsAllCharacters(name, style, text, false);
    }

    [Toggle(true)]
    public bool ContainsAllCharacters(string name, System.Drawing.FontStyle style, string text, bool checkBold)
    {
        TextMeasurer4 font = GetFont(name, style, false);

        if (font == null)
        {
            return false;
        }

        // With checkBold set, a bold request served by a font without bold fails even when every
        // glyph exists.
        if (checkBold && (style & System.Drawing.FontStyle.Bold) != 0 && (font.Style() & System.Drawing.FontStyle.Bold) == 0)
        {
            return false;
        }

        foreach (IndexRange2 range in CharMapper.GetInstance().Decode(text))
        {
            int codepoint = range.Start;

            // Line feed and carriage return are skipped, so line breaks never need glyphs.
            switch (codepoint)
            {
                case 0xa:
                case 0xd:
                    continue;
            }

            if (!font.Glyphs().Contains(codepoint))
            {
                return false;
            }
        }

        // Empty text decodes to no ranges, so the result is true.
        return true;
    }

    [Toggle(true)]
    public virtual TextMeasurer4 GetFontBySize(System.Drawing.FontStyle style, int codePoint)
    {
        return GetFontFamily().FindFontForCharacter(style, codePoint);
    }

    [Toggle(true)]
    public virtual TextMeasurer4 GetFontByFamily(System.Drawing.FontStyle style, string text)
    {
        return GetFontFamily().FindFontForText(style, text);
    }

    [Toggle(false)]
    public virtual string ResolveFamilyName(string name)
    {
        return GetFontFamily().ResolveAlias(name);
    }
}
