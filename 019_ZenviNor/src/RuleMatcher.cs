/// <summary>
/// Matches the glyph at index against rules held in an ItemGroup5 and, on a hit, passes the rule's
/// extra count and segment array to MatchRepeated with index by ref.
/// </summary>
internal class RuleMatcher : PatternMatcherBase
{
    private ItemGroup5 itemGroup;

    internal RuleMatcher(ItemGroup5 itemGroup, ElementBase context, EntityHandle2 options, IFactoryProvider matcher) : base(context, options, matcher)
    {
        this.itemGroup = itemGroup;
    }

    public override bool TryMatch(GlyphRun run, ref int index)
    {
        // A -1 from the header lookup on the glyph's bjxt value ends the match at once.
        if (itemGroup.GetHeader().eiff(run.GetRun(index).bjxt()) == -1)
        {
            return false;
        }
        int ruleIndex = itemGroup.GetRight().aizo(run.GetRun(index).bjxt());
        SegmentIndex segment = FindRule(run, index, ruleIndex);
        if (segment == null)
        {
            return false;
        }
        return MatchRepeated(run, ref index, segment.ExtraIndexCount(), segment.ToSegmentArray());
    }
    protected SegmentIndex FindRule(GlyphRun run, int index, int ruleIndex)
    {
        EntityList list = itemGroup[ruleIndex];
        if (list == null)
        {
            return null;
        }
        foreach (SegmentIndex segment in list.ToItemArray())
        {
            // A rule wins only when its extra items match from index + 1 via GetRight, its first
            // items match from index - 1 via GetLeft, and its second items match past the extra
            // span via GetExtra; the first such rule in list order is returned.
            if (PatternMatcherBase.MatchSequence(run, index + 1, segment.ToExtraIndexArray(), itemGroup.GetRight(), true) && PatternMatcherBase.MatchSequence(run, index - 1, segment.ToFirstIndexArray(), itemGroup.GetLeft(), false) && PatternMatcherBase.MatchSequence(run, index + segment.ExtraIndexCount(), segment.ToSecondIndexArray(), itemGroup.GetExtra(), true))
            {
                return segment;
            }
        }
        return null;
    }
}
