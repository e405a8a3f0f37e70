/*
 * Moves a drawing origin by glyph metrics taken from a run. One helper applies the advance and
 * ascender offsets; the other applies the glyph's width at the run's font and size.
 */
using System.Drawing;
using ZenbeMex.Shaping;

internal static class GlyphOffsets
{
    internal static PointF ApplyGlyphAscent(Glyph glyph, FontRun run, PointF origin)
    {
        float dx = run.GetPositionAt((int)glyph.AdvanceOffset);
        float dy = run.GetPositionAt((int)glyph.AscenderOffset);
        // Y is subtracted, so the ascender offset moves the point upward.
        return new PointF(origin.X + dx, origin.Y - dy);
    }
    internal static PointF ApplyGlyphAdvance(Glyph glyph, FontRun run, PointF origin)
    {
        float width = glyph.GetWidth(run.GetFont().clba(), run.GetSize());
        return new PointF(origin.X + width, origin.Y);
    }
}
