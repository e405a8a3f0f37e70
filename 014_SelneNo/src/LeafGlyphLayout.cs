/*
 * Yields a single glyph run for leaf nodes, built from two values read off the box, and passes
 * every other box to the base enumeration.
 */
using System.Collections.Generic;

internal sealed class LeafGlyphLayout : GlyphLayoutBase
{
    public override IEnumerable<Glyph> EnumerateGlyphs(FilterOperationBase layoutBox)
    {
        if (layoutBox is LeafNode)
            yield return CreateGlyphRun(layoutBox.bslw(), layoutBox.bsly());
        else
        {
            foreach (var layoutView in base.EnumerateGlyphs(layoutBox))
                yield return layoutView;
        }
    }
}
