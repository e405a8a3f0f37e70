/*
 * Yields one glyph built from the two values of a SizedSource, and for any other source streams
 * the glyphs of the base GlyphTextRenderer.
 */
using System.Collections.Generic;

internal sealed class ItemSelector : GlyphTextRenderer
{
    public override IEnumerable<Glyph> GetGlyphs(SourceDocument source)
    {
        if (source is SizedSource sized)
        {
            yield return CreateGlyph(sized.wnf(), sized.wnh());
            yield break;
        }

        foreach (var glyph in GetBaseGlyphs(source))
        {
            yield return glyph;
        }
    }

    /// <summary>
    /// Calling a base member inside an iterator body gives unverifiable code, so the base call
    /// lives in this plain method.
    /// </summary>
    private IEnumerable<Glyph> GetBaseGlyphs(SourceDocument source)
    {
        return base.GetGlyphs(source);
    }
}
