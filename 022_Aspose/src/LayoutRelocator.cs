/// <summary>
/// Positions a glyph against an earlier one using anchor points. TryNext checks the current glyph
/// against the start-point coverage. It then walks back past glyphs that the record's skip rule
/// matches to find a base, checks that base against the end-point coverage, and lets Attach set the
/// offsets. Any failed lookup, or running out of glyphs, returns false and leaves the index
/// unchanged.
/// </summary>
internal sealed class LayoutRelocator : IIterator {
    private ImageRegionDescriptor descriptor;
    private RecordBase2 record;
    internal LayoutRelocator(ImageRegionDescriptor descriptor, RecordBase2 record) {
        this.descriptor = descriptor;
        this.record = record;
    }
    public bool TryNext(GlyphRun run, ref int index) {
        // Records of kind 6 take a separate path that skips glyphs using the record's own format
        // and also requires the base to be classed as a mark.
        if (record.GetKind() == 6) {
            return TryNextMark(run, ref index);
        }
        int markCoverage = descriptor.GetStartPoint().GetCoverageIndex(run.GetGlyph(index).GetGlyphId());
        if (markCoverage == -1) {
            return false;
        }
        int baseIndex = index;
        // The loop steps back at least once and keeps going while the glyph matches the skip rule;
        // reaching index 0 first means there is no base.
        do {
            if (baseIndex == 0) {
                return false;
            }
            baseIndex--;
        } while (RasterHelpers.IsMatchingRule(run.GetGlyph(baseIndex).GetGlyphId(), run.GetTypeface().GetTables().GetGlyphDefinitions(), record, new PixelFormat2(8)));
        int baseCoverage = descriptor.GetEndPoint().GetCoverageIndex(run.GetGlyph(baseIndex).GetGlyphId());
        if (baseCoverage == -1) {
            return false;
        }
        return Attach(run, markCoverage, baseCoverage, ref index, baseIndex);
    }
    /// <summary>
    /// The mark's anchor comes from its coverage record, and the base anchor is picked by that
    /// record's index. The x offset also subtracts the base's advance width: a base anchor of 500,
    /// a mark anchor of 100 and a width of 600 give -200. Advances are zeroed, and the index moves
    /// one past the mark.
    /// </summary>
    private bool Attach(GlyphRun run, int markCoverage, int baseCoverage, ref int index, int baseIndex) {
        IndexedSource markRecord = descriptor.GetMetadata().GetRecord(markCoverage);
        int markX, markY;
        RasterHelpers.ComputeOffsets(markRecord.Source(), run, out markX, out markY);
        ItemCollection2 baseAnchors = descriptor.GetResolver().GetAnchors(baseCoverage);
        int baseX, baseY;
        RasterHelpers.ComputeOffsets(baseAnchors.GetItem(markRecord.Index()), run, out baseX, out baseY);
        run.GetGlyph(index).GetPosition().SetXOffset(baseX - markX - (int)((LayerBase)run.GetTypeface()).GetMetrics().GetAdvanceWidth(run.GetGlyph(baseIndex).GetGlyphId()));
        run.GetGlyph(index).GetPosition().SetYOffset(baseY - markY);
        run.GetGlyph(index).GetPosition().SetXAdvance(0);
        run.GetGlyph(index).GetPosition().SetYAdvance(0);
        index = index + 1;
        return true;
    }
    private bool TryNextMark(GlyphRun run, ref int index) {
        int markCoverage = descriptor.GetStartPoint().GetCoverageIndex(run.GetGlyph(index).GetGlyphId());
        if (markCoverage == -1) {
            return false;
        }
        int baseIndex = index;
        do {
            if (baseIndex == 0) {
                return false;
            }
            baseIndex--;
        } while (RasterHelpers.IsMatchingRule(run.GetGlyph(baseIndex).GetGlyphId(), run.GetTypeface().GetTables().GetGlyphDefinitions(), record, record.GetFormat()));
        if (ColorSpace3.Evaluate(run.GetTypeface().GetTables().GetGlyphDefinitions().GetClassDefinitions().GetClass(run.GetGlyph(baseIndex).GetGlyphId())) != ColorSpace3.EvaluationOutcome.Mark) {
            return false;
        }
        int baseCoverage = descriptor.GetEndPoint().GetCoverageIndex(run.GetGlyph(baseIndex).GetGlyphId());
        if (baseCoverage == -1) {
            return false;
        }
        return Attach(run, markCoverage, baseCoverage, ref index, baseIndex);
    }
}
