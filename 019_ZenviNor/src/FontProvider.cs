/*
 * Serves text and glyph fonts from a shared cache plus a local table of font faces. The
 * OnNameLoaded and OnBytesLoaded hooks turn file paths or raw bytes into FontFace lists through
 * SchemaCache, and RegisterFont files each face under several family names in _loadedFonts, which
 * OnReset empties. LoadFontWithSize consults the cache first and the local table second, while the
 * other lookups go straight to GetCache().
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using ZenviNor;
using ZenviNor.Fonts;
using ZenviNor.Fonts.Shx;
using ZenviNor.Fonts.HarfBuzz;
using ZenviNor.Fonts.Ttf;
using ZenviNor.Fonts.WOFF;

internal class FontProvider : ResourceLoader
{
    private readonly Dictionary<string, FontFace> _loadedFonts;
    /// <summary>
    /// Indices passed to GetFamilyNameAt; each one gives a registered face another alias key, and
    /// the array is shared by all instances.
    /// </summary>
    private static int[] _missingCharPriorToDOpenType;

    public FontProvider(string[] names, byte[][] data) : base(names, data)
    {
        _loadedFonts = new Dictionary<string, FontFace>();
    }
    /// <exclude/>
    public override TextFont LoadFontWithSize(string name, float size, FontStyle3 style)
    {
        EnsureInitialized();
        // A face resolved through the cache and SchemaCache.FindEntry wins; otherwise the alias
        // table is tried, and its face is used only if SupportsStyle accepts the style. The result
        // is null when neither path succeeds.
        FontFace _matchingFont = null;
        GlyphFont _loadedFont = GetCache().LoadFont(name, style, false);
        if(_loadedFont != null)
        {
            _matchingFont = SchemaCache.FindEntry(_loadedFont);
        }
        if(_matchingFont != null)
        {
            return new TextFont(_matchingFont, size, style);
        }
        if (_loadedFonts.TryGetValue(name, out _matchingFont) && _matchingFont.SupportsStyle(style))
        {
            return new TextFont(_matchingFont, size, style);
        }

        return null;
    }

    public override GlyphFont LoadFont(string name, FontStyle3 style)
    {
        // Passes true as the third argument, whereas CreateFromStream passes false to the same
        // call.
        return GetCache().LoadFont(name, style, true);
    }
    /// <exclude/>
    public override NamedBlob[] __n6fe1dc2b607f81b9badd6be1()
    {
        return GetCache().GetFontInfos();
    }
    /// <exclude/>
    public override GlyphFont CreateFromStream(string name, FontStyle3 style)
    {
        return GetCache().LoadFont(name, style, false);
    }
    /// <exclude/>
    public override GlyphFont CreateFromName(string name, FontStyle3 style)
    {
        return GetCache().FindFont(name, style, false);
    }
    /// <exclude/>
    public override GlyphFont __n88e4d482acff134fc7ded693(FontStyle3 style)
    {
        return GetCache().FindDefaultFont(style);
    }

    protected override void OnReset()
    {
        base.OnReset();
        // Clears the aliases along with the base reset, so faces registered before the reset can
        // no longer be found by name.
        _loadedFonts.Clear();
    }

    protected override void OnNameLoaded(string path)
    {
        FontFace _currWoff = default(FontFace);
        var _fontCollection = SchemaCache.LoadFromFile(path);
        // A null result from LoadFromFile registers nothing.
        if(_fontCollection != null)
        {
            foreach (var _font in _fontCollection)
            {
                _currWoff = _font;
                RegisterFont(_currWoff);
            }
        }
    }

    protected override void OnBytesLoaded(byte[] data)
    {
        RegisterFonts(SchemaCache.LoadFromBytes(data));
    }

    private void RegisterFonts(List<FontFace> fonts)
    {
        FontFace _currWoff = default(FontFace);
        foreach (var _woffFont in fonts)
        {
            _currWoff = _woffFont;
            RegisterFont(_currWoff);
        }
    }

    private void RegisterFont(FontFace font)
    {
        // Iterate available preferred font names and create alias for all of them
        if (font != null)
        {
            for (int i = 0; i < _missingCharPriorToDOpenType.Length; i++)
            {
                // Alias keys are overwritten, so when two faces share a family name, the one
                // registered last is returned.
                _loadedFonts[font.GetFamilyNameAt(_missingCharPriorToDOpenType[i])] = font;
            }
        }
    }
}
