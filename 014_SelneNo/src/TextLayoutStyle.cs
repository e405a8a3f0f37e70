/// <summary>
/// Holds style tables, class and id maps, margins and a font name and style for text layout, while
/// its ITypeface members return fixed values: an empty name, zero widths and heights, and the left
/// margin as spacing. GetOrCreateGlyph builds a glyph from a layout's fill path and run bounds,
/// reusing one from a shared static cache when an entry is there.
/// </summary>
[Configuration(FormatKind.Serialized)]
internal sealed class TextLayoutStyle : ITypeface
{
    [Serialized]
    private global::System.Collections.Hashtable attributeTable = new global::System.Collections.Hashtable();
    [Serialized]
    private global::System.Collections.Hashtable styleTable = new global::System.Collections.Hashtable();
    [Serialized]
    internal global::System.Collections.Generic.Dictionary<string, string> classMap = new global::System.Collections.Generic.Dictionary<string, string>();
    [Serialized]
    internal global::System.Collections.Generic.Dictionary<string, string> idMap = new global::System.Collections.Generic.Dictionary<string, string>();
    /// <summary>
    /// Both margins start at -1; GetSpacing returns leftMargin as it stands.
    /// </summary>
    [Serialized]
    internal float leftMargin = -1f;
    [Serialized]
    internal float topMargin = -1f;
    [Serialized]
    private string fontName = string.Empty;
    [Serialized]
    private string fontStyle = string.Empty;
    public TextLayoutStyle()
    {
    }

    /// <summary>
    /// Shared by all instances; only key 0 is read, and a missing entry returns null, which turns
    /// caching off.
    /// </summary>
    internal static readonly global::System.Collections.IDictionary glyphCache = new global::System.Collections.Generic.Dictionary<int, jbj>();
    [global::System.Runtime.CompilerServices.SpecialName]
    public string GetName()
    {
        return string.Empty;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public float GetSpacing()
    {
        return leftMargin;
    }

    public global::System.Collections.Hashtable GetAttributeTable()
    {
        return attributeTable;
    }

    public void SetAttributeTable(global::System.Collections.Hashtable value)
    {
        attributeTable = value;
        return ;
    }

    public global::System.Collections.Hashtable GetStyleTable()
    {
        return styleTable;
    }

    public void SetStyleTable(global::System.Collections.Hashtable value)
    {
        styleTable = value;
        return ;
    }

    public string GetFontName()
    {
        return fontName;
    }

    public void SetFontName(string value)
    {
        fontName = value;
        return ;
    }

    public string GetFontStyle()
    {
        return fontStyle;
    }

    public void SetFontStyle(string value)
    {
        fontStyle = value;
        return ;
    }

    public static float GetDefaultSize()
    {
        return 8f;
    }

    public ITypeface CreateWithSpacing(float spacing)
    {
        return new TextLayoutStyle();
    }

    public float GetWidth(int first, int second)
    {
        return 0.0f;
    }

    public float GetHeight(int first, int second)
    {
        return 0.0f;
    }

    public static jbj.jbk GetOrCreateGlyph(TextLayoutStyle style, char character, GlyphLayout layout, int index, global::System.Drawing.PointF origin)
    {
        jbj cache = (jbj)glyphCache[0];
        jbj.jbk glyph = null;
        
        if (cache != null)
        {
            // A cached glyph for this character, when there is one, is returned without touching
            // the layout.
            glyph = cache.cjbn(character);
        }

        if (glyph == null)
        {
            global::System.Drawing.Drawing2D.GraphicsPath fill = layout.GetFill(index);
            kqa run = layout.GetGlyphRun(index);
            
            // With no glyph run at this index no glyph is made and null is returned.
            if (run != null)
            {
                global::System.Drawing.RectangleF bounds = run.pyo();
                
                // In legacy mode the fill path is moved by minus the origin before the glyph is
                // built from it: an origin of (5, 3) shifts every point by (-5, -3).
                if (GlyphPathCache.GetLegacyMode())
                {
                    using (global::System.Drawing.Drawing2D.Matrix matrix = new global::System.Drawing.Drawing2D.Matrix())
                    {
                        matrix.Translate(-origin.X, -origin.Y);
                        fill.Transform(matrix);
                    }
                }

                glyph = new jbj.jbk(fill, bounds);
                
                // The new glyph is stored under its character so later calls for it reuse it.
                if (cache != null)
                {
                    cache.cjbo(character, glyph);
                }
            }

        }

        return glyph;
    }
}
