using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>Represents #Font Font</summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class GlyphFontData : IFontFace2
{
    /// <summary># Font Id Glyphs hash table</summary>
    [JsonProperty]
    private Hashtable glyphsId = new Hashtable();
    /// <summary>#Font Unicode Glyph Hahs table</summary>
    [JsonProperty]
    private Hashtable glyphsUnicode = new Hashtable();
    /// <summary>#Alt Glyphs Dictionary</summary>
    [JsonProperty]
    internal Dictionary<string, string> AltGlyphs = new Dictionary<string, string>();
    /// <summary>#Alt Glyph Define Dictionary</summary>
    [JsonProperty]
    internal Dictionary<string, string> AltGlyphDef = new Dictionary<string, string>();
    /// <summary>Glyph size</summary>
    [JsonProperty]
    internal float size = -1f;
    /// <summary>Font Scale</summary>
    [JsonProperty]
    internal float Scale = -1.0f;
    /// <summary>
    /// The class opts in, so only members marked JsonProperty are serialized. Name and units per em
    /// are kept as strings.
    /// </summary>
    [JsonProperty]
    private string name = string.Empty;
    /// <summary>font Units Per Em</summary>
    [JsonProperty]
    private string unitsPerEm = string.Empty;

    /// <summary>
    /// This static cache is shared by all instances and is not serialized. ResolveGlyphPath reads
    /// only the entry under key 0.
    /// </summary>
    internal static readonly IDictionary glyphCache = (IDictionary) new Dictionary<int, GlyphTable4>();

    
    /// <summary>Gets the font's family name(determines text style).</summary>
    public string FamilyName => string.Empty;

    
    /// <summary>Gets the font size in points.It means size of the "M" letter.</summary>
    /// <value>The same as Ascent+Descent.EmSize.</value>
    public float Size => this.size;

    
    /// <summary>Gets the & Font Id Glyphs hash table.</summary>
    public Hashtable GetGlyphsId() => this.glyphsId;

    
    /// <summary>Sets the specified &Font Id value.</summary>
    /// <param name="value"># Font Id hash table</param>
    public void SetGlyphsId(Hashtable value) => this.glyphsId = value;

    
    /// <summary>Gets the Glyph Hahs table.</summary>
    public Hashtable GetGlyphsUnicode() => this.glyphsUnicode;

    
    /// <summary>Sets the # Font Unicode Glyph value.</summary>
    /// <param name="value">#Font Unicode Glyph Hahs table</param>
    public void SetGlyphsUnicode(Hashtable value) => this.glyphsUnicode = value;

    
    /// <summary>Gets the name value.</summary>
    public string GetName() => this.name;

    
    /// <summary>Sets the name value.</summary>
    public void SetName(string value) => this.name = value;

    
    /// <summary>Gets the font Units Per Em value.</summary>
    public string GetUnitsPerEm() => this.unitsPerEm;

    
    /// <summary>Sets the font Units Per Em.</summary>
    public void SetUnitsPerEm(string value) => this.unitsPerEm = value;

    
    /// <summary>Gets the descent of the font.</summary>
    /// <returns>The descent of the font.</returns>
    public static float GetDescent() => 8f;

    /// <summary>Initializes a new font without parameters.</summary>
    public GlyphFontData()
    {
    }

    
    /// <summary>Retrieves a new font with the specified size.</summary>
    /// <param name="size">A new em-size value.</param>
    public IFontFace2 __nd869039c0aaaa7abc2af0a75(float size) => (IFontFace2) new GlyphFontData();

    
    /// <summary>Gets the horizontal advance for the given character code.</summary>
    public float __n1f239a7bf3ce4caa34d2e5e9(int charCode, int widths) => 0.0f;

    
    /// <summary>Retrieves the horizontal advance for the given character code.</summary>
    public float __na5f724ee2525e347e41e704f(int charCode, int widths) => 0.0f;

    /// <summary>Gets the cached path of a glyph, building and caching it when missing.</summary>
    /// <param name="t">The font.</param>
    /// <param name="chCode">The character.</param>
    /// <param name="drawTextMode">The glyph run.</param>
    /// <param name="fontSize">Font size</param>
    /// <param name="startPos">The start position.</param>
    public static GlyphTable4.GlyphPath ResolveGlyphPath(
      GlyphFontData t,
      char chCode,
      GlyphRun drawTextMode,
      int fontSize,
      PointF startPos)
    {
        // Only the table stored under key 0 is consulted, whatever font is passed. Without it,
        // paths are rebuilt on every call and never cached.
        GlyphTable4 table = (GlyphTable4) GlyphFontData.glyphCache[(object) 0];
        GlyphTable4.GlyphPath glyphPath = (GlyphTable4.GlyphPath) null;
        if (table != null)
            glyphPath = table.Lookup(chCode);
        if (glyphPath == null)
        {
            GraphicsPath graphicsPath = drawTextMode.GetGlyphPath(fontSize);
            GlyphMetricsInfo metrics = drawTextMode.bhoz(fontSize);
            // Without metrics the built path is dropped and null is returned.
            if (metrics != null)
            {
                RectangleF bounds = metrics.GetBoundsRect();
                // In debug mode the path is moved so that startPos becomes its origin before it is
                // cached.
                if (GlyphOutline.IsDebugMode())
                {
                    using (Matrix matrix = new Matrix())
                    {
                        matrix.Translate(-startPos.X, -startPos.Y);
                        graphicsPath.Transform(matrix);
                    }
                }
                glyphPath = new GlyphTable4.GlyphPath(graphicsPath, bounds);
                if (table != null)
                    table.Insert(chCode, glyphPath);
            }
            else
                graphicsPath?.Dispose();
        }
        return glyphPath;
    }
}
