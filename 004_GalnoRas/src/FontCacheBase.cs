/*
 * Abstract base for a font cache that turns text code points into glyph indices through two lazily
 * filled caches. GetGlyphIndex fills indexCache from the subclass's MapGlyphIndex. GetCachedIndex
 * fills mappingCache by first taking the code point's metrics and resolving their origin X through
 * GetGlyphIndex. MapText runs every code point of a string through GetCachedIndex to fill these
 * caches ahead of use. Subclasses supply stream output, buffer creation and the readiness check.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;

internal abstract class FontCacheBase
{
    protected FontCacheBase(FontDescriptor2 fontDescriptor)
    {
        this.fontDescriptor = fontDescriptor;
    }

    [MarkerAttribute2(true)]
    public abstract void WriteToStream(Stream stream);

    [MarkerAttribute2(true)]
    public abstract void SaveToStream(Stream stream);

    [MarkerAttribute2(true)]
    public abstract void ExportToStream(Stream stream);

    [MarkerAttribute2(true)]
    public abstract IntKeyDictionary<PageBufferHolder> CreateBuffers(IProcessor processor);

    protected abstract int MapGlyphIndex(int codePoint);

    public abstract bool IsReady();

    /// <summary>
    /// Resolves the default metrics' origin X to a glyph index and records it under the default
    /// metrics' position. If that position is already mapped, SetMapping leaves the existing entry.
    /// </summary>
    protected void ApplyDefaultMapping()
    {
        int fontCharset = GetGlyphIndex(GetContext().GetGlyphMap().GetDefaultMetrics().GetOriginX());
        SetMapping(GetContext().GetGlyphMap().GetDefaultMetrics().GetPosition(), fontCharset);
    }

    public int GetGlyphIndex(int codePoint)
    {
        if (indexCache.HasKey(codePoint))
        {
            return indexCache[codePoint];
        }
        if (fontDescriptor.GetGlyphMap().FindGlyph(codePoint) == null)
        {
            // A code point the glyph map cannot find is not cached; it gets whatever index is
            // cached under code point 0.
            return indexCache[0];
        }
        int num = MapGlyphIndex(codePoint);
        indexCache.Add(codePoint, num);
        return num;
    }

    public void SetMapping(int codePoint, int glyphIndex)
    {
        // The first mapping wins, and later calls for the same code point are ignored.
        if (!mappingCache.HasKey(codePoint))
        {
            mappingCache[codePoint] = glyphIndex;
        }
    }

    public int GetCachedIndex(int codePoint)
    {
        if (mappingCache.HasKey(codePoint))
        {
            return mappingCache[codePoint];
        }
        var metrics = GetContext().GetGlyphMap().GetMetrics(codePoint);
        // The lookup goes through the metrics' origin X rather than the code point itself, so code
        // points with the same origin share a glyph index.
        int num = GetGlyphIndex(metrics.GetOriginX());
        SetMapping(codePoint, num);
        return num;
    }

    public void MapText(string text)
    {
        using IEnumerator<int> enumerator = new CodePointEnumerator(text).GetEnumerator();
        while (enumerator.MoveNext())
        {
            int num = enumerator.Current;
            GetCachedIndex(num);
        }
    }

    protected static void AddMessage(IProcessor processor, LogLevel3 level, string message)
    {
        if (processor != null)
        {
            processor.AddMessage(level, LogCategory.Fonts, message);
        }
    }

    public FontDescriptor2 GetContext()
    {
        return fontDescriptor;
    }

    public SortedValueList<int> GetIndexCache()
    {
        return indexCache;
    }

    public SortedValueList<int> GetMappingCache()
    {
        return mappingCache;
    }

    public FontStyle GetFontStyle()
    {
        return fontStyle;
    }

    public void SetFontStyle(FontStyle style)
    {
        fontStyle = style;
    }

    public string GetFontName()
    {
        return fontName;
    }

    public void SetFontName(string name)
    {
        fontName = name;
    }

    private readonly FontDescriptor2 fontDescriptor;

    private readonly SortedValueList<int> indexCache = new();

    private readonly SortedValueList<int> mappingCache = new();

    private FontStyle fontStyle;

    private string fontName;
}
