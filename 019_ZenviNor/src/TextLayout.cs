/// <summary>
/// Sizes text for its drawing host and splits the string returned by FontName() into
/// single-character copies of the source. BuildGlyphRun places each copy at the pen position, then
/// calls AdvancePen to step the pen along the source rotation plus 90 degrees.
/// </summary>
internal sealed class TextLayout : TextLayoutEngine2
{
    public override void SetTextHeight(float height)
    {
        // Divides by the absolute width factor times the host's X scale and zoom. For height 10,
        // factor -0.5, scale 2 and zoom 1, Scale becomes 10.
        Scale = height / (System.Math.Abs(Font.GetWidthFactor()) * ((ShapeDrawingTool)Host).GetScaleX2() *
                    ((ShapeDrawingTool)Host).Zoom);
    }

    internal static System.Collections.Generic.IList<BrushBuilder> BuildGlyphRun(BrushBuilder source, Offset2D pen)
    {
        System.Collections.Generic.IList<BrushBuilder> glyphs =
            new System.Collections.Generic.List<BrushBuilder>(source.FontName().Length);
        float advance = source.Source().GetHeight() * 0.735f;
        float angle = source.Rotation() + 90.0f;
        var chars = source.FontName().ToCharArray();
        for (var i = 0; i < chars.Length; i++)
        {
            // Each copy keeps the source settings but holds one character at the current pen
            // position, with its rotation reset to 0.
            var letter = (BrushBuilder)source.Clone();
            letter.SetFontName(chars[i].ToString());
            letter.SetX(pen.GetX());
            letter.SetY(pen.GetY());
            letter.SetRotation(0);
            glyphs.Add(letter);
            AdvancePen(source, ref pen, advance, angle);
        }

        return glyphs;
    }

    internal static void AdvancePen(BrushBuilder source, ref Offset2D pen, float advance, float angle)
    {
        // State 1 with Normal, or state 3 with Reverse, moves the pen backwards. At angle 90 the
        // cosine is zero, so only Y changes, by the full advance.
        if (source.State() == 1 && source.Mode() == FillMode4.Normal ||
            source.State() == 3 && source.Mode() == FillMode4.Reverse)
        {
            pen.SetX(pen.GetX() - (float)(advance * System.Math.Cos(angle * System.Math.PI / 180.0)));
            pen.SetY(pen.GetY() - (float)(advance * System.Math.Sin(angle * System.Math.PI / 180.0)));
        }
        else
        {
            pen.SetX(pen.GetX() + (float)(advance * System.Math.Cos(angle * System.Math.PI / 180.0)));
            pen.SetY(pen.GetY() + (float)(advance * System.Math.Sin(angle * System.Math.PI / 180.0)));
        }
    }
}
