/// <summary>
/// Positions one glyph relative to an earlier glyph in a run. TryRelocate looks up the current
/// glyph in the source profile's coverage and walks back to the nearest earlier glyph that
/// ValueHelpers.IsMatch does not skip. It then looks that glyph up in the target profile and passes
/// both indices to ApplyOffsets, which writes the offsets and moves the index on. Lookup type 6
/// goes to TryRelocateToMark instead, which also requires the earlier glyph to be classed Mark.
/// </summary>
internal sealed class BranchOffsetFixer : Binding
{
    private ColorProfileState ProfileState;
    private BuildContext Context;

    internal BranchOffsetFixer(ColorProfileState profileState, BuildContext context)
    {
        ProfileState = profileState;
        Context = context;
    }

    /// <summary>
    /// Returns false with glyphIndex unchanged when either glyph is not covered or no earlier glyph
    /// survives the skip. On success glyphIndex points past the positioned glyph.
    /// </summary>
    public bool TryRelocate(GlyphRun2 glyphRun, ref int glyphIndex)
    {
        if (Context.GetLookupType() == 6)
        {
            return TryRelocateToMark(glyphRun, ref glyphIndex);
        }

        var markIndex = ProfileState.GetSourceProfile().GetCoverageIndex(glyphRun.GetGlyph(glyphIndex).GetGlyphId());
        if (markIndex == -1)
        {
            return false;
        }

        var baseGlyphIndex = glyphIndex;
        // Steps back over glyphs matched with flags 8. Reaching index 0 first means there is no
        // base, so the glyph is left unpositioned.
        do
        {
            if (baseGlyphIndex == 0)
            {
                return false;
            }
            baseGlyphIndex = unchecked(baseGlyphIndex - 1);
        } while (ValueHelpers.IsMatch(glyphRun.GetGlyph(baseGlyphIndex).GetGlyphId(), glyphRun.GetFont().GetFaceData().GetLayer(), Context, new PackedFlags(8)));
        var baseIndex = ProfileState.GetTargetProfile().GetCoverageIndex(glyphRun.GetGlyph(baseGlyphIndex).GetGlyphId());
        if (baseIndex == -1)
        {
            return false;
        }

        return ApplyOffsets(glyphRun, markIndex, baseIndex, ref glyphIndex, baseGlyphIndex);
    }

    private bool ApplyOffsets(GlyphRun2 glyphRun, int markIndex, int baseIndex, ref int glyphIndex, int baseGlyphIndex)
    {
        var markRecord = ProfileState.GetMapping().GetRecord(markIndex);
        ValueHelpers.AdjustOffsets(markRecord.GetSource(), glyphRun, out var markX, out var markY);
        var baseRecord = ProfileState.GetOptions().GetRecord(baseIndex);
        // The base anchor is chosen by the index stored in the mark's record, so the mark data and
        // the base data must agree on that numbering.
        ValueHelpers.AdjustOffsets(baseRecord.GetAnchor(markRecord.GetIndex()), glyphRun, out var baseX, out var baseY);

        // The offset is baseX minus markX minus the base glyph's advance: with baseX 300, markX 50
        // and advance 500 it comes to -250.
        glyphRun.GetGlyph(glyphIndex).GetPosition().SetXOffset(baseX - markX - (int)glyphRun.GetFont().GetMetrics().GetAdvance(glyphRun.GetGlyph(baseGlyphIndex).GetGlyphId()));
        glyphRun.GetGlyph(glyphIndex).GetPosition().SetYOffset(baseY - markY);
        // Zeroing both advances keeps the positioned glyph from moving the pen.
        glyphRun.GetGlyph(glyphIndex).GetPosition().SetXAdvance(0);
        glyphRun.GetGlyph(glyphIndex).GetPosition().SetYAdvance(0);
        glyphIndex = glyphIndex + 1;
        return true;
    }

    private bool TryRelocateToMark(GlyphRun2 glyphRun, ref int glyphIndex)
    {
        var markIndex = ProfileState.GetSourceProfile().GetCoverageIndex(glyphRun.GetGlyph(glyphIndex).GetGlyphId());
        if (markIndex == -1)
        {
            return false;
        }

        var baseGlyphIndex = glyphIndex;
        do
        {
            if (baseGlyphIndex == 0)
            {
                return false;
            }
            baseGlyphIndex = unchecked(baseGlyphIndex - 1);
        } while (ValueHelpers.IsMatch(glyphRun.GetGlyph(baseGlyphIndex).GetGlyphId(), glyphRun.GetFont().GetFaceData().GetLayer(), Context, Context.GetFlags()));
        // The earlier glyph must be classed Mark by the layer's first bound; otherwise nothing is
        // positioned.
        if (ImageLayer.ParseMode(glyphRun.GetFont().GetFaceData().GetLayer().GetFirstBound().GetValue(glyphRun.GetGlyph(baseGlyphIndex).GetGlyphId())) != ImageLayer.LayerMode.Mark)
        {
            return false;
        }

        var baseIndex = ProfileState.GetTargetProfile().GetCoverageIndex(glyphRun.GetGlyph(baseGlyphIndex).GetGlyphId());
        if (baseIndex == -1)
        {
            return false;
        }

        return ApplyOffsets(glyphRun, markIndex, baseIndex, ref glyphIndex, baseGlyphIndex);
    }
}
