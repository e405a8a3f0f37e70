/// <summary>
/// Builds one child rule per child of the rule context, at the same index. Each child must report
/// kind 2 and be an ElementRecord, which is wrapped in a SegmentMatcher that shares the context. A
/// kind-2 child of another type throws PipelineException, and any other kind throws
/// RecordStructureException. Both messages are formatted with the context flags.
/// </summary>
internal sealed class ElementBinder2 : FlaggedFilterBase
{
    internal ElementBinder2(RecordBase2 record, RuleOptions options):
        base(record, options)
    {}

    protected override void BuildChildRules()
    {
        childRules = new GlyphStep[ruleContext.GetChildren().Count];
        for (int i = 0; i < ruleContext.GetChildren().Count; i++)
        {
            if (ruleContext.GetChildren()[i].GetKind() == 2)
            {
                ElementRecord xNode = ruleContext.GetChildren()[i] as ElementRecord;
                if (xNode == null)
                    throw new PipelineException(string.Format(StringTable.GetString(1522872191), ruleContext.GetFlags()));
                childRules[i] = new SegmentMatcher(xNode, ruleContext);
            }
            else
            {
                throw new RecordStructureException(string.Format(StringTable.GetString(1522872131), ruleContext.GetFlags(), ruleContext.GetChildren()[i].GetKind()));
            }
        }
    }
}
