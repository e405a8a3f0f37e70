/// <summary>
/// Positions the glyph at index relative to an earlier glyph. It finds the current glyph in the
/// primary store, then scans backward for the nearest earlier glyph that EvaluateCondition does not
/// skip. That glyph must be found in the secondary store. ApplyOffsets then sets the current
/// glyph's offsets from the difference between two computed positions and advances index by one.
/// Elements of kind 6 take a geometry route that also requires the earlier glyph to be of
/// GeometryKind.Future. Every failure returns false and leaves index unchanged.
/// </summary>
internal sealed class OffsetFixer : IMatcher
{
    private ObjectHolder holder;

    private ElementBase element;

    internal OffsetFixer(ObjectHolder holder, ElementBase element)
    {
        this.holder = holder;
        this.element = element;
    }

    public bool TryMatch(GlyphRun glyphs, ref int index)
    {
        // Kind 6 elements use the geometry variant, which tests with the element's own header
        // instead of fixed flags.
        if (this.element.GetKind() == 6)
        {
            return this.TryMatchGeometry(glyphs, ref index);
        }
        int primaryIndex = this.holder.GetPrimaryStore().eiff(glyphs.GetRun(index).bjxt());
        // -1 means the current glyph is not covered by the primary store, so nothing is changed.
        if (primaryIndex == -1)
        {
            return false;
        }
        int previous = index;
        while (true)
        {
            // Reaching the first glyph without finding an earlier one is a failure.
            if (previous == 0)
            {
                return false;
            }
            previous--;
            // A true result skips that glyph, and the scan moves one further back.
            if (!MathHelpers.EvaluateCondition(glyphs.GetRun(previous).bjxt(), glyphs.GetGlyphMap().__n3e79e7657885e6381704fb7c().anhd(), this.element, new AttributeFlags(8)))
            {
                int secondaryIndex = this.holder.GetSecondaryStore().eiff(glyphs.GetRun(previous).bjxt());
                if (secondaryIndex == -1)
                {
                    return false;
                }
                // Only the first non-skipped glyph counts. If it is not in the secondary store,
                // the match fails instead of scanning further.
                return this.ApplyOffsets(glyphs, primaryIndex, secondaryIndex, ref index, previous);
            }
        }
    }

    private bool ApplyOffsets(GlyphRun glyphs, int primaryIndex, int secondaryIndex, ref int index, int previous)
    {
        IndexedEntry3 entry = this.holder.GetStorage().emai(primaryIndex);
        MathHelpers.ComputeOffsets(entry.GetOwner(), glyphs, out var ownerX, out var ownerY);
        MathHelpers.ComputeOffsets(this.holder.GetOptions().fiha(secondaryIndex).bqav(entry.GetIndex()), glyphs, out var targetX, out var targetY);
        // The X offset is target X minus owner X minus a value computed for the previous glyph.
        // For example, 300 − 120 − 500 gives −320.
        glyphs.GetRun(index).bjxu().cptu(targetX - ownerX - (int)glyphs.GetGlyphMap().__nf191d29fc891042b0f01447d().__n6128fc167f718eb81730f196(glyphs.GetRun(previous).bjxt(), new TransformSettings()));
        glyphs.GetRun(index).bjxu().cptw(targetY - ownerY);
        // The two remaining offset values are reset to zero.
        glyphs.GetRun(index).bjxu().cpty(0);
        glyphs.GetRun(index).bjxu().cpua(0);
        // index moves past the current glyph only on success.
        index = index + 1;
        return true;
    }

    private bool TryMatchGeometry(GlyphRun glyphs, ref int index)
    {
        int primaryIndex = this.holder.GetPrimaryStore().eiff(glyphs.GetRun(index).bjxt());
        if (primaryIndex == -1)
        {
            return false;
        }
        int previous = index;
        while (true)
        {
            if (previous == 0)
            {
                return false;
            }
            previous--;
            // The loop stops at the first earlier glyph that the header-based condition does not
            // skip.
            if (!MathHelpers.EvaluateCondition(glyphs.GetRun(previous).bjxt(), glyphs.GetGlyphMap().__n3e79e7657885e6381704fb7c().anhd(), this.element, this.element.GetHeader()))
            {
                break;
            }
        }
        // Only an earlier glyph whose primary-color lookup maps to GeometryKind.Future can be
        // used.
        if (ObjectGeometry.ToGeometryKind(glyphs.GetGlyphMap().__n3e79e7657885e6381704fb7c().anhd().GetPrimaryColor().aizo(glyphs.GetRun(previous).bjxt())) != ObjectGeometry.GeometryKind.Future)
        {
            return false;
        }
        int secondaryIndex = this.holder.GetSecondaryStore().eiff(glyphs.GetRun(previous).bjxt());
        if (secondaryIndex == -1)
        {
            return false;
        }
        return this.ApplyOffsets(glyphs, primaryIndex, secondaryIndex, ref index, previous);
    }
}
