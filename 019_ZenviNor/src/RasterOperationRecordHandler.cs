/*
 * Draws the selected brush into a rectangle built from the record's four values, under the
 * record's raster operation. Nothing is drawn when no brush is selected or the operation is D or
 * SRCCOPY. PATCOPY paints the brush straight into the rectangle. Every other operation builds a
 * pattern image and a mask, combines them, and blits the result. The graphics source is saved
 * before each drawing path and restored after it.
 */
#pragma warning disable

/// <summary>
/// Renders a record that applies a raster operation with the selected brush.
/// </summary>
internal sealed class RasterOperationRecordHandler : RasterOperationRenderer
{
    internal override void RenderCore(ShapeRecord5 record, RenderBridge graphics, DeviceContext2 context)
    {
        CadStateHolder state = (CadStateHolder)record;
        RasterOperation operation = state.GetOwner();
        FloatRect destination = new FloatRect((float)state.GetBuild(), (float)state.GetRevision(), (float)state.GetMinor(), (float)state.GetMajor());

        if (context.GetSelectedBrush() == null)
        {
            return;
        }
        if (operation == RasterOperation.D)
        {
            return;
        }
        // Paints the brush directly, with source-copy shading and high-quality bicubic bounds, and
        // then restores the previous source.
        if (operation == RasterOperation.PATCOPY)
        {
            IntHolder2 source = graphics.GetSource();
            graphics.SetShader(HintMode.SourceCopy);
            graphics.SetBounds(Clip.HighQualityBicubic);
            graphics.Resize(context.GetSelectedBrush(), destination);
            graphics.SetSource(source);
            return;
        }
        if (operation == RasterOperation.SRCCOPY)
        {
            return;
        }

        // The pattern is the brush painted over an image of GetMinor by GetMajor pixels, starting
        // at the origin.
        RasterImage3 pattern = new RasterImage3((int)state.GetMinor(), (int)state.GetMajor());
        using (RenderBridge patternGraphics = RenderBridge.FromHandle(pattern))
        {
            patternGraphics.Resize(context.GetSelectedBrush(), 0f, 0f, (float)state.GetMinor(), (float)state.GetMajor());
        }

        // The mask copies the same area from the context's primary font object, cast to a canvas.
        RasterImage3 mask = new RasterImage3((int)state.GetMinor(), (int)state.GetMajor());
        using (RenderBridge maskGraphics = RenderBridge.FromHandle(mask))
        {
            maskGraphics.SetShader(HintMode.SourceCopy);
            maskGraphics.SetBounds(Clip.HighQualityBicubic);
            maskGraphics.Blit((Canvas2)context.GetPrimaryFont(), new IntRectangle(0, 0, (int)state.GetMinor(), (int)state.GetMajor()));
        }

        RasterImage3 result = RasterOperations.CombineImages(pattern, pattern, mask, operation, context);
        // The source is saved only after combining, so the restore below undoes just this blit's
        // settings.
        IntHolder2 previous = graphics.GetSource();
        graphics.SetShader(HintMode.SourceCopy);
        graphics.SetBounds(Clip.HighQualityBicubic);
        graphics.Blit(result, destination);
        graphics.SetSource(previous);
        pattern.Dispose();
        mask.Dispose();
    }
}
