internal abstract partial class GlyphLayoutBase : ContentOperatorBase
{
    /// <summary>
    /// Subclasses implement this; every CreateGlyph overload ends here, with the font either passed
    /// in or taken from the context's current font.
    /// </summary>
    protected abstract Glyph CreateGlyphRun(string text, FontState font, OperationContext context);

    public System.Drawing.SizeF MeasureString(string text, OperationContext context)
    {
        System.Drawing.SizeF size = default(System.Drawing.SizeF);
        FontState font = context.PsState.Font;
        // Type 1 fonts are measured by adding up per-glyph widths; only Width is set, so Height
        // stays zero on this path.
        if (font.FontType_ == 1)
        {
            ExecutionLog log = context.Interpreter;
            log.bifq(ResourceStrings.abpd(-1713444495));
            // Glyphs are created lazily, one per character, as the loop below enumerates them.
            System.Collections.Generic.IEnumerable<Glyph> glyphs = EnumerateGlyphs(new FilterOperation(text, context));

            foreach (Glyph glyph in glyphs)
            {
                font.bmfs(glyph);
                size.Width += glyph.asvs();
            }

            log.bifq(ResourceStrings.abpd(-1713444507));
            // The summed width is scaled once, by a factor taken from the font matrix, rather than
            // per glyph.
            size.Width *= FontMetricsProvider.xhp(font.Matrix);
            return size;
        }

        TextMetrics metrics = font.bmfx();

        if (font.FontType_ == 1)
        {
            metrics.SizePoints *= 1000f;
        }

        // Fonts of any other type hand the whole measurement to the font's metrics object.
        size = metrics.oxh(text);
        return size;
    }

    public virtual void RenderRun(FilterOperationBase operation)
    {
        OperationContext context = operation.bsly();
        ExecutionLog log = context.Interpreter;
        log.bifq(ResourceStrings.abpd(-1713444495));
        TextState state = context.PsState;
        FontState font = state.Font;
        AffineMatrix matrix = font.Matrix;
        System.Nullable<System.Drawing.PointF> point = state.bmat();
        // Value throws InvalidOperationException when the nullable is empty, so a point must be
        // present before rendering.
        System.Drawing.PointF origin = point.Value;
        // Keeps the font matrix's linear terms but replaces its translation with that point.
        matrix = new AffineMatrix(matrix.M11, matrix.M12, matrix.M21, matrix.M22, origin.X, origin.Y);
        state.bmbe(matrix);
        System.Collections.Generic.IEnumerable<Glyph> glyphs = EnumerateGlyphs(operation);
        int index = 0;

        foreach (Glyph glyph in glyphs)
        {
            font.bmfs(glyph);
            glyph.__nce8c39e45d63244c5b0b5f13(context);
            // Glyphs are numbered in enumeration order, starting at zero.
            operation.bsme(index++, glyph);
        }

        point = context.PsState.bmat();
        System.Drawing.PointF runEnd = point.Value;
        log.bifq(ResourceStrings.abpd(-1713444507));
        state = context.PsState;
        point = state.bmar();
        System.Drawing.PointF current = point.Value;
        // The run end is scaled by the diagonal matrix terms; for example, current X 100, run end
        // X 10 and M11 2 give x = 80.
        float x = current.X - runEnd.X * matrix.M11;
        float y = current.Y - runEnd.Y * matrix.M22;
        state.bmbw(x, y);
    }

    public virtual Glyph CreateGlyph(char character, FontState font, OperationContext context)
    {
        return CreateGlyphRun(__n8e0d895632843de784362a8a(character, font), font, context);
    }

    public Glyph CreateGlyph(char character, OperationContext context)
    {
        return CreateGlyph(character, context.PsState.Font, context);
    }

    protected Glyph CreateGlyphRun(string text, OperationContext context)
    {
        return CreateGlyphRun(text, context.PsState.Font, context);
    }

    public virtual System.Collections.Generic.IEnumerable<Glyph> EnumerateGlyphs(FilterOperationBase operation)
    {
        string text = operation.bslw();
        for (int i = 0; i < text.Length; i++)
        {
            char character = text[i];
            // Each UTF-16 char becomes one glyph, so empty text yields no glyphs.
            yield return CreateGlyph(character, operation.bsly());
        }
    }
}
