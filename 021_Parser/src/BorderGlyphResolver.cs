/// <summary>
/// Works out which characters to draw on the borders between grid cells described by
/// RenderSettings. Two settings count as one cell when they are the same reference or share X
/// offset, width, Y offset and height, and no border is drawn inside one cell. ResolveSeparator and
/// BuildHorizontalRun draw the edge between two neighbours. ResolveGlyph turns four edge flags into
/// the junction glyph by trying three symbol sets in turn. Whether an edge exists depends on the
/// fill symbols: if StripMarkup() is false, any non-null neighbour makes an edge, otherwise the
/// cells' modes decide.
/// </summary>
internal sealed class BorderGlyphResolver
{
    private readonly BorderCharSet2 defaultSymbols;
    private readonly BorderStyle cornerSymbols;
    private readonly BorderCharSet junctionSymbols;
    private readonly FileLoadFlags fillSymbols;
    public BorderGlyphResolver(BorderCharSet2 defaultSymbols, BorderStyle cornerSymbols, BorderCharSet junctionSymbols, FileLoadFlags fillSymbols)
    {
        // Null arguments are replaced by the Ascii or Default sets, so the getters never return
        // null.
        this.defaultSymbols = defaultSymbols == null ? BorderCharSet2.AsciiBorder : defaultSymbols;
        this.cornerSymbols = cornerSymbols == null ? BorderStyle.Ascii : cornerSymbols;
        this.junctionSymbols = junctionSymbols == null ? BorderCharSet.Ascii : junctionSymbols;
        this.fillSymbols = fillSymbols == null ? FileLoadFlags.Default : fillSymbols;
    }
    public BorderCharSet2 GetDefaultSymbols() { return defaultSymbols; }
    public BorderStyle GetCornerSymbols() { return cornerSymbols; }
    public BorderCharSet GetJunctionSymbols() { return junctionSymbols; }
    public FileLoadFlags GetFillSymbols() { return fillSymbols; }
    public static bool AreSameCell(RenderSettings first, RenderSettings second)
    {
        if ((object)first == (object)second) return true;
        // Only one side can be null here, because two nulls already matched as the same reference,
        // so a null cell never equals a real one.
        if (first == null || second == null) return false;
        bool samePlacement = first.GetOffsetX() == second.GetOffsetX() && first.GetWidth() == second.GetWidth();
        bool sameExtent = first.GetOffsetY() == second.GetOffsetY() && first.GetHeight() == second.GetHeight();
        return samePlacement & sameExtent;
    }
    public char ResolveSeparator(RenderSettings first, RenderSettings second)
    {
        // Returns '\0' for two halves of one cell, unlike ' ', which means two cells with no
        // border between them.
        if (AreSameCell(first, second)) return '\0';
        if (HasVerticalBorder(first, second)) return cornerSymbols.Vertical();
        return ' ';
    }
    public string BuildHorizontalRun(RenderSettings first, RenderSettings second, int length)
    {
        if (AreSameCell(first, second)) return string.Empty;
        // A length of zero or less gives an empty run; a length of 3 with a border gives three
        // Horizontal() characters.
        if (length > 0) return new string(HasHorizontalBorder(first, second) ? cornerSymbols.Horizontal() : ' ', length);
        return string.Empty;
    }
    /// <summary>
    /// Each flag marks the edge on one arm of the junction: left is the edge between topLeft and
    /// bottomLeft, top the one between topLeft and topRight. A zero char means the set has no
    /// glyph, so the next set is tried, and a space is returned when none has one.
    /// </summary>
    public char ResolveGlyph(RenderSettings topLeft, RenderSettings topRight, RenderSettings bottomLeft, RenderSettings bottomRight) { char glyph; bool left = !AreSameCell(topLeft, bottomLeft) && HasHorizontalBorder(topLeft, bottomLeft); bool right = !AreSameCell(topRight, bottomRight) && HasHorizontalBorder(topRight, bottomRight); bool top = !AreSameCell(topLeft, topRight) && HasVerticalBorder(topLeft, topRight); bool bottom = !AreSameCell(bottomLeft, bottomRight) && HasVerticalBorder(bottomLeft, bottomRight); glyph = junctionSymbols.GetJunction(left, top, right, bottom); if (glyph == 0) glyph = defaultSymbols.ResolveCorner(left, top, right, bottom); if (glyph == 0) glyph = cornerSymbols.GetJunction(left, top, right, bottom); if (glyph == 0) return ' '; return glyph; }
    /// <summary>
    /// Two null cells give false in both branches, so no edge is drawn where neither side has a
    /// cell.
    /// </summary>
    private bool HasVerticalBorder(RenderSettings first, RenderSettings second) { bool firstHas = first != null && first.GetMode().ayj(); bool secondHas = second != null && second.GetMode().ayh(); bool any = first != null || second != null; if (!GetFillSymbols().StripMarkup()) return any; return firstHas || secondHas; }
    private bool HasHorizontalBorder(RenderSettings first, RenderSettings second) { bool firstHas = first != null && first.GetMode().ayk(); bool secondHas = second != null && second.GetMode().ayi(); bool any = first != null || second != null; if (!GetFillSymbols().StripMarkup()) return any; return firstHas || secondHas; }
}
