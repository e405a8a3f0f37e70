/// <summary>
/// Builds the child rules by wrapping each child of the rule context, which must be a LookupRecord,
/// in a LookupRecordStep at the same index.
/// </summary>
internal sealed class ItemListBuilder2 : ElementSearchBase
{
    internal ItemListBuilder2(DefaultPlaceholder placeholder, RuleOptions options)
        : base(placeholder, options)
    {
    }

    protected override void BuildChildRules()
    {
        childRules = new GlyphStep[ruleContext.GetChildren().Count];
        for (int i = 0; i < ruleContext.GetChildren().Count; i++)
        {
            LookupRecord record = (object)ruleContext.GetChildren()[i] as LookupRecord;
            if (record == null)
            {
                // A single child that is not a LookupRecord aborts the whole build with a message
                // formatted from the context flags.
                throw new PipelineException(string.Format(StringTable.GetString(1522872191), ruleContext.GetFlags()));
            }

            childRules[i] = new LookupRecordStep(record);
        }
    }
}
