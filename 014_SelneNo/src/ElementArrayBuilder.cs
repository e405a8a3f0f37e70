/// <summary>
/// Builds one glyph substitution step for each child of the rule context, in child order, and
/// stores the steps in childRules; a child that is not a SubstitutionRecord stops the build with a
/// PipelineException whose message includes the context's flags.
/// </summary>
internal sealed class ElementArrayBuilder : ElementSearchBase
{
    internal ElementArrayBuilder(DefaultPlaceholder placeholder, RuleOptions options) : base(placeholder, options)
    {
    }

    /// <summary>
    /// Builds a substitution step for each child of the rule context.
    /// </summary>
    protected override void BuildChildRules()
    {
        childRules = new GlyphStep[ruleContext.GetChildren().Count];
        for (int i = 0; i < ruleContext.GetChildren().Count; i++)
        {
            SubstitutionRecord record = ruleContext.GetChildren()[i] as SubstitutionRecord;
            if (record == null)
            {
                throw new PipelineException(string.Format(StringTable.GetString(1522872191), ruleContext.GetFlags()));
            }
            childRules[i] = new GlyphSubstitutionStep(record, ruleContext);
        }
    }
}
