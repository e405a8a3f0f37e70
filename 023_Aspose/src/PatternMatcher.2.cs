/// <summary>
/// Decides whether a rule from a DataRecord2 applies at a position in OffsetModifiers. sWiFd
/// rejects the position when the head's jhu returns -1 for the item at index; otherwise the tail's
/// jom gives an entry index into record. FindRule returns the first rule in that entry whose three
/// dk.d checks all pass: the tail at index + 1, the middle at index - 1, and the extra part at
/// index + rule.v(). A found rule's v() and obh() go to the inherited d, which gives the result and
/// may move index. A missing entry or no passing rule yields false.
/// </summary>
internal class PatternMatcher : dk
{
    private DataRecord2 record;

    internal PatternMatcher(DataRecord2 record, StreamRecord stream, ItemContext context, ErrorHandler errorHandler) : base(stream, context, errorHandler)
    {
        this.record = record;
    }

    public override bool sWiFd(OffsetModifiers modifiers, ref int index)
    {
        if (record.GetHead().jhu(modifiers.d(index).d()) == -1)
        {
            return false;
        }

        int ruleIndex = record.GetTail().jom(modifiers.d(index).d());
        zW rule = this.FindRule(modifiers, index, ruleIndex);

        if (rule == null)
        {
            return false;
        }

        return this.d(modifiers, ref index, rule.v(), rule.obh());
    }

    protected zW FindRule(OffsetModifiers modifiers, int index, int ruleIndex)
    {
        Element3 rules = record[ruleIndex];

        if (rules == null)
        {
            return null;
        }

        foreach (zW rule in rules.mhl())
        {
            if (dk.d(modifiers, index + 1, rule.obi(), record.GetTail(), true) && dk.d(modifiers, index - 1, rule.obg(), record.GetMiddle(), false) && dk.d(modifiers, index + rule.v(), rule.obk(), record.GetExtra(), true))
            {
                return rule;
            }
        }

        return null;
    }

    private bool ApplyRule(OffsetModifiers modifiers, ref int index, zW rule)
    {
        int matched = 0;
        int lookupIndex = rule.t() > 0 ? 0 : rule.t();

        while (matched < rule.v() && index < modifiers.jqh())
        {
            while (BitCodec.EvaluateCondition(modifiers.d(index).d(), modifiers.jql().GYiFd().hsv(), eso, eso.GetHeader()))
            {
                index = index + 1;

                if (index == modifiers.jqh())
                {
                    return true;
                }
            }

            int start = index;
            bool applied = false;

            if (lookupIndex < rule.t() && matched == rule.d(lookupIndex).d())
            {
                applied = this.v.rWiFd(this.c, rule.d(lookupIndex).v()).AWiFd(modifiers, ref index, index + rule.v());
                lookupIndex++;
            }

            if (!applied)
            {
                index = index + 1;
                matched++;
            }
            else
            {
                matched += index - start;
            }
        }

        return true;
    }
}
