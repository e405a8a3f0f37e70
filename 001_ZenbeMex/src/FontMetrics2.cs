/*
 * Builds a font's metrics (family name, style, ascent, descent, per-code-point advance widths and
 * a missing-glyph width) from a FontBase in LoadMetrics. Every size is divided by the font's em
 * size and rounded to six decimals. This makes the values fractions of the em.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class FontMetrics2
{
    private string _familyName;
    private FontStyle _style;
    private float _ascentBase;
    private float _descentBase;
    private float _missingGlyphWidth;
    private IDictionary<Int32, float> _charWidths;

    public FontMetrics2()
    {
        // The empty dictionary must exist before LoadMetrics runs, because that method writes into
        // it by index rather than creating it.
        this.CharWidths = new Dictionary<Int32, float>();
    }

    public string FamilyName
    {
        get { return _familyName; }
        set { _familyName = value; }
    }

    [Converter(typeof(FontStyleConverter))]
    public FontStyle Style
    {
        get { return _style; }
        set { _style = value; }
    }

    public float AscentBase
    {
        get { return _ascentBase; }
        set { _ascentBase = value; }
    }

    public float DescentBase
    {
        get { return _descentBase; }
        set { _descentBase = value; }
    }

    public float MissingGlyphWidth
    {
        get { return _missingGlyphWidth; }
        set { _missingGlyphWidth = value; }
    }

    public IDictionary<Int32, float> CharWidths
    {
        get { return _charWidths; }
        set { _charWidths = value; }
    }

    internal void LoadMetrics(FontBase font)
    {
        this.FamilyName = font.GetFamilyName();
        this.Style = font.ResolveFontStyle().ToNativeFontStyle();
        this.AscentBase = Normalize(
           font.GetAscent(), font.GetFontEmSize());
        this.DescentBase = Normalize(font.GetDescent(),
           font.GetFontEmSize());
        List<Int32> codepoints = new List<Int32>();
        IndexedList<GlyphEntry>.Enumerator glyphs = font.ResolveFontStyle()
          .GetCharacterSet().GetGlyphEntries().GetEnumerator();
        while (glyphs.MoveNext())
        {
            codepoints.Add(glyphs.CurrentKey());
        }

        // Sorting makes the widths get requested and stored in ascending code point order.
        codepoints.Sort();
        foreach (Int32 cp in codepoints)
        {
            float width = font.GetGlyphAdvance(cp);
            float scaledWidth = Normalize(width, font.GetFontEmSize());
            // The indexer overwrites, so a repeated code point keeps its last width.
            CharWidths[cp] = scaledWidth;
        }

        {
            // The advance of code point 0 is used as the width for characters with no glyph.
            float width = font.GetGlyphAdvance(0);
            MissingGlyphWidth = Normalize(width, font.GetFontEmSize());
        }
    }

    private float Normalize(float value, float emSize)
    {
        // For example, an advance of 1229 in a 2048 em gives 0.60009765625, which is stored as
        // 0.600098. A zero em size gives infinity or NaN through float division, not an exception.
        return (float)Math.Round((double)(value / emSize), 6);
    }
}
