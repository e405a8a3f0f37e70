/*
 * Turns a string into clusters, one per code point, each holding a single glyph from the font's
 * glyph map. When mirroring is requested, brackets are swapped before lookup.
 */
using System.Collections.Generic;
using ZenbeMex.Shaping;

internal sealed class ClusterShaper : IGlyphShaper
{
    public static readonly ClusterShaper Instance = new ClusterShaper();
    public ClusterShaper() { }

    public Cluster[] Shape(string text, FontBase font, bool mirror, bool flag)
    {
        var clusters = new List<Cluster>(text.Length);
        foreach (int codePoint in new CodePointEnumerator(text))
        {
            int mapped = codePoint;
            // Only code points that fit in one char are mirrored, since the helper takes a char;
            // supplementary ones are looked up unchanged.
            if (mirror && !UnicodeHelper2.IsSupplementary(codePoint))
                mapped = BracketMirror.MirrorBracket((char)codePoint);
            GlyphEntry glyph = font.GetFontData().GetGlyphMap().GetGlyph(mapped);
            clusters.Add(new Cluster(new[] { mapped }, new[] { new Glyph(glyph.GetGlyphId(), (short)glyph.GetAdvance(), 0, 0) }));
        }
        return clusters.ToArray();
    }
}
