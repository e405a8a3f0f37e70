/*
 * Base for font glyph mappers that keeps two caches, one keyed by glyph id and one keyed by
 * character code. GetFontGlyph looks up a character's glyph entry in the font, turns its id into a
 * glyph through GetGlyph, and caches the result by character. GetGlyph calls the abstract
 * GetGlyphIndex on a cache miss. MapText runs every code point through this path to fill the
 * caches.
 */
using System.Drawing;
using System.IO;

internal abstract class GlyphMapperBase
{
    private readonly FontMatch fontMatch;
    private FontStyle fontStyle;
    private string fontName;

    public abstract void WriteTo(Stream stream);
    public abstract void ReadFrom(Stream stream);
    public abstract void ReadGlyphData(Stream stream);
    protected abstract int GetGlyphIndex(int glyphId);
    public abstract bool IsLoaded();

    /// <summary>
    /// Keyed by glyph id; filled by GetGlyph.
    /// </summary>
    private readonly IndexedList2<int> glyphCache = new IndexedList2<int>();
    /// <summary>
    /// Keyed by character code; filled by SetCachedGlyph.
    /// </summary>
    private readonly IndexedList2<int> charGlyphCache = new IndexedList2<int>();

    protected GlyphMapperBase(FontMatch fontMatch)
    {
        this.fontMatch = fontMatch;
    }

    protected void MapFallbackGlyph()
    {
        // Maps one specific glyph entry and caches it under a character code from the same font
        // object.
        int glyph = this.GetGlyph(this.Font().adbx().bhko().aooo());
        this.SetCachedGlyph(this.Font().adbx().bhko().aoon(), glyph);
    }

    public int GetGlyph(int glyphId)
    {
        if (this.glyphCache.afnr(glyphId))
        {
            return this.glyphCache[glyphId];
        }
        if (this.fontMatch.adbx().bhkt(glyphId) == null)
        {
            // A glyph id with no font data returns whatever is stored at key 0 and caches nothing.
            return this.glyphCache[0];
        }
        int glyph = this.GetGlyphIndex(glyphId);
        this.glyphCache.afnn(glyphId, glyph);
        return glyph;
    }

    public void SetCachedGlyph(int charCode, int glyph)
    {
        // The first value for a code wins; later values for the same code are ignored.
        if (!this.charGlyphCache.afnr(charCode))
        {
            this.charGlyphCache[charCode] = glyph;
        }
    }

    public int GetFontGlyph(int charCode)
    {
        if (this.charGlyphCache.afnr(charCode))
        {
            return this.charGlyphCache[charCode];
        }
        GlyphEntry entry = this.Font().adbx().bhkp(charCode);
        int glyph = this.GetGlyph(entry.aooo());
        this.SetCachedGlyph(charCode, glyph);
        return glyph;
    }

    public void MapText(string text)
    {
        // The returned glyphs are discarded; the call fills both caches as a side effect.
        foreach (int codePoint in new CodePointEnumerator(text))
        {
            this.GetFontGlyph(codePoint);
        }
    }

    protected static void ReportMessage(ILogSink sink, LogLevel level, string message)
    {
        // A null sink drops the message silently.
        if (sink != null)
        {
            sink.Emit(level, LogCategory.Font, message);
        }
    }

    public FontMatch Font()
    {
        return this.fontMatch;
    }

    public IndexedList2<int> GlyphCache()
    {
        return this.glyphCache;
    }

    public IndexedList2<int> CharGlyphCache()
    {
        return this.charGlyphCache;
    }

    public FontStyle GetFontStyle()
    {
        return this.fontStyle;
    }

    public void SetFontStyle(FontStyle style)
    {
        this.fontStyle = style;
    }

    public string GetFontName()
    {
        return this.fontName;
    }

    public void SetFontName(string name)
    {
        this.fontName = name;
    }
}
