/*
 * Decides whether a shaped cluster needs fallback: only a cluster with one codepoint and one
 * glyph, whose glyph index matches the font's character map entry, returns false.
 */
using ZenbeMex.Shaping;

internal static class ClusterFallbackChecker
{
    public static bool NeedsFallback(Cluster cluster, FontBase font)
    {
        if (cluster.Codepoints.Length != 1 || cluster.Glyphs.Length != 1)
        {
            return true;
        }
        GlyphEntry glyph = font.GetFontData().GetCharacterMap().GetGlyph(cluster.Codepoints[0]);
        return glyph == null || glyph.GetGlyphIndex() != cluster.Glyphs[0].GlyphIndex;
    }
}
