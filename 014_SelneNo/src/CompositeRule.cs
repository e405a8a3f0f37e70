/// <summary>
/// Combines a text searcher and an identity rule into one processor that matches only when both
/// match, taking text, length and context from both parts.
/// </summary>
internal sealed class CompositeRule : ProcessorBase2
{
    private readonly ITextSearcher firstRule;
    private readonly IIdentity secondRule;
    public CompositeRule(ITextSearcher firstRule, IIdentity secondRule)
    {
        this.firstRule = firstRule;
        this.secondRule = secondRule;
    }
    public ITextSearcher GetFirstRule()
    {
        return firstRule;
    }
    public IIdentity GetSecondRule()
    {
        return secondRule;
    }
    public override int GetStart()
    {
        return 0;
    }
    public override string GetText()
    {
        return GetFirstRule().GetText() + GetSecondRule().GetName();
    }
    public override bool Matches(IScopedConfig config, string text)
    {
        // The && short-circuits, so secondRule is not consulted when firstRule fails.
        return firstRule.Matches(config, text) && secondRule.Matches(config, text);
    }
    public override int GetLength()
    {
        // The length is the first rule's length plus the second rule's version number.
        return GetFirstRule().GetLength() + GetSecondRule().GetVersion();
    }
    /// <summary>
    /// Both casts throw InvalidCastException when a rule is not of the cast type. Context goes to
    /// the second rule, then the first, then the base.
    /// </summary>
    public override void SetContext(EntityBase context)
    {
        ((DicomElementBase)secondRule).SetContext(context);
        ((ProcessorBase2)firstRule).SetContext(context);
        base.SetContext(context);
    }
}
