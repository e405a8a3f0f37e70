internal sealed class ChildNodeWrapper : DeclarationBlock
{
    private CssRuleBase rule;

    /// <summary>
    /// Initializes a new instance of the <see cref="ChildNodeWrapper"/> class.
    /// </summary>
    /// <param name="rule">The wrapped rule.</param>
    public ChildNodeWrapper(CssRuleBase rule) : base(rule.sgx().aafo())
    {
        // The base constructor call has already dereferenced rule, so rule must not be null.
        this.rule = rule;
    }

    /// <summary>
    /// Gets the wrapped rule.
    /// </summary>
    public override CssRuleBase ToSnapshot() => rule;
}
