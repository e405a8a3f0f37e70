/*
 * Turns brushes into SVG paint values and collects the definitions those values point at. Solid
 * brushes become an inline hex colour; gradient, hatch, texture and path-gradient brushes are
 * registered in one of three named collections and referenced as url(#id). WriteDefinitions later
 * writes one linearGradient or pattern element per collected brush, so it must run after every
 * GetPaintReference call whose reference should resolve. GetOpacity is separate and yields the
 * fill opacity for a brush.
 */
using System.Collections.Generic;

internal sealed class SvgPaintWriter : SignatureHandlerBase
{
    private readonly MarkupWriter writer;
    /// <summary>
    /// Each collection hands back the id used in the url reference and later yields that id as the
    /// key beside its brush.
    /// </summary>
    private readonly NamedCollection<Brush2> linearGradients;
    private readonly NamedCollection<Brush2> hatchPatterns;
    private readonly NamedCollection<Brush2> texturePatterns;

    internal SvgPaintWriter(SvgRenderer3 renderer, MarkupWriter markupWriter) : base(renderer)
    {
        writer = markupWriter;
        linearGradients = new NamedCollection<Brush2>(renderer, PaperSizeGroup.LinearGradient);
        hatchPatterns = new NamedCollection<Brush2>(renderer, PaperSizeGroup.HatchPattern);
        texturePatterns = new NamedCollection<Brush2>(renderer, PaperSizeGroup.TexturePattern);
    }

    internal string GetPaintReference(Brush2 brush)
    {
        // Null and unrecognised brush kinds both paint nothing.
        if (brush == null) return "none";
        switch (brush.bvrr())
        {
            case BrushKind.Solid: return CssValueFormatter.FormatHexColor(((TargetHolder)brush).GetTarget());
            case BrushKind.LinearGradient: return string.Format("url(#{0})", linearGradients.aybg(brush));
            case BrushKind.Hatch: return string.Format("url(#{0})", hatchPatterns.aybg(brush));
            // Path gradients share the texture collection because WriteTexturePattern rasterises
            // them into a texture first.
            case BrushKind.Texture:
            case BrushKind.PathGradient: return string.Format("url(#{0})", texturePatterns.aybg(brush));
            default: return "none";
        }
    }

    internal void WriteDefinitions()
    {
        // Gradients are written first, then hatch patterns, then texture patterns.
        foreach (KeyValuePair<string, Brush2> item in linearGradients) WriteLinearGradient(item.Value, item.Key);
        foreach (KeyValuePair<string, Brush2> item in hatchPatterns) WriteHatchPattern(item.Value, item.Key);
        foreach (KeyValuePair<string, Brush2> item in texturePatterns) this.WriteTexturePattern(item.Value, item.Key);
    }

    internal static float GetOpacity(Brush2 brush)
    {
        float opacity = 1.0f;
        if (brush != null)
        {
            switch (brush.bvrr())
            {
                case BrushKind.Texture: opacity = ((ElementNode5)brush).bfed(); break;
                // Alpha is scaled to 0..1, e.g. alpha 128 gives about 0.502.
                case BrushKind.Solid: opacity = ((TargetHolder)brush).GetTarget().Alpha() / 255.0f; break;
                default: opacity = 1.0f; break;
            }
        }
        // Any result outside 0..1, such as a texture reporting 1.5, falls back to fully opaque.
        return (opacity < 0.0f) || (opacity > 1.0f) ? 1.0f : opacity;
    }

    private void WriteHatchPattern(Brush2 brush, string id)
    {
        // Hatch patterns come from a mask image and carry no transform.
        byte[] image = HatchMasks.agtq((HatchBrushSettings)brush);
        WritePattern(image, null, id);
    }

    private void WriteTexturePattern(Brush2 brush, string id)
    {
        byte[] image;
        // A path gradient is first rasterised into a texture brush so both kinds follow the same
        // image path.
        ElementNode5 texture = brush.bvrr() == BrushKind.PathGradient ? BrushConverter.RasterizePathGradientDefault((PatternBrush)brush) : (ElementNode5)brush;
        using (BitmapCanvas canvas = new BitmapCanvas(texture))
        {
            // The image is taken from the canvas and the pattern written while the canvas is still
            // open.
            image = GetStore().Storage().cdeu(canvas);
            WritePattern(image, texture.GetBrush().aqck(), id);
        }
    }

    /// <summary>
    /// Writes a pattern tile sized to the image's pixel width and height in user space, holding a
    /// use element that references the stored image by id; each Warn call is closed by one
    /// WarnEmpty, innermost first.
    /// </summary>
    private void WritePattern(byte[] image, TransformMatrix transform, string id)
    {
        RasterMetrics metrics = ImageDecoder.bywc(image);
        writer.Warn("pattern");
        writer.__ncca884b5e7a30f92ade06c2f("id", id);
        writer.__ncca884b5e7a30f92ade06c2f("patternUnits", "userSpaceOnUse");
        writer.__ncca884b5e7a30f92ade06c2f("patternContentUnits", "userSpaceOnUse");
        writer.__ncca884b5e7a30f92ade06c2f("x", "0");
        writer.__ncca884b5e7a30f92ade06c2f("y", "0");
        writer.__ncca884b5e7a30f92ade06c2f("width", NumberFormatter2.aerb((float)metrics.GetWidth(), false));
        writer.__ncca884b5e7a30f92ade06c2f("height", NumberFormatter2.aerb((float)metrics.GetHeight(), false));
        TransformMatrix patternTransform = null;
        // The brush transform is converted first; the patternTransform attribute is left out when
        // there is none or aqbw reports true for it.
        if (transform != null) patternTransform = NumberFormatter2.aerb(transform);
        if (patternTransform != null && !patternTransform.aqbw()) writer.__ncca884b5e7a30f92ade06c2f("patternTransform", NumberFormatter2.aerd(patternTransform));
        writer.Warn("use");
        // The image is saved through the store and the id it returns becomes the href fragment.
        writer.__ncca884b5e7a30f92ade06c2f("xlink:href", string.Format("#{0}", GetStore().EncodeAndSave(image, null)));
        writer.__ncca884b5e7a30f92ade06c2f("width", NumberFormatter2.aerb((float)metrics.GetWidth(), true));
        writer.__ncca884b5e7a30f92ade06c2f("height", NumberFormatter2.aerb((float)metrics.GetHeight(), true));
        writer.WarnEmpty();
        writer.WarnEmpty();
    }

    private void WriteLinearGradient(Brush2 brush, string id)
    {
        BoundedElement2 gradient = (BoundedElement2)brush;
        writer.Warn("linearGradient");
        writer.__ncca884b5e7a30f92ade06c2f("id", id);
        writer.__ncca884b5e7a30f92ade06c2f("gradientUnits", "userSpaceOnUse");
        // With repeat, colours keep cycling past the ends of the gradient line instead of
        // clamping.
        writer.__ncca884b5e7a30f92ade06c2f("spreadMethod", "repeat");
        // The gradient line runs from the bounds' X and Y to their Right and Top values.
        writer.__ncca884b5e7a30f92ade06c2f("x1", NumberFormatter2.aerb(gradient.GetBounds().X, true));
        writer.__ncca884b5e7a30f92ade06c2f("y1", NumberFormatter2.aerb(gradient.GetBounds().Y, true));
        writer.__ncca884b5e7a30f92ade06c2f("x2", NumberFormatter2.aerb(gradient.GetBounds().Right, true));
        writer.__ncca884b5e7a30f92ade06c2f("y2", NumberFormatter2.aerb(gradient.GetBounds().Top, true));
        if (gradient.GetBrush() != null) if (! gradient.GetBrush().aqbw()) writer.__ncca884b5e7a30f92ade06c2f("gradientTransform", NumberFormatter2.aerc(gradient.GetBrush()));
        // Without child stops, the anchor and alignment colours become the stops at offsets 0 and
        // 1; otherwise each child's weight is its offset.
        if (gradient.GetChildren() == null)
        {
            WriteStop(gradient.GetAnchor(), 0.0f);
            WriteStop(gradient.GetAlignment(), 1.0f);
        }
        else
        {
            foreach (GradientStop2 stop in gradient.GetChildren()) WriteStop(stop.Color(), stop.Weight());
        }
        writer.WarnEmpty();
    }

    private void WriteStop(ArgbColor3 color, float offset)
    {
        writer.Warn("stop");
        writer.__ncca884b5e7a30f92ade06c2f("offset", NumberFormatter2.aerb(offset, false));
        writer.__ncca884b5e7a30f92ade06c2f("stop-color", CssValueFormatter.FormatHexColor(color));
        // Opacity is written only below 1, e.g. alpha 64 gives stop-opacity 0.25 while alpha 255
        // writes nothing.
        float opacity = color.Alpha() / 255f;
        if (opacity >= 0.0f) if (opacity < 1.0f) writer.__ncca884b5e7a30f92ade06c2f("stop-opacity", NumberFormatter2.aerb(opacity, false));
        writer.WarnEmpty();
    }
}
