/// <summary>
/// Matches a rule at the current scan position. The item's code must appear in the sheet, and its
/// class selects a list of candidate tables. A table is chosen only when three checks pass: its
/// tail codes match from position+1 against computed values, its primary codes match at position−1
/// against inherited values, and its secondary codes match from position+tail count against
/// cascaded values. MatchRepeat then applies that table's tail count and pairs, with position
/// passed by reference. A missing sheet entry, a null class list or no passing table returns false.
/// </summary>
internal class TableRuleMatcher : SequenceMatcherBase
{
    private StyleSetBase styles;

    internal TableRuleMatcher(StyleSetBase styles, RecordBase2 record, RuleOptions options, IFontFactory fontFactory)
        : base(record, options, fontFactory)
    {
        this.styles = styles;
    }

    public override bool TryMatch(ScanSource source, ref int position)
    {
        int sheetIndex = styles.GetSheet().IndexOf(source.GetItem(position).GetCode());
        if (sheetIndex == -1)
        {
            return false;
        }

        int classIndex = styles.GetComputedValues().GetClass(source.GetItem(position).GetCode());
        LookupTable table = FindCandidate(source, position, classIndex);
        if (table == null)
        {
            return false;
        }

        return MatchRepeat(source, ref position, table.GetTailCount(), table.GetPairs());
    }

    protected LookupTable FindCandidate(ScanSource source, int position, int classIndex)
    {
        ItemCollection8 items = styles[classIndex];
        if (items == null)
        {
            return null;
        }

        foreach (LookupTable table in items.GetItems())
        {
            if (SequenceMatcherBase.MatchSequence(source, position + 1, table.GetTailCodes(), styles.GetComputedValues(), true)
                && SequenceMatcherBase.MatchSequence(source, position - 1, table.GetPrimaryCodes(), styles.GetInheritedValues(), false)
                && SequenceMatcherBase.MatchSequence(source, position + table.GetTailCount(), table.GetSecondaryCodes(), styles.GetCascadedValues(), true))
            {
                return table;
            }
        }

        return null;
    }
}
