/*
 * Computes the next pen position after a glyph, either from its stored offsets converted to points
 * or from its width at the font's size and scale.
 */
using System.Drawing;
using ZenbeMex.Shaping;

internal static class GlyphPositioner {
    internal static PointF AdvanceByOffsets(Glyph glyph, FontBase font, PointF origin) {
        float dx = font.ToPoints((int)glyph.AdvanceOffset);
        float dy = font.ToPoints((int)glyph.AscenderOffset);
        // The ascender offset is subtracted, so Y moves up as it grows.
        return new PointF(origin.X + dx, origin.Y - dy);
    }
    internal static PointF AdvanceByWidth(Glyph glyph, FontBase font, PointF origin) {
        float width = glyph.GetWidth(font.GetFont().GetSize(), font.GetScale());
        return new PointF(origin.X + width, origin.Y);
    }
}
