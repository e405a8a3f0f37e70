/// <summary>
/// Holds one CSS style rule: its body text, a rule collection created empty at construction, and an
/// owning container. CssText wraps the body set through SetCssBody in a fixed format string. Until
/// SetCssBody is called the body is null, which string.Format renders as empty. The same collection
/// is returned both as a TaggedItemList and through IDescribedNode.GetStyle.
/// </summary>
internal sealed class CssStyleRule : CssRuleBase, IDescribedNode, ICssRule
{
    private string cssText;
    private IRuleContainer owner;
    private TaggedItemList rules;

    public CssStyleRule(StyleSheetContext context, ICssRule parentRule) : base(context, parentRule, 3)
    {
        rules = new TaggedItemList();
    }

    public override string CssText
    {
        get
        {
            return string.Format(StringDecoder.DecodeString(312674153), GetDescription());
        }
    }

    public string GetDescription()
    {
        return this.cssText;
    }

    internal void SetCssBody(string text)
    {
        cssText = text;
    }

    IStringList2 IDescribedNode.GetStyle()
    {
        return this.rules;
    }

    public TaggedItemList GetRuleCollection()
    {
        return this.rules;
    }

    public IRuleContainer GetBinder()
    {
        return this.owner;
    }

    internal void SetOwner(IRuleContainer container)
    {
        owner = container;
    }
}
