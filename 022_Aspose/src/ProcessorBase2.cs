/// <summary>
/// Tries a glyph rule at a run position. The glyph must appear in the header's coverage, its class
/// from the secondary block selects a rule list, and the first rule whose three glyph sequences
/// match is handed to MatchRepeat with its sequence count and records. Each lookup that finds
/// nothing returns false.
/// </summary>
internal class ProcessorBase2 : PatternMatcher
{
    private ChunkBase2 chunk;

    internal ProcessorBase2(ChunkBase2 chunk, RecordBase2 pattern, ItemOwner options, IIteratorFactory groupResolver)
        : base(pattern, options, groupResolver)
    {
        this.chunk = chunk;
    }

    public override bool TryNext(GlyphRun run, ref int index)
    {
        int coverageIndex = chunk.GetHeader().GetCoverageIndex(run.GetGlyph(index).GetId());
        if (coverageIndex == -1)
        {
            return false;
        }

        int glyphClass = chunk.GetSecondaryBlock().GetClass(run.GetGlyph(index).GetId());
        CoverageTable rule = FindRule(run, index, glyphClass);
        if (rule == null)
        {
            return false;
        }

        return MatchRepeat(run, ref index, rule.GetSequenceCount(), rule.GetRecords());
    }

    protected CoverageTable FindRule(GlyphRun run, int index, int glyphClass)
    {
        ItemList rules = chunk[glyphClass];
        if (rules == null)
        {
            return null;
        }

        // Rules are tried in stored order over a copy of the list. The sequence read before the
        // glyph is checked with false, and the two read after it with true.
        foreach (CoverageTable rule in rules.ToArray())
        {
            if (MatchSequenceWithMap(run, index + 1, rule.GetSequenceGlyphs(), chunk.GetSecondaryBlock(), true)
                && MatchSequenceWithMap(run, index - 1, rule.GetCoverageGlyphs(), chunk.GetPrimaryBlock(), false)
                && MatchSequenceWithMap(run, index + rule.GetSequenceCount(), rule.GetBacktrackGlyphs(), chunk.GetTailBlock(), true))
            {
                return rule;
            }
        }

        return null;
    }
}
