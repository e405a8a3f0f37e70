/// <summary>
/// Builds the child rules for a rule context, one slot per child in the same order, wrapping each
/// child as a RenderContextNode that shares the context, the options and the font factory.
/// </summary>
internal sealed class ChunkArrayLoader : FlaggedFilterBase
{
    private IFontFactory fontFactory;

    internal ChunkArrayLoader(RecordBase2 record, RuleOptions options, IFontFactory fontFactory) : base(record, options)
    {
        this.fontFactory = fontFactory;
    }

    protected override void BuildChildRules()
    {
        this.childRules = new GlyphStep[this.ruleContext.GetChildren().Count];
        for (int i = 0; i < this.ruleContext.GetChildren().Count; i++)
        {
            // Only children whose cekb() is 2 are accepted; any other value throws cah, and a
            // kind-2 child that isn't a StyleSetBase throws PipelineException, both leaving
            // childRules partly filled.
            if (this.ruleContext.GetChildren()[i].cekb() == 2)
            {
                StyleSetBase styleSet = (this.ruleContext.GetChildren()[i] as StyleSetBase);
                if (styleSet == null)
                {
                    throw new PipelineException(string.Format(StringTable.GetString(1522872191), this.ruleContext.GetFlags()));
                }
                this.childRules[i] = new RenderContextNode(styleSet, this.ruleContext, this.ruleOptions, this.fontFactory);
            }
            else
            {
                throw new cah(string.Format(StringTable.GetString(1522872131), this.ruleContext.GetFlags(), this.ruleContext.GetChildren()[i].cekb()));
            }
        }
    }
}
