/// <summary>
/// Positions a mark glyph against an earlier glyph. TryAdjustPosition finds the current glyph in
/// the primary coverage and walks backward past glyphs that RuleEvaluator.akau says to skip. It
/// then finds that earlier glyph in the secondary coverage, and ApplyOffset sets the current
/// glyph's offsets from the difference between the two anchors. When the lookup flags equal 6 the
/// mark-to-mark path runs instead, which also requires the earlier glyph to be classed as a mark.
/// </summary>
internal sealed class FrameOffsetAdjuster : GlyphStep {
    private TaggedChunkRecord chunkRecord;
    private RecordBase2 lookupRecord;
    internal FrameOffsetAdjuster(TaggedChunkRecord chunkRecord, RecordBase2 lookupRecord) {
        this.chunkRecord = chunkRecord;
        this.lookupRecord = lookupRecord;
    }
    public bool TryAdjustPosition(ScanSource source, ref int position) {
        if (lookupRecord.GetFlags() == 6) {
            return TryAdjustMarkToMark(source, ref position);
        }
        int markIndex = chunkRecord.PrimaryChunk().IndexOf(source.axbj(position).ciir());
        if (markIndex == -1) {
            return false;
        }
        int baseIndex = position;
        // Index 0 is still examined, but if it too is skipped the next pass returns false.
        do {
            if (baseIndex == 0) {
                return false;
            }
            baseIndex--;
        } while (RuleEvaluator.akau(source.axbj(baseIndex).ciir(), source.axbv().GetTableDirectory().cgyn(), lookupRecord, new StyleFlags(8)));
        int baseCoverage = chunkRecord.SecondaryChunk().IndexOf(source.axbj(baseIndex).ciir());
        if (baseCoverage == -1) {
            return false;
        }
        return ApplyOffset(source, markIndex, baseCoverage, ref position, baseIndex);
    }
    private bool ApplyOffset(ScanSource source, int markIndex, int baseCoverage, ref int position, int baseIndex) {
        IndexedEntry2 markRecord = chunkRecord.Metadata().aage(markIndex);
        int markX, markY;
        RuleEvaluator.akav(markRecord.Item(), source, out markX, out markY);
        ItemCollection3 baseRecord = chunkRecord.Options().cuhd(baseCoverage);
        int baseX, baseY;
        RuleEvaluator.akav(baseRecord.GetItem(markRecord.Index()), source, out baseX, out baseY);
        // The X offset is the anchor difference minus ptg's value for the base glyph; for example,
        // base anchor 500, mark anchor 120 and value 600 give -220.
        source.axbj(position).ciis().bvmc(baseX - markX - (int)source.axbv().GetStyle().ptg(source.axbj(baseIndex).ciir()));
        source.axbj(position).ciis().bvme(baseY - markY);
        // The two remaining offset components are zeroed.
        source.axbj(position).ciis().bvmg(0);
        source.axbj(position).ciis().bvmi(0);
        // position advances by one only on success; every failure path leaves it unchanged.
        position = position + 1;
        return true;
    }
    private bool TryAdjustMarkToMark(ScanSource source, ref int position) {
        int markIndex = chunkRecord.PrimaryChunk().IndexOf(source.axbj(position).ciir());
        if (markIndex == -1) {
            return false;
        }
        int baseIndex = position;
        // Unlike the other path, the skip test uses the lookup's own attribute instead of
        // StyleFlags(8).
        do {
            if (baseIndex == 0) {
                return false;
            }
            baseIndex--;
        } while (RuleEvaluator.akau(source.axbj(baseIndex).ciir(), source.axbv().GetTableDirectory().cgyn(), lookupRecord, lookupRecord.GetAttribute()));
        // The glyph found must be classed as a mark, otherwise the match fails.
        if (FillStyle.FromCode(source.axbv().GetTableDirectory().cgyn().GetStartColor().cwxd(source.axbj(baseIndex).ciir())) != FillStyle.jhf.Mark) {
            return false;
        }
        int baseCoverage = chunkRecord.SecondaryChunk().IndexOf(source.axbj(baseIndex).ciir());
        if (baseCoverage == -1) {
            return false;
        }
        return ApplyOffset(source, markIndex, baseCoverage, ref position, baseIndex);
    }
}
