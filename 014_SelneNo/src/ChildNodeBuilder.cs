/// <summary>
/// Builds one RuleChainProcessor per child of the rule context, in child order, handing each the
/// context, the rule options and the font factory given at construction. Only children whose kind
/// is 2 and that are PageCache instances are accepted; any other child stops the build with an
/// exception that carries the context flags.
/// </summary>
internal sealed class ChildNodeBuilder : ElementSearchBase
{
    private IFontFactory fontFactory;

    internal ChildNodeBuilder(DefaultPlaceholder placeholder, RuleOptions options, IFontFactory fontFactory) : base(placeholder, options)
    {
        this.fontFactory = fontFactory;
    }

    protected override void BuildChildRules()
    {
        childRules = new GlyphStep[ruleContext.GetChildren().Count];
        for (int i = 0; i < ruleContext.GetChildren().Count; i++)
        {
            if (ruleContext.GetChildren()[i].GetKind() == 2)
            {
                // A kind-2 child that is not a PageCache throws rather than being skipped, so
                // childRules is left partly filled when it throws.
                PageCache page = ruleContext.GetChildren()[i] as PageCache;
                if (page == null)
                {
                    throw new PipelineException(string.Format(StringTable.GetString(1522872191), ruleContext.GetFlags()));
                }

                childRules[i] = new RuleChainProcessor(page, ruleContext, ruleOptions, fontFactory);
            }
            else
            {
                throw new UnsupportedNodeException(string.Format(StringTable.GetString(1522872131), ruleContext.GetFlags(), ruleContext.GetChildren()[i].GetKind()));
            }
        }
    }
}
