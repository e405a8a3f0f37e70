using System.Collections.Generic;
using System.Drawing;

internal class FontProvider : FontResolverBase
{
    /// <summary>
    /// Font handle
    /// </summary>
    private FontCache fontSystem;

    /// <summary>
    /// The font system synch.
    /// </summary>
    private readonly object _fontSystemSynch = new object();

    /// <summary>
    /// Sources should be added before the first lookup. Font data is built once, so later sources
    /// are ignored until the cache is rebuilt.
    /// </summary>
    private List<FontSource> _fontSources = new List<FontSource>();

    public FontProvider()
    {
    }

    public FontProvider AddSource(FontSource fontSource)
    {
        lock (_fontSystemSynch)
        {
            this._fontSources.Add(fontSource);
        }

        return this;
    }

    [PortingFlag(false)]
    private FontCache LoadFontsSystem()
    {
        var allGlyphs = new List<FontDataSource>();
        if (_fontSources != null)
        {
            // Every font data item from every source is flattened into one array for the cache.
            _fontSources.ForEach(fontSource =>
            {
                foreach (FontDataSource glyph in fontSource.GetFontData())
                {
                    allGlyphs.Add(glyph);
                }
            });
        }

        return new FontCache(allGlyphs.ToArray());
    }

    public override FontMetrics2 TryFindTypeface(string fontName, FontStyle fontStyle)
    {
        return GetFontsSystem().FindFont(fontName, fontStyle, false);
    }

    internal override FontMetrics2 FindFallbackTypeface(FontStyle fontStyle)
    {
        // This resolver has no fallback or default font. Only name lookups are supported.
        throw new System.NotSupportedException();
    }

    internal override FontMetrics2 GetDefaultTypeface()
    {
        throw new System.NotSupportedException();
    }

    public List<string> GetFontNames()
    {
        return GetFontsSystem().GetFamilyNames();
    }

    public void ClearCache()
    {
        lock (_fontSystemSynch)
        {
            FontCache f = fontSystem;
            if (f == null)
            {
                return;
            }

            // Clearing empties the existing cache and drops the instance, so the next lookup
            // rebuilds it.
            f.Clear();
            fontSystem = null;
        }
    }

    private FontCache GetFontsSystem()
    {
        // Double-checked lazy loading builds the cache under the lock. The field is read once
        // into a local, as ClearCache may drop it meanwhile.
        FontCache f = fontSystem;
        if (f == null)
        {
            lock (_fontSystemSynch)
            {
                f = fontSystem;
                if (f == null)
                {
                    fontSystem = f = LoadFontsSystem();
                }
            }
        }

        return f;
    }
}
