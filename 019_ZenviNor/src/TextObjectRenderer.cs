/// <summary>
/// Draws a text record with the device context's selected font. It takes the record's label cut to
/// its count and measures its bounds from the record's origin. The bounds are widened left by any
/// negative bearing of the first glyph. It then applies the palette's rotation, fills an opaque
/// background if needed, and draws the whole string or one character at a time with extra spacing.
/// The bridge's source is put back at the end, and DrawText restores the target transform after
/// each draw.
/// </summary>
internal sealed class TextObjectRenderer : RasterOperationRenderer
{
    internal override void RenderCore(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        PageRecord textRecord = (PageRecord)record;
        DisposableResource foreground = new PathAdapter(context.GetForegroundColor());
        var state = new RenderState3(RenderState3.GetReadOnlyDefault());
        string text;
        GlyphFont glyphFont;
        float originX = textRecord.GetFlags12();
        float originY = textRecord.GetLevel();
        var origin = new Offset2D(originX, originY);
        // Only the first GetIndex() characters of the label are drawn; Substring throws if that
        // count exceeds the label length.
        text = textRecord.GetLabel().Substring(0, (int)textRecord.GetIndex());
        TextFont font = context.GetSelectedPalette().ckkg(true);
        glyphFont = StyleResolver2.GetInstance().FindStyle(font.GetFamily().emuc(), font.GetStyle());
        IntHolder2 savedSource = bridge.GetSource();

        FloatRect measured = TextShapeBuilder.MeasureTextBounds(origin, text, glyphFont, font, context);

        float bearing = 0f;

        if (text.Length > 0)
        {
            bearing = glyphFont.ScaleMetric(glyphFont.GetCmap().esid(text[0]).dtmm(), font.GetSize()) * TextRenderer.ScaleFactor(context);
        }
        // Only a negative first-glyph bearing is kept, so bounds only grow leftward; e.g. -2 moves
        // X left by 2 and adds 2 to the width, while +3 is ignored.
        if (bearing > 0f)
        {
            bearing = 0f;
        }

        var bounds = new FloatRect(measured.GetX() + bearing, measured.GetY(), measured.GetWidth() - bearing, measured.GetHeight());

        // A non-zero palette value ckjf() rotates about the origin by minus a tenth of that value;
        // e.g. 450 gives -45.
        if (context.GetSelectedPalette().ckjf() != 0)
        {
            var rotation = new AffineMatrix8();
            rotation.Rotate(-context.GetSelectedPalette().ckjf() / 10f, origin);
            bridge.Show(rotation);
        }

        if (context.GetBackgroundMode() == RecordFlag3.Opaque)
        {
            bridge.Resize(new PathAdapter(context.GetBackgroundColor()), bounds);
        }

        // The scale adjustment in DrawText is used only when the palette's ckkb() string is
        // non-empty.
        bool adjustScale = !string.IsNullOrEmpty(context.GetSelectedPalette().ckkb());

        // A positive draw level draws each character separately, moving x by the glyph's measured
        // width plus the draw level as extra spacing.
        if (context.GetDrawLevel() > 0)
        {
            var x = bounds.GetLeft();
            var y = bounds.GetTop();

            foreach (char character in text)
            {
                var characterText = character.ToString();
                var advance = glyphFont.MeasureChar(character, font.GetSize()) + context.GetDrawLevel();
                DrawText(bridge, characterText, font, foreground, new Offset2D(x, y), state, adjustScale);
                x += advance;
            }
        }
        else
        {
            DrawText(bridge, text, font, foreground, bounds.GetLocation(), state, adjustScale);
        }

        bridge.SetSource(savedSource);
    }

    /// <summary>
    /// With adjustScale, the target matrix gets its first element replaced by the fourth, and x is
    /// multiplied by elements[0]/elements[3] so the horizontal position is unchanged. E.g. with
    /// scales 2 and 1, x 10 becomes 20 under scale 1, the same as 10 under scale 2. The finally
    /// block restores the saved matrix on both paths.
    /// </summary>
    private static void DrawText(RenderBridge bridge, string text, TextFont font, DisposableResource brush, Offset2D location, RenderState3 state, bool adjustScale)
    {
        AffineMatrix8 savedTarget = bridge.GetTarget();
        try
        {
            if (adjustScale)
            {
                float[] elements = savedTarget.ToArray();
                bridge.SetTarget(new AffineMatrix8(elements[3], elements[1], elements[2], elements[3], elements[4], elements[5]));
                bridge.Export(text, font, brush, location.GetX() * elements[0] / elements[3], location.GetY(), state);
                return;
            }

            bridge.Export(text, font, brush, location.GetX(), location.GetY(), state);
        }
        finally
        {
            bridge.SetTarget(savedTarget);
        }
    }
}
