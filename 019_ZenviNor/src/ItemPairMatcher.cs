/*
 * Matches the current glyph run with a later partner run against a chunk's pair table and applies
 * the stored adjustments. TryMatch finds the partner and resolves row and column indexes, then
 * ApplyPair adjusts one or both runs and advances the caller's index.
 */
using System;
using ZenviNor.Extensions;

internal sealed class ItemPairMatcher : IMatcher
{
    private ChunkData chunk;
    private ElementBase element;
    internal ItemPairMatcher(ChunkData chunk, ElementBase element)
    {
        this.chunk = chunk;
        this.element = element;
    }

    public bool TryMatch(GlyphRun run, ref int index)
    {
        // A first key that is absent from Origin means this matcher does not apply.
        if (chunk.Origin().IndexOf(run.GetRun(index).GetKey()) == -1)
        {
            return false;
        }
        int next = index;
        // Runs that satisfy the condition are skipped, and reaching the end of the run list
        // without a partner means no match.
        do
        {
            next++;
            if (next == run.GetRunCount())
            {
                return false;
            }
        }
        while (MathHelpers.EvaluateCondition(run.GetRun(next).GetKey(), run.GetGlyphMap().GetDocument().GetState(), element, element.GetHeader()));
        int row = chunk.OffsetX().IndexOf(run.GetRun(index).GetKey());
        if (row == -1)
        {
            // A key found in Origin but absent from OffsetX is reported as a format error rather
            // than returned as a non-match.
            throw new DwfFormatException(string.Format("Cannot find {0} blend in the blend row list.", run.GetRun(index).GetKey()));
        }
        int column = chunk.OffsetY().IndexOf(run.GetRun(next).GetKey());
        if (column == -1)
        {
            return false;
        }
        // Indexes at or past TileCount or FrameIndex fall outside the pair table, so they are
        // rejected instead of being used.
        if (row >= chunk.TileCount() || column >= chunk.FrameIndex())
        {
            return false;
        }
        return ApplyPair(run, ref index, row, column, next);
    }

    private bool ApplyPair(GlyphRun run, ref int index, int row, int column, int next)
    {
        bool applied = false;
        ItemPair2 pair = chunk.GetTiles()[row].GetPairs()[column];
        if (chunk.Width() != 0)
        {
            MathHelpers.ApplyAdjustments(pair.GetFirst(), run.GetRun(index).GetAttributes(), run);
            if (!applied)
            {
                applied = true;
            }
        }
        if (chunk.Height() != 0)
        {
            MathHelpers.ApplyAdjustments(pair.GetSecond(), run.GetRun(next).GetAttributes(), run);
            if (!applied)
            {
                applied = true;
            }
            // When the second run is adjusted too, index moves past it; with only the first
            // adjusted, index lands on the second run, and with neither it stays put.
            next++;
        }
        if (applied)
        {
            index = next;
        }
        return applied;
    }
}
