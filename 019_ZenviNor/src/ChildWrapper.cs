/// <summary>
/// Collapses a matched sequence of run entries into one outline entry. TryMatch maps the entry at
/// position to a table row and takes the first candidate from FindMatch whose indices match the
/// entries that follow. It then puts a SequencedEntry in place of the first entry and removes the
/// rest of the sequence.
/// </summary>
internal sealed class ChildWrapper : IMatcher
{
    private CadBlockEntityList table;

    private ElementBase element;

    internal ChildWrapper(CadBlockEntityList table, ElementBase element)
    {
        this.table = table;
        this.element = element;
    }

    public bool TryMatch(GlyphRun run, ref int position)
    {
        int index = table.GetHeader().GetGlyphIndex(run.GetRun(position).GetKey());
        // -1 means the key has no row in the table, so nothing can match.
        if (index == -1)
        {
            return false;
        }
        bool hasGaps;
        PolygonIndexData match = FindMatch(run, position, index, out hasGaps);
        if (match == null)
        {
            return false;
        }
        if (!hasGaps)
        {
            run.GetRuns()[position] = new SequencedEntry(match.GetOutline());
            // Contiguous match: the rest of the sequence is the next IndexCount - 1 entries. For
            // example, IndexCount 3 removes position+1 and position+2.
            run.GetRuns().RemoveRange(position + 1, match.GetIndexCount() - 1);
            position = position + 1;
        }
        else
        {
            run.GetRuns()[position] = new SequencedEntry(match.GetOutline());
            int current = position + 1;
            for (int i = 1; i < match.GetIndexCount(); i++)
            {
                // Entries that pass EvaluateCondition lie between sequence members and are kept.
                // The member after them is removed, and current is not advanced because the
                // removal shifts the next entry into its slot.
                while (MathHelpers.EvaluateCondition(run.GetRun(current).GetKey(), run.GetGlyphMap().__n3e79e7657885e6381704fb7c().anhd(), element, element.GetHeader()))
                {
                    current++;
                }
                run.GetRuns().RemoveRange(current, 1);
            }
            position = position + 1;
        }
        return true;
    }

    private PolygonIndexData FindMatch(GlyphRun run, int position, int index, out bool hasGaps)
    {
        hasGaps = false;
        ItemList8 candidates = table[index];
        PolygonIndexData[] items = candidates.GetItems();
        foreach (PolygonIndexData candidate in items)
        {
            if (PatternMatcherBase.MatchSequence(run, position + 1, candidate.GetIndices(), true, true, element, element.GetHeader(), out hasGaps))
            {
                return candidate;
            }
        }
        return null;
    }
}
