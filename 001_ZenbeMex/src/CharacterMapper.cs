/*
 * Maps character codes to glyph values for a font through two caches and leaves the actual lookup
 * to subclasses through MapCharacter. GetMetric first translates a code through the font's
 * character map and then asks GetGlyph for the mapped code. GetGlyph calls MapCharacter only on a
 * cache miss, and only for codes the map has a glyph for. ProcessText sends every code point of a
 * string through GetMetric to fill both caches ahead of use. ApplyDefaults stores the glyph for
 * the character map's default entry.
 */
using System.Drawing;
using System.IO;

internal abstract class CharacterMapper
{
    private readonly Font2 _font;
    private FontStyle _style;
    private string _fontName;

    public abstract void LoadRegularStream(Stream stream);

    public abstract void LoadBoldStream(Stream stream);

    public abstract void LoadItalicStream(Stream stream);

    protected abstract int MapCharacter(int code);

    public abstract bool IsReady();

    /// <summary>
    /// Keyed by mapped code and filled only by GetGlyph.
    /// </summary>
    private readonly Deferred<int> _widthCache = new Deferred<int>();
    /// <summary>
    /// Keyed by the original code and filled through CacheGlyph, so a repeated GetMetric call skips
    /// the character map.
    /// </summary>
    private readonly Deferred<int> _glyphCache = new Deferred<int>();

    protected CharacterMapper(Font2 font)
    {
        _font = font;
    }

    protected void ApplyDefaults()
    {
        int glyph = GetGlyph(FontSource().GetCharMap().GetDefaultEntry().GetMappedCode());
        CacheGlyph(FontSource().GetCharMap().GetDefaultEntry().GetCode(), glyph);
    }

    public int GetGlyph(int code)
    {
        if (_widthCache.ContainsKey(code))
        {
            return _widthCache[code];
        }
        // Codes the character map has no glyph for are not cached; they get whatever the width
        // cache holds under key 0.
        if (_font.GetCharMap().FindGlyph(code) == null)
        {
            return _widthCache[0];
        }
        int glyph = MapCharacter(code);
        _widthCache.Add(code, glyph);
        return glyph;
    }

    public void CacheGlyph(int code, int glyph)
    {
        // The first value stored for a code wins, and later calls with the same code leave it
        // unchanged.
        if (!_glyphCache.ContainsKey(code))
        {
            _glyphCache[code] = glyph;
        }
    }

    public int GetMetric(int code)
    {
        if (_glyphCache.ContainsKey(code))
        {
            return _glyphCache[code];
        }
        ColumnBounds entry = FontSource().GetCharMap().GetEntry(code);
        int glyph = GetGlyph(entry.GetMappedCode());
        CacheGlyph(code, glyph);
        return glyph;
    }

    public void ProcessText(string text)
    {
        foreach (int codePoint in new CodePointEnumerator(text))
        {
            GetMetric(codePoint);
        }
    }

    protected static void ReportWarning(IWarningHandler handler, LogLevel2 level, string message)
    {
        if (handler != null)
        {
            handler.Warn(level, WarningKind.Font, message);
        }
    }

    public Font2 FontSource()
    {
        return _font;
    }

    public Deferred<int> GetWidthCache()
    {
        return _widthCache;
    }

    public Deferred<int> GetGlyphCache()
    {
        return _glyphCache;
    }

    public FontStyle Style()
    {
        return _style;
    }

    public void SetStyle(FontStyle style)
    {
        _style = style;
    }

    public string FontName()
    {
        return _fontName;
    }

    public void SetFontName(string fontName)
    {
        _fontName = fontName;
    }
}
