/// <summary>
/// Holds four parallel arrays (fonts, bounds, glyph figures, widths) that share the same index. The
/// constructor accepts them only if all four have equal length, and it stores the arrays
/// themselves.
/// </summary>
internal sealed class GlyphSet
{
    private PathFigure[] glyphs;
    private float[] widths;
    private LayoutNode2[] fonts;
    private System.Drawing.RectangleF[] bounds;
    public GlyphSet(LayoutNode2[] d, System.Drawing.RectangleF[] e, PathFigure[] x, float[] y)
    {
        // Each entry needs one font, one bounds rectangle, one glyph and one width, so any length
        // mismatch throws ArgumentException.
        if (x.Length != d.Length || y.Length != d.Length || e.Length != d.Length)
        {
            throw new System.ArgumentException(StringTable.cgza(1247106673));
        }

        this.SetFonts(d);
        this.SetBounds(e);
        this.SetGlyphs(x);
        this.SetWidths(y);
    }
    /// <summary>
    /// This is a shared instance built from four zero-length arrays, which pass the length check.
    /// </summary>
    public static GlyphSet Empty = new GlyphSet(new LayoutNode2[0], new System.Drawing.RectangleF[0], new PathFigure[0], new float[0]);
    /// <summary>
    /// The getters return the stored arrays themselves, so writing into one changes this set.
    /// </summary>
    public PathFigure[] GetGlyphs()
    {
        return glyphs;
    }
    private void SetGlyphs(PathFigure[] d)
    {
        glyphs = d;
    }
    public float[] GetWidths()
    {
        return widths;
    }
    private void SetWidths(float[] d)
    {
        widths = d;
    }
    public LayoutNode2[] GetFonts()
    {
        return fonts;
    }
    private void SetFonts(LayoutNode2[] d)
    {
        fonts = d;
    }
    public System.Drawing.RectangleF[] GetBounds()
    {
        return bounds;
    }
    private void SetBounds(System.Drawing.RectangleF[] d)
    {
        bounds = d;
    }
}
