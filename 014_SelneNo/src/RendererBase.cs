/// <summary>
/// Base for glyph renderers. Every public Render overload builds a per-glyph transform from the
/// caller's matrix and the font. It then passes that transform, a glyph entry and the bounds source
/// given at construction to the abstract RenderCore or RenderAlternate. Overloads that take a
/// character code wrap it in a PackedColor used as the glyph. Overloads without a matrix pass a
/// newly constructed AffineTransform.
/// </summary>
internal abstract class RendererBase : RenderableBase
{
    private IBoundsSource boundsSource;

    internal abstract void RenderCore(AffineTransform transform, CachedPage entry, IBoundsSource source);

    internal abstract void RenderAlternate(AffineTransform transform, CachedPage entry, IBoundsSource source);

    internal RendererBase(IBoundsSource source)
    {
        this.boundsSource = source;
    }

    public void Render(DataSource font, uint code)
    {
        this.Render(font, code, new AffineTransform());
    }

    public void Render(DataSource font, uint code, AffineTransform transform)
    {
        this.Render(font, (GlyphBase)new PackedColor(code), transform);
    }

    public void Render(DataSource font, GlyphBase glyph)
    {
        this.Render(font, glyph, new AffineTransform());
    }

    public void Render(DataSource font, GlyphBase glyph, AffineTransform transform)
    {
        AffineTransform glyphTransform = this.CreateGlyphTransform(font, glyph, transform);
        // Looks the entry up by glyph in the font's cache; a missing entry means nothing is
        // rendered.
        CachedPage entry = GetGlyphEntry(font, glyph, glyphTransform);
        if (entry == null)
        {
            return;
        }

        this.RenderCore(glyphTransform, entry, this.boundsSource);
    }

    public void Render(DataSource font, GlyphBase glyph, CachedPage entry, AffineTransform transform)
    {
        AffineTransform glyphTransform = this.CreateGlyphTransform(font, glyph, transform);
        // A caller-supplied entry skips the cache lookup; a null entry still renders nothing.
        if (entry == null)
        {
            return;
        }

        this.RenderCore(glyphTransform, entry, this.boundsSource);
    }

    public void RenderAlternate(DataSource font, GlyphBase glyph, CachedPage entry, AffineTransform transform)
    {
        AffineTransform glyphTransform = this.CreateGlyphTransform(font, glyph, transform);
        if (entry == null)
        {
            return;
        }

        this.RenderAlternate(glyphTransform, entry, this.boundsSource);
    }

    private AffineTransform CreateGlyphTransform(DataSource font, GlyphBase glyph, AffineTransform transform)
    {
        // Copies the six matrix components, so the caller's matrix is not the object combined
        // below.
        AffineTransform result = new AffineTransform();
        result.SetM11(transform.GetM11());
        result.SetM12(transform.GetM12());
        result.SetM21(transform.GetM21());
        result.SetM22(transform.GetM22());
        result.SetOffsetX(transform.GetOffsetX());
        result.SetOffsetY(transform.GetOffsetY());

        // CFF fonts supply a transform for each glyph through their mode, while other formats use
        // one font matrix for every glyph. Either way, that matrix is the receiver of Multiply,
        // with the copied caller matrix as the argument.
        if (font.GetIdentity() == FontFormat.CFF)
        {
            result = ((CmapTable2)font.GetMode()).GetGlyphTransform(glyph)
                .Multiply(result);
        }
        else
        {
            result = font.GetMode().GetFontMatrix()
                .Multiply(result);
        }

        return result;
    }

    private static CachedPage GetGlyphEntry(DataSource font, GlyphBase glyph, AffineTransform transform)
    {
        var entries = font.AsHqv();
        var key = glyph;

        CachedPage entry = entries.GetEntryStream(key);
        return entry;
    }
}
