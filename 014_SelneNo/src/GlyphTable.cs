/*
 * Maps character codes to glyph metrics held in a Hashtable. For symbol fonts, a failed lookup is
 * retried once with the code moved out of or into the symbol range through SymbolFontHelper.
 * GetGlyph and FindByOldIndex fall back to MissingGlyph, then to the space glyph, and throw
 * InvalidOperationException when neither exists.
 */
using System;
using System.Collections;

internal sealed class GlyphTable
{
    private GlyphMetrics2 missingGlyph;
    private bool isSymbolFont;
    private readonly Hashtable glyphs = new Hashtable();
    public GlyphTable(bool isSymbolFont)
    {
        this.isSymbolFont = isSymbolFont;
    }
    public GlyphMetrics2 this[char charCode]
    {
        get
        {
            // Hashtable returns null for an absent key, so a miss casts to null instead of
            // throwing.
            var glyph = (GlyphMetrics2)glyphs[charCode];
            if (glyph != null)
            {
                return glyph;
            }
            if (isSymbolFont)
            {
                if (SymbolFontHelper.IsInSymbolRange(charCode))
                {
                    // A code inside the symbol range is retried with the offset stripped; any
                    // other code is retried with the offset added. There is only one retry, and it
                    // may also return null.
                    return (GlyphMetrics2)glyphs[SymbolFontHelper.StripSymbolOffset(charCode)];
                }
                return (GlyphMetrics2)glyphs[SymbolFontHelper.AddSymbolOffset(charCode)];
            }
            return null;
        }
        set { glyphs[charCode] = value; }
    }
    public int Count { get { return glyphs.Count; } }
    /// <summary>
    /// Keyed by the glyph's own CharCode, so adding a second glyph with the same code replaces the
    /// first.
    /// </summary>
    public void Add(GlyphMetrics2 glyph)
    {
        this.glyphs[glyph.CharCode] = glyph;
    }
    public GlyphMetrics2 MissingGlyph { get { return this.missingGlyph; } set { this.missingGlyph = value; } }
    public GlyphMetrics2 GetGlyph(char charCode)
    {
        var glyph = this[charCode];
        if (glyph != null)
        {
            return glyph;
        }
        return this.GetFallbackGlyph();
    }
    /// <summary>
    /// A linear scan over the table. Hashtable gives no order, so when several glyphs share an old
    /// index, which one is returned is not fixed.
    /// </summary>
    public GlyphMetrics2 FindByOldIndex(int oldIndex)
    {
        foreach (GlyphMetrics2 glyph in glyphs.Values)
        {
            if (glyph.OldGlyphIndex == oldIndex)
            {
                return glyph;
            }
        }
        return this.GetFallbackGlyph();
    }
    private GlyphMetrics2 GetFallbackGlyph()
    {
        var glyph = this.missingGlyph;
        if (glyph != null)
        {
            return glyph;
        }
        // Goes through the indexer, so for symbol fonts the space lookup also gets the
        // symbol-range retry.
        glyph = this[' '];
        if (glyph != null)
        {
            return glyph;
        }
        throw new InvalidOperationException(StringDecoder.DecodeString(313137579));
    }
}
