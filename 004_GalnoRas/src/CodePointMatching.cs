/// <summary>
/// Decides, one code point at a time or across a string, whether a font's glyph map treats a
/// character as matching. A null font or code point 0 never matches. A code point without metrics
/// always matches. Otherwise its origin X must equal the origin X of the map's default metrics.
/// HasCodePoint only forwards to HasKerningPair.
/// </summary>
internal static class CodePointMatching {
    [MarkerAttribute2(true)]
    public static bool MatchesCodePoint(int codePoint, FontDescriptor2 font) {
        if (font == null) {
            return false;
        }
        if (codePoint == 0) {
            return false;
        }
        LayoutMetrics metrics = font.GetGlyphMap().GetMetrics(codePoint);
        if (metrics == null) {
            return true;
        }
        return metrics.GetOriginX() == font.GetGlyphMap().GetDefaultMetrics().GetOriginX();
    }
    public static bool ContainsMatchingCodePoint(string text, FontDescriptor2 font) {
        // Stops at the first matching code point, and an empty text yields false. The using block
        // disposes the enumerator on both exits.
        using (System.Collections.Generic.IEnumerator<int> codePoints = new CodePointEnumerator(text).GetEnumerator()) {
            while (codePoints.MoveNext()) {
                if (MatchesCodePoint(codePoints.Current, font)) {
                    return true;
                }
            }
        }
        return false;
    }
    public static bool HasCodePoint(int codePoint, FontDescriptor2 font) {
        return font.HasKerningPair(codePoint);
    }
}
